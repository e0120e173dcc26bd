/*
 * Drives the game table's visuals: dice faces, turn signs, the remaining-tile counter, the glass
 * cover fade, the east sign and the table texture. Animation events arrive through
 * OnAnimationEvent. That handler clears the playing flag, applies the dice, and reports wall and
 * dice stages to CGame via OnTableEvent. SetAnimation starts clips and records the wall-down
 * status. GlassFade only arms a fade, and Update runs it frame by frame. Awake sets the initial
 * status and dice before Start looks up child objects and the CGame component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CTable : MonoBehaviour
{
	private CGame			m_scpGame;
	public Animation m_AnimTarget;
	private eTableStatus	m_eStatus;
	public GameObject		m_goDieWindow;
	public GameObject		m_goDice1;
	public GameObject		m_goDice2;
	public GameObject		m_goRiichiBarRoot;
	public GameObject		m_goTileCounter;
	GameObject		m_goGlass;
	GameObject		m_goTablePlane;
	protected bool	m_bAnimPlay;
	const float		GLASS_FADE_TIME = 2.0f;
	int				m_glassFade;
	float			m_glassFadeFrom;
	float			m_glassFadeTo;
	float			m_glassFadeTimeElapse;
	/// <summary>
	/// Dice numbers to show after a roll. The setters only store the values; the dice turn when
	/// Awake or the change_dice event calls ApplyDiceNum.
	/// </summary>
	sbyte m_dice_num1 = 1;
	public sbyte dice_num1
	{
		get { return m_dice_num1; }
		set { m_dice_num1 = value; }
	}
	sbyte m_dice_num2 = 1;
	
	public sbyte dice_num2
	{
		get { return m_dice_num2; }
		set { m_dice_num2 = value; }
	}



	/// <summary>
	/// Sets each die's local rotation from a fixed table for numbers 1 to 6. The two dice use
	/// different tables, and any other value leaves that die's rotation unchanged.
	/// </summary>
	private void ApplyDiceNum(sbyte num1, sbyte num2)
	{
		switch (num1)
		{
			case 1:
				m_goDice1.transform.localRotation = Quaternion.Euler(0,0,90);
				break;

			case 2:

				m_goDice1.transform.localRotation = Quaternion.Euler(0,90,0);
				break;

			case 3:
				m_goDice1.transform.localRotation = Quaternion.Euler(0,0,0);
				break;

			case 4:
				m_goDice1.transform.localRotation = Quaternion.Euler(0,180,0);
				break;

			case 5:
				m_goDice1.transform.localRotation = Quaternion.Euler(0,-90,0);
				break;

			case 6:
				m_goDice1.transform.localRotation = Quaternion.Euler(0,0,-90);
				break;

			default:
				break;
		}

		switch (num2)
		{
			case 1:
				m_goDice2.transform.localRotation = Quaternion.Euler(90, 0,0);
				break;

			case 2:
				m_goDice2.transform.localRotation = Quaternion.Euler(180,0,0);
				break;
			
			case 3:
				m_goDice2.transform.localRotation = Quaternion.Euler(0,90,0);
				break;

			case 4:
				m_goDice2.transform.localRotation = Quaternion.Euler(0,-90,0);
				break;

			case 5:
				m_goDice2.transform.localRotation = Quaternion.Euler(0,0,0);
				break;

			case 6:
				m_goDice2.transform.localRotation = Quaternion.Euler(-90,0,0);
				break;

			default:
				break;
		}
	}

	public eTableStatus status
	{
		get { return m_eStatus; }
		set { m_eStatus = value; }
	}
	/// <summary>
	/// One turn-sign object per seat, indexed 0 to 3 in the order Start finds them.
	/// </summary>
	GameObject[]	m_goTurnSign = new GameObject[4];
	
	
	/// <summary>
	/// The public riichi-bar and counter fields are overwritten here with child lookups. An object
	/// named Game with a CGame component must exist before the table texture can be read from its
	/// settings.
	/// </summary>
	void Start ()
	{
		m_goRiichiBarRoot = CUtil.FindChild(gameObject, "RiichiBarRoot");
		m_goTileCounter = CUtil.FindChild(gameObject, "counterF_dx");
		m_goGlass = CUtil.FindChild(gameObject, "DieBox_glass");
		m_goTablePlane = CUtil.FindChild(gameObject, "gameRoom1");
		m_goTurnSign[0] = CUtil.FindChild(gameObject, "tsG");
		m_goTurnSign[1] = CUtil.FindChild(gameObject, "tsR");
		m_goTurnSign[2] = CUtil.FindChild(gameObject, "tsO");
		m_goTurnSign[3] = CUtil.FindChild(gameObject, "tsB");
		
		SetVisibleTurnSign(false);

		GameObject goGame = GameObject.Find("Game");
		m_scpGame = (CGame)goGame.GetComponent(typeof(CGame));

		SetTableTexture(m_scpGame.m_scpGlobal.m_scpSetting.m_eTableType);
	}

	/// <summary>
	/// Hides all four signs. Stopping by name ends every blink coroutine started with the string
	/// form, which is why the single-seat overload starts it by name.
	/// </summary>
	public void SetVisibleTurnSign(bool visible)
	{
		foreach( GameObject sign in m_goTurnSign )
			sign.active = visible;

		if( !visible ) 
			StopCoroutine("TurnSignAni");
	}

	public void SetVisibleTurnSign(bool visible, sbyte player_index)
	{
		// Indexes outside 0 to 3 are ignored. Hiding a single sign does not stop its blink
		// coroutine.
		if(0 <= player_index && player_index<m_goTurnSign.Length )
		{
			m_goTurnSign[player_index].active = visible;
			if( visible ) 
				StartCoroutine("TurnSignAni", player_index);
		}
	}

	/// <summary>
	/// Blinks a sign by moving its alpha between 0 and 1 every 0.03 s, at 1 / 0.32 = 3.125 per
	/// second, or 0.09375 per step. Starting at 1, the first step overshoots to 1.094, is clamped
	/// to 1 and reverses direction. A full fade out and back therefore takes about 0.64 s, and the
	/// loop runs until stopped.
	/// </summary>
	IEnumerator TurnSignAni(sbyte player_index)
	{
		float	fAlpha		= 1.0f;
		float	fAniTime	= 0.32f;
		float	fAlphaDelta = ((float)fAlpha/(float)fAniTime);

		MeshRenderer meshTurnsign = (MeshRenderer)m_goTurnSign[player_index].GetComponent(typeof(MeshRenderer));
		while(true)
		{
			yield return new WaitForSeconds(0.03f);
			fAlpha += fAlphaDelta* 0.03f;
			
			//turn sign 깜빡임 처리
			if(fAlpha <= 0)
			{
				fAlpha = 0;
				fAlphaDelta *= -1;
			}
			else if(fAlpha >= 1)
			{
				fAlpha = 1.0f;
				fAlphaDelta *= -1;
			}
			
			Color color = meshTurnsign.materials[0].color;
			color.a = fAlpha;
			meshTurnsign.materials[0].color = color;
		}
	}

	/// <summary>
	/// Runs before Start, so the initial status and the default dice faces of 1 and 1 are set
	/// before any other call.
	/// </summary>
	void Awake()
	{
		m_eStatus = eTableStatus.eTS_NORMAL;
		
		ApplyDiceNum(m_dice_num1, m_dice_num2);
	}
	// 대국 요청 시 테이블 초기화
	public void StartUp()
	{
	}

	public void SetRemainTileCount(short count)
	{
		CTileCounter scpTileCounter = (CTileCounter)m_goTileCounter.GetComponent(typeof(CTileCounter));
		
		scpTileCounter.SetTileCount(count);
		
		// Only the exact value 20 triggers the alert sound and the blinking. Blinking stays on
		// until GukStartUp turns it off.
		if( count == 20 ) 
		{
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PAEREMAINALERT);
			scpTileCounter.Blink = true;
		}
	}

	public void ShowTileCounter(bool bShow)
	{
		// Hiding the counter also hides the east sign. Both showing and hiding start a glass fade
		// toward the matching alpha.
		if( bShow) CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_PAEREMAIN);
		else ShowEastSign(false);

		GlassFade(bShow);

		CTileCounter scpTileCounter = (CTileCounter)m_goTileCounter.GetComponent(typeof(CTileCounter));
		scpTileCounter.Show(bShow);
	}
	
	public void GukStartUp()
	{
		GlassFade(false);
		SetVisibleTurnSign(false);
		CTileCounter scpTileCounter = (CTileCounter)m_goTileCounter.GetComponent(typeof(CTileCounter));
		scpTileCounter.Blink = false;
	}

	public void GukCleanUp()
	{
		//리치바 삭제
		if (m_goRiichiBarRoot!=null && m_goRiichiBarRoot.transform.childCount > 0)
		{
			// Destroy takes effect after the current frame, so destroying children while
			// enumerating them does not skip any.
			foreach(Transform trans in m_goRiichiBarRoot.transform)
			{
				GameObject.Destroy(trans.gameObject);
			}
		}
	}

	/// <summary>
	/// Only arms the fade; Update performs it. The start alpha is the glass's current alpha, so an
	/// interrupted fade continues from where it stopped. The colour channels, however, restart from
	/// 1 in mode 1 or 0 in mode 2.
	/// </summary>
	void GlassFade(bool bOn)
	{
		m_glassFadeTimeElapse = 0.0f;
		m_glassFadeFrom = m_goGlass.renderer.material.color.a;
		if( bOn ) 
		{
			m_glassFade = 1;
			m_glassFadeTo = 0.843f;
		}
		else 
		{
			m_glassFade = 2;
			m_glassFadeTo = 0.234f;
		}
	}

	public void SetPlayer(sbyte playerMe, sbyte playerLead)
	{
		GameObject goTurnSignRoot = CUtil.FindChild(gameObject, "direG");
		// Turns the sign root by 90 degrees per seat around Y: lead 0 gives -90 and lead 2 gives
		// -270.
		goTurnSignRoot.transform.rotation = Quaternion.Euler(0, (-90 * (playerLead + 1)),0);

		// Turns the counter to the local player's seat: playerMe 1 gives -90 degrees.
		m_goTileCounter.transform.rotation = Quaternion.Euler(0, (-90 * playerMe),0);

	}
	/// <summary>
	/// Receives forwarded table animation events, such as those CTableAnimEvent adds. Events
	/// without an animation state are dropped.
	/// </summary>
	void OnAnimationEvent(AnimationEvent animEvent)
	{
		if( animEvent.animationState == null ) return;
		// animEnd clears the flag that SetAnimation set, so IsPlayAnim returns false once any clip
		// ends.
		if( animEvent.stringParameter == "animEnd" ) m_bAnimPlay = false;
		else if(animEvent.stringParameter == "change_dice")
		{
			// Partway through the roll the dice switch to the stored numbers, so dice_num1 and
			// dice_num2 must be set before the roll reaches this point.
			ApplyDiceNum(m_dice_num1, m_dice_num2);
		}
		else if(animEvent.stringParameter == "animEnd_walldown")
		{
			CUtil.Log("Table AnimEnd WALLDOWNED");
			m_eStatus = eTableStatus.eTS_WALLDOWNED;
			// CGame learns the new status through its OnTableEvent message.
			m_scpGame.SendMessage("OnTableEvent", m_eStatus);
		}
		else if(animEvent.stringParameter == "animEnd_wallup")
		{
			CUtil.Log("Table AnimEnd WALLUP");
			m_eStatus = eTableStatus.eTS_WALLUPED;
			m_scpGame.SendMessage("OnTableEvent", m_eStatus);
		}
		else if(animEvent.stringParameter == "animEnd_diceroll")
		{
			CUtil.Log("Table AnimEnd DICEROLLED");
			m_eStatus = eTableStatus.eTS_DICEROLLED;
			m_scpGame.SendMessage("OnTableEvent", m_eStatus);
		}
	}

	void Update()
	{
		// m_glassFade is 0 when idle, 1 when fading toward the shown state and 2 when fading
		// toward the hidden one.
		if( m_glassFade != 0 )
		{
			// Progress runs from 0 to 1 over GLASS_FADE_TIME seconds. At 60 frames per second each
			// frame adds about 0.0083, so the fade ends after 120 frames. SmoothStep clamps, so
			// overshooting 1 on the last frame still yields the target values.
			m_glassFadeTimeElapse += Time.deltaTime/GLASS_FADE_TIME;
			Color color = m_goGlass.renderer.material.color;
			color.a = Mathf.SmoothStep(m_glassFadeFrom, m_glassFadeTo, m_glassFadeTimeElapse);
			if( m_glassFade == 1 )
			{
				// Showing darkens the glass from white to black while its alpha moves to 0.843.
				// Hiding goes back to white, with alpha 0.234.
				color.r = Mathf.SmoothStep(1.0f, 0.0f, m_glassFadeTimeElapse);
				color.g = Mathf.SmoothStep(1.0f, 0.0f, m_glassFadeTimeElapse);
				color.b = Mathf.SmoothStep(1.0f, 0.0f, m_glassFadeTimeElapse);
			}
			else if( m_glassFade == 2 )
			{
				color.r = Mathf.SmoothStep(0.0f, 1.0f, m_glassFadeTimeElapse);
				color.g = Mathf.SmoothStep(0.0f, 1.0f, m_glassFadeTimeElapse);
				color.b = Mathf.SmoothStep(0.0f, 1.0f, m_glassFadeTimeElapse);
			}
			m_goGlass.renderer.material.color = color;

			if( m_glassFadeTimeElapse >= 1 )
			{
				m_glassFade = 0;
			}
		}
	}

	public void SetAnimation(string strAnim)
	{
		// Rewinding first makes a repeated request restart the clip from the beginning instead of
		// continuing it.
		if(m_AnimTarget.IsPlaying(strAnim))
		{
			m_AnimTarget.Rewind(strAnim);
		}
		// Stays true until the clip's animEnd event arrives through OnAnimationEvent.
		m_bAnimPlay = true;
		m_AnimTarget.Play(strAnim);
		if( strAnim == "walldown" )
		{
			m_eStatus = eTableStatus.eTS_WALLDOWN;
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_READY01);
		}
		else if( strAnim == "wallup" )
		{
			CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_READY02);
		}
	}
	
	public bool IsPlayAnim()
	{
		return m_bAnimPlay;
	}

	public enum eTableStatus
	{
		eTS_NORMAL,
		eTS_WALLDOWN,
		eTS_WALLDOWNED,
		eTS_WALLUP,
		eTS_WALLUPED,
		eTS_DICEROLLED,
		eTS_CASTLEDOWN,
		eTS_CASTLEDOWNED,
		eTS_CASTLEUP,
		eTS_CASTLEUPED,
	};
	
	/// <summary>
	/// Starts the roll. The dice show their new faces at the change_dice event, and CGame is told
	/// when the roll ends.
	/// </summary>
	void OnRollDice()
	{
		SetAnimation("diceroll");
		CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DICE01);
		CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DICE02);
		m_scpGame.GetEffectManager().Add(CEffectManager.TYPE.DICE_SPIN_LINE, new Vector3(0, 0, 0), Quaternion.identity, false);
		ShowEastSign(true);
	}

	public bool riichi(sbyte player_turn)
	{
		return true;
	}

	public void ShowEastSign(bool bShow)
	{
		GameObject scoreBoard = CUtil.FindChild(gameObject, "pCube50");
		GameObject signRoot = CUtil.FindChild(gameObject, "east_sign");
		GameObject signEast = CUtil.FindChild(signRoot, "east");
		if( bShow )
		{
			// Aligns the east sign with the score board's current yaw plus 90 degrees. Hiding only
			// disables the renderer and leaves the rotation as it is.
			signRoot.transform.rotation = Quaternion.Euler(0, scoreBoard.transform.eulerAngles.y+90, 0);
			signEast.renderer.enabled = true;
		}
		else
		{
			signEast.renderer.enabled = false;
		}
	}

	public void set_timer(float time)
	{

	}
	public void set_show_remain_count(bool show)
	{

	}

	public void SetTableTexture(GlobalDefines.MJ_TABLE_TYPE type)
	{
		string file;
		switch(type)
		{
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN:
		// Default shares the green branch, so any unlisted type loads the green texture.
		default:
			file = "TableTexture/table_green";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE:
			file = "TableTexture/table_blue";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW:
			file = "TableTexture/table_yellow";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED:
			file = "TableTexture/table_red";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_VILOLET:
			file = "TableTexture/table_violet";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_COBALT:
			file = "TableTexture/table_cobalt";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_OLIVE_GREEN:
			file = "TableTexture/table_oliveGreen";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GRAY:
			file = "TableTexture/table_gray";
			break;

		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN_P:
			file = "TableTexture/table_green_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE_P:
			file = "TableTexture/table_blue_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW_P:
			file = "TableTexture/table_yellow_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED_P:
			file = "TableTexture/table_red_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_VILOLET_P:
			file = "TableTexture/table_violet_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_COBALT_P:
			file = "TableTexture/table_cobalt_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_OLIVE_GREEN_P:
			file = "TableTexture/table_oliveGreen_p";
			break;
		case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GRAY_P:
			file = "TableTexture/table_gray_p";
			break;
		}
		
		// The texture is loaded with the tga extension and replaces the main texture of the table
		// plane's material.
		Texture tex = CResourceManager.Instance.Load(file, "tga") as Texture;
		m_goTablePlane.renderer.material.mainTexture = tex;
	}
}
