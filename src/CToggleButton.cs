/*
 * Extends CButton into an on/off toggle. The ON textures go into the style's onNormal, onHover and
 * onActive states, and a separate texture can stand in when the button is disabled while on. All
 * three draw methods apply the same visible, style and enabled checks. OnGui toggles and reports
 * changes, OnGuiEx acts as a plain button, and OnGuiExDisableRelease reports a toggle that comes
 * back on without storing it.
 */
using UnityEngine;

public class CToggleButton : CButton
{
	/// <summary>
	/// Public so that CToggleButtonGroup can read and force the state.
	/// </summary>
	public bool				mOn;
	/// <summary>
	/// Drawn instead of mTexDisable when the button is disabled and mOn is true.
	/// </summary>
	public Texture2D		mTexOnDisable;
	
	public CToggleButton() : base(){
		mEnable = true;
		mVisible = true;
	}
	
	public override void release ()
	{
		base.release ();
		mOn = false;
		mTexOnDisable = null;
	}

    /// <summary>
    /// Draws through CGlobal.Button as CButton.OnGui does, so it neither reads nor changes mOn or
    /// mStr.
    /// </summary>
    public bool OnGuiEx()
    {
        if (!mVisible)
        {
            return false;
        }

        if (null == mStyle)
        {
            return false;
        }

        if (mEnable)
        {
            if (CGlobal.Button(mRect, string.Empty, mStyle))
            {
                return true;
            }
        }
        else
        {
            if (null == mTexDisable)
            {
                bool prevEnable = GUI.enabled;
                GUI.enabled = false;
                CGlobal.Button(mRect, string.Empty, mStyle);
                GUI.enabled = prevEnable;
            }
            else
            {
                if (Event.current.type == EventType.Repaint)
                {
                    GUI.DrawTexture(mRectTexture, mTexDisable);
                }
            }
        }
        return false;
    }


    public bool OnGuiExDisableRelease()
    {
        if (!mVisible)
        {
            return false;
        }

        if (null == mStyle)
        {
            return false;
        }

        if (mEnable)
        {
            
            bool prevOn = mOn;
            // When the toggle reports on, true is returned before mOn is assigned, so mOn keeps
            // its prior value. Otherwise mOn becomes false, and true is returned only if it was on
            // before.
            bool bToggle = CGlobal.Toggle(mRect, mOn, string.Empty, mStyle);

            if (bToggle)
            {
                return true;
            }

            mOn = bToggle;

            if (mOn != prevOn)
            {
                return true;
            }
            
        }
        else
        {
            // The disabled image follows the current state. With no image for that state, the
            // toggle is drawn greyed through GUI.enabled.
            Texture2D texToBackEvent = mOn ? mTexOnDisable : mTexDisable;

            if (null == texToBackEvent)
            {
                bool prevEnable = GUI.enabled;
                GUI.enabled = false;
                CGlobal.Toggle(mRect, mOn, string.Empty, mStyle);
                GUI.enabled = prevEnable;
            }
            else
            {
                if (Event.current.type == EventType.Repaint)
                {
                    GUI.DrawTexture(mRectTexture, texToBackEvent);
                }
            }
        }
        return false;
    }

	public override bool OnGui ()
	{
		if(!mVisible){
            return false;
		}
		
		if(null == mStyle){
			return false;
		}
			
		if(mEnable){
			bool prevOn = mOn;
			// Unlike the two Ex methods, this one passes mStr as the label.
			mOn = CGlobal.Toggle( mRect, mOn, mStr, mStyle);
			if( prevOn != mOn ){
				return true;
			}
		} else {
			Texture2D toUse = mOn ? mTexOnDisable : mTexDisable;
			if(null == toUse){
				bool prevEnable			= GUI.enabled;
				GUI.enabled				= false;
				CGlobal.Toggle(mRect,mOn, mStr, mStyle);
				GUI.enabled				= prevEnable;
			} else {
				if(Event.current.type == EventType.Repaint){
					GUI.DrawTexture(mRectTexture, toUse);
				}
			}
		}
		return false;
	}
	
	public override bool setStyle(string _name, eStyle _style){
		if(null == mStyle){
			return false;
		}
		
		string			full_path;
		Texture2D		tex;
		
		full_path			= mBasePath + _name;
		
        tex = CResourceManager.Instance.Load(full_path,"png") as Texture2D;
		if(null != tex){
			switch(_style){
				case eStyle.BS_NORMAL_ON:{
					mStyle.onNormal.background			= tex;
					mStyle.onHover.background			= tex;
				}break;
				case eStyle.BS_TOUCH_ON:{
					mStyle.onActive.background			= tex;
				}break;
				case eStyle.BS_DISABLE_ON:{
					mTexOnDisable						= tex;
				}break;
				// Styles without ON go to CButton.setStyle, which loads the same file again and
				// sets the normal, active or disabled texture.
				default: return base.setStyle(_name, _style);
			}

			return true;
		}else{
			// A missing texture logs here and returns false without calling the base.
			CUtil.LogError("CToggleButton::setStyle => Can't Find Texture File : " + full_path);
		}
		
		return false;
	}
	
	/// <summary>
	/// Needs mStyle, so call it after setFilePath or setStyle(GUIStyle).
	/// </summary>
	public void SetBorder( RectOffset rcBorder ){
		mStyle.border		= rcBorder;
	}
}
