/*
 * Takes a 12-character coupon code and sends it in uppercase over the game socket rather than the
 * message socket. The confirm button is enabled only at exactly 12 characters, and
 * isCorrectCouponChar then gates sending. A rejected code shows a notice and leaves the dialog
 * open, while a sent code raises the top curtain and hides the dialog. OnEnter clears the code
 * each time.
 */
using UnityEngine;

public class CDlgCoupon : CDialog
{
    void Awake()
    {
        Init();

        m_eDlgID = eDLG_ID.eDID_COUPON;
    }

    void Start()
    {
        // Centered like the other dialogs, but pushed 20 units below the vertical center.
        m_rcWindow = new Rect((CUtil.UiWidth() - m_rcWindow.width) / 2.0f, (CUtil.UiHeigth() - m_rcWindow.height) / 2.0f + 20.0f, m_rcWindow.width, m_rcWindow.height);
    }

    void OnGUI()
    {
        BeginGUI();

        GUI.depth = m_nDepth;
        GUI.skin = m_scpLobby.m_scpGlobal.m_skin;
        GUI.Window((int)m_eDlgID, m_rcWindow, DoWindow, string.Empty);

        EndGUI();

    }

    void DoWindow(int nWindowID)
    {
        GUI.Box(m_rcBox, string.Empty);

        CUtil.DrawTextBox(m_rcDescLabel, CStringTable.GetString("ST_COUPON_MESSAGE"), TextAnchor.MiddleCenter, null);

        CUtil.BeginFontScale();

        // The field caps input at 12 characters, so the length check below can only pass when the
        // cap is reached.
        m_strCode = GUI.TextField(CUtil.FontScaleRect(m_rcCouponField), m_strCode, 12);

        bool bCache = GUI.enabled;

        if (m_strCode.Length != 12)
            GUI.enabled = false;

        if( CGlobal.Button(CUtil.FontScaleRect(m_rcOk), CStringTable.GetString("ST_CONFIRM")))
        {
			if( m_scpLobby.m_scpGlobal.isCorrectCouponChar(m_strCode) )
			{
				SendCoupon();
            	Show(false);
			}
			else
			{
				m_scpLobby.ShowDialog(true, eDLG_ID.eDID_NOTICE, CStringTable.GetString("ST_COUPON_WRONG"));
			}
        }

        GUI.enabled = bCache;
        
        if (CGlobal.Button(CUtil.FontScaleRect(m_rcCancel), CStringTable.GetString("ST_CANCEL") ) )
        {
            Show(false);
        }
        CUtil.EndFontScale();
    }

    void SendCoupon()
    {
        CPacket.GsVerifyCoupon request = new CPacket.GsVerifyCoupon();

        // Uppercasing makes "ab12cd34ef56" and "AB12CD34EF56" send the same code; m_strCode itself
        // is replaced as well.
        m_strCode = m_strCode.ToUpper();
        CUtil.SafeBlockCopy_WSTR(m_strCode, request.couponCode);
        m_scpLobby.m_scpGlobal.m_scpSocketGame.SendPacket(request);

        m_scpLobby.m_scpDlgCurtain.ShowTopCurtain(true);
    }

    override protected void OnEnter()
    {
        base.OnEnter();

        m_strCode = string.Empty;
    }

    Rect m_rcWindow = new Rect(0, 0, 717, 258);

    string m_strCode = string.Empty;

    private Rect m_rcBox = new Rect(16, 16, 685, 128);
    private Rect m_rcCouponField = new Rect(31, 23, 665, 50);
    private Rect m_rcDescLabel = new Rect(31, 76, 665, 60);
    private Rect m_rcOk = new Rect(126, 159, 225, 56);
    private Rect m_rcCancel = new Rect(366, 159, 225, 56);
}
