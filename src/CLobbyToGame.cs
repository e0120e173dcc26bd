/*
 * Shows a dimmed loading screen over the lobby background while the scene named by the global
 * loading-scene setting loads. Awake caches the CGlobal component, which Start needs for the scene
 * name and language. Start sizes the camera, places the background, starts the load and shows the
 * platform indicator; OnGUI then draws the overlay and tip each frame.
 */
using UnityEngine;
 
/// <summary>
/// プレイゲームでゲームシーンへ
/// </summary>
public class CLobbyToGame : MonoBehaviour
{

	public Texture texBgBlack;
    // グローバル
    private CGlobal       m_scpGlobal;
           float          loadingTime;
           Rect           m_rcLodingCircle;

    Texture    texTip;								// tipテクスチャ

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // グローバルオブジェクトのスクリプトをGet
        GameObject oGlobal = GameObject.Find( "GlobalObject" );
        // Awake runs before Start, so the global script is ready when Start reads it; without an
        // object named GlobalObject, Find returns null and this line throws.
        m_scpGlobal = (CGlobal)oGlobal.GetComponent( typeof( CGlobal ) );
    }
	
    // Use this for initialization
	void Start ()
    {		
		// Cameraの設定
		GameObject MainCamera;
		MainCamera = GameObject.Find( "Main Camera" );
		Camera camera = (Camera)MainCamera.GetComponent( typeof( Camera ) );
		// An orthographic size of half the UI height makes the view span exactly the UI height
		// vertically.
		camera.orthographicSize = CUtil.UiHeigth() / 2.0f;
		
		// テクスチャを読み込む
		string name;
		
		name = "UiImage/common/UiLobby/lobby_bg";
		Texture tex = CResourceManager.Instance.Load( name, "png" ) as Texture;
		
		Renderer[] rdr = new Renderer[2];
		
		GameObject objBgL = GameObject.Find("BackgroundL");
		rdr[0] = (MeshRenderer)objBgL.GetComponent( typeof( MeshRenderer ) );
		rdr[0].material.mainTexture = tex;
		
		GameObject objBgR = GameObject.Find("BackgroundR");
		rdr[1] = (MeshRenderer)objBgR.GetComponent( typeof( MeshRenderer ) );
		rdr[1].material.mainTexture = tex;

		rdr[0].transform.localPosition = new Vector3( CUtil.UiWidth() / 4.0f, 0.0f, 0.0f);
		rdr[0].transform.localScale    = new Vector3( CUtil.UiWidth() / 4.0f, 0.0f, CUtil.UiHeigth() / 2.0f);

		rdr[1].transform.localPosition = new Vector3(-CUtil.UiWidth() / 4.0f, 0.0f, 0.0f);
		// Each quad covers half the width at plus or minus a quarter; the negated x scale mirrors
		// the shared texture, e.g. width 960 gives positions and x scales of 240 and -240.
		rdr[1].transform.localScale    = new Vector3(-CUtil.UiWidth() / 4.0f, 0.0f, CUtil.UiHeigth() / 2.0f);
		
		// ゲームシーンにジャンプ
		if ( Application.platform == RuntimePlatform.Android )
		{
            // On Android the tip texture below is not loaded, so OnGUI draws only the overlay
            // there.
            Application.LoadLevel(m_scpGlobal.m_loadingScene.ToString());
		}
		else
		{            
            Application.LoadLevelAsync(m_scpGlobal.m_loadingScene.ToString());
		}
        if (Application.platform != RuntimePlatform.Android)
        {
            string strLanguageName = m_scpGlobal.m_scpSetting.GetLanguageTypeStr();
            string strTipTexPath = "UiImage/" + strLanguageName + "/UiLobby/UiTip/";
            // Format D2 pads the random number to two digits, so 3 becomes tip_03.
            texTip = CResourceManager.Instance.Load(strTipTexPath + string.Format("tip_{0}", RandFuncs.RndRange(4).ToString("D2")), "jpg") as Texture;
        }
        PlugInManager.ShowIndicator(true);
	}
	
	
	/// <summary>
	/// ローディング時間の更新
	/// </summary>
	void Update ()
    {
		loadingTime += Time.deltaTime;
	}
	
	
	/// <summary>
	/// GUI表示
	/// </summary>
	void OnGUI()
    {
		// スケール調整
		CUtil.ReviseScale();
		
		// テクスチャ描画
		GUI.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
		GUI.DrawTexture(new Rect( 0, 0, CUtil.UiWidth(), CUtil.UiHeigth() ), texBgBlack );
		
		// Resetting to white keeps the 0.2 alpha from fading the tip image.
		GUI.color = Color.white;
		
		
        if (texTip != null)
        {
            // Centers a fixed 492 by 394 image, e.g. a 960 by 640 UI gives x 234 and y 123.
            GUI.DrawTexture(new Rect((CUtil.UiWidth() - 492) / 2, (CUtil.UiHeigth() - 394) / 2, 492, 394), texTip);
        }
	}
}
