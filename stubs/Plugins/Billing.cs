// Stand-in for the billing service behind the app's Java AndroidMarketBilling helper (not the real service).
// It answers unpaid: a purchase ends in PurchaseFailed with the service's message and no receipt is ever made ready by
// it. Only a test's own call (MakeReceiptReady, visible to the test assembly only) makes a receipt ready, as a
// completed purchase would: the signed purchase data and its signature, the receipt file <uid>_receipt.dat in the
// app's folder, the ready flag, and the "ReceiveReceipt" message to the game. Ready flags live in memory only
// (no file, setting or start option sets them), per player folder and uid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

static class Billing
{
	public const string UNPAID_MESSAGE = "The purchase was not completed: no payment was made.";

	class CReceipt
	{
		public bool m_ready;
		public int m_itemID;
		public string m_signedData = "err";
		public string m_signature = "err";
	}

	static Dictionary<string, CReceipt> s_receipts = new Dictionary<string, CReceipt>();

	static CReceipt Get(string uid)
	{
		string key = EngineHost.PrefsFolder + "|" + uid;
		CReceipt receipt;
		if (!s_receipts.TryGetValue(key, out receipt))
		{
			receipt = new CReceipt();
			s_receipts[key] = receipt;
		}
		return receipt;
	}

	internal static void PurchaseItem(string uid, string itemID)
	{
		Get(uid).m_itemID = int.Parse(itemID);
		JavaMessages.Send("GlobalObject", "PurchaseFailed", UNPAID_MESSAGE);
	}

	// Tests only: a purchase of itemID by uid completes with this order id (the same order id again is the same receipt).
	internal static void MakeReceiptReady(uint uid, int itemID, string orderId)
	{
		CReceipt receipt = Get(uid.ToString());
		receipt.m_itemID = itemID;
		receipt.m_signedData = "{\"orderId\":\"" + orderId + "\",\"productId\":\"" + itemID + "\",\"purchaseState\":0,\"developerPayload\":\"" + uid + "\"}";
		receipt.m_signature = Convert.ToBase64String(SHA256.HashData(Encoding.ASCII.GetBytes(receipt.m_signedData)));
		receipt.m_ready = true;
		Directory.CreateDirectory(EngineHost.PrefsFolder);
		File.WriteAllText(Path.Combine(EngineHost.PrefsFolder, uid + "_receipt.dat"), receipt.m_signedData);
		JavaMessages.Send("GlobalObject", "ReceiveReceipt", receipt.m_signedData);
	}

	// The receipt of the last purchase made ready ("err" when none).
	internal static string GetSignedData()
	{
		CReceipt ready = Ready();
		return ready != null ? ready.m_signedData : "err";
	}

	internal static string GetSignature()
	{
		CReceipt ready = Ready();
		return ready != null ? ready.m_signature : "err";
	}

	static CReceipt Ready()
	{
		foreach (KeyValuePair<string, CReceipt> kv in s_receipts)
		{
			if (kv.Value.m_ready && kv.Key.StartsWith(EngineHost.PrefsFolder + "|"))
				return kv.Value;
		}
		return null;
	}

	internal static int GetReceiptReady(string uid)
	{
		return Get(uid).m_ready ? 1 : 0;
	}

	internal static void ResetReceiptReady(string uid)
	{
		Get(uid).m_ready = false;
	}

	internal static int GetPurchaseRequestItemID(string uid)
	{
		return Get(uid).m_itemID;
	}

	internal static void SetPurchaseRequestItemID(string uid, string itemID)
	{
		Get(uid).m_itemID = int.Parse(itemID);
	}
}
