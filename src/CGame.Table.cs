/*
 * Runs the in-table presentation for a mahjong match and answers queries about its tiles and
 * players. A win triggers ShowCutInCamera, which places and animates a dedicated camera, layers
 * line, dragon or phoenix effects and sounds by result rank, then starts the ShowCutInText
 * coroutine that shows and later clears the result text; HideCutInCamera undoes the curtain and
 * cameras. Tile, player and dora queries read the shared m_listTiles, m_listPlayers and dora
 * indicator lists, and get_tile_offset turns a hand into a display order plus discard and draw
 * positions. Game-start and round-start handlers reset the HUD, flags and sound, and BGM is chosen
 * from game type, jan and guk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



/** CGame
  */
public partial class CGame : CMsgHandler 
{
#region CUTIN
    /** CutInTextの表示
      * @param resultType 役のタイプ
      * @remarks 
      * 役に応じてCutInTextが表示される<br>
      * コルーチンから直接呼ばない
      */
    private IEnumerator ShowCutInText( CYaku.MJ_YAKU_GAME_RESULT_TYPE resultType, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku ) 
    {
        // Coroutine started at the end of ShowCutInCamera. It waits, plays one text effect chosen
        // by result type and, for yakuman results, by yakuman_effect_yaku, waits 4 s more and then
        // clears 2D effects. Text appears 2 s after start, or 3 s for yakuman results because of
        // the extra wait below.
        var startTime = 2.0f;

        //カットインカメラの開始からエフェクトが表示されるまでの時間
        CUtil.Log( "ShowCutInText : Ready (" + resultType + ")" );
        yield return new WaitForSeconds( startTime );
        // Logging this after the wait lets the log show when the text actually starts, not when
        // the coroutine was launched.
        CUtil.Log( "ShowCutInText : Start (" + resultType + ")" );

        //==========================================
        switch( resultType )
        {
        // Each result from MANKAN through BAIMAN_X3 maps to exactly one text effect, with no extra
        // delay.
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN: // 满贯
            C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_MANKAN_REMAIN );
            break;
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_HANEMAN: // 跳满
            C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_HANEMAN_REMAIN );
            break;
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN: // 倍满
            C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_BAIMAN_REMAIN );
            break;
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3: // 三倍满
            C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_BAIMANX3_REMAIN );
            break;
        // All four yakuman result variants share one path; the specific yaku only picks which text
        // is shown.
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN:
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X2:
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_X3:
        case CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN_XX:
            //役満
            {
                // This extra second is on top of the 2 s wait above, so yakuman text starts 3 s
                // after the coroutine begins.
                yield return new WaitForSeconds( 1.0f );

                switch( yakuman_effect_yaku )
                {
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO : //九连宝灯
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHUURENPOOTOO_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU : //绿一色
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_RYUUIISOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU : //四暗刻
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUANKOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU : //四杠子
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUKANTSU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU : //清老头
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHINROUTOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU : //国士无双
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_KOKUSHIMUSOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN : //大三元
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISANGEN_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI : //小四喜
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SHOUSUUSHI_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU : //字一色
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_TSUIISOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN : //大车轮
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISHARIN_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU : //天和
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_TENHOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU : //地和
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHIHOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU : //人和
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_RENHOU_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI : //大四喜
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_DAISUUSHI_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2 : //国士无双 
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_KOKUSHIMUSOU_X2_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2 : //四暗刻
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_SUUANKOU_X2_REMAIN );
                    break;
                case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2 : //九连宝灯
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_CHUURENPOOTOO_X2_REMAIN );
                    break;
                // Any yaku not listed above, including ones with no dedicated text, falls back to
                // the generic yakuman text.
                default:
                    C2DEffectManager.Instance.playEffect( C2DEffectManager.EFFECT.TE_CUTIN_TEXT_YAKUMAN_REMAIN );
                    break;
                }
            }
            break;
        // そのほかはここに到達しない
        default :
            // For any other result type no text effect plays, but the 4 s wait and the
            // clearEffects call below still run.
            CUtil.Log( "ShowCutInText() => Wrong result Type : " + resultType );
            break;
        }

        //----
        yield return new WaitForSeconds( 4.0f );

        CUtil.Log( "ShowCutInText : End (" + resultType + ")" );

        // Reached 6 s after start for non-yakuman results and 7 s for yakuman results; it goes
        // through the same C2DEffectManager instance that ShowCutInCamera used for its line and
        // image effects.
        C2DEffectManager.Instance.clearEffects();
    }

    /// <summary>
    /// Starts the win cut-in for one player: closes the curtain, enables the cut-in camera, places
    /// it by absolute seat, then uses the seat relative to the local player to set field of view,
    /// screen strip and animation clip. For MANKAN and above it adds a table-coloured line effect,
    /// then picks a 3D effect, 2D image or sound by rank, plays the clip and starts ShowCutInText.
    /// HideCutInCamera is the matching call that ends it.
    /// </summary>
    public void ShowCutInCamera( sbyte player, CYaku.MJ_YAKU_GAME_RESULT_TYPE resultType, CYaku.MJ_YAKU_TYPE yakuman_effect_yaku, GlobalDefines.eCutInAgariType agariType ) 
    {
        //まずカーテンを閉じる
        m_scpCurtain.Fade(true);

        //カメラを有効化
        m_CutInCamera.enabled = true;

        //2D Effect関係初期化
        int rel_pl = 0;
        // All three branches compute the same value, player - m_player_mine, in the range -3..3.
        // Example: mine 2 and player 1 give -1, which the switch below treats like 3.
        if( player == m_player_mine ) 
        {
            rel_pl = 0;
        } 
        else if( player > m_player_mine ) 
        {
            rel_pl = player - m_player_mine;
        } 
        else 
        {
            rel_pl = -(m_player_mine - player);
        }
        CUtil.Log( "my : " + m_player_mine + "  player index: " + player + ", dir: " + rel_pl );
        // Position and rotation use the absolute seat, not rel_pl: seat 1 is turned -90 degrees,
        // seat 3 is turned -270 degrees.
        m_goCutInCameraRoot.transform.position = m_cutInCamPosition[ player ];
        m_goCutInCameraRoot.transform.rotation = Quaternion.Euler( 0f, player * -90.0f, 0f );

        //アニメーション開始
        Animation animation = m_CutInCamera.GetComponent( typeof( Animation ) ) as Animation;
        string aniName;
        // Integer Random.Range excludes its upper bound, so this is 1 or 2, formatted as 01 or 02.
        int random = Random.Range( 1, 3 );

        //アニメーションに切替え
        if ( agariType == (int)GlobalDefines.eCutInAgariType.eCIAT_Ron ){
            // Ron uses ron_ clips and every other agari type uses chemo_ clips; with the seat
            // suffix added below a full name looks like ron_01_00_edit or chemo_02_270_edit.
            aniName = string.Format( "ron_{0:D2}_", random );
        } else {
            aniName = string.Format( "chemo_{0:D2}_", random );
        }

        // Each relative seat gets a strip on the side of the screen where it sits: 0 is a bottom
        // band 24% high, 1 and -3 the right edge, 2 and -2 the top band, 3 and -1 the left edge.
        // Horizontal bands use fov 10 and vertical strips fov 45, and the clip suffix 00, 90, 180
        // or 270 matches the side.
        switch( rel_pl )
        {
        case 0:
            m_CutInCamera.fov  = 10.0f;
            m_CutInCamera.rect = new Rect (0.0f, 0.0f, 1.0f, 0.24f);
            aniName += "00_edit";

            //演出があるゲーム結果の場合は、セリフの下に演出を表示する 
            if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN )
            {
                //まずは演出の種類を取得しエフェクトを出す
                C2DEffectManager.EFFECT effect_name;
                // PlayerPrefs.GetInt returns 0 when the key is missing. Any value not matched by
                // BLUE, YELLOW or RED gets the green line, and YELLOW uses the brown effect. Top
                // and bottom bands use the _H effects and side strips the _V ones.
                GlobalDefines.MJ_TABLE_TYPE table_type = (GlobalDefines.MJ_TABLE_TYPE)PlayerPrefs.GetInt("table type");
                switch( table_type )
                {
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN:
                    default :
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_GREEN_H;

                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BLUE_H;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BROWN_H;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_RED_H;
                        break;
                }

                //位置と移動幅を指定してエフェクトを再生
                C2DEffectManager.Instance.playEffect( effect_name , new Vector3(0, 0, 243), new Vector3((CUtil.UiWidth() / 960.0f), 1, 1) );
            }
            
            break;
        case -3:
        case 1:
            m_CutInCamera.fov  = 45.0f;
            m_CutInCamera.rect = new Rect (0.81f, 0.0f, 0.20f, 1.0f);
            aniName += "90_edit";

            // Side strips place the vertical line at x = ±389 times UiWidth()/960, and the x scale
            // uses the same factor. At a UI width of 1920 the factor is 2, so this right-side case
            // plays at x = -778 and the left-side case at +778. The bottom and top cases use z =
            // 243 and -243 instead.
            if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN )
            {
                //まずは演出の種類を取得しエフェクトを出す
                C2DEffectManager.EFFECT effect_name;
                GlobalDefines.MJ_TABLE_TYPE table_type = (GlobalDefines.MJ_TABLE_TYPE)PlayerPrefs.GetInt("table type");
                switch( table_type )
                {
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN:
                    default :
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_GREEN_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BLUE_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BROWN_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_RED_V;
                        break;
                }

                //位置と移動幅を指定してエフェクトを再生
                C2DEffectManager.Instance.playEffect( effect_name , new Vector3( (-389 * CUtil.UiWidth() / 960.0f ), 0, 0), new Vector3((CUtil.UiWidth() / 960.0f), 1, 1) );
            }

            break;
        case -2:
        case 2:
            m_CutInCamera.fov  = 10.0f;
            m_CutInCamera.rect = new Rect (0.0f, 0.76f, 1.0f, 0.24f);
            aniName += "180_edit";

            if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN )
            {
                //まずは演出の種類を取得しエフェクトを出す
                C2DEffectManager.EFFECT effect_name;
                GlobalDefines.MJ_TABLE_TYPE table_type = (GlobalDefines.MJ_TABLE_TYPE)PlayerPrefs.GetInt("table type");
                switch( table_type )
                {
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN:
                    default :
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_GREEN_H;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BLUE_H;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BROWN_H;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_RED_H;
                        break;
                }

                //位置と移動幅を指定してエフェクトを再生
                C2DEffectManager.Instance.playEffect( effect_name , new Vector3(0, 0, -243), new Vector3((CUtil.UiWidth() / 960.0f), 1, 1) );
            }

            break;
        case -1:
        case 3:
            m_CutInCamera.fov  = 45.0f;
            m_CutInCamera.rect = new Rect (0.0f, 0.0f, 0.19f, 1.0f);
            aniName += "270_edit";

            if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN )
            {
                //まずは演出の種類を取得しエフェクトを出す
                C2DEffectManager.EFFECT effect_name;
                GlobalDefines.MJ_TABLE_TYPE table_type = (GlobalDefines.MJ_TABLE_TYPE)PlayerPrefs.GetInt("table type");
                switch( table_type )
                {
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_GREEN:
                    default :
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_GREEN_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_BLUE:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BLUE_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_YELLOW:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_BROWN_V;
                        break;
                    case GlobalDefines.MJ_TABLE_TYPE.MJTBLT_RED:
                        effect_name = C2DEffectManager.EFFECT.TE_CUTIN_EFFECT_LINE_RED_V;
                        break;
                }

                //位置と移動幅を指定してエフェクトを再生
                C2DEffectManager.Instance.playEffect( effect_name , new Vector3( 389 * CUtil.UiWidth() / 960.0f, 0, 0), new Vector3((CUtil.UiWidth() / 960.0f), 1, 1) );
            }

            break;
        }

        // Rank tiers, tested from the top down so only one applies: BAIMAN_X3 and above get a 3D
        // dragon (Ron) or phoenix with its own camera and sound. HANEMAN and above, but below
        // BAIMAN_X3, get the 2D dragon or phoenix image. MANKAN and above, but below HANEMAN, get
        // only the line sound. Everything lower gets the plain cut-in sound.
        if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_BAIMAN_X3 )
        {
            //ロンかツモかにより番号を取得
            CEffectManager.TYPE type;

            if ( agariType == (int)GlobalDefines.eCutInAgariType.eCIAT_Ron ){
                type = CEffectManager.TYPE.CUTIN_3D_DRAGON;
                CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_DRAGON );
            } else {
                type = CEffectManager.TYPE.CUTIN_3D_PHOENIX;
                CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_PHEONIX );
            }

            //カットイン専用カメラを有効に
            m_CutIn3DEffectCamera.enabled = true;

            //カットイン用3Dエフェクトの親を探す
            var cutin3DEffectRoot = GameObject.FindWithTag( "CutIn3DEffectRoot" );
            //エフェクト追加
            GetEffectManager().Add( type, player, new Vector3( 0, 0, 0 ), Quaternion.identity, false, cutin3DEffectRoot );
        } 
        else if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_HANEMAN ) 
        {
            //ロンかツモかにより番号を取得
            C2DEffectManager.EFFECT type;

            if ( agariType == (int)GlobalDefines.eCutInAgariType.eCIAT_Ron ){
                type = C2DEffectManager.EFFECT.TE_DRAGON;
                CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_DRAGON_IMAGE );
            } else {
                type = C2DEffectManager.EFFECT.TE_PHOENIX;
                CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_PHEONIX_IMAGE );
            }

            // Called without position or scale arguments, unlike the line effects, so the
            // manager's own placement is used.
            C2DEffectManager.Instance.playEffect( type );
        } 
        else if ( (int)resultType >= (int)CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN ) 
        {
            //線だけの時の演出音
            CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_CUTIN_LINE );
        }
        else
        {
            CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_CUTIN );
        }

        //カットインスタート
        animation.Play(aniName);

        //文字
        StartCoroutine( ShowCutInText( resultType, yakuman_effect_yaku ) );
    }

    //カットイン(カメラ)を消去
    public void HideCutInCamera() 
    {
        //カーテンを開く
        m_scpCurtain.Fade( false );

        //カメラを無効化
        m_CutInCamera.enabled = false;
        // Also turns off the 3D effect camera enabled for BAIMAN_X3 and above. The ShowCutInText
        // coroutine is not stopped here and still clears 2D effects on its own schedule.
        m_CutIn3DEffectCamera.enabled = false;
    }
#endregion

    //カメラ揺れ
    public void CameraShake()
    {
        //multi回避
        if( m_bShake )
        {
            // A second call while shaking returns here. Otherwise the new coroutine would record
            // an already-shifted position as its original and leave the camera off its rest point.
            return;
        }

        // Set before the coroutine starts; only _ShakeCamera clears it, when its loop ends.
        m_bShake = true;

        //バイブレーションもカメラが揺れているタイミングで行いたいので揺らしたいタイミングで直接呼ぶように仕様変更
        StartCoroutine( _ShakeCamera( 0.3f ) );
    }
    //カメラ揺れ
    private IEnumerator _ShakeCamera( float lifeTime )
    {
        //移動する分8歩ほども100fpsでかかるので、開始時差分が生じるのを防ぐ
        Vector3 originalPosition = m_CutInCamera.transform.localPosition;
        // Each offset is added to this saved start position rather than to the current one, so
        // offsets do not build up from frame to frame.
        float startTime = Time.time;

        float freq = 10.0f; //揺れ回数
        float phase = 0.0f; //揺れタイミング
        float amp = 2.0f; //揺れ幅
        float shakeSpeed = 1.0f; //揺れ速度

        // With lifeTime 0.3 and freq 10 the camera swings through 3 full sine cycles on its local
        // y axis. The height falls linearly from amp 2 to 0: at t = 0.025 s, sin reaches 1 and the
        // offset is 2 × 0.275 / 0.3 ≈ 1.83.
        while( Time.time - startTime <= lifeTime )
        {
            //開始からの経過時間 * スピードで揺れ時間を算出
            float timer = ( Time.time - startTime ) * shakeSpeed;

            //揺れ時間内なら移動値を算出し、加算
            if( timer < lifeTime ) 
            {
                //サイン波による減衰振動を算出
                float x = Mathf.Sin( 2 * Mathf.PI * ( timer * freq ) + phase ) * amp * ( lifeTime - timer ) / lifeTime;
                //移動値を算出
                Vector3 vtrMove = new Vector3( 0, x, 0 );
                //移動値により移動
                m_CutInCamera.transform.localPosition = originalPosition + vtrMove;
            }

            // Advances one step per rendered frame, so the number of samples depends on frame
            // rate.
            yield return null;
        }

        StopCoroutine( "_ShakeCamera" );

        // Clearing the flag lets the next CameraShake start a new shake.
        m_bShake = false;
    }

    /// <summary>
    /// Plays the dice animation on the right hand of the player at m_player_lead; m_player_lead
    /// must be a valid index into m_listPlayers.
    /// </summary>
    public void RollDice() 
    {
        //サイコロアニメーション開始
        CPlayer player = m_listPlayers[ m_player_lead ];
        player.SetAnimation( CPlayer.eHandAnimType.eHAT_RIGHT, "start01" );
    }

    /// <summary>
    /// Unlike GetTile, this indexes m_listTiles without a range check, so index must be a valid
    /// tile slot.
    /// </summary>
    private void SetTileType( short index, GlobalDefines.MJ_TILE_TYPE type ) 
    {
        CTile tile = m_listTiles[ index ];
        tile.SetType( type );
    }

    /// <summary>
    /// Applies the first count entries of tile_type; count must not exceed the array length.
    /// Entries whose type is UNKNOWN are skipped, so a tile whose face is already known keeps it.
    /// </summary>
    public void SetTileType( GlobalDefines.mj_tile_type_s[] tile_type, int count ) 
    {
        for (int i = 0; i < count; i++) 
        {
            if( tile_type[ i ].type != (sbyte)GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN )
            {
                SetTileType( tile_type[ i ].index, (GlobalDefines.MJ_TILE_TYPE)tile_type[ i ].type );
            }
        }
    }

    /// <summary>
    /// Returns null for any index outside m_listTiles instead of throwing, so callers must test the
    /// result.
    /// </summary>
    public CTile GetTile( short index ) 
    {
        if( index < 0 || index >= m_listTiles.Count )
        {
            return null;
        }
        return m_listTiles[ index ];
    }

    public GlobalDefines.MJ_TILE_TYPE get_tile_type( short index ) 
    {
        CTile tile = GetTile( index );
        // The tile is tested through its implicit bool conversion, so an out-of-range index yields
        // MJTT_UNKNOWN.
        return tile ? tile.TileType : GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN;
    }

#region Player関数

    /// <summary>
    /// Looks up by seat index and returns null when the index is negative or not below the player
    /// count.
    /// </summary>
    public CPlayer get_player( sbyte player_index ) 
    {
        if( player_index < 0 || m_listPlayers.Count <= player_index )
        {
            return null;
        }
        return m_listPlayers[ player_index ];
    }

    /// <summary>
    /// Linear search by uid; returns the first match or null if no player has that uid.
    /// </summary>
    public CPlayer get_player( uint uid ) 
    {
        foreach (CPlayer player in m_listPlayers) 
        {
            if( player.uid == uid ) 
            {
                return player;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true for every uid in other modes. Matchmaking returns false for all users, and the
    /// CPU tutorial returns false only for the local user's uid.
    /// </summary>
    public bool is_exect_user( uint uid ) 
    {
        bool exec_user = true;

        if( m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_MATCHMAKING ) 
        {
            exec_user = false;
        } 
        else if( m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_VSCPU ) 
        {
            if( uid == m_my_uid ) 
            {
                exec_user = false;
            }
        }
        return exec_user;
    }
    /// <summary>
    /// True as soon as any player has at least one meld; false for an empty player list.
    /// </summary>
    public bool meld_player_exist() 
    {
        foreach( CPlayer player in m_listPlayers ) 
        {
            if( 0 < player.get_meld_size() ) 
            {
                return true;
            }
        }
        return false;
    }

#endregion

    /// <summary>
    /// Fills des_tiles with the hand in display order and reports where the discarded tile
    /// (offset_discard_tile) and the drawn tile (offset_draw_tile) sit; -1 means the draw slot at
    /// the end or no such position. des_tiles must hold the whole hand, and player_index must be
    /// valid because a null player would throw below.
    /// </summary>
    public void get_tile_offset( sbyte player_index,
                                 short tile_index,
                                 ref sbyte offset_discard_tile, 
                                 ref sbyte offset_draw_tile, 
                                 short[] des_tiles ) 
    {
        CPlayer player = get_player( player_index );

        //手牌取得
        ArrayList hand_tiles = new ArrayList( player.get_hand_tile_cont() );
        // Manual sort keeps the hand order as stored; otherwise the copy is reordered by the
        // player's sort order before positions are read.
        if( get_manual_sort() ) 
        {
            //常にツモる位置で捨てる
            offset_discard_tile = 0;
            foreach( short i in hand_tiles ) 
            {
                if( tile_index == i ) break;
                // If tile_index is not in the hand, the counter ends at hand_tiles.Count rather
                // than -1.
                offset_discard_tile++;
            }
            // Discarding the last slot counts as discarding from the draw position, so it is
            // reported as -1.
            if( offset_discard_tile == (hand_tiles.Count - 1) ) 
            {
                offset_discard_tile = -1;
            }

            if (m_eState != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED) 
            {
                offset_draw_tile = -1;
            } 
            else 
            {
                // In the drawn state under manual sort, the drawn tile is taken to be the last one
                // in the hand.
                offset_draw_tile = (sbyte)(hand_tiles.Count - 1);
            }
        } 
        else 
        {
            //推奨位置を計算
            player.sort_tiles_by_the_sort_order( hand_tiles,
                                                 true,          //ロン牌考慮
                                                 0 );

            //推奨手牌配置から捨牌の位置を算出
            if( ( player.get_draw_tile() == tile_index ) ) 
            {
                // Discarding the drawn tile itself is reported as the draw position, -1.
                offset_discard_tile = -1;
            } 
            else 
            {
                offset_discard_tile = 0;
                foreach( var i in hand_tiles ) 
                {
                    if( tile_index == (short)i ) break;
                    offset_discard_tile++;
                }
                // The last slot is treated as the draw position only outside the drawn state;
                // while drawn, the sorted order can put any tile last.
                if( m_eState != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED && offset_discard_tile == (hand_tiles.Count - 1) )
                {
                    offset_discard_tile = -1;
                }
            }

            //推奨手牌配置から自摸牌の位置を算出
            if( m_eState != GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED ) 
            {
                offset_draw_tile = -1;
            } 
            else 
            {
                offset_draw_tile = 0;
                foreach( short i in hand_tiles ) 
                {
                    // The draw tile's position here is its place in the sorted order; the tile
                    // itself is moved to the end below.
                    if( player.get_draw_tile() == i ) break;
                    offset_draw_tile++;
                }
            }

            //自模牌はすべての手牌配置が計算し終わってから手牌の最後に移動する
            if( offset_draw_tile != -1 ) 
            {
                // Every entry equal to drawTile is removed before one copy is appended, so the
                // drawn tile ends up last in des_tiles while offset_draw_tile still gives its
                // sorted position.
                short drawTile = (short)hand_tiles[ offset_draw_tile ];
                for (int i = 0; i < hand_tiles.Count; ) 
                {
                    if( (short)hand_tiles[ i ] == drawTile ) 
                    {
                        hand_tiles.RemoveAt( i );
                    } 
                    else 
                    {
                        i++;
                    }
                }
                hand_tiles.Add( drawTile );
            }
        }

        //配列にコピー
        for (int i = 0; i < hand_tiles.Count; i++) 
        {
            des_tiles[ i ] = (short)hand_tiles[ i ];
        }

        //捨牌指摘位置算術
        if( offset_draw_tile > offset_discard_tile ) 
        {
            // The later offset is shifted down by one so it counts positions in the hand once the
            // discarded tile is taken out; -1 on the other side blocks the shift. Example: sorted
            // [a,b,c,D,e] with drawn D at 3 and b discarded at 1 gives des_tiles [a,b,c,e,D] and
            // offsets discard 1, draw 2.
            if( offset_discard_tile != -1 )
            {
                offset_draw_tile -= 1;
            }
        } 
        else if( offset_draw_tile < offset_discard_tile )
        {
            if( offset_draw_tile != -1 )
            {
                offset_discard_tile -= 1;
            }
        }
    }

    /// <summary>
    /// True only when nobody has melded, the current-turn player exists and has not discarded yet,
    /// and CYakuUtilities.is_9t9t accepts the hand's tile types. Hand indices are turned into types
    /// through GetTile, so each must be a valid tile.
    /// </summary>
    public bool check_9tile9type() 
    {
        //誰かが鳴いていたらアウト
        if( !check_all_player_menzen() ) return false;

        //自分のターンじゃなかったらアウト
        CPlayer player = get_player( m_player_turn );
        if( player == null ) return false;

        //捨牌があったらアウト
        if( player.get_discard_tile_cont().Count > 0 ) return false;

        //手牌取得
        ArrayList hand_tiles = player.get_hand_tile_cont();

        //牌タイプ算出
        GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[ hand_tiles.Count ];
        for (int i = 0; i < hand_tiles.Count; i++) 
        {
            tiles[ i ] = GetTile( (short)hand_tiles[i] ).TileType;
        }

        //9種9牌が成立するかどうか
        return CYakuUtilities.is_9t9t( tiles, hand_tiles.Count );
    }

#region 関歩作成を目指す関数群
    /// <summary>
    /// Counts melds in get_meld_cont rather than get_meld_size as meld_player_exist does; any
    /// non-empty container makes the result false.
    /// </summary>
    private bool check_all_player_menzen() 
    {
        //鳴いた牌があるならアウト  (カンはコレクションが残ったままなので不可)
        foreach( CPlayer player in m_listPlayers ) 
        {
            if( player.get_meld_cont().Count > 0 ) return false;
        }
        return true;
    }

    /// <summary>
    /// Index shortcut: looks up the tile's type and runs the regular dora test without riichi, plus
    /// the red test when check_type is 0 or positive.
    /// </summary>
    public bool is_dora( short tile_index, int check_type ) 
    {
        return is_dora( get_tile_type( tile_index ), check_type, false, -1 );
    }

    /// <summary>
    /// check_type selects the tests: negative runs only the indicator tests, positive only the red
    /// flag, and 0 both. uradora_id -1 runs the regular dora test and, with riichi, every ura
    /// indicator. An id of 1 or more tests only the ura indicator at that 1-based position and
    /// skips both the regular and red tests. An id of 0 matches no ura indicator but keeps the red
    /// test.
    /// </summary>
    public bool is_dora( GlobalDefines.MJ_TILE_TYPE type, int check_type, bool riichi, int uradora_id ) 
    {
        bool ret = false;

        //check_type == 0 ? 普通のドラチェック : 特殊役のドラチェック
        if( check_type <= 0 ) 
        {
            //ドラ判定だけここ
            if( uradora_id < 0 ) 
            {
                foreach( short index in m_tile_dora_cont ) 
                {
                    // An indicator matches when its entry in g_dora_attrs equals the attribute of
                    // the tile being tested.
                    if( GlobalDefines.g_dora_attrs[ (int)get_tile_type( index ) ] == GlobalDefines.MJGetTileAttr( type ) ) 
                    {
                        ret = true;
                        break;
                    }
                }
            }

            if( riichi ) 
            {
                //裏ドラ判定
                int urdora_count = 1;
                // urdora_count numbers the ura indicators from 1; with uradora_id 2, the first is
                // skipped and only the second is compared.
                foreach( short index in m_tile_uradora_cont ) 
                {
                    if( uradora_id >= 0 && uradora_id != urdora_count ) 
                    {
                        urdora_count += 1;
                        continue;
                    }

                    if( GlobalDefines.g_dora_attrs[ (int)get_tile_type( index ) ] == GlobalDefines.MJGetTileAttr( type ) ) 
                    {
                        ret = true;
                        break;
                    }
                    urdora_count += 1;
                }
            }
        }

        //赤ドラ判定
        if( check_type >= 0 ) 
        {
            // The red flag counts only when no specific ura indicator was requested (uradora_id of
            // 0 or less).
            if( uradora_id <= 0 ) 
            {
                if( ( GlobalDefines.MJGetTileFlag( type ) & (int)GlobalDefines.eTILE_FLAG_TYPE.RED ) != 0 ) 
                {
                    ret = true;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Same as is_dora with check_type 0 and no riichi: the regular indicators plus the red flag.
    /// </summary>
    public bool is_dora_without_uradora( GlobalDefines.MJ_TILE_TYPE type ) 
    {
        //通常ドラのチェックのみ
        return is_dora( type, 0, false, -1 );
    }

    /// <summary>
    /// Unlike is_dora, uradora_id here is a 0-based position: -1 tests every ura indicator, 0 tests
    /// only the first, and any other negative value tests none and returns false.
    /// </summary>
    public bool is_dora_only_uradora( GlobalDefines.MJ_TILE_TYPE type, int uradora_id ) 
    {
        //裏ドラのチェックのみ
        for(int i = 0; i < m_tile_uradora_cont.Count; i++ )
        {
            if( uradora_id != i && uradora_id != -1 ) 
            {
                continue;
            }

            //現在の裏ドラ牌を種類を取得して調査
            short index = (short)m_tile_uradora_cont[i];
            if( GlobalDefines.g_dora_attrs[ (int)get_tile_type( index ) ] == GlobalDefines.MJGetTileAttr( type ) ) 
            {
                return true;
            }
        }
        //対応する裏ドラ牌がなかった
        return false;
    }

    /// <summary>
    /// Returns 0 for a null array or tile_count of 28 or more. Otherwise it gathers the types of
    /// the dora indicators and lets CYakuUtilities.calc_dora_count count matches among the first
    /// tile_count types.
    /// </summary>
    private int calc_dora_count( GlobalDefines.MJ_TILE_TYPE[] tiles, int tile_count ) 
    {
        //なんかおかしい     
        if( tiles == null || tile_count >= 28 ) 
        {
            return 0;
        }
        // Room for 10 indicator types; collection stops at the first indicator index GetTile
        // rejects.
        GlobalDefines.MJ_TILE_TYPE[] dora_tile = new GlobalDefines.MJ_TILE_TYPE[10];

        int dora_count = 0;
        foreach( var dt in m_tile_dora_cont ) 
        {
            CTile tile = GetTile( dt );
            if( tile == null ) 
            {
                break;
            }
            dora_tile[ dora_count++ ] = tile.TileType;
        }
        return CYakuUtilities.calc_dora_count( tiles, tile_count, dora_tile, dora_count );
    }

    /// <summary>
    /// Index form of calc_dora_count with the same null and 28 limits. It maps each index to its
    /// tile type, stops at the first index GetTile rejects, then delegates to the type overload.
    /// </summary>
    private int calc_dora_count( short[] indeces, int tile_count ) 
    {
        //なんかおかしい
        if( indeces == null || tile_count >= 28 ) 
        {
            return 0;
        }
        
        GlobalDefines.MJ_TILE_TYPE[] tiles = new GlobalDefines.MJ_TILE_TYPE[28];
        
        int count = 0;
        for (int i = 0; i < tile_count; i++) 
        {
            CTile t = GetTile( indeces[ i ] );
            if( t == null ) 
            {
                break;
            }
            tiles[ count++ ] = t.TileType;
        }
        return calc_dora_count( tiles, tile_count );
    }
#endregion

    //初回接続時
    private void OnGameStartUp() 
    {
        //============================================================
        //ここでUiも整えてスタンバイさせておく
        if( m_scpHud != null )
        {
            // At first connection the HUD is prepared before any round: the three toggles are
            // disabled, auto-align is enabled, the bottom panel and time button are hidden.
            CUiGame ui_game = m_scpHud.GetUiGame();
            if( ui_game != null ) 
            {
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_AUTO_ALIGN_TOGGLE, true );
                ui_game.set_view_bottom( false );
                ui_game.EnableTimeButton( false );
            }

            //ゲーム情報Ui
            CUiInfo ui_info = m_scpHud.GetUiInfo();
            CUiInfo.game_info_s game_info = new CUiInfo.game_info_s(0);
            game_info.match_play_type = m_match_type;
            game_info.game_type = m_game_type;
            game_info.special_match = (int)m_special_play;
            ui_info.set_game_info( game_info );

            // The game info panel starts visible only in replay mode; in live play OnGukStartUp
            // shows it when a round begins.
            if( m_bReplayMode ) 
            {
                ui_info.set_view( true );
            } 
            else 
            {
                ui_info.set_view( false );
            }


            //プレイヤー情報Ui
            CUiUserInfo ui_user_info = m_scpHud.GetUiUserInfo();
            if( ui_user_info != null ) 
            {
                ui_user_info.set_view( false );

                // HUD slot i shows the player offset i from the local seat, taken from
                // get_replay_mine() in replays and m_player_mine otherwise, with the difference
                // passed through player_index_in_bound.
                for (int i = 0; i < 4; i++) 
                {
                    if( m_bReplayMode ) 
                    {
                        ui_user_info.set_player_info( i, player_index_in_bound( (sbyte)(i - get_replay_mine()) ) );
                    } 
                    else 
                    {
                        ui_user_info.set_player_info( i, player_index_in_bound( (sbyte)(i - m_player_mine) ) );
                    }
                }

                // The player intro is shown only in live play, never in replays.
                if( m_bReplayMode == false ) 
                {
                    ui_user_info.show_intro();
                }
            }
        }

        //=========================================
        //BGM再生
        CSoundManager.Instance.PlayBGM( CSoundManager.BGM.BGM_GAMESTART, false );
    }

    //局開始時
    private void OnGukStartUp() 
    {
        // In replays all HUD updates are skipped, but the flag, BGM level and sound resets below
        // still run.
        if( IsReplayMode() == false )
        {
            //Gui
            CUiButton ui_button = m_scpHud.GetUiButton();
            // Clears any riichi button press left over from the previous round.
            ui_button.set_riichi_button_clicked( false );

            CUiGame ui_game = m_scpHud.GetUiGame();
            if( ui_game != null ) 
            {
                // Toggles are unchecked and disabled together, so no choice from the previous
                // round carries over.
                ui_game.set_check( CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, false );
                ui_game.set_check( CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, false );
                ui_game.set_check( CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_AGARI_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_ZZOMO_TOGGLE, false );
                ui_game.set_enable( CUiGame.EVENT_UI.EVENT_PASS_TOGGLE, false );
                ui_game.set_view_bottom( true );
                ui_game.EnableTimeButton( false );
            }

            //ゲーム情報Ui
            CUiInfo ui_info = m_scpHud.GetUiInfo();
            if( ui_info != null ) 
            {
                ui_info.set_view( true );
            }
            
            //プレイヤー情報Ui
            CUiUserInfo ui_user_info = m_scpHud.GetUiUserInfo();
            if( ui_user_info != null ) 
            {
                ui_user_info.set_view( true );

                for (int i = 0; i < 4; i++) 
                {
                    // Uses update_player_info rather than set_player_info, refreshing the slots
                    // already set up in OnGameStartUp.
                    ui_user_info.update_player_info( i, player_index_in_bound( (sbyte)(i - m_player_mine) ) );
                }
            }
        }

        // Clears every round flag at once by zeroing the whole field.
        m_flags.m_flags = 0;

        // Resetting the level to NONE means the first BGM change of the new round starts from the
        // lowest level.
        m_bgm_level = BGM_LEVEL.BGM_LEVEL_NONE;

        CSoundManager.Instance.PlaySound( CSoundManager.SFX.EFF_GAMESTART );
    }

    /// <summary>
    /// Returns the track for a round from jan and guk % c_player_count. With jan 0, an EAST game on
    /// remainder 3 gets GAME08, an EAST game with m_play_southwind_bgm_in_quatergame gets GAME09
    /// plus the remainder, and others get GAME05 plus the remainder. jan 1 gives GAME08 for a HALF
    /// game on remainder 3 and GAME09 plus the remainder otherwise. Any other jan keeps GAME01.
    /// </summary>
    private CSoundManager.BGM get_situation_bgm( GlobalDefines.MJ_GAME_TYPE game_type, int jan, int guk )
    {
        var ret = CSoundManager.BGM.BGM_GAME01;

        if( jan == 0 ) 
        {
            if( game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_EAST && (guk % GlobalDefines.c_player_count) == 3 ) 
            {
                ret = CSoundManager.BGM.BGM_GAME08;
            } 
            else if( game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_EAST && m_play_southwind_bgm_in_quatergame )
            {
                // Enum arithmetic assumes the BGM members from GAME09 onward are consecutive; if
                // c_player_count is 4, guk 6 gives remainder 2, the member two after GAME09.
                ret = CSoundManager.BGM.BGM_GAME09 + ( guk % GlobalDefines.c_player_count );
            } 
            else 
            {
                ret = CSoundManager.BGM.BGM_GAME05 + ( guk % GlobalDefines.c_player_count );
            }
        } 
        else if( jan == 1 ) 
        {
            if( game_type == GlobalDefines.MJ_GAME_TYPE.MJGT_HALF && ( guk % GlobalDefines.c_player_count ) == 3 ) 
            {
                ret = CSoundManager.BGM.BGM_GAME08;
            } 
            else 
            {
                ret = CSoundManager.BGM.BGM_GAME09 + ( guk % GlobalDefines.c_player_count );
            }
        }

        // On Android this overrides every choice above: remainder 3 gives GAME08 and anything else
        // GAME05 plus the remainder, whatever the game type or jan.
        if( Application.platform == RuntimePlatform.Android )
        {
            if ( ( guk % GlobalDefines.c_player_count ) == 3 ) 
            {
                ret = CSoundManager.BGM.BGM_GAME08;
            }
            else
            {
                ret = CSoundManager.BGM.BGM_GAME05 + ( guk % GlobalDefines.c_player_count );
            }
        }

        return ret;
    }

        //音楽再生
        private void play_bgm( GlobalDefines.MJ_GAME_TYPE game_type, int jan, int guk, bool repeat, float delay_time ) 
        {
            // Picks the track through get_situation_bgm and plays it with the given repeat flag.
            CSoundManager.Instance.PlayBGM( get_situation_bgm( game_type, jan, guk ), repeat );
        }
}
