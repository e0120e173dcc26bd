/*
 * Parses tileset XML into a packet: the tiles in document order, the dice value and how many tiles
 * sit under the tsumo element. read_pae turns one pae element into a tile enum value, and
 * _load_tileset_text walks the tree and fills the packet fields.
 */
using System;

public class CTileSet
{
	private GlobalDefines.MJ_TILE_TYPE read_pae( MiniXml.Node _node )
	{
		GlobalDefines.MJ_TILE_TYPE ret = 
			GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;

		if( string.Compare( _node.Name, "pae" ) != 0 ) 
			return ret;

		int iNum = -1;
		int size = _node.Attributes.Count;
		for( int i = 0; i < size; i++ )
		{
			if( string.Compare( _node.Attributes[i].Name, "num" ) == 0 ) 
			{
				string tmp = _node.Attributes[i].Value.ToString();
				// A non-numeric num throws; the exception reaches the catch in _load_tileset_text,
				// which then returns false.
				iNum = Convert.ToInt32( tmp );
				// Numbers 1 to 5 become offsets 0 to 4, while larger numbers stay as written. So
				// num="3" gives WAN1+2, and num="7" gives WAN1+7.
				if( iNum <= 5 ) iNum -= 1;
			} else if( string.Compare( _node.Attributes[i].Name, "dora" ) == 0 ) 
			{
				// A dora attribute forces offset 5 and ends the scan, so any attribute after it is
				// ignored.
				iNum = 5;
				break; // no need more check
			}
		}

		string retValue = _node.InnerText;
		// Honour names are checked first and ignore the number. A suited name with no num
		// attribute keeps -1, is logged, and returns MJTT_UNKNOWN.
		if( string.Compare( retValue, "dong" ) == 0 ) // dong
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_TON;
		} else if( string.Compare( retValue, "nam" ) == 0 ) // nam
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_NAN;
		} else if( string.Compare( retValue, "seo" ) == 0 ) // seo
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_SHA;
		} else if( string.Compare( retValue, "book" ) == 0 ) // book
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_PEI;
		} else if( string.Compare( retValue, "baek" ) == 0 ) // baek
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_HAKU;
		} else if( string.Compare( retValue, "bal" ) == 0 ) // bal
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_HATSU;
		} else if( string.Compare( retValue, "joong" ) == 0 ) // joong
		{
			ret = GlobalDefines.MJ_TILE_TYPE.MJTT_CHUN;
		} else if( iNum >= 0 && iNum <= 9 )
		{
			if( string.Compare( retValue, "man" ) == 0 ) // man
			{
				ret = GlobalDefines.MJ_TILE_TYPE.MJTT_WAN1 + iNum;
			} else if( string.Compare( retValue, "sak" ) == 0 ) // sak
			{
				ret = GlobalDefines.MJ_TILE_TYPE.MJTT_SOW1 + iNum;
			} else if( string.Compare( retValue, "tong" ) == 0 ) // tong
			{
				ret = GlobalDefines.MJ_TILE_TYPE.MJTT_PIN1 + iNum;
			} else
			{
				CUtil.Log( "Can't number pae type : " + retValue );
			}
		} else
		{
			CUtil.Log( "Can't pae type : " + retValue );
		}

		return ret;
	}
	
	public bool _load_tileset_text( CPacket.pk_tileset_c pk_tileSet, string text )
	{
		// Removes a leading or trailing byte order mark or zero-width space, which would otherwise
		// be passed to LoadXml as part of the text.
		text = text.Trim( new char[] { '\uFEFF', '\u200B' } );

		// Starting values are -1 for dice and broken. If parsing throws, broken stays -1. Once
		// parsing succeeds, broken becomes 0, and it stays 0 when there is no tsumo element.
		pk_tileSet.m_dice = -1; 
		pk_tileSet.m_broken = -1;
		pk_tileSet.m_count = 0;

		try
		{
			MiniXml _domTree = new MiniXml();
			_domTree.LoadXml( text );
			
			pk_tileSet.m_broken = 0;
			int kSize = _domTree.ChildNodes.Count;
			for( int i = 0; i < kSize; i++ )
			{
				MiniXml.Node _node = _domTree.ChildNodes[i];
				string node_name = _node.Name;
				if( string.Compare( node_name, "tileset" ) == 0 )
				{
					int lSize = _node.ChildNodes.Count;
					for( int j = 0; j < lSize; j++ )
					{
						MiniXml.Node _tile_node = _node.ChildNodes[j];
						string tile_name = _tile_node.Name;
						if( string.Compare( tile_name, "pae" ) == 0 )
						{
							pk_tileSet.m_tileset[ pk_tileSet.m_count++ ] = 
								(sbyte)read_pae( _tile_node );
						} else if( string.Compare( tile_name, "dice" ) == 0 ) // dice
						{
							pk_tileSet.m_dice = 
								Convert.ToInt32( _tile_node.InnerText );
						} else if( string.Compare( tile_name, "tsumo" ) == 0 ) // broken
						{
							// broken counts every child of tsumo, but only pae children are
							// appended. Those tiles follow any tiles read before this element in
							// the same array.
							pk_tileSet.m_broken = _tile_node.ChildNodes.Count;
							int mSize = _tile_node.ChildNodes.Count;
							for( int k = 0; k < mSize; k++ )
							{
								MiniXml.Node _ptile_node = _tile_node.ChildNodes[k];
								if( string.Compare( _ptile_node.Name, "pae" ) == 0 )
								{
									pk_tileSet.m_tileset[ pk_tileSet.m_count++ ] = 
										(sbyte)read_pae( _ptile_node );
								}
							}
						}
					}
				}
			}

			string tmp = "!! Tile Set Packet !! dice : " + pk_tileSet.m_dice 
				+ ", broken : " + pk_tileSet.m_broken + ", count : " 
				+ pk_tileSet.m_count + "\r\n";	
			// Logs every entry of m_tileset, not only the first m_count.
			foreach( var i in pk_tileSet.m_tileset )
			{
				GlobalDefines.MJ_TILE_TYPE mj_tile = (GlobalDefines.MJ_TILE_TYPE)i;
				tmp += mj_tile + ", ";
			}
			
			CUtil.Log( tmp );
			
		} catch( Exception e )
		{
			CUtil.LogError( "Fail Load tileset Xml" + e.ToString() );
			return false;
		}
		return true;
	}
}
