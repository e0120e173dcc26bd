/*
 * Base class for the lobby's popup dialogs, which share one stack, CLobby.m_dlgStack, with the top
 * dialog at index 0. Show(true) greys out the dialog currently on top, pushes this one, enables it
 * and calls OnEnter. Show(false) calls OnExit, pops this dialog and re-enables whichever dialog is
 * now on top. Both paths then update the lobby's dim curtain. Subclasses call Init in Awake so
 * m_scpLobby is set before Show runs, and they wrap their OnGUI in BeginGUI/EndGUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDialog : MonoBehaviour
{
	public enum eDLG_ID
	{
		/// <summary>
		/// IDs start at 20 and count up. Subclasses cast them to int as GUI.Window IDs, so each
		/// dialog type gets a distinct window ID.
		/// </summary>
		eDID_UNKNOWN = 20,
		eDID_NOTICE = 21,
		eDID_LOGIN_SELECT,
		eDID_LOGIN,
		eDID_MATCHCODE,
		eDID_MYINFO,
		eDID_CREATEACCOUNT,
		eDID_DELETE_ACCOUNT,
		eDID_CHANGE_PASSWORD,
		eDID_CHANGE_NAME,
		eDID_CHANGE_EMAIL,
		eDID_JOIN_WELCOME,
		eDID_MATCHCODESETTING,
		eDID_DISCONNECT,
		eDID_CREATE_ACCOUNT_SNS,
		eDID_SOCKET_DISCONNECT,
		eDID_POST_MATCHCODE,
		eDID_IDENTIFY,
		eDID_COUPON,
		eDID_TERMS,
		eDID_PHOTOPREVIEW,
		eDID_UPDATE_ALERT,
		eDID_FULL_VERSION,
		eDID_ANDROID_QUIT,
	}
	
	protected CLobby m_scpLobby;
	public int m_nDepth;

	private bool m_bTemp;
	private bool m_bEnable = true;
	
	[HideInInspector]
	public eDLG_ID m_eDlgID = eDLG_ID.eDID_UNKNOWN;
	protected void Init()
	{
		m_scpLobby = gameObject.GetComponent( typeof( CLobby ) ) as CLobby;
	}
	
	public virtual void Show(bool bShow)
	{	
		if( bShow )
		{
			if( m_scpLobby.m_dlgStack.Count > 0 )
			{
				m_scpLobby.m_dlgStack[0].SetEnable( false );
			}
			
			m_scpLobby.m_dlgStack.Insert( 0, this );
			
			enabled = true;
			
			OnEnter();
			
			CSoundManager.Instance.PlaySound( CSoundManager.SFX.SYS_POPALERT );
		}
		else
		{
			if( m_scpLobby.m_dlgStack.Count > 0 )
			{
				enabled = false;
				OnExit();
				
				m_scpLobby.m_dlgStack.Remove( this );
			}
			
			if( m_scpLobby.m_dlgStack.Count > 0 )
			{
				m_scpLobby.m_dlgStack[0].enabled = true;
				m_scpLobby.m_dlgStack[0].SetEnable( true );
			}
		}
		
		m_scpLobby.m_scpDlgCurtain.ShowDialogCurtain( m_scpLobby.IsExistDialog() );
	}
	
	public void BeginGUI()
	{
		CUtil.ReviseScale();
		// Keeps the caller's GUI.enabled so EndGUI can restore it; a lower dialog in the stack
		// draws greyed out because SetEnable(false) cleared m_bEnable.
		m_bTemp = GUI.enabled;
		GUI.enabled = m_bEnable;
	}
	
	public void EndGUI()
	{
		GUI.enabled = m_bTemp;
	}
	
	public void SetEnable(bool bEnable)
	{
		m_bEnable = bEnable;
	}
	
	protected virtual void OnEnter()
	{
		m_bEnable = true;
	}
	
	protected virtual void OnExit()
	{
	}
}
