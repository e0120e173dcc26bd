/*
 * Keeps a static table of items keyed by item ID and merges three sources into it. LoadData parses
 * a product-list XML to create the entries. ReceiveGameServerData then overwrites visibility,
 * points, periods, tags, sort order and, on Android or in the editor, price for IDs already in the
 * table. RequestStoreServerData sends the visible IDs to the plugin and raises a waiting flag,
 * which setting StoreServerDataReceived to true clears. The XML must be loaded before server
 * packets arrive, because packet entries whose ID is not yet in the table are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CItemManager
{
	private static bool s_gameServerDataReceived = false;
	private static bool s_storeServerDataReceived = false;
	/// <summary>
	/// Set by RequestStoreServerData and cleared either when StoreServerDataReceived is set to true
	/// or by ResetServerData.
	/// </summary>
	private static bool s_waitngStoreServerData = false;

	private static Dictionary<int, CItem> s_dicItem = new Dictionary<int, CItem>();

	public static bool GameServerDataReceived
	{
		get
		{
			return s_gameServerDataReceived;
		}
	}

	public static bool StoreServerDataReceived
	{
		get
		{
			// On Android and in the editor the getter reports true whatever the stored flag holds.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor)
				return true;

			return s_storeServerDataReceived;
		}
		set
		{
			s_storeServerDataReceived = value;

			if (value == true)
				s_waitngStoreServerData = false;
		}
	}

	public static bool WaitingStoreServerData
	{
		get
		{
			return s_waitngStoreServerData;
		}
	}

	/// <summary>
	/// Returns the shared dictionary itself, so any change a caller makes affects every other user.
	/// </summary>
	public static Dictionary<int, CItem> Items
	{
		get
		{
			return s_dicItem;
		}
	}

	public static CItem Get(int itemID)
	{
		// Scans values by m_itemID instead of doing a key lookup. Because ReadXml stores each item
		// under its own m_itemID, the match is the same entry. Returns null, with a warning, when
		// nothing matches.
		foreach (KeyValuePair<int, CItem> kv in s_dicItem) {
			if (kv.Value.m_itemID == itemID){
				return kv.Value;
			}
		}
		CUtil.LogWarning("not exist item ID: " + itemID + " item_cont size: " + s_dicItem.Count);
		return null;
	}

	/// <summary>
	/// Handles one page of the server's item list and reads only the first pk.count entries.
	/// </summary>
	public static void ReceiveGameServerData(CPacket.GsGetGameItemListOk pk)
	{
		string deviceLanguage = PlugInManager.GetDeviceLanguage();

		for (int i = 0; i < pk.count; i++)
		{
			CPacket.MJGameItemInfoSimple info = pk.info[i];

			// Entries whose ID was not loaded from the XML are skipped without any message.
			if (s_dicItem.ContainsKey((int)info.itemID))
			{
				CItem item = s_dicItem[(int)info.itemID];

				item.m_visible = info.visibleFlag == 1;
				item.m_gp = info.addPoint;
				item.m_bonusGp = info.addBonusPoint;
				item.m_period = info.addPeriod;
				item.m_bonusPeriod = info.addBonusPeriod;
				item.m_tag = (CItem.TAG)info.status;
				item.m_sortCategory = info.category;
				item.m_sortIndex = info.sortIndex;

				// Price is taken from the packet only on these platforms. For "JP" the yen value
				// is used as is. Otherwise priceUsd is in hundredths, so 199 becomes 1.99.
				if (Application.platform == RuntimePlatform.Android || Application.isEditor)
				{
					if (string.Compare(deviceLanguage, "JP") == 0)
					{
						item.m_price = info.priceJapan;
						item.m_currency = CItem.CURRENCY.YEN;
					}
					else
					{
						item.m_price = (float)info.priceUsd / 100;
						item.m_currency = CItem.CURRENCY.DOLLAR;
					}

					// Here sale state simply follows visibility. Elsewhere m_nowOnSale is left
					// untouched by this method.
					item.m_nowOnSale = item.m_visible;
				}
			}
		}

		// The received flag is raised only on the page whose number equals the total page count,
		// so earlier pages leave it false.
		if (pk.totalPage == pk.currentPage)
			s_gameServerDataReceived = true;
	}

	public static void ResetServerData()
	{
		// Setting the property to false does not clear the waiting flag, which is why it is reset
		// separately below.
		StoreServerDataReceived = false;
		s_gameServerDataReceived = false;
		s_waitngStoreServerData = false;

		foreach (KeyValuePair<int, CItem> kv in s_dicItem)
		{
			kv.Value.m_visible = false;
			kv.Value.m_nowOnSale = false;
		}
	}

	public static void RequestStoreServerData()
	{
		// Stops a second request from going out while one is still outstanding.
		if (s_waitngStoreServerData)
			return;

		s_waitngStoreServerData = true;

		string itemList = string.Empty;

		// Visible items 3 and 7 give "3 7 " before trimming and "3 7" after.
		foreach (KeyValuePair<int, CItem> kv in s_dicItem)
		{
			if (kv.Value.m_visible == true)
				itemList += kv.Key + " ";
		}
		itemList = itemList.Trim();
		PlugInManager.RequestItemList(itemList);
	}

	public void LoadData()
	{
        TextAsset rsc = CResourceManager.Instance.Load("Xml/common/productList", "xml") as TextAsset;
		ReadXml(rsc.text) ;
		Resources.UnloadUnusedAssets();
	}
	/// <summary>
	/// Reads only item nodes inside itemList elements and ignores unknown attributes. Any exception
	/// makes it return false, but items added before the failure stay in the table.
	/// </summary>
	bool ReadXml(string data)
	{
		try {
			MiniXml iX = new MiniXml();
			iX.LoadXml(data);
			
			using (List<MiniXml.Node>.Enumerator iterXML = iX.ChildNodes.GetEnumerator()) {
				while(iterXML.MoveNext()) {
					if(string.Compare(iterXML.Current.Name, "itemList") == 0) {
						using(List<MiniXml.Node>.Enumerator iterItemList = iterXML.Current.ChildNodes.GetEnumerator()) {
							while(iterItemList.MoveNext()) {
								if(string.Compare(iterItemList.Current.Name, "item") == 0) {
									CItem item = new CItem();
									using(List<MiniXml.Attribute>.Enumerator iterAttr = iterItemList.Current.Attributes.GetEnumerator()) {
										while(iterAttr.MoveNext()) {// attribute
											if(string.Compare(iterAttr.Current.Name, "itemID") == 0) {
												item.m_itemID = Convert.ToInt32(iterAttr.Current.Value);
											} else if(string.Compare(iterAttr.Current.Name, "type") == 0) {
												item.m_itemTYPE = (CItem.CATEGORY)Convert.ToInt32(iterAttr.Current.Value);
											} else if(string.Compare(iterAttr.Current.Name, "icon") == 0) {
												item.m_icon = iterAttr.Current.Value;
											} else if(string.Compare(iterAttr.Current.Name, "desc") == 0) {
												item.m_descID = iterAttr.Current.Value;
											} else if(string.Compare(iterAttr.Current.Name, "name") == 0) {
												item.m_name = iterAttr.Current.Value;
											}	
										}
									} 
									// A missing itemID or type attribute leaves that field at 0.
									// Such an item is logged and skipped, and parsing moves on to
									// the next item.
									if(item.m_itemID == 0 || item.m_itemTYPE == 0) {
        								CUtil.LogError("wrong item id:"+ item.m_itemID + " type:" + item.m_itemTYPE);
        								continue;
									}
									// Assigning through the indexer means a repeated ID replaces
									// the earlier entry, so the later one wins.
									s_dicItem[item.m_itemID] = item;
								}
							}
						}
					}
				}
			}
			
		} catch (Exception e) {
			CUtil.LogError("Fail Load Xml : " + e.ToString());
			return false;
		}
		CUtil.Log("item xml load end : " + s_dicItem.Count);
		return true;
	}
}
