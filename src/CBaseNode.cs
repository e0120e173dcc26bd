/*
 * Parses a tileset XML string into a list of node rectangles and serves them by index. readXml
 * first rewrites the raw text: it swaps the first line for an XML declaration, drops the head tag,
 * and moves an info tag inside body. It then parses the text with MiniXml, filling mData from node
 * elements and mSx, mSy and the image name from info. GetNode, GetWidth and GetHeight answer
 * out-of-range indices with zeros.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class CBaseNode
{
	protected int mSx = 0;
	protected int mSy = 0;
	
	/// <summary>
	/// Only labels GetNode warnings; replaced when an info element carries an image attribute.
	/// </summary>
	private string imageName = "??";
	
	public struct node_s
	{
		public int u;
		public int v;
		public int sx;
		public int sy;
	}
	
	/// <summary>
	/// Rebuilt by each readXml call; indices follow the order of node elements inside body.
	/// </summary>
	protected List<node_s> mData = new List<node_s>();
	
	public CBaseNode()
	{
	}
	
	public int GetNodeCount()
	{
		return mData.Count;
	}
	
	public node_s GetNode( int _idx )
	{
		if ( _idx < 0 || _idx >= mData.Count )
		{
			CUtil.LogWarning( "!! CBaseNode::GetNode() => Can't Find Node (" + _idx + ") in (" + imageName + ")" );
			// Out-of-range indices yield an all-zero node instead of throwing.
			return new node_s();
		}
		
		return mData[_idx];
	}	
	
	public bool readXml( string _data )
	{
		try
		{
			if ( mData.Count > 0 )
			{
				mData.Clear();
			}

			//구버전 head 처리
		    int headDeleteIdx = _data.IndexOf( "\r\n" );
			// Drops everything through the first line break; with no CRLF, IndexOf returns -1 and
			// only the first character is removed.
			_data = _data.Remove( 0 , headDeleteIdx + 2 );
		    _data = _data.Insert( 0, "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>" );
		    //구버전 head 처리

		    //정보노드처리
		    int iHeadIdx = _data.IndexOf( "<head" );
		    
		    if( iHeadIdx != -1 )
		    {
			    int iEndHeadIdx = _data.IndexOf( ">" , iHeadIdx );
			    // Removes only the opening head tag, up to its first '>'.
			    _data = _data.Remove( iHeadIdx ,iEndHeadIdx - iHeadIdx + 1 );
		    }
			
		    int iInfoIdx = _data.IndexOf( "<info" );
		    int iBodyIdx = _data.IndexOf( "<body" );
		    
		    // The info tag moves only when it precedes body; with no body, iBodyIdx is -1 and the
		    // check fails.
		    if( iInfoIdx != -1 && iInfoIdx < iBodyIdx )
		    {
   			    int iEndInfoIdx = _data.IndexOf( ">" , iInfoIdx );
			    int iEndBodyIdx = _data.IndexOf( ">" , iBodyIdx );
			    
			    string insertInfo = _data.Substring( iInfoIdx , iEndInfoIdx - iInfoIdx + 1 );
			    
			    // Inserting after body before removing the original keeps iInfoIdx valid, because
			    // the insertion point lies later in the string.
			    _data = _data.Insert( iEndBodyIdx + 1 , insertInfo );
			    _data = _data.Remove( iInfoIdx ,iEndInfoIdx - iInfoIdx + 1 );
		    }
		    //정보노드처리
		    
			MiniXml xml = new MiniXml();
			xml.LoadXml( _data );
			
			for ( int i = 0, iMax = xml.ChildNodes.Count ; i < iMax ; i ++ )
			{
				MiniXml.Node _node = xml.ChildNodes[ i ];
				string _name = _node.Name;
				
				if ( string.Compare( _name, "body" ) == 0 )
				{
					for ( int j = _node.ChildNodes.Count , i2 = 0 ; i2 < j ; i2 ++ )
					{
						MiniXml.Node _node2 = _node.ChildNodes[ i2 ];
						string _name2 = _node2.Name;
						
						if ( string.Compare( _name2, "node" ) == 0 )
						{
							node_s _texData;
							
							_texData = new node_s();
						
							int _height = 0;
							
							for ( int k = 0 , i3 = _node2.Attributes.Count ; k < i3 ; k ++ )
							{
								string _value = _node2.Attributes[ k ].Value.ToString();
								
								if ( string.Compare( _node2.Attributes[ k ].Name, "sx" ) == 0 )
								{
									_texData.sx = Convert.ToInt32( _value );
								}
								else if ( string.Compare( _node2.Attributes[ k ].Name, "sy" ) == 0 )
								{
									_texData.sy = Convert.ToInt32( _value );
								}
								else if ( string.Compare( _node2.Attributes[ k ].Name, "x" ) == 0 )
								{
									_texData.u = Convert.ToInt32( _value );
								}
								else if ( string.Compare( _node2.Attributes[ k ].Name, "y" ) == 0 )
								{
									_height = Convert.ToInt32( _value );
								}
							}
					
							// v is y plus the node height, e.g. y=10, sy=32 gives v=42; attributes
							// missing from the element stay 0.
							_texData.v = _height + _texData.sy;
							mData.Add( _texData );
						}
						else if ( string.Compare( _name2, "info" ) == 0 )
						{
							for ( int k = 0 , i3 = _node2.Attributes.Count ; k < i3 ; k ++ )
							{
								string _value = _node2.Attributes[ k ].Value.ToString();
								
								if ( string.Compare( _node2.Attributes[ k ].Name, "sx" ) == 0 )
								{
									mSx = Convert.ToInt32( _value );
								}
								else if ( string.Compare( _node2.Attributes[ k ].Name, "sy" ) == 0 )
								{
									mSy = Convert.ToInt32( _value );
								}
								else if ( string.Compare( _node2.Attributes[ k ].Name, "image" ) == 0 )
								{
									imageName = _value;
								}
							}
						}		
					}
				}
			}			
		}
		catch (Exception e)
		{
			// Any parse or number-conversion error ends here, with mData holding whatever nodes
			// were added before it.
			CUtil.LogError("Fail Load tileset Xml : " + e.ToString() );
			return false;
		}
		
		return true;
	}
	
	public int GetWidth( int _index )
	{
		if ( _index < 0 )
		{
			return 0;
		}

		if ( _index >= mData.Count )
		{
			return 0;
		}

		return mData[_index].sx;
	}

	public int GetHeight( int _index )
	{
		if ( _index < 0 )
		{
			return 0;
		}
		
		if ( _index >= mData.Count )
		{
			return 0;
		}
		
		return mData[_index].sy;
	}
}
