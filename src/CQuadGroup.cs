/*
 * Lays out integers as rows of digit sprites created through a CUiBase, and tints, fades, aligns,
 * finds or destroys the quad objects held in mList. readyNumberIdx must set the digit and minus
 * ids before addNumber or setNumber runs. The first glyph of a number becomes the group root
 * (mObjRoot) and the rest are parented to it; setGroupParent later hangs that root under another
 * object. clear destroys every listed object and forgets the root.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CQuadGroup
{
	public enum ALIGN { LEFT, RIGHT, CENTER };
	
	//-----------------------------------------------------------
	private CUiBase mBase;
	private int mGroupIdx;
	private List<GUIQuadObj> mList = new List<GUIQuadObj>();
	//-----------------------------------------------------------
	private int mNumberBase;
	/// <summary>
	/// Digit d uses id mNumberBase + d; mNumberMinus is the id for a minus sign.
	/// </summary>
	private int mNumberMinus;
	//-----------------------------------------------------------
	private GUIQuadObj mObjRoot;
	/// <summary>
	/// Alignment shift from the last addNumber call, reused by setGroupParent when placing the
	/// root.
	/// </summary>
	private float mOffsetX;

	public CQuadGroup( CUiBase _base, int _groupIdx )
	{
		mBase = _base;
		mGroupIdx = _groupIdx;
		mList.Clear();
	}
	
	public bool addObj( GUIQuadObj obj )
	{
		mList.Add( obj );
		return true;
	}
	
	public bool clear()
	{
		bool _ret = false;
		
		for ( int i = 0 , iMax = mList.Count ; i < iMax ; i ++ )
		{
			GUIQuadObj obj = mList[ i ];
			
			mBase.quadMgr.RemoveSprite( obj.QuadSprite );
			
			if ( obj != null && obj.gameObject != null )
			{
				GameObject.Destroy( obj.gameObject );
			}
			
			_ret = true;
		}
		
		mList.Clear();
		
		mObjRoot = null;
		
		return _ret;
	}
	
	public void setView( bool _view )
	{
		foreach ( GUIQuadObj obj in mList )
		{
			if ( obj.Visible != _view )
			{
				obj.Visible = _view;
			}
		}
	}
	
	public void setAlpha( float alpha )
	{
		foreach ( GUIQuadObj obj in mList )
		{
			obj.Tint = new Color( 1.0f , 1.0f , 1.0f , alpha );
		}
	}
	
	public IEnumerator aniAppear( float _time )
	{
		float time = _time;
		
		while ( time >= 0.0f )
		{
			// Alpha rises from 0 towards 1 in 0.05 s steps, e.g. _time=0.2 gives about 0, 0.25,
			// 0.5, 0.75 before the final 1.
			setAlpha( 1.0f - time * 1.0f / _time );
			
			yield return new WaitForSeconds( 0.05f );
			
			time -= 0.05f;
		}
		
		setAlpha( 1.0f );
	}

	public bool removeUi( int _enum )
	{
		bool _ret = false;
		
		int i = 0;
		
		while ( i < mList.Count )
		{
			GUIQuadObj obj = mList[ i ];

			if ( _enum == obj.mUiEnum )
			{
				mBase.quadMgr.RemoveSprite( obj.QuadSprite );
			
				GameObject.Destroy( obj.gameObject );
			
				// i is not advanced after a removal because the following items shift down into
				// slot i.
				mList.Remove( obj );
				
				_ret = true;
			}
			else
			{
				i ++;
			}

		}
		
		return _ret;
	}
	
	public bool removeUi( GUIQuadObj _obj )
	{
		if ( mList.Contains( _obj ) )
		{
			mBase.quadMgr.RemoveSprite( _obj.QuadSprite );
		
			GameObject.Destroy( _obj.gameObject );
		
			mList.Remove( _obj );
			
			return true;
		}
		
		return false;
	}

	public GUIQuadObj getUi( int _enum )
	{
		foreach ( GUIQuadObj obj in mList )
		{
			if ( obj.mUiEnum == _enum )
			{
				return obj;
			}
		}
		
		return null;
	}
	
	public int getUiCount()
	{
		return mList.Count;
	}
	
	public void alignUi( Vector2 _pos , ALIGN _align )
	{
		int width = 0;
		
		foreach ( GUIQuadObj obj in mList )
		{
			width += obj.mWidth;
		}
		
		float posX = _pos.x;
		
		switch ( _align )
		{
			case ALIGN.RIGHT :
				// RIGHT treats _pos.x as the right edge, CENTER as the middle: widths 10, 20, 30
				// centred at 100 start at 70 and place items at 70, 80 and 100.
				posX -= width;
				break;
			case ALIGN.CENTER :
				posX -= width / 2.0f;
				break;
		}		

		foreach ( GUIQuadObj obj in mList )
		{
		    if( obj.mParent == null)
		    {
			    obj.Location = new Vector2( posX , obj.Location.y );
		    }
		    else
		    {
		        // Parented objects only refresh their transform, yet their width still advances
		        // posX.
		        obj.UpdateTransform();
		    }

			posX += obj.mWidth;
		}
	}

	public void readyNumberIdx( int _base , int _minus )
	{
		mNumberBase = _base;
		mNumberMinus = _minus;
	}
	
	public int setGroupParent( GUIQuadObj objParent , int _x , int _y )
	{
		if ( mList.Count == 0 )
		{
			return 0;
		}
		
		if ( mObjRoot == null )
		{
			return 0;
		}
		
		mBase.setParent( mObjRoot , objParent , ( int )( _x + mOffsetX ) , _y );
		
		// Refreshes the root and all its children so the digits follow the new parent.
		mObjRoot.BroadcastMessage( "UpdateTransform" );

		return _x;
	}

	public int setGroupParent( GUIQuadObj objParent )
	{
		if ( mList.Count == 0 )
		{
			return 0;
		}
		
		if ( mObjRoot == null )
		{
			return 0;
		}
		
		mBase.setParent( mObjRoot , objParent );
		
		mObjRoot.BroadcastMessage( "UpdateTransform" );
		
		return 0;
	}
	
	public int setNumber( int _number , Vector2 _pos , int _gab , ALIGN _align )
	{
		clear();
		
		// Clearing first resets mObjRoot, so the new number's first glyph becomes the group root.
		return addNumber( _number , _pos , _gab , _align );
	}
		
	public int addNumber( int _number , Vector2 _pos , int _gab , ALIGN _align )
	{
		string _sNumber = _number.ToString();
		
		char[] _sChar = _sNumber.ToCharArray();
		
		int width = 0;
		
		if ( _gab == 0 )
		{
			foreach ( char ch in _sChar )
			{
				if ( ch == '-' )
				{
					width += mBase.getWidth( mNumberMinus );
				}
				else
				{
					width += mBase.getWidth( mNumberBase + ( ch - '0' ) );
				}
			}
		}
		else
		{
			// With a fixed _gab, 3 characters at 10 give width 30; otherwise each glyph's sprite
			// width is summed.
			width = _sChar.Length*_gab;
		}

		switch ( _align )
		{
			case ALIGN.LEFT :
				mOffsetX = 0;
				break;
			case ALIGN.RIGHT :
				mOffsetX = -width;
				break;
			case ALIGN.CENTER :
				mOffsetX = - width / 2.0f;
				break;
		}

		float posX = _pos.x + mOffsetX;

		float offs = 0;
		
		GUIQuadObj root = null;
		GUIQuadObj obj = null;
		
		foreach ( char ch in _sChar )
		{
			if ( ch == '-' )
			{
				obj = mBase.addUi( mNumberMinus , mGroupIdx - 1 );
			}
			else
			{
				obj = mBase.addUi( mNumberBase + ( ch - '0' ) , mGroupIdx - 1 );
			}
			
			if ( root == null )
			{
				root = obj;
				mBase.setPos( obj , posX , _pos.y );

				// group의 기준 object
				if ( mObjRoot == null )
				{
					mObjRoot = root;
				}
				else
				{
					// A later number's first glyph is attached to the existing root's parent, when
					// that parent is a GUIQuadObj, at posX and _pos.y.
					GUIQuadObj objP = ( mObjRoot.transform.parent.gameObject.GetComponent( typeof( GUIQuadObj ) ) ) as GUIQuadObj;
					
					if ( objP != null )
					{
						mBase.setParent( obj , objP , ( int )( posX ) , ( int )( _pos.y ) );
					}
				}
			}
			else
			{
				// Following glyphs sit at local offsets from the first glyph, advancing by each
				// glyph width or by _gab.
				mBase.setParent( obj , root , offs , 0 );
			}

			offs += ( _gab == 0 ) ? obj.mWidth : _gab;
		}
		
		int _metricNumber = 0;
		// Returns the edge opposite the alignment: LEFT and CENTER give the right edge, RIGHT the
		// left edge. E.g. glyphs 8 and 12 wide, RIGHT at x=100: posX=80, returns 80.
		switch ( _align )
		{
			case ALIGN.LEFT :
				_metricNumber = ( int )posX + width;
				break;
			case ALIGN.RIGHT :
				_metricNumber = ( int )posX;
				break;
			case ALIGN.CENTER :
				_metricNumber = ( int )posX + width;
				break;
		}
		
		return _metricNumber;
	}
}
