/*
 * Base for lobby pages: a page ID, GUI depth 10, optional Enter and Exit hooks, and BeginGUI
 * rescaling the UI.
 */
using UnityEngine;

public abstract class CLobbyBasePage : MonoBehaviour
{
    public CLobby.eLobbyPage  m_ePageID;

    public abstract void BringWindowToBack();
	
	protected int    m_nDepth = 10;


    public virtual void Enter() {}
	public virtual void Exit() {}

    public void BeginGUI()
    {
		CUtil.ReviseScale();
    }
    public void EndGUI()
    {
    }

}
