
/*
 * Debug admin panel: a toggle drawn in OnGUI opens a window of toolbars, sliders and buttons. Each
 * of them sends one admin SET command through admin_game_command_send_packet, carrying the local
 * UID, the kind of data, 0 and the chosen value. Start must find a GameObject named Game with a
 * CGame component before any command is sent. The tumo picker builds a tile name from the selected
 * type's prefix and, for the three suited types, a number from 1 to 9.
 */
using UnityEngine;

public class CGameAdminCommand : MonoBehaviour
{
	#region setting
	private readonly string[] CHANGE_JAN = { "Change Jan 1", "Change Jan 2" };
	private readonly string[] CHANGE_GUK = { "Change Guk 1", "Change Guk 2", "Change Guk 3", "Change Guk 4" };
	/// <summary>
	/// TILE_TYPE and TILE_TYPE_CONVERT are parallel: index i of TILE_TYPE is a button label, and
	/// index i of TILE_TYPE_CONVERT is the prefix passed to MJWcsToTiletype. Indices 7 to 9 take a
	/// number.
	/// </summary>
	private readonly string[] TILE_TYPE = { "east", "south", "west", "north", "white", "bal", "joong", "man", "tong", "sak" };
	private readonly string[] TILE_TYPE_CONVERT = { "ton", "nan", "sha", "pei", "haku", "hatsu", "chun", "m", "t", "s" };

	/// <summary>
	/// Passed as the toolbar selection so no button shows as pressed. Toolbar returns another index
	/// only in the frame a button is clicked, so each click sends one command.
	/// </summary>
	private const int INVALID_SELECT = -1;
	private const int ADMIN_WINDOW_ID = 1000;

	private CGame m_scpGame;
	private Rect rcWindow = new Rect(100, 100, 800, 500);

	private int m_selectBonjang = 0;
	private int m_selectRichibar = 0;
	private int m_selectTumibar = 0;
	private int m_selectTumoType = 0;
	private int m_selectTumoNum = 1;

	#endregion

	private bool m_showCommandWindow = false;

	// Use this for initialization
	void Start()
	{
		GameObject obj = GameObject.Find("Game");
		m_scpGame = (CGame)obj.GetComponent(typeof(CGame));
	}

	void OnGUI()
	{
		m_showCommandWindow = CGlobal.Toggle(new Rect(3, 94, 50, 20), m_showCommandWindow, "admin");

		if (m_showCommandWindow)
		{
			GUI.Window(ADMIN_WINDOW_ID, rcWindow, CommandWindow, string.Empty);
		}
	}

	void CommandWindow(int id)
	{
		int nSelect;

		// jang change.
		nSelect = GUI.Toolbar(new Rect(10, 30, 200, 50), INVALID_SELECT, CHANGE_JAN);
		if (nSelect != INVALID_SELECT)
		{
			// nSelect is the 0-based button index, so Change Jan 1 sends 0.
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_JANG, 0, nSelect);
		}

		//change guk
		nSelect = GUI.Toolbar(new Rect(10, 100, 400, 50), INVALID_SELECT, CHANGE_GUK);
		if (nSelect != INVALID_SELECT)
		{
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_GUK, 0, nSelect);
		}

		// change bonjang
		m_selectBonjang = (int)GUI.HorizontalSlider(new Rect(10, 190, 210, 10), m_selectBonjang, 0, 21);
		// The slider value (0 to 21) is cast to int, which truncates, so 20.7 becomes 20.
		if (CGlobal.Button(new Rect(260, 170, 150, 50), "Change BonJang(" + m_selectBonjang + ")"))
		{
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_REPEAT, 0, m_selectBonjang);
		}

		// change richibar
		m_selectRichibar = (int)GUI.HorizontalSlider(new Rect(10, 260, 210, 10), m_selectRichibar, 0, 21);
		if (CGlobal.Button(new Rect(260, 240, 150, 50), "Change RichBar(" + m_selectRichibar + ")"))
		{
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_RICHIBAR, 0, m_selectRichibar);
		}

		// change tumibar
		m_selectTumibar = (int)GUI.HorizontalSlider(new Rect(10, 330, 210, 10), m_selectTumibar, 0, 21);
		if (CGlobal.Button(new Rect(260, 310, 150, 50), "Change TumiBar(" + m_selectTumibar + ")"))
		{
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_TUMIBAR, 0, m_selectTumibar);
		}

		// change tumo
		for (int i = 0; i < TILE_TYPE.Length; i++)
		{
			// Seven toggles per row: index 8 sits at x 69, y 420. A toggle that returns true
			// becomes the selection, and only the selected one is drawn as on, so they act as a
			// single choice.
			if (CGlobal.Toggle(new Rect(10 + 59 * (i % 7), 380 + 40 * (i / 7), 59, 40), m_selectTumoType == i, TILE_TYPE[i]))
			{
				m_selectTumoType = i;
			}
		}

		// Only man, tong and sak (indices 7 to 9) show the number slider.
		if (m_selectTumoType > 6)
		{
			m_selectTumoNum = (int)GUI.HorizontalSlider(new Rect(187, 426, 210, 20), m_selectTumoNum, 1, 9);
			GUI.Label(new Rect(402, 420, 210, 20), m_selectTumoNum.ToString());
		}

		// For example, sak with number 5 gives "s5", while honour types use the prefix alone, such
		// as "haku".
		GlobalDefines.MJ_TILE_TYPE tumo = GlobalDefines.MJWcsToTiletype(TILE_TYPE_CONVERT[m_selectTumoType] + (m_selectTumoType > 6 ? m_selectTumoNum.ToString() : string.Empty));

		if (CGlobal.Button(new Rect(421, 400, 205, 50), "Set Tumo(" + tumo + ")"))
		{
			m_scpGame.admin_game_command_send_packet(m_scpGame.GetMyUID(), GlobalDefines.ADMIN_COMMAND.SET, GlobalDefines.ADMIN_DATA.SET_TUMOTILE, 0, (int)tumo);
		}
	}
}
