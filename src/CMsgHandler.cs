/*
 * Base component for network message receivers. It holds a receive-enable flag that one CanReceive
 * overload reads and the other sets, plus empty virtual hooks for messages and dialogs that
 * subclasses override.
 */
using UnityEngine;

public class CMsgHandler : MonoBehaviour{

	private bool m_bCanReceive = true;

	public virtual bool CanReceive()
	{
		return m_bCanReceive;
	}

	public void CanReceive(bool bCanReceive)
	{
		m_bCanReceive = bCanReceive;
	}

	public virtual void OnMessage(ushort cmd, NetBuffer msg, bool bGame)
	{
	}
	public virtual void ShowDialog(bool bShow, CDialog.eDLG_ID type, string msg)
	{
	}
	
}
