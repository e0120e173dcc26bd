/*
 * Wraps one IMGUI button: a GUIStyle whose background textures are loaded by name from a base
 * path, a screen rect, and enable and visible flags. Call setFilePath before setStyle(name,
 * style), because setFilePath creates the style. Call setRect before setStyleOffset, because
 * setRect resets the texture rect. OnGui runs on each GUI pass and reports a click only while the
 * button is visible, styled and enabled.
 */
using UnityEngine;

public class CButton {
	
	public enum eStyle{
		BS_NORMAL,
		BS_TOUCH,
		BS_DISABLE,
		BS_NORMAL_ON,
		BS_TOUCH_ON,
		BS_DISABLE_ON,
	}
	protected bool			mEnable;
	protected bool			mVisible;
	
	protected GUIStyle		mStyle;
	protected Texture2D		mTexDisable;
	/// <summary>
	/// Hit and draw area passed to CGlobal.Button.
	/// </summary>
	protected Rect			mRect;
	
	/// <summary>
	/// Rect for the disabled texture. It starts equal to mRect and setStyleOffset shifts and
	/// resizes it.
	/// </summary>
	protected Rect			mRectTexture;
	
	protected string		mBasePath;
	protected string		mStr;
	
	public CButton(){
		mEnable = true;
		mVisible = true;
	}
	
	public virtual void release(){
		mStyle = null;
		mTexDisable = null;
		mBasePath = string.Empty;
	}

    public void setString(string str) {
        mStr = str;
    }
	
	public bool getEnable(){return mEnable;}	
	public void setEnable(bool enable) {
		mEnable = enable;
	}
	
	public bool getVisible(){return mVisible;}
	public void setVisible(bool visible){mVisible = visible;}
	
	public Rect getRect(){return mRect;}
	public void setRect(Rect _rect){
		mRect = _rect;
		mRectTexture = _rect;
	}

	public bool setStyle(GUIStyle _style){
		if(null == _style){
			CUtil.LogError("if ( _mStyle == null )");
			return false;
		}
		mStyle = _style;
		mEnable = true;
		return true;
	}
	
	public GUIStyle getStyle() { return mStyle; }
	
	public virtual bool OnGui(){
		if(!mVisible){
			return false;
		}
		
		if(null == mStyle){
			return false;
		}
			
		if(mEnable){
			if(CGlobal.Button(mRect, string.Empty, mStyle)){
                return true;
			}
		} else {
			// With no disabled texture, the styled button is drawn with GUI.enabled off, so it
			// renders greyed and ignores input. The previous GUI.enabled is restored afterwards so
			// later controls are unaffected.
			if(null == mTexDisable){
				bool prevEnable			= GUI.enabled;
				GUI.enabled				= false;
				CGlobal.Button(mRect, string.Empty, mStyle);
				GUI.enabled				= prevEnable;
			} else {
				// The texture is drawn only on Repaint events, so layout and input passes do
				// nothing for a disabled button.
				if(Event.current.type == EventType.Repaint){
					GUI.DrawTexture(mRectTexture, mTexDisable);
				}
			}
		}
		return false;
	}
	
	public bool setFilePath(string _path){
		// A null path throws here, before any style is created.
		mBasePath = (string)_path.Clone();
		if(null == mStyle){
			mStyle = new GUIStyle();
		}
		return true;
	}
	
	public virtual bool setStyle(string _name, eStyle _style){
		if(null == mStyle){
			return false;
		}
		
		string			full_path;
		Texture2D		tex;
		
		full_path			= mBasePath + _name;
        tex = CResourceManager.Instance.Load(full_path, "png") as Texture2D;
        if (null != tex){
			switch(_style){
				case eStyle.BS_NORMAL:{
					// Hover shares the normal texture, so the button does not change on
					// mouse-over.
					mStyle.normal.background			= tex;
					mStyle.hover.background				= tex;
				}break;
				case eStyle.BS_TOUCH:{
					mStyle.active.background			= tex;
				}break;
				case eStyle.BS_DISABLE:{
					mTexDisable							= tex;
				}break;
				// The ON variants land here and still return true once the texture loads;
				// CToggleButton handles them in its override.
				default: break;
			}
			return true;
		}else{
			CUtil.LogError("CButton::setStyle => Can't Find Texture File : " + full_path);
		}
		
		return false;
	}
	
	public bool setStyleOffset(Rect offset){
		if(null == mStyle){
			CUtil.Log("CButton::setStyleOffset => Not Have Style ");
		    return false;
		}
		// Example: rect (100,50,80,40) and offset (5,-3,90,46) give a fixed 90x46 style, overflow
		// left -5 right 5 top 3 bottom -3, and a texture rect of (105,47,90,46).
		mStyle.fixedWidth		= offset.width;
		mStyle.fixedHeight		= offset.height;
		mStyle.overflow			= new RectOffset((int)-offset.x, (int)offset.x, (int)-offset.y, (int)offset.y);
		
		mRectTexture.width		= offset.width;
		mRectTexture.height		= offset.height;
		mRectTexture.x			+= offset.x;
		mRectTexture.y			+= offset.y;
		return true;
	}
}
