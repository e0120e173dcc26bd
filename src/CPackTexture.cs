/*
 * Sprite atlas that draws rectangular nodes of a shared texture by index. readXml turns a layout
 * descriptor into per-node pixel sizes and normalised UV rects and appends them to mData; mTexture
 * is assigned separately. The Draw family renders one node either inside a clipped GUI group or
 * through Graphics.DrawTexture with a source UV rect, returning the node's pixel width. The string
 * and number helpers chain these calls and advance x by the returned or looked-up widths.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPackTexture  {

	public Texture2D mTexture = null;

	/// <summary>
	/// u, v, su and sv are normalised texture coordinates with v measured from the bottom; sx and
	/// sy are the node's size in pixels.
	/// </summary>
	protected struct node_s {
		public float u;
		public float v;
		public float su;
		public float sv;
		public int sx;
		public int sy;
	};
	/// <summary>
	/// Atlas pixel size from the info element; node UVs are divided by these when parsed, so they
	/// must be set before any node is read.
	/// </summary>
	protected int mSx;
	protected int mSy;
	protected List<node_s> mData = new List<node_s>();

	public bool readXml(string _data)
	{
		try{			
			// Drops everything up to the first line break and puts a fixed XML declaration in its
			// place.
			int xmlStart = _data.IndexOf("\r\n");
			_data = _data.Remove(0, xmlStart+2);
			_data = _data.Insert(0, "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
			int head1 = _data.IndexOf("<head");
			
			if (head1 != -1) {
				int head2 = _data.IndexOf(">", head1);			
				_data = _data.Remove(head1, head2 - head1 + 1);
			}
			
			int info1 = _data.IndexOf("<info");
			int body1 = _data.IndexOf("<body");
			
			// Moves the info opening tag to just after the body opening tag so its size is read
			// before the nodes; inserting at the later position first keeps info1 and info2 valid
			// for the removal.
			if (info1 < body1) {
				int info2 = _data.IndexOf(">", info1);
				int body2 = _data.IndexOf(">", body1);
				string infoStr = _data.Substring(info1, (info2 - info1 + 1));
				_data = _data.Insert(body2 + 1, infoStr); 
				_data = _data.Remove(info1, info2 - info1 + 1);
			}
			
			
			MiniXml xmlDoc = new MiniXml();
			xmlDoc.LoadXml(_data);
			
			for (int i = 0, io = xmlDoc.ChildNodes.Count; i < io; ++i) {
				MiniXml.Node node = xmlDoc.ChildNodes[i];
				string name = node.Name;
				if (string.Compare(name, "info") == 0) {
					for (int j = 0, jo = node.Attributes.Count; j < jo; ++j) {
						string spName = node.Attributes[j].Value.ToString();
						if (string.Compare(node.Attributes[j].Name, "sx") == 0) {
							mSx = System.Convert.ToInt32(spName);
						}
						else if (string.Compare(node.Attributes[j].Name, "sy") == 0) {
							mSy = System.Convert.ToInt32(spName);;
						}
					}
				}
				else if (string.Compare(name, "body") == 0) {
					for (int j = 0, jo = node.ChildNodes.Count; j < jo; ++j) {
						MiniXml.Node subnode = node.ChildNodes[j];
						string subname = subnode.Name;
						if (string.Compare(subname, "node") == 0) {
							node_s nWork = new node_s();												
							int y = 0;
							for (int k = 0, ko = subnode.Attributes.Count; k < ko; ++k) {
								string spName = subnode.Attributes[k].Value.ToString();
								if (string.Compare(subnode.Attributes[k].Name, "sx") == 0) {
									nWork.sx = System.Convert.ToInt32(spName);
									// With mSx 256 and sx 16 this gives su 0.0625.
									nWork.su = nWork.sx/(float)mSx;
								}
								else if (string.Compare(subnode.Attributes[k].Name, "sy") == 0) {
									nWork.sy = System.Convert.ToInt32(spName);
									nWork.sv = nWork.sy/(float)mSy;				
								}								
								else if (string.Compare(subnode.Attributes[k].Name, "x") == 0) {
									int xpos =	System.Convert.ToInt32(spName);
									nWork.u = xpos/(float)mSx;							
								}								
								else if (string.Compare(subnode.Attributes[k].Name, "y") == 0) {									
									y = System.Convert.ToInt32(spName);
								}
							}
							y += nWork.sy;
							// Flips from the descriptor's top-based y to a bottom-based UV: mSy
							// 256, y 32 and sy 16 give v = 1 - 48/256 = 0.8125.
							nWork.v = 1.0f- y/(float)mSy;							
							mData.Add(nWork);
							continue;
						}
						else if (string.Compare(subname, "info") == 0) {					
							for (int k = 0, ko = subnode.Attributes.Count; k < ko; ++k) {
								string spName = subnode.Attributes[k].Value.ToString();
								if (string.Compare(subnode.Attributes[k].Name, "sx") == 0) {
									mSx = System.Convert.ToInt32(spName);							
								}
								else if (string.Compare(subnode.Attributes[k].Name, "sy") == 0) {
									mSy = System.Convert.ToInt32(spName);						
								}				
							}
						}
					}
				}
			}
		}
		catch( System.Exception e ) {
			CUtil.LogError("Fail Load tileset Xml : " + e.ToString());	
			return false;
		}
		return true;
	}

	/// <summary>
	/// readXml appends without clearing, so this must run before loading another descriptor into
	/// the same object.
	/// </summary>
	public void release()
	{
		mTexture = null;
		mData.Clear();
		mSx = 0;
		mSy = 0;
	}

	/// <summary>
	/// Out-of-range indices yield 0, so right-aligned layouts move by nothing for them.
	/// </summary>
	public int GetWidth(int _index)
	{
		if (_index >= 0 && _index < mData.Count) {
			return mData[_index].sx;
		} else {
			return 0;
		}
	}
	public int GetHeight(int _index)
	{
		if (_index >= 0 && _index < mData.Count) {
			return mData[_index].sy;
		} else {
			return 0;
		}
	}
	
	public int Draw(int _index, Vector2 pos, bool bUseGUI = false) 
	{
		return Draw(_index, (int)pos.x, (int)pos.y, bUseGUI);
	}
	
	public int Draw(int _index, int _x, int _y, bool bUseGUI = false)
	{
		int retX = 0;
		if (_index >= 0 && _index < mData.Count) {
			node_s nWork = mData[_index];
			
			// The group clips to the node's size while the whole texture is drawn offset so the
			// node's top-left pixel lands at the group origin; 1 - (v + sv) converts back to a
			// top-based offset, so v + sv = 0.875 gives an offset of 0.125 of the texture height.
			if (bUseGUI) {
				GUI.BeginGroup(new Rect(_x,_y,nWork.sx,nWork.sy));
				GUI.DrawTexture(new Rect(-nWork.u*mTexture.width,-(1 - (nWork.v+nWork.sv))*mTexture.height,mTexture.width, mTexture.height), mTexture);
				GUI.EndGroup();
			}
			else {
				// Graphics.DrawTexture only draws during repaint, so other events return -1
				// instead of a width.
				if (Event.current.type != EventType.Repaint)
					return -1;
				Graphics.DrawTexture(new Rect(_x,_y,nWork.sx,nWork.sy), mTexture, new Rect(nWork.u,nWork.v,nWork.su,nWork.sv),0,0,0,0);
			}
			retX = nWork.sx;
		} else {
			if (_index == -777) {
				for (int i = 0; i < mData.Count; ++i) {
					node_s nWork = mData[i];
					GUI.DrawTexture(new Rect(nWork.u,nWork.v,nWork.su,nWork.sv), mTexture);
				}
			}
		}
		return retX;
	}
	
	public int Draw(int _index, int _x, int _y, float _sx, float _sy, bool bUseGUI)
	{
		int retX = 0;
		if (_index >= 0 && _index < mData.Count) {
			node_s nWork = mData[_index];
			
			if (bUseGUI) {
				GUI.BeginGroup(new Rect(_x,_y,nWork.sx*_sx,nWork.sy*_sy));			
				GUI.DrawTexture(new Rect(-nWork.u*mTexture.width,-(1 - (nWork.v+nWork.sv))*mTexture.height,mTexture.width, mTexture.height), mTexture);
				GUI.EndGroup();
			}
			else {
				if (Event.current.type != EventType.Repaint)
					return -1;
				Graphics.DrawTexture(new Rect(_x,_y,nWork.sx*_sx,nWork.sy*_sy), mTexture, new Rect(nWork.u,nWork.v,nWork.su*_sx,nWork.sv*_sy),0,0,0,0);
			}
			retX = nWork.sx;
		}
		return retX;
	}
	
	public int DrawWide(int _index, Rect rc, bool bUseGUI = false)
	{
		return DrawWide(_index, rc.x, rc.y, rc.width, rc.height, bUseGUI);
	}
	
	public int DrawWide(int _index, float _x, float _y, float _width, float _height, bool bUseGUI = false)
	{
		int retX = 0;
		if (_index >= 0 && _index < mData.Count) {
			node_s nWork = mData[_index];
			float sx = 0.0f;
			float sy = 0.0f;
			// Stretch factors from node pixels to the target rect, so a 16-pixel node drawn 64
			// wide gives sx 4.
			sx = _width/nWork.sx;
			sy = _height/nWork.sy;
			if (bUseGUI) {
				GUI.BeginGroup(new Rect(_x,_y,_width,_height));
				GUI.DrawTexture(new Rect(-nWork.u*mTexture.width*sx,-(1 - (nWork.v+nWork.sv))*mTexture.height*sy,mTexture.width*sx, mTexture.height*sy), mTexture);
				GUI.EndGroup();
			}
			else {
				if (Event.current.type != EventType.Repaint)
					return -1;
				Graphics.DrawTexture(new Rect(_x,_y, _width, _height), mTexture, new Rect(nWork.u,nWork.v,nWork.su,nWork.sv),0,0,0,0);
			}
			retX = nWork.sx;
		}
		return retX;
	}
	
	public int DrawWideBorder(int _index, Rect rc, RectOffset border, bool bUseGUI = false)
	{
		int retX = 0;
		if (_index >= 0 && _index < mData.Count) {
			node_s nWork = mData[_index];
			if (bUseGUI) {
				// The horizontal scale leaves out the left and right border widths, and the
				// texture is shifted by border.left so that column starts at the group's left
				// edge.
				float sx = rc.width/(nWork.sx - border.left - border.right);
				float sy = rc.height/nWork.sy;
				GUI.BeginGroup(new Rect(rc.x,rc.y,rc.width,rc.height));
				GUI.DrawTexture(new Rect(-(nWork.u*mTexture.width + border.left)*sx,-(1 - (nWork.v+nWork.sv))*mTexture.height*sy,mTexture.width*sx, mTexture.height*sy), mTexture);
				GUI.EndGroup();
			}
			else {
				if (Event.current.type != EventType.Repaint)
					return -1;
				// Passes the border as Graphics.DrawTexture's fixed-size edges so the middle
				// stretches and the edges keep their pixel size.
				Graphics.DrawTexture(new Rect(rc.x,rc.y, rc.width, rc.height), mTexture, new Rect(nWork.u,nWork.v,nWork.su,nWork.sv),border.left,border.right,border.top,border.bottom);
			}
			retX = nWork.sx;
		}
		return retX;
	}
	
	/// <summary>
	/// Same as Draw but with every rect passed through CUtil.FontScaleRect; expects _index to be a
	/// valid node index.
	/// </summary>
	public int DrawFontScale(int _index, int _x, int _y, bool bUseGUI)
	{
		node_s nWork = mData[_index];
		if (bUseGUI) {
			GUI.BeginGroup(CUtil.FontScaleRect(_x,_y,nWork.sx,nWork.sy));
			GUI.DrawTexture(CUtil.FontScaleRect(-nWork.u*mTexture.width,-(1 - (nWork.v+nWork.sv))*mTexture.height,mTexture.width, mTexture.height), mTexture);
			GUI.EndGroup();
		}
		else {
			if (Event.current.type != EventType.Repaint)
				return -1;
			Graphics.DrawTexture(CUtil.FontScaleRect(_x,_y,nWork.sx,nWork.sy), mTexture, new Rect(nWork.u,nWork.v,nWork.su,nWork.sv),0,0,0,0);
		}
		return nWork.sx;
	}

	/// <summary>
	/// Left-aligned text starts at x and moves right by each drawn width; otherwise x is the right
	/// edge and characters are placed from the last one leftwards. Characters missing from texDic
	/// are skipped without moving x, and the returned x is the far edge reached.
	/// </summary>
	public int DrawString(string str, Dictionary<char, int> texDic, int x, int y, bool align_left, int x_offset, bool bUseGUI = false)
	{
		char[] cs = str.ToCharArray();
		if( align_left ) {
			foreach (char c in cs) {
				if (texDic.ContainsKey(c)) {
					x += Draw( texDic[c], x, y, bUseGUI );
				}
			}
		}
		else {
			for( int ii = cs.Length-1; ii >= 0; --ii )
			{
				char c = cs[ii];
				if (texDic.ContainsKey(c)) {
					x -= GetWidth( texDic[c] );
					Draw( texDic[c], x, y, bUseGUI );
				}				
			}
		}
		return x;
	}

	public int DrawIconNumbers(int _base, string szNumber, int _icon, Vector2 pos, bool _align_left, bool bUseGUI = false)
	{
		return DrawIconNumbers(_base, szNumber, _icon, (int)pos.x, (int)pos.y, _align_left, bUseGUI);
	}

	public int DrawIconNumbers(int _base, string szNumber, int _icon, int _x, int _y, bool _align_left, bool bUseGUI = false)
	{
		// Left-aligned puts the icon after the digits; right-aligned puts the icon ending at _x
		// and the digits ending at the icon's left edge. The minus glyph is node _base - 1.
		if (_align_left) {
			int ii = DrawNumbers(_base, (_base-1), szNumber, _x, _y, _align_left, bUseGUI);		
			return ii + Draw(_icon, ii, _y, bUseGUI);
		}
		else {		
			_x = _x - GetWidth(_icon);
			int ii = _x;			
			Draw(_icon, ii, _y, bUseGUI);
			return DrawNumbers(_base, (_base-1), szNumber, _x, _y, _align_left, bUseGUI);
		}
	}

	public int DrawNumbers(int _base, string szNumber, Vector2 pos, bool _align_left, bool bUseGUI) 
	{
		return DrawNumbers(_base, szNumber, (int)pos.x, (int)pos.y, _align_left, bUseGUI);
	}

	public int DrawNumbers(int _base, string szNumber, int _x, int _y, bool _align_left, bool bUseGUI = false) 
	{		
		return DrawNumbers(_base, (_base-1), szNumber, _x, _y, _align_left, bUseGUI);	
	}

	/// <summary>
	/// Digit c draws node _base + c and '-' draws _minus; szNumber must be non-empty. Each step
	/// moves by the glyph width minus one, so glyphs overlap by a pixel: 10-pixel digits "12"
	/// left-aligned at 0 draw at 0 and 9 and return 18.
	/// </summary>
	public int DrawNumbers(int _base, int _minus, string szNumber, int _x, int _y, bool _align_left, bool bUseGUI) 
	{
		char[] cs = szNumber.ToCharArray();
		int x = _x;
		int isx = 0;
		for (int i = (_align_left ? 0 : cs.Length-1); true; ) { 
			char c = cs[i];
			if( c == '-' ) {
				isx = GetWidth(_minus);
				// Right-aligned glyphs are shifted left by their own width so that x is their
				// right edge.
				Draw(_minus, x + (_align_left ? 0 : -isx), _y, bUseGUI);
			}
			else {
				isx = GetWidth(_base + (c - '0'));
				Draw(_base + (c - '0'), x + (_align_left ? 0 : -isx), _y, bUseGUI);
			}

			isx -= 1;
			x += (_align_left ? isx+0 : -(isx+0));
			if (_align_left) { if (++i >= cs.Length) { break; } }
			else { if (--i < 0) { break; } }
		}
		return x;
	}

	public int DrawNumberCenter(int _base, int _minus, int _number, int _x, int _y, int _gab, int _add, bool bUseGUI) {
		// Returns 0 when node _base does not exist, before mData[_base] is read.
		if (mData.Count <= _base) {
			return 0;
		}

		string szNumber = _number.ToString();
		char[] cs = szNumber.ToCharArray();

		// A zero gap falls back to the width of node _base.
		if (_gab == 0) {
			_gab = mData[_base].sx;
		}

		// Centres on _x: -12 with gap 10 and _add 0 spans 30, so drawing starts at _x - 15 with
		// the minus, then 1 and 2, returning _x + 15.
		int iTotlaLen = (cs.Length * _gab) + _add;
		int calcX = _x - (iTotlaLen / 2);
		if (cs[0] == '-') {
			Draw(_minus, calcX, _y, bUseGUI);
			calcX += _gab;
		}
		foreach (char c in cs) {
			if(c == '-') { 
				continue; 
			}
			Draw(_base + (c - '0'), calcX, _y, bUseGUI);
			calcX += _gab;
		}
		return calcX;
	}
};
