/*
 * Acts as the single audio owner for the game: one long-lived MonoBehaviour that plays background
 * music through one AudioSource it adds to itself, and plays effect and voice clips by spawning a
 * short-lived GameObject with its own AudioSource for each sound. Callers reach it through the
 * static Instance property, which creates the manager on first use. Start must run before the BGM
 * and volume setters are used, because it creates the BGM source, finds the "SFX" root object and
 * restores the three volumes from PlayerPrefs. Clips are resolved to resource paths and loaded
 * through CResourceManager: BGM through a filename table, SFX through Description attributes,
 * result voices through a switch. Spawned sound objects are parented under the SFX root when it
 * exists, which is how SetSFXVolume, IsSoundDone and the looped-sound lookup find them later.
 */
using UnityEngine;
using System.Resources;

/// <summary>
/// Volumes are split into master, BGM and SFX levels. Master is applied globally through
/// AudioListener, while BGM and SFX are set on each AudioSource, so the level actually heard is
/// their product.
/// </summary>
public class CSoundManager : MonoBehaviour
{
#region enum/const
    // Destroy delay
    private const float DESTROY_DELAY = 0.5f;

    /// <summary>
    /// Each value is used as an index into m_BGMFilename, so the member order here must stay in
    /// step with that array: BGM_TITLE is index 0 and BGM_SCHOOL_02 is index 26. NUM equals 27, the
    /// member count, and has no filename, so passing it to PlayBGM indexes past the end of the
    /// array and throws IndexOutOfRangeException.
    /// </summary>
    public enum BGM
    {
        BGM_TITLE,              // Assets/Resources/sfx/bgm/BGM_Title
        BGM_ROBBY01,            // Assets/Resources/sfx/bgm/BGM_Robby01
        BGM_FINALRESBUST,       // Assets/Resources/sfx/bgm/BGM_FinalResBust
        BGM_FINALRESLOSE,       // Assets/Resources/sfx/bgm/BGM_FinalResLose
        BGM_FINALRESWIN,        // Assets/Resources/sfx/bgm/BGM_FinalResWin
        BGM_GAME01,             // Assets/Resources/sfx/bgm/BGM_GAME01
        BGM_GAME02,             // Assets/Resources/sfx/bgm/BGM_GAME02
        BGM_GAME03,             // Assets/Resources/sfx/bgm/BGM_GAME03
        BGM_GAME04,             // Assets/Resources/sfx/bgm/BGM_GAME04
        BGM_GAME05,             // Assets/Resources/sfx/bgm/BGM_GAME05
        BGM_GAME06,             // Assets/Resources/sfx/bgm/BGM_GAME06
        BGM_GAME07,             // Assets/Resources/sfx/bgm/BGM_GAME07
        BGM_GAME08,             // Assets/Resources/sfx/bgm/BGM_GAME08
        BGM_GAME09,             // Assets/Resources/sfx/bgm/BGM_GAME09
        BGM_GAME10,             // Assets/Resources/sfx/bgm/BGM_GAME10
        BGM_GAME11,             // Assets/Resources/sfx/bgm/BGM_GAME11
        BGM_GAME12,             // Assets/Resources/sfx/bgm/BGM_GAME12
        BGM_GAMERICH,           // Assets/Resources/sfx/bgm/BGM_GAMERICH
        BGM_MIDRESDEF,          // Assets/Resources/sfx/bgm/BGM_MidResDef
        BGM_MIDRESGEN,          // Assets/Resources/sfx/bgm/BGM_MidResGen
        BGM_MIDRESVIC,          // Assets/Resources/sfx/bgm/BGM_MidResVic
        BGM_GAMESTART,          // Assets/Resources/sfx/bgm/BGM_GameStart
        BGM_GAMEGOTRICH,        // Assets/Resources/sfx/bgm/BGM_GAMEGOTRICH
        BGM_GAMEPAEREMAIN,      // Assets/Resources/sfx/bgm/BGM_GamePaeRemain
        BGM_GAMEVSRICHI,        // Assets/Resources/sfx/bgm/BGM_GameVSRich
        BGM_SCHOOL_01,          // Assets/Resources/sfx/bgm/BGM_School_01
        BGM_SCHOOL_02,          // Assets/Resources/sfx/bgm/BGM_School_02
        NUM
    }

    /// <summary>
    /// PlaySound and PlaySoundLoop read each member's Description attribute by reflection and pass
    /// that string to CResourceManager.Load with the "wav" extension. A member without the
    /// attribute is loaded under its own member name instead. Several members share one path, so
    /// distinct members can play the same file.
    /// </summary>
    public enum SFX
    {
        // Assets/Resources/sfx/effect
        [System.ComponentModel.Description("sfx/effect/GAME_Ready01")]          GAME_READY01,
        [System.ComponentModel.Description("sfx/effect/Game_ready02")]          GAME_READY02,
        [System.ComponentModel.Description("sfx/effect/GAME_READY03")]          GAME_READY03,
        [System.ComponentModel.Description("sfx/effect/GAME_Dice01")]           GAME_DICE01,
        [System.ComponentModel.Description("sfx/effect/GAME_Dice02")]           GAME_DICE02,
        [System.ComponentModel.Description("sfx/effect/GAME_HandGive01")]       GAME_HANDGIVE01,
        [System.ComponentModel.Description("sfx/effect/GAME_HandGive02")]       GAME_HANDGIVE02,
        [System.ComponentModel.Description("sfx/effect/GAME_HandGive03")]       GAME_HANDGIVE03,
        [System.ComponentModel.Description("sfx/effect/GAME_DORAOPEN01")]       GAME_DORAOPEN01,
        [System.ComponentModel.Description("sfx/effect/GAME_DORAOPEN02")]       GAME_DORAOPEN02,
        [System.ComponentModel.Description("sfx/effect/GAME_NDrop01")]          GAME_NDROP01,
        [System.ComponentModel.Description("sfx/effect/GAME_NDrop02")]          GAME_NDROP02,
        [System.ComponentModel.Description("sfx/effect/GAME_NDrop03")]          GAME_NDROP03,
        [System.ComponentModel.Description("sfx/effect/GAME_SDrop")]            GAME_SDROP,
        [System.ComponentModel.Description("sfx/effect/GAME_DropDoraTPK")]      GAME_DROP_MELD,             // 만츠, 퐁, 깡 등
        [System.ComponentModel.Description("sfx/effect/GAME_DropDoraKK")]       GAME_DROP_KK,               // 도라, 립치
        [System.ComponentModel.Description("sfx/effect/GAME_HandSelect")]       GAME_HANDSELECT,
        [System.ComponentModel.Description("sfx/effect/Game_Stick")]            GAME_STICK,                 // 리치봉
        [System.ComponentModel.Description("sfx/effect/GAME_SHUFFLE01")]        GAME_SHUFFLE01,
        [System.ComponentModel.Description("sfx/effect/GAME_SHUFFLE02")]        GAME_SHUFFLE02,
        [System.ComponentModel.Description("sfx/effect/GAME_TICK01")]           GAME_TICK01,
        [System.ComponentModel.Description("sfx/effect/GAME_TICK02")]           GAME_TICK02,
        [System.ComponentModel.Description("sfx/effect/GAME_TICK03")]           GAME_TICK03,
        [System.ComponentModel.Description("sfx/effect/GAME_HATCH")]            GAME_HATCH,
        [System.ComponentModel.Description("sfx/effect/GAME_PAESLIDE01")]       GAME_PAESLIDE01,
        [System.ComponentModel.Description("sfx/effect/GAME_PAESLIDE02")]       GAME_PAESLIDE02,
        [System.ComponentModel.Description("sfx/effect/GAME_PAESLIDE03")]       GAME_PAESLIDE03,
        [System.ComponentModel.Description("sfx/effect/GAME_CUTIN_PAESLIDE")]   GAME_CUTIN_PAESLIDE,
        [System.ComponentModel.Description("sfx/effect/GAME_PAEDIVIDE01")]      GAME_PAEDIVIDE01,
        [System.ComponentModel.Description("sfx/effect/GAME_PAEDIVIDE02")]      GAME_PAEDIVIDE02,
        /// <summary>
        /// GAME_DROP_KK, GAME_DROP_MELD_DORA and GAME_DROP_DORA_KK all resolve to the same
        /// GAME_DropDoraKK file.
        /// </summary>
        [System.ComponentModel.Description("sfx/effect/GAME_DropDoraKK")]       GAME_DROP_MELD_DORA,        // 도라만
        [System.ComponentModel.Description("sfx/effect/GAME_DropDoraKK")]       GAME_DROP_DORA_KK,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENHIGH01")]   GAME_HANDOPENHIGH01,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENHIGH02")]   GAME_HANDOPENHIGH02,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENHIGH03")]   GAME_HANDOPENHIGH03,
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow01")]    GAME_HANDOPENLOW01,
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow02")]    GAME_HANDOPENLOW02,
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow03")]    GAME_HANDOPENLOW03,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENYAKUMAN01")]GAME_HANDOPENYAKUMAN01,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENYAKUMAN02")]GAME_HANDOPENYAKUMAN02,
        [System.ComponentModel.Description("sfx/effect/GAME_HANDOPENYAKUMAN03")]GAME_HANDOPENYAKUMAN03,
        /// <summary>
        /// The three GAME_HANDCLOSE members load the same files as GAME_HANDOPENLOW01 to 03, in the
        /// same order.
        /// </summary>
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow01")]    GAME_HANDCLOSE01,
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow02")]    GAME_HANDCLOSE02,
        [System.ComponentModel.Description("sfx/effect/Game_handOpenLow03")]    GAME_HANDCLOSE03,
        [System.ComponentModel.Description("sfx/effect/Game_newDora")]          GAME_NEWDORA,
        [System.ComponentModel.Description("sfx/effect/Game_Paecome")]          GAME_PAECOME,
        [System.ComponentModel.Description("sfx/effect/Game_PaeLook")]          GAME_PAELOOK,
        [System.ComponentModel.Description("sfx/effect/Game_AgariPae01")]       GAME_AGARIPAE01,
        [System.ComponentModel.Description("sfx/effect/Game_AgariPae02")]       GAME_AGARIPAE02,
        [System.ComponentModel.Description("sfx/effect/Game_AgariPae03")]       GAME_AGARIPAE03,
        [System.ComponentModel.Description("sfx/effect/EFF_ZOOMIN")]           EFF_ZOOMIN,
        [System.ComponentModel.Description("sfx/effect/EFF_GameStart")]        EFF_GAMESTART,
        [System.ComponentModel.Description("sfx/effect/EFF_Result")]           EFF_RESULT,
        [System.ComponentModel.Description("sfx/effect/EFF_Yaku01")]           EFF_YAKU01,
        [System.ComponentModel.Description("sfx/effect/EFF_Yaku02")]           EFF_YAKU02,
        [System.ComponentModel.Description("sfx/effect/EFF_Dragon")]           EFF_DRAGON,
        [System.ComponentModel.Description("sfx/effect/EFF_DragonImage")]      EFF_DRAGON_IMAGE,
        [System.ComponentModel.Description("sfx/effect/EFF_Pheonix")]          EFF_PHEONIX,
        [System.ComponentModel.Description("sfx/effect/EFF_PheonixImage")]     EFF_PHEONIX_IMAGE,
        [System.ComponentModel.Description("sfx/effect/EFF_TABLE_CRACK01")]    EFF_TABLE_CRACK01,
        [System.ComponentModel.Description("sfx/effect/EFF_TABLE_CRACK02")]    EFF_TABLE_CRACK02,
        [System.ComponentModel.Description("sfx/effect/EFF_TABLE_CRACK03")]    EFF_TABLE_CRACK03,
        [System.ComponentModel.Description("sfx/effect/EFF_TABLE_CRACK04")]    EFF_TABLE_CRACK04,
        [System.ComponentModel.Description("sfx/effect/EFF_Cutin")]            EFF_CUTIN,
        [System.ComponentModel.Description("sfx/effect/EFF_CutinLine")]        EFF_CUTIN_LINE,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA01")]    EFF_CUTINCAMERA01,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA02")]    EFF_CUTINCAMERA02,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA03")]    EFF_CUTINCAMERA03,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA04")]    EFF_CUTINCAMERA04,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA05")]    EFF_CUTINCAMERA05,
        [System.ComponentModel.Description("sfx/effect/EFF_CUTINCAMERA06")]    EFF_CUTINCAMERA06,
        [System.ComponentModel.Description("sfx/effect/EFF_PaeRemain")]       EFF_PAEREMAIN,
        [System.ComponentModel.Description("sfx/effect/EFF_PaeRemainAlert")]   EFF_PAEREMAINALERT,
        [System.ComponentModel.Description("sfx/effect/EFF_PDataIn")]          EFF_PDATAIN,
        [System.ComponentModel.Description("sfx/effect/EFF_PDataOut")]         EFF_PDATAOUT,
        [System.ComponentModel.Description("sfx/effect/EFF_Ron01")]            EFF_RON01,
        [System.ComponentModel.Description("sfx/effect/EFF_Ron02")]            EFF_RON02,
        [System.ComponentModel.Description("sfx/effect/EFF_Ron03")]            EFF_RON03,
        [System.ComponentModel.Description("sfx/effect/EFF_TextCrash")]        EFF_TEXTCRASH,
        [System.ComponentModel.Description("sfx/effect/EFF_TextBasic")]        EFF_TEXTBASIC,
        [System.ComponentModel.Description("sfx/effect/EFF_TextRyuukyoku")]    EFF_TEXTRYUUKYOKU,
        [System.ComponentModel.Description("sfx/effect/EFF_TextRyuukyokuType")]EFF_TEXTRYUUKYOKUTYPE,
        [System.ComponentModel.Description("sfx/effect/EFF_TextTenNoTen")]     EFF_TEXTTENNOTEN,
        [System.ComponentModel.Description("sfx/effect/EFF_Tumo01")]           EFF_TUMO01,
        [System.ComponentModel.Description("sfx/effect/EFF_Tumo02")]           EFF_TUMO02,
        [System.ComponentModel.Description("sfx/effect/EFF_Tumo03")]           EFF_TUMO03,
        [System.ComponentModel.Description("sfx/effect/EFF_YakumanYaku02")]    EFF_YAKUMANYAKU02,
        [System.ComponentModel.Description("sfx/effect/EFF_YakumanYaku03")]    EFF_YAKUMANYAKU03,
        [System.ComponentModel.Description("sfx/effect/EFF_YakumanYaku04")]    EFF_YAKUMANYAKU04,
        [System.ComponentModel.Description("sfx/effect/EFF_YakumanYaku06")]    EFF_YAKUMANYAKU06,
        [System.ComponentModel.Description("sfx/effect/EFF_YakumanYaku07")]    EFF_YAKUMANYAKU07,
        [System.ComponentModel.Description("sfx/effect/EFF_CLEVELDOWN")]       EFF_CLEVELDOWN,
        [System.ComponentModel.Description("sfx/effect/EFF_CLEVELUP")]         EFF_CLEVELUP,
        [System.ComponentModel.Description("sfx/effect/EFF_DLEVELDOWN")]       EFF_DLEVELDOWN,
        [System.ComponentModel.Description("sfx/effect/EFF_DLEVELUP")]         EFF_DLEVELUP,
        [System.ComponentModel.Description("sfx/effect/EFF_FinalResGlose")]    EFF_FINALRESGLOSE,
        [System.ComponentModel.Description("sfx/effect/EFF_FinalReslose")]     EFF_FINALRESLOSE,
        [System.ComponentModel.Description("sfx/effect/EFF_FinalResWin")]      EFF_FINALRESWIN,
        [System.ComponentModel.Description("sfx/effect/EFF_Liability")]        EFF_LIABILITY,
        [System.ComponentModel.Description("sfx/effect/EFF_MidResBurstOut")]   EFF_MIDRESBURSTOUT,
        [System.ComponentModel.Description("sfx/effect/EFF_MidResRankChange1")]EFF_MIDRESRANKCHANGE1,
        [System.ComponentModel.Description("sfx/effect/EFF_MidResRankChange234")]EFF_MIDRESRANKCHANGE234,
        [System.ComponentModel.Description("sfx/effect/EFF_Point")]            EFF_POINT,
        [System.ComponentModel.Description("sfx/effect/EFF_PointGrade01")]     EFF_POINTGRADE01,
        [System.ComponentModel.Description("sfx/effect/EFF_POINTGRADE02")]     EFF_POINTGRADE02,
        [System.ComponentModel.Description("sfx/effect/EFF_POINTGRADE03")]     EFF_POINTGRADE03,
        [System.ComponentModel.Description("sfx/effect/EFF_stickMove")]        EFF_STICKMOVE,
        [System.ComponentModel.Description("sfx/effect/EFF_UraDora")]          EFF_URADORA,
        [System.ComponentModel.Description("sfx/effect/EFF_EXPPROTECT")]       EFF_EXPPROTECT,
        [System.ComponentModel.Description("sfx/effect/EFF_stickMove04")]      EFF_STICKMOVE04,
        [System.ComponentModel.Description("sfx/effect/EFF_stickMove03")]      EFF_STICKMOVE03,
        [System.ComponentModel.Description("sfx/effect/EFF_stickMove02")]      EFF_STICKMOVE02,
        [System.ComponentModel.Description("sfx/effect/EFF_stickMove01")]      EFF_STICKMOVE01,
        [System.ComponentModel.Description("sfx/effect/EFF_BONUSSTICK")]       EFF_BONUSSTICK,
        [System.ComponentModel.Description("sfx/effect/EFF_NUMBERUP")]         EFF_NUMBERUP,
        [System.ComponentModel.Description("sfx/effect/EFF_NUMBERDOWN")]       EFF_NUMBERDOWN,
        [System.ComponentModel.Description("sfx/effect/EFF_CEXPGAUGEUP")]      EFF_CEXPGAUGEUP,
        [System.ComponentModel.Description("sfx/effect/EFF_CEXPGAUGEDOWN")]    EFF_CEXPGAUGEDOWN,
        [System.ComponentModel.Description("sfx/effect/EFF_DEXPGAUGEUP")]      EFF_DEXPGAUGEUP,
        [System.ComponentModel.Description("sfx/effect/EFF_DEXPGAUGEDOWN")]    EFF_DEXPGAUGEDOWN,
        [System.ComponentModel.Description("sfx/effect/EFF_BEEPPOSITIVE")]     EFF_BEEPPOSITIVE,
        [System.ComponentModel.Description("sfx/effect/EFF_BEEPNOCHANGE")]     EFF_BEEPNOCHANGE,
        [System.ComponentModel.Description("sfx/effect/EFF_BEEPNEGATIVE")]     EFF_BEEPNEGATIVE,
        [System.ComponentModel.Description("sfx/effect/EFF_INSURANCE")]        EFF_INSURANCE,
        [System.ComponentModel.Description("sfx/effect/EFF_BOOSTER")]          EFF_BOOSTER,
        // System
        [System.ComponentModel.Description("sfx/effect/SYS_START")]            SYS_START,
        [System.ComponentModel.Description("sfx/effect/SYS_END")]              SYS_END,
        [System.ComponentModel.Description("sfx/effect/SYS_INFOUPDATE")]       SYS_INFOUPDATE,
        [System.ComponentModel.Description("sfx/effect/SYS_ButtonAgariReady")] SYS_BUTTONAGARIREADY,
        [System.ComponentModel.Description("sfx/effect/SYS_ButtonReady")]      SYS_BUTTONREADY,
        [System.ComponentModel.Description("sfx/effect/SYS_BUTTONPOINT_NOT_USE")]SYS_BUTTONPOINT_NOT_USE,
        [System.ComponentModel.Description("sfx/effect/SYS_ButtonClick")]      SYS_BUTTONCLICK,
        [System.ComponentModel.Description("sfx/effect/SYS_MODEBUTTONCLICK")]  SYS_MODEBUTTONCLICK,
        [System.ComponentModel.Description("sfx/effect/SYS_MODEBUTTONPOINT")]  SYS_MODEBUTTONPOINT,
        [System.ComponentModel.Description("sfx/effect/SYS_MATCHMAKINGREADY")] SYS_MATCHMAKINGREADY,
        [System.ComponentModel.Description("sfx/effect/SYS_MATCHMAKINGTIMER")] SYS_MATCHMAKINGTIMER,
        [System.ComponentModel.Description("sfx/effect/SYS_Timer")]            SYS_TIMER,
        [System.ComponentModel.Description("sfx/effect/SYS_Caution")]          SYS_CAUTION,
        [System.ComponentModel.Description("sfx/effect/SYS_SCREENSHOT")]       SYS_SCREENSHOT,
        [System.ComponentModel.Description("sfx/effect/SYS_PAEPOINT")]         SYS_PAEPOINT,
        [System.ComponentModel.Description("sfx/effect/SYS_PopAlert")]         SYS_POPALERT,
        [System.ComponentModel.Description("sfx/effect/SYS_POPDGRADEIN")]      SYS_POPDGRADEIN,
        [System.ComponentModel.Description("sfx/effect/SYS_POPDGRADECHANGE")]  SYS_POPDGRADECHANGE,
        [System.ComponentModel.Description("sfx/effect/SYS_DGradeUp")]         SYS_DGRADEUP,
        [System.ComponentModel.Description("sfx/effect/SYS_DGradeDown")]       SYS_DGRADEDOWN,
        [System.ComponentModel.Description("sfx/effect/SYS_EXPUP")]            SYS_EXPUP,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE01")] SYS_FASHIONITEMUSE01,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE02")] SYS_FASHIONITEMUSE02,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE03")] SYS_FASHIONITEMUSE03,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE04")] SYS_FASHIONITEMUSE04,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE05")] SYS_FASHIONITEMUSE05,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE06")] SYS_FASHIONITEMUSE06,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE07")] SYS_FASHIONITEMUSE07,
        [System.ComponentModel.Description("sfx/effect/SYS_FASHIONITEMUSE08")] SYS_FASHIONITEMUSE08,
        [System.ComponentModel.Description("sfx/effect/SYS_SPENDITEMUSE")]     SYS_SPENDITEMUSE,
        [System.ComponentModel.Description("sfx/effect/SYS_TITLEUSE")]         SYS_TITLEUSE,
        [System.ComponentModel.Description("sfx/effect/SYS_GOTITEM")]          SYS_GOTITEM,

        /// <summary>
        /// SE_NUM carries no Description, so playing it would look up a resource literally named
        /// "SE_NUM". Its numeric value equals the count of effect and system members declared
        /// before it, and every voice member that follows has a higher value.
        /// </summary>
        SE_NUM,

        // Assets/Resources/sfx/voice/VoiceYaku
        [System.ComponentModel.Description("sfx/voice/Act_Chi")] V_CHI,
        [System.ComponentModel.Description("sfx/voice/Act_Kan")] V_KAN,
        [System.ComponentModel.Description("sfx/voice/Act_Pon")] V_PON,
        [System.ComponentModel.Description("sfx/voice/Act_Rich")] V_RICH,
        [System.ComponentModel.Description("sfx/voice/Act_Ron")] V_RON,
        [System.ComponentModel.Description("sfx/voice/Act_Tumo")] V_TUMO,
        [System.ComponentModel.Description("sfx/voice/Act_DRich")] V_DRICH,
        [System.ComponentModel.Description("sfx/voice/V_EMPTY1")] V_EMPTY1,     // 알수없음
        [System.ComponentModel.Description("sfx/voice/V_EMPTY2")] V_EMPTY2,     // 알수없음
        [System.ComponentModel.Description("sfx/voice/V_EMPTY3")] V_EMPTY3,     // 알수없음
        [System.ComponentModel.Description("sfx/voice/Act_9to9")] V_9TO9,
        [System.ComponentModel.Description("sfx/voice/Act_Tenpai")] V_TENPAI,
        [System.ComponentModel.Description("sfx/voice/Act_Noten")] V_NOTEN,
        [System.ComponentModel.Description("sfx/voice/Act_Nagashi")] V_NAGASHI,
        [System.ComponentModel.Description("sfx/voice/Score_Mangan")] V_SCORE_MANGAN,
        [System.ComponentModel.Description("sfx/voice/Score_Haneman")] V_SCORE_HANEMAN,
        [System.ComponentModel.Description("sfx/voice/Score_Baiman")] V_SCORE_BAIMAN,
        [System.ComponentModel.Description("sfx/voice/Score_3baiman")] V_SCORE_3BAIMAN,
        [System.ComponentModel.Description("sfx/voice/Score_Yakuman")] V_SCORE_YAKUMAN,
        [System.ComponentModel.Description("sfx/voice/Score_DYakuman")] V_SCORE_DYAKUMAN,
        [System.ComponentModel.Description("sfx/voice/Score_TYakuman")] V_SCORE_TYAKUMAN,
        [System.ComponentModel.Description("sfx/voice/Score_MYakuman")] V_SCORE_MYAKUMAN
    }
#endregion
    /// <summary>
    /// Public, but Start replaces it with a freshly added AudioSource on this GameObject, so a
    /// value assigned in the inspector is not kept. PlayBGM, StopBGM and SetBGMVolume all
    /// dereference it, so they need Start to have run first.
    /// </summary>
    public AudioSource m_BGM                    = null;
    public AudioClip[]      m_SFXClips          = null;
    public AudioClip[]      m_VoiceClips        = null;
    /// <summary>
    /// Parent for spawned sound objects, set only in Start by GameObject.Find("SFX"). When it stays
    /// null, new sounds still play but are not parented, and SetSFXVolume changes no sound that is
    /// already playing.
    /// </summary>
    private GameObject      m_sfxRoot           = null;

    private float m_BGMVolume                   = 0.5f;             // bgm 볼륨(마스터 볼륨은 포함 안함)
    private float m_SFXVolume                   = 0.5f;             // SE 볼륨(마스터 볼륨은 포함 안함)
    /// <summary>
    /// The levels combine when heard: AudioListener.volume scales everything, so master 0.5 with
    /// BGM 0.5 plays the music at 0.25 of full level.
    /// </summary>
    private float m_fMasterVolume               = 0.5f;             // 마스터 볼륨

    /// <summary>
    /// Resource paths for PlayBGM, indexed by (int)BGM and loaded with the "mp3" extension. The 27
    /// entries follow the BGM enum order one for one; adding an enum member without adding a path
    /// at the same position here shifts every later track.
    /// </summary>
    private string[] m_BGMFilename  = {
        "bgm/BGM_Title",
        "bgm/BGM_Robby01",
        "bgm/BGM_FinalResBust",
        "bgm/BGM_FinalResLose",
        "bgm/BGM_FinalResWin",
        "bgm/BGM_GAME01", 
        "bgm/BGM_GAME02",
        "bgm/BGM_GAME03",
        "bgm/BGM_GAME04",
        "bgm/BGM_GAME05",
        "bgm/BGM_GAME06",
        "bgm/BGM_GAME07",
        "bgm/BGM_GAME08",
        "bgm/BGM_GAME09",
        "bgm/BGM_GAME10",
        "bgm/BGM_GAME11",
        "bgm/BGM_GAME12",
        "bgm/BGM_GAMERICH",
        "bgm/BGM_MidResDef",
        "bgm/BGM_MidResGen",
        "bgm/BGM_MidResVic",
        "bgm/BGM_GameStart",
        "bgm/BGM_GAMEGOTRICH",
        "bgm/BGM_GamePaeRemain",
        "bgm/BGM_GameVSRich",
        "bgm/BGM_School_01",
        "bgm/BGM_School_02"};

#region property
    /// <summary>
    /// Backing field for the singleton. Awake claims it for the first manager that wakes, and the
    /// Instance getter fills it when no manager exists yet.
    /// </summary>
    private static CSoundManager instance = null;
    /// <summary>
    /// Lazily creates the manager on first access. Unity's overloaded null check also treats a
    /// destroyed component as null, so after the manager object is destroyed the next access builds
    /// a new one.
    /// </summary>
    public static CSoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.Log("instantiate");
                GameObject obj = new GameObject(); 
                // AddComponent runs the new component's Awake before it returns; instance is still
                // null at that moment, so Awake assigns instance = this itself and the assignment
                // here stores the same object. Start runs later, not during this call, so m_BGM is
                // still unset right after the first Instance access.
                instance = obj.AddComponent<CSoundManager>();
                obj.name = "CSoundManager";
            }
            return instance;
        }
    }
#endregion


#region unity callbacks
    void Awake()
    {   
        // A second manager destroys its own GameObject and leaves instance on the first one.
        if (instance) 
        {
            // Destroying the whole GameObject, not just this component, also removes anything else
            // attached to the duplicate. The return keeps the duplicate from overwriting instance.
            GameObject.Destroy(gameObject);
            return;
        }
        instance = this;
    }
    
    /// <summary>
    /// Sets up the state the rest of the class depends on. The BGM AudioSource has to exist before
    /// SetBGMVolume runs below, since that setter writes m_BGM.volume. The SFX root is looked up
    /// before SetSFXVolume so that its existing children get the restored level.
    /// </summary>
    void Start () 
    {
         // scene이 바뀌어도 파괴되지 않게 한다.
        DontDestroyOnLoad(gameObject);        

        // BGM 플레이어 초기화..
        m_BGM       				= gameObject.AddComponent( "AudioSource" ) as AudioSource;
		// Looping is on by default; PlayBGM overwrites it with its bLoop argument on each call.
		m_BGM.loop					= true;
		// 128 is Unity's default AudioSource priority on its 0 (highest) to 256 (lowest) scale.
		m_BGM.priority				= 128;
        m_BGM.clip                  = null;

        // GameObject.Find returns only an active object that already exists when Start runs. A
        // root created or activated later is never picked up, because this is the only place
        // m_sfxRoot is assigned.
        m_sfxRoot = GameObject.Find("SFX");

        // The saved master volume is kept. The key is only seeded when it is missing.
        if (!PlayerPrefs.HasKey("master volume"))
        {
            PlayerPrefs.SetFloat("master volume", m_fMasterVolume);
        }
        // SetMasterVolume writes the key back and sets AudioListener.volume, so the restored value
        // takes effect globally at once.
        SetMasterVolume(PlayerPrefs.GetFloat("master volume"));

        if (!PlayerPrefs.HasKey("bgm volume"))
        {
            PlayerPrefs.SetFloat("bgm volume", m_BGMVolume);
        }
        // SetBGMVolume only updates the field and m_BGM; in this class the "bgm volume" key is
        // written only here in Start, and only when it is missing.
        SetBGMVolume(PlayerPrefs.GetFloat("bgm volume"));

        if (!PlayerPrefs.HasKey("sfx volume"))
        {
            PlayerPrefs.SetFloat("sfx volume", m_BGMVolume);
        }
        // The restored SFX level is applied to children already under the SFX root and stored in
        // m_SFXVolume. Each later PlaySound, PlaySoundLoop and PlayResultYaku call copies that
        // value into its new source.
        SetSFXVolume(PlayerPrefs.GetFloat("sfx volume"));
    }
#endregion

#region methods
    public float GetMasterVolume()
    {
        return m_fMasterVolume;
    }

    /// <summary>
    /// Stores the value, persists it under "master volume" and applies it to AudioListener.volume,
    /// which scales every AudioSource, BGM and effects alike. The value is not clamped here;
    /// Unity's listener volume uses a 0 to 1 range.
    /// </summary>
    public void SetMasterVolume(float fVolume)
    {
        m_fMasterVolume = fVolume;
        PlayerPrefs.SetFloat("master volume", m_fMasterVolume);
        AudioListener.volume = m_fMasterVolume;
    }

    public float GetBGMVolume()
    {
        return m_BGMVolume;
    }

    /// <summary>
    /// Applies the level to the BGM source at once. PlayBGM also reapplies it, so a level set while
    /// nothing is playing still takes effect on the next track.
    /// </summary>
    public void SetBGMVolume(float fVol)
    {
        m_BGMVolume = fVol;
        m_BGM.volume = m_BGMVolume;
    }

    public float GetSFXVolume()
    {
        return m_SFXVolume;
    }

    /// <summary>
    /// Updates the level used for future sounds and rewrites the volume of every child currently
    /// under the SFX root, including looped sounds and effects whose objects are still alive.
    /// Sounds that were never parented there keep their old level.
    /// </summary>
    public void SetSFXVolume(float fVol)
    {
        m_SFXVolume = fVol;
        if (m_sfxRoot != null)
        {
            for (int i = 0; i < m_sfxRoot.transform.childCount; i++)
            {
                // .audio is the legacy shortcut to the child's AudioSource. Each spawn method here
                // gives its object an AudioSource before parenting it under the root.
                m_sfxRoot.transform.GetChild(i).audio.volume = m_SFXVolume;
            }
        }
    }

    // BGM 재생
    public void PlayBGM(BGM bgm, bool bLoop)
    {
        // Stopping first clears the old clip before the next one is loaded, so m_BGM holds at most
        // one BGM clip.
        StopBGM();
        CUtil.unloadLateLoadObject();
        m_BGM.loop = bLoop;
        // The enum value picks the path: BGM.BGM_GAME01 is 5, so m_BGMFilename[5],
        // "bgm/BGM_GAME01", is loaded with the "mp3" extension.
        m_BGM.clip  = CResourceManager.Instance.Load(m_BGMFilename[(int)bgm], "mp3") as AudioClip;
        // Reapplies the stored BGM level. The master volume is not folded in here because
        // AudioListener already applies it.
        m_BGM.volume = m_BGMVolume;
        m_BGM.Play();
    }

    // BGM 중지
    public void StopBGM()
    {
        m_BGM.Stop();
        // Clearing clip after Stop drops the source's reference to the loaded track.
        m_BGM.clip = null;
    }

    /// <summary>
    /// Reports whether effect sounds are still alive by looking for children named "sfx" or
    /// "sfx_voice" under the SFX root. PlaySound names its objects "sfx" and keeps them for delay
    /// plus clip length plus DESTROY_DELAY, so this turns true about 0.5 s after the last such
    /// sound ends. Objects from PlayResultYaku ("sfx_result") and looped sounds use other names and
    /// are not checked.
    /// </summary>
    public bool IsSoundDone()
    {
        GameObject sfx = CUtil.FindChild(m_sfxRoot, "sfx");
        GameObject sfx_voice = CUtil.FindChild(m_sfxRoot, "sfx_voice");

        return sfx == null && sfx_voice == null;
    }

    // SE 재생
    public float PlaySound(SFX sfx)
    {
        // A zero delay starts the clip at once; the overload below computes the delay and the
        // return value.
        return PlaySound(sfx, 0);
    }

    /// <summary>
    /// Plays one effect or voice clip on its own temporary GameObject and returns the clip length
    /// in seconds, which callers can use for timing. The returned length does not include fDelay.
    /// When the file cannot be loaded, the fallback value 0.5 is returned, so a caller waiting on
    /// the result still gets a positive time.
    /// </summary>
    public float PlaySound(SFX sfx, float fDelay)
    {
        // SFX enum을 String으로 변경..
        // Descript로 표시되어 있으면 string으로 변경하고 없으면 명칭을 그대로 사용한다.
        string strSFX = string.Empty;
        // For a named enum member, ToString gives the member name, so GetField finds the matching
        // field and its attributes. A number cast to SFX that matches no member yields no field,
        // so sfx must be a named member.
        System.Reflection.FieldInfo fi = sfx.GetType().GetField(sfx.ToString());
        System.ComponentModel.DescriptionAttribute[] attributes;
        attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
        if (attributes.Length > 0)
        {
            strSFX = attributes[0].Description;
        }
        else
        {
            strSFX = sfx.ToString();
        }

	    // 오디오 클립 가져오는 부분..
        AudioClip clip = CResourceManager.Instance.Load(strSFX, "wav") as AudioClip;
        // A null result, either from Load or from the as cast when the loaded object is not an
        // AudioClip, is logged and spawns nothing.
        if (clip == null)
        {
            CUtil.LogError(" !! CSoundManager::PlaySound : Can't Find File " + strSFX);
            return 0.5f;
        }
        // IsSoundDone searches for the name "sfx"; renaming this object would make IsSoundDone
        // report true while these sounds still play.
        GameObject sfxObject = new GameObject("sfx");
        sfxObject.transform.position = Vector3.zero;
        sfxObject.AddComponent("AudioSource");
        sfxObject.audio.clip = clip;
        // Copies the current SFX level into this source; a later SetSFXVolume reaches it only
        // through the SFX root.
        sfxObject.audio.volume = m_SFXVolume;
        // AudioSource.Play(ulong) takes its delay in samples at a 44100 Hz reference rate, so
        // seconds are multiplied by 44100: fDelay 0.5 gives 22050 samples, and a zero or negative
        // delay gives 0.
        ulong delay = (ulong) (fDelay > 0.0f ? (44100 * fDelay) : 0);
        sfxObject.audio.Play(delay);
        // Parenting happens after Play and does not alter playback. It makes the object reachable
        // through m_sfxRoot for SetSFXVolume and IsSoundDone.
        if (m_sfxRoot != null)
        {
            sfxObject.transform.parent = m_sfxRoot.transform;
        }
        // The object lives for the delay plus the clip length plus DESTROY_DELAY. IsSoundDone
        // treats the sound as still playing until this object is gone.
        Destroy(sfxObject, (Mathf.Max(fDelay, 0.0f) + sfxObject.audio.clip.length + DESTROY_DELAY));

        // Example: fDelay 1.0 with a 2.0 s clip destroys the object after 1.0 + 2.0 + 0.5 = 3.5 s,
        // while 2.0 is returned.
        return sfxObject.audio.clip.length;
    }

    /// <summary>
    /// Starts a looping effect identified by name and keeps it until StopSoundLoop is called with
    /// the same name; it is never destroyed automatically. The name acts as a key under the SFX
    /// root, so each name can have at most one loop at a time. A loop named "sfx" or "sfx_voice"
    /// would keep IsSoundDone false until it is stopped.
    /// </summary>
    public void PlaySoundLoop(SFX sfx, float fDelay, string name)
    {
        // A second call with a name already present under the root returns without restarting or
        // replacing the running loop, even when it asks for a different SFX.
        if (CUtil.FindChild(m_sfxRoot, name))
        {
            return;
        }

        // SFX enum을 String으로 변경..
        // Descript로 표시되어 있으면 string으로 변경하고 없으면 명칭을 그대로 사용한다.
        string strSFX = string.Empty;
        // Uses the same path resolution as PlaySound: the Description attribute if present,
        // otherwise the member name.
        System.Reflection.FieldInfo fi = sfx.GetType().GetField(sfx.ToString());
        System.ComponentModel.DescriptionAttribute[] attributes;
        attributes = (System.ComponentModel.DescriptionAttribute[])fi.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
        if (attributes.Length > 0)
        {
            strSFX = attributes[0].Description;
        }
        else
        {
            strSFX = sfx.ToString();
        }

	    // 오디오 클립 가져오는 부분..
        AudioClip clip = CResourceManager.Instance.Load(strSFX, "wav") as AudioClip;
        // On a missing clip the error is logged and nothing is created, so a later StopSoundLoop
        // for this name finds nothing and does nothing.
        if (clip == null)
        {
            CUtil.LogError(" !! CSoundManager::PlaySoundLoop : Can't Find File " + strSFX);
            return;
        }
        GameObject sfxObject = new GameObject(name);
        sfxObject.transform.position = Vector3.zero;
        sfxObject.AddComponent("AudioSource");
        // With loop set, the clip repeats indefinitely, and no timed Destroy is scheduled.
        sfxObject.audio.loop = true;
        sfxObject.audio.clip = clip;
        sfxObject.audio.volume = m_SFXVolume;
        // Uses the same seconds-to-samples conversion as PlaySound: fDelay 2 becomes 88200
        // samples.
        ulong delay = (ulong) (fDelay > 0.0f ? (44100 * fDelay) : 0);
        sfxObject.audio.Play(delay);
        // Parenting under the root is what lets StopSoundLoop and the duplicate check above locate
        // this object by name.
        if (m_sfxRoot != null)
        {
            sfxObject.transform.parent = m_sfxRoot.transform;
        }
    }

    /// <summary>
    /// Stops and removes the looped sound registered under name; an unknown name does nothing.
    /// </summary>
    public void StopSoundLoop(string name)
    {
        GameObject sfxObject = CUtil.FindChild(m_sfxRoot, name);
        if (sfxObject)
        {
            // Stop silences the clip at once, because Destroy only takes effect after the current
            // frame's update loop.
            sfxObject.audio.Stop();
            Destroy(sfxObject, 0.0f );
        }
    }

    // VoiceYaku bank 이용
    public float PlayResultYaku(CYaku.MJ_YAKU_TYPE yakuType, int fan)
    {
        // Maps a yaku type to one voice file under "sfx/VoiceYaku/", plays it immediately and
        // returns its length in seconds. fan matters only for dora, where it selects the numbered
        // file. An unmapped type returns 0.8 and a missing file returns 0.5 without playing
        // anything, so callers always receive a positive wait time.
        string strSFX = "sfx/VoiceYaku/";

        switch (yakuType)
        {
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_RIICHI:
            strSFX = strSFX + "Res_Rich";
            break;

        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_RIICHI:
            strSFX = strSFX + "Res_DRich";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_PINFU:
            strSFX = strSFX + "Res_Pinfu";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_TANYAO:
            strSFX = strSFX + "Res_Tanyao";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_IIPEEKOO:
            strSFX = strSFX + "Res_Ipekou";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_MENZEN_TSUMO:
            strSFX = strSFX + "Res_MenzenTumo";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HAKU:
            strSFX = strSFX + "Res_Yaku_Haku";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_HATSU:
            strSFX = strSFX + "Res_Yaku_Hatu";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_CHUN:
            strSFX = strSFX + "Res_Yaku_Chun";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_TON:
            strSFX = strSFX + "Res_DEast";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_NAN:
            strSFX = strSFX + "Res_DSouth";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_SHA:
            strSFX = strSFX + "Res_DWest";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DOUBLE_PEI:
            strSFX = strSFX + "Res_DNorth";
            break;
        // Each yakuhai wind and its JAN variant share one file, so both types produce the same
        // voice.
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_TON:
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_TON:
            strSFX = strSFX + "Res_Yaku_East";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_NAN:
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_NAN:
            strSFX = strSFX + "Res_Yaku_South";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_SHA:
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_SHA:
            strSFX = strSFX + "Res_Yaku_West";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_JAN_PEI:
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_YAKUHAI_PEI:
            strSFX = strSFX + "Res_Yaku_North";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_TSUMO:
            strSFX = strSFX + "Res_HTumo";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_HAIDEI_RON:
            strSFX = strSFX + "Res_HRon";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_RINJANKAIHOO:
            strSFX = strSFX + "Res_Rinshan";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANKAN:
            strSFX = strSFX + "Res_Chankan";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_IPPATSU:
            strSFX = strSFX + "Res_Ippatu";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUJUN:
            strSFX = strSFX + "Res_Sanshokudojyun";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANSHOKUDOUKOO:
            strSFX = strSFX + "Res_Sanshokudoko";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_IKKITSUUKAN:
            strSFX = strSFX + "Res_Ikki";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_TOITOIHOU:
            strSFX = strSFX + "Res_Toitoi";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIITOITSU:
            strSFX = strSFX + "Res_ChiToi";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHANTA:
            strSFX = strSFX + "Res_Chanta";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONROUTOU:
            strSFX = strSFX + "Res_Honroto";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANANKOU:
            strSFX = strSFX + "Res_3anko";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SANKANTSU:
            strSFX = strSFX + "Res_3kan";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSANGEN:
            strSFX = strSFX + "Res_SSangen";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_JUNCHANTA:
            strSFX = strSFX + "Res_JChanta";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_HONIISOO:
            strSFX = strSFX + "Res_Honiso";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYANPEIKOU:
            strSFX = strSFX + "Res_Ryanpekou";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_NAGASHIMANKAN:
            strSFX = strSFX + "Res_Nagashi";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_RENHOU:
            strSFX = strSFX + "Res_Renhou";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINIISOO:
            strSFX = strSFX + "Res_Chiniso";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO:
            strSFX = strSFX + "Res_Churen";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_RYUUIISOU:
            strSFX = strSFX + "Res_Ryuiso";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU:
            strSFX = strSFX + "Res_4anko";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUKANTSU:
            strSFX = strSFX + "Res_4kan";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHINROUTOU:
            strSFX = strSFX + "Res_Chinroto";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU:
            strSFX = strSFX + "Res_Kokusi";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISANGEN:
            strSFX = strSFX + "Res_DSangen";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SHOUSUUSHI:
            strSFX = strSFX + "Res_SSushi"; 
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_TSUIISOU:
            strSFX = strSFX + "Res_Tuiso";  
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISHARIN:
            strSFX = strSFX + "Res_Daisyarin";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_TENHOU:
            strSFX = strSFX + "Res_Tenhou";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHIHOU:
            strSFX = strSFX + "Res_Chihou"; 
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DAISUUSHI:
            strSFX = strSFX + "Res_DSushi"; 
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_KOKUSHIMUSOU_X2:
            strSFX = strSFX + "Res_Kokusi13";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_SUUANKOU_X2:
            strSFX = strSFX + "Res_4ankoTan";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_CHUURENPOOTOO_X2:
            strSFX = strSFX + "Res_ChurenJun";
            break;
        case CYaku.MJ_YAKU_TYPE.MJYT_JP_DORA:
            // Dora counts are zero-padded to two digits: fan 3 gives "Res_Dora03" and fan 12 gives
            // "Res_Dora12".
            if (fan < 10)
            {
                strSFX = strSFX + "Res_Dora0" + fan.ToString();
            }
            else
            {
                strSFX = strSFX + "Res_Dora" + fan.ToString();
            }
            break;

        // Any MJ_YAKU_TYPE member not listed above is logged here and skipped before any resource
        // is loaded.
        default:
            CUtil.LogError(" !! CSoundManager::PlayResultYaku() : unknown type " + yakuType);
            return 0.8f;
        }


	    // 오디오 클립 가져오는 부분..
        AudioClip clip = CResourceManager.Instance.Load(strSFX, "wav") as AudioClip;
        if (clip == null)
        {
            CUtil.LogError(" !! CSoundManager::PlayResultYaku() : Can't Find File " + strSFX);
            return 0.5f;
        }
 
        // The object is named "sfx_result", so IsSoundDone does not wait for it. There is no delay
        // parameter; Play starts the clip in the current frame.
        GameObject sfxObject = new GameObject("sfx_result");
        sfxObject.transform.position = new Vector3(0, 0, 0);
        sfxObject.AddComponent("AudioSource");
        sfxObject.audio.clip = clip;
        sfxObject.audio.volume = m_SFXVolume;
        sfxObject.audio.Play();
        if (m_sfxRoot != null)
        {
            sfxObject.transform.parent = m_sfxRoot.transform;
        }
        // The object is kept for clip length plus DESTROY_DELAY: a 1.2 s voice clip is destroyed
        // after 1.7 s, and 1.2 is returned.
        Destroy(sfxObject, (sfxObject.audio.clip.length+DESTROY_DELAY) );

        return sfxObject.audio.clip.length;
    }
    #endregion
}
