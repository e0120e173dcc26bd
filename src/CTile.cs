/*
 * Drives one mahjong tile's scene object through its life: it sets the face and back images by
 * rewriting mesh UVs, then places and animates the tile as it is dealt or drawn, resorted in the
 * hand, discarded into the pond, claimed into a meld, used in a dora reveal, or turned face up or
 * down when a hand ends. The CGame reference given to initTile supplies the per-seat table
 * geometry (hand, pond and meld positions and direction vectors), the players, other tiles,
 * effects and sounds, so initTile must run before Setup or any placement call. Each placement
 * method records draw, discard or meld state in fields that later calls read; for example, sorted
 * uses the seat stored by Drawed. Clips play on a child Animation through SetAnimation, and
 * OnAnimationEvent turns named events into sounds, effects and camera shakes. Update steps timed
 * fades, and LateUpdate re-applies face-down or sideways body rotations every frame.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class CTile : UnityEngine.MonoBehaviour
{
    public enum GAME_TILE_STATE
    {
        GTS_DRAW = 80,
        GTS_DISCARD = 90,
        GTS_WALL = 100,
        GTS_DORA = 110,
        GTS_DISABLE = 120,
        GTS_DOWN = 121,
    }

    /// <summary>
    /// How a dora reveal is animated. dora() picks the value from the dora index and whether a
    /// putdown tile exists, then passes it to CPlayer.Dora. DOT_UNKNOWN makes dora() log an error
    /// instead of animating.
    /// </summary>
    public enum eDoraOpenType
    {
        DOT_UNKNOWN = 0,
        DOT_PUTDOWN_DORA,
        DOT_DORA,
        DOT_DORA_PUTDOWN_SERIAL,
        DOT_DORA_PUTDOWN,
    }

    public enum NT_STATE
    {
        NTS_WALL = 0, // in wall
        NTS_DRAWING,  // begine drawing & pao
        NTS_DRAWED,   // end of draw
        NTS_SORTING,  // begin resort tile
        NTS_SORTED,   // the tile is sorted
        NTS_DISCARDING, // begin discarding
        NTS_DISCARDED,  // discarded
        NTS_OPENNING,     // begin opening (naki) anim
        NTS_OPENNED	   // opened,

    };
    /// <summary>
    /// Move kind passed to sorted(). The insert kinds glide the tile and right hand to the slot,
    /// and the step kinds nudge the tile 2 or 4 units along the hand before their clip. HTS_NONE,
    /// like any value with no case, snaps the tile straight into its slot.
    /// </summary>
    public enum HAND_TILE_SORT
    {
        HTS_NONE = 0,
        HTS_INSERT, HTS_INSERT_RIGHT, HTS_INSERT_LEFT,
        HTS_INSERT_AFTER_LEFT_1_STEP,
        HTS_INSERT_AFTER_RIGHT_1_STEP,
        HTS_LEFT_1_STEP,
        HTS_LEFT_1_STEP_AFTER_LEFT_1_STEP,
        HTS_LEFT_2_STEP,
        HTS_LEFT_2_STEP_AFTER_LEFT_1_STEP,
    }
    /// <summary>
    /// Kind of extra copy requested through CGame.AddTempTile; melded() asks for TTT_MELD_GHOST
    /// when a discarded tile is claimed and sets that copy's alpha to 0.5.
    /// </summary>
    public enum TEMP_TILE_TYPE
    {
        TTT_NONE = 0,
        TTT_MELD_GHOST,
        TTT_DEAL_GHOST,
    }
    /// <summary>
    /// TC_DISABLE and TC_PUSH are aliases with the same values as TC_GRAY and TC_YELLOW, so
    /// SetColor handles them in those cases.
    /// </summary>
    public enum TILE_COLOR
    {
        TC_DEFAULT = 0,
        TC_YELLOW,
        TC_LIGHTBLUE,
        TC_BLUE,
        TC_GRAY,
        TC_DISABLE = TC_GRAY,
        TC_PUSH = TC_YELLOW
    }

    /// <summary>
    /// Style recorded by Drawed for one draw. Setup and sorted put it back to TDS_RESET_DRAW, so
    /// any non-reset style means the tile was drawn and has not yet been sorted.
    /// </summary>
    public enum TILE_DRAW_STYLE {
        TDS_RESET_DRAW = 0,			// if the last draw = false	TDS_NORMAL_DRAW
        TDS_NORMAL_DRAW,
        TDS_DEAL_DRAW_4_TILE,
        TDS_DEAL_DRAW_1_TILE,
    }
    /// <summary>
    /// Set by Fade() and advanced in Update(); a fade-in returns to TFS_NONE at alpha 1, and a
    /// fade-out ends by destroying the tile object.
    /// </summary>
    public enum TILE_FADE_STYLE
    {
        TFS_NONE = 0,
        TFS_FADEIN,
        TFS_FADEOUT
    }

    /// <summary>
    /// SetAlpha switches between these queues: an alpha of exactly 1 uses 2001, and any other alpha
    /// uses 2002, so translucent tiles render after the opaque ones.
    /// </summary>
    private const int OPAQUE_RENDER_QUEUE = 2001;
    private const int TRAMSPARENT_RENDER_QUEUE = 2002;

    /// <summary>
    /// True from SetAnimation until an "animEnd" animation event or StopAnimation; IsPlayAnim()
    /// returns it.
    /// </summary>
    protected bool m_bAnimPlay = false;

    /// <summary>
    /// The "iBody" child found in Awake. It holds the renderer, the mesh and any Rigidbody, and
    /// LateUpdate may override its local rotation.
    /// </summary>
    protected GameObject m_goBody;
    /// <summary>
    /// Animation on the "i_tile" child, bound in initTile; every clip this class plays or stops
    /// goes through it.
    /// </summary>
    protected Animation m_AnimTarget;
    /// <summary>
    /// Game context bound in initTile. Nearly every method dereferences it, so calling Setup or any
    /// placement method before initTile fails.
    /// </summary>
    protected CGame m_scpGame;

    /// <summary>
    /// Current fade alpha from 0 to 1. Update clamps it at the ends, and Show(true) sets it back to
    /// 1.
    /// </summary>
    private float m_fAlpha = 1f;
    /// <summary>
    /// Seconds for a full fade. Each frame Update adds or removes deltaTime divided by this value,
    /// so a lifetime of 0.5 fades fully in half a second.
    /// </summary>
    private float m_fFadeLifeTime;

    /// <summary>
    /// Size of one face image in UV space, one eighth of the texture in each direction.
    /// </summary>
    protected const float m_u_gap = (0.125f);
    protected const float m_v_gap = (0.125f);

    /// <summary>
    /// Lower-left UV corner of each face image, indexed by tile type minus one. SetType adds one
    /// cell width and height to get the other three corners, and tile type 0 uses entry 34.
    /// </summary>
    protected static readonly Vector2[] m_TileUVs = new Vector2[37] {
		new Vector2 ((0.000f), (1-m_v_gap*1)),	new Vector2 ((0.125f), (1-m_v_gap*1)),	new Vector2 ((0.250f), (1-m_v_gap*1)),	new Vector2 ((0.375f), (1-m_v_gap*1)),	new Vector2 ((0.500f), (1-m_v_gap*1)),
		new Vector2 ((0.125f), (1-m_v_gap*5)),	new Vector2 ((0.625f), (1-m_v_gap*1)),	new Vector2 ((0.750f), (1-m_v_gap*1)),	new Vector2 ((0.875f), (1-m_v_gap*1)),	new Vector2 ((0.000f), (1-m_v_gap*2)),

		new Vector2 ((0.250f), (1-m_v_gap*3)),	new Vector2 ((0.375f), (1-m_v_gap*3)),	new Vector2 ((0.500f), (1-m_v_gap*3)),	new Vector2 ((0.625f), (1-m_v_gap*3)),	new Vector2 ((0.750f), (1-m_v_gap*3)),
		new Vector2 ((0.375f), (1-m_v_gap*5)),	new Vector2 ((0.875f), (1-m_v_gap*3)),	new Vector2 ((0.000f), (1-m_v_gap*4)),	new Vector2 ((0.125f), (1-m_v_gap*4)),	new Vector2 ((0.250f), (1-m_v_gap*4)),

		new Vector2 ((0.125f), (1-m_v_gap*2)),	new Vector2 ((0.250f), (1-m_v_gap*2)),	new Vector2 ((0.375f), (1-m_v_gap*2)),	new Vector2 ((0.500f), (1-m_v_gap*2)), new Vector2 ((0.625f), (1-m_v_gap*2)),
		new Vector2 ((0.250f), (1-m_v_gap*5)),	new Vector2 ((0.750f), (1-m_v_gap*2)),	new Vector2 ((0.875f), (1-m_v_gap*2)),	new Vector2 ((0.000f), (1-m_v_gap*3)),	new Vector2 ((0.125f), (1-m_v_gap*3)),

		new Vector2 ((0.625f), (1-m_v_gap*4)),	new Vector2 ((0.750f), (1-m_v_gap*4)),	new Vector2 ((0.875f), (1-m_v_gap*4)),	new Vector2 ((0.000f), (1-m_v_gap*5)),	new Vector2 ((0.500f), (1-m_v_gap*5)), new Vector2 ((0.375f), (1-m_v_gap*4)), new Vector2 ((0.500f), (1-m_v_gap*4)),
	};
    /// <summary>
    /// Base UVs for the body mesh vertices from index 4 onward (entry i goes to vertex i + 4). Back
    /// type 0 uses them as they are; SetBackTexture shifts or scales them for other back types.
    /// </summary>
    protected static readonly Vector2[] m_TileBackUVs = new Vector2[36] {
		new Vector2 ( 0.08332744f, 0.03496223f ),	new Vector2 ( 0.08017243f, 0.03496223f ),	new Vector2 ( 0.08017243f, 0.03145546f ),	new Vector2 ( 0.04578743f, 0.03496223f ),	new Vector2 ( 0.04296579f, 0.03496223f ),
		new Vector2 ( 0.04578743f, 0.03145549f ),	new Vector2 ( 0.1214578f, 0.03496223f ),	new Vector2 ( 0.08017243f, 0.00431978f ),	new Vector2 ( 0.004509475f, 0.03496222f ),	new Vector2 ( 0.04578743f, 0.00431978f ),

		new Vector2 ( 0.08017243f, 0.1210141f ),	new Vector2 ( 0.1214578f, 0.08933309f ),	new Vector2 ( 0.004509475f, 0.08933309f ),	new Vector2 ( 0.04578743f, 0.1210141f ),	new Vector2 ( 0.08017243f, 0.0893331f ),
		new Vector2 ( 0.08332744f, 0.08933309f ),	new Vector2 ( 0.08017243f, 0.09309166f ),	new Vector2 ( 0.04296579f, 0.0893331f ),	new Vector2 ( 0.04578743f, 0.0893331f ),	new Vector2 ( 0.04578743f, 0.09309166f ),

		new Vector2 ( 0.08332732f, 0.00431978f ),	new Vector2 ( 0.08332744f, 0.03145546f ),	new Vector2 ( 0.04296579f, 0.03091704f ),	new Vector2 ( 0.04296579f, 0.00431978f ),	new Vector2 ( 0.125f, 0.03496223f ),
		new Vector2 ( 0.125f, 0.08933309f ),	new Vector2 ( 0.04578743f, 0f ),	new Vector2 ( 0.08017243f, 0f ),	new Vector2 ( 0f, 0.08933309f ),	new Vector2 ( 0f, 0.03496222f ),

		new Vector2 ( 0.1214578f, 0.09309166f ),	new Vector2 ( 0.08332744f, 0.09309166f ),	new Vector2 ( 0.08017243f, 0.125f ),	new Vector2 ( 0.04578743f, 0.125f ),	new Vector2 ( 0.04296579f, 0.09309166f ),
		new Vector2 ( 0.004509475f, 0.09309166f ),
	};

    /// <summary>
    /// Face type last applied by SetType; exposed through TileType and read for dora checks and
    /// meld copies.
    /// </summary>
    protected GlobalDefines.MJ_TILE_TYPE m_tile_type;
    /// <summary>
    /// This tile's index among all tiles; facedown and the open*_land events compare it with the
    /// entries of a player's hand list.
    /// </summary>
    private short m_tile_index;
    /// <summary>
    /// Seat whose wall holds the tile, written by Setup; dora() uses it to choose which player
    /// animates a reveal.
    /// </summary>
    private sbyte m_wall_player_index = -1;
    /// <summary>
    /// Draw and discard bookkeeping fields; -1 means not drawn or not discarded, and Setup resets
    /// them to that value.
    /// </summary>
    private sbyte m_draw_player_index = -1;
    private short m_draw_tile_offset = -1;
    private sbyte m_discard_player_index = -1;
    private short m_discard_tile_offset = -1;
    /// <summary>
    /// Meld bookkeeping: the seat that owns the meld, which of that player's melds it is (order),
    /// and this tile's slot inside it. For runs, melded swaps slots 0 and 1.
    /// </summary>
    private sbyte m_meld_player_index = -1;
    private int m_meld_order = -1;
    private short m_meld_tile_offset = -1;
    /// <summary>
    /// Selectable flag; set_enable also recolors the tile, gray when false and white when true.
    /// </summary>
    private bool m_enable = true;

    private CTile.TILE_FADE_STYLE m_eFadeType;

    private TEMP_TILE_TYPE m_eTempTileType;
    /// <summary>
    /// Set by dora(); in melded, a tile flagged this way plays the dora sound when it is the added
    /// tile of a late kan.
    /// </summary>
    private bool m_dora = false;
    private TILE_DRAW_STYLE m_draw_style;
    private bool m_drawed = false;
    /// <summary>
    /// True from Drawed until the next sorted or Setup, so only the tile drawn most recently
    /// carries it.
    /// </summary>
    private bool m_draw_last = false;
    private bool m_discarded = false;

    /// <summary>
    /// Discard placement mode from the caller. Mode 3 snaps the tile into the pond with no hand
    /// animation, mode 1 chooses between discard04 and discard05, and any other mode chooses
    /// between discard01 and discard03, with optional arrange clips.
    /// </summary>
    private sbyte m_discard_style;

    /// <summary>
    /// The first flag chooses the clip variant (discard01 or discard04 when true, discard03 or
    /// discard05 when false); the second allows arrange clips to replace it.
    /// </summary>
    private bool m_discard_style_type;
    private bool m_arrange_style_type;
    private GlobalDefines.MJ_MELD_TYPE m_meld_type;

    /// <summary>
    /// Hand shift counted in half slots. Placement subtracts handOffset times shift/2, so a shift
    /// of 2 moves every hand slot back by one offset.
    /// </summary>
    private float m_shift = 0f;
    /// <summary>
    /// Mirrors whether a TAKABLE_TILE effect was added for this tile; set_takable compares against
    /// it so each change adds or removes the effect only once.
    /// </summary>
    private bool m_takable = false;
    /// <summary>
    /// Set to true by both melded and discarded.
    /// </summary>
    private bool m_enable_color = false;

    /// <summary>
    /// Riichi kind recorded by riichied. discarded uses it to pick riichi01 or riichi02 and, in
    /// mode 3, to lay the tile sideways.
    /// </summary>
    private CYaku.MJ_YAKU_RIICHI m_riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
    private bool m_tsumo_giri_check = false;

    /// <summary>
    /// Finds the body as soon as the object exists, before initTile, so the SetBackTexture call
    /// inside initTile already has a mesh to edit.
    /// </summary>
    private void Awake()
    {
        m_goBody = CUtil.FindChild(gameObject, "iBody");
    }

    // Use this for initialization
    public void initTile(CGame scpGame)
    {
        // Binds the animation child and the game context, then applies the back design from the
        // current settings. The "i_tile" child must exist and carry an Animation.
        GameObject targetObject = CUtil.FindChild(gameObject, "i_tile");
        m_AnimTarget = (Animation)targetObject.GetComponent(typeof(Animation));
        m_scpGame = scpGame;

        SetBackTexture(m_scpGame.m_scpGlobal.m_scpSetting.m_eTileBackType);
    }

    // Update is called once per frame
    private void Update()
    {
        // Steps an active fade. Example: a 0.5 s lifetime at 60 frames per second adds about 0.033
        // per frame and finishes in about 30 frames.
        if (m_eFadeType == TILE_FADE_STYLE.TFS_FADEIN)
        {
            m_fAlpha += Time.deltaTime / m_fFadeLifeTime;
            if (m_fAlpha >= 1.0f)
            {
                m_fAlpha = 1.0f;
                m_eFadeType = TILE_FADE_STYLE.TFS_NONE;
            }
            FadeProcess();
        }
        else if (m_eFadeType == TILE_FADE_STYLE.TFS_FADEOUT)
        {
            m_fAlpha -= Time.deltaTime / m_fFadeLifeTime;
            if (m_fAlpha <= 0.0f)
            {
                m_fAlpha = 0.0f;
                m_eFadeType = TILE_FADE_STYLE.TFS_NONE;
                // Destroy takes effect at the end of the frame, so FadeProcess below still writes
                // alpha 0 once.
                Destroy(gameObject);
            }
            FadeProcess();
        }
    }

    /// <summary>
    /// Runs after animations have posed the body, so these flags override the animated body
    /// rotation on every frame. If both flags are set, the sideways rotation wins because it is
    /// written last.
    /// </summary>
    private void LateUpdate()
    {
        if (m_bFaceDown)
        {
            m_goBody.transform.localRotation = Quaternion.Euler(180f, 0f, 0f);
        }
        if (m_bLandscape)
        {
            m_goBody.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        }
    }

    /// <summary>
    /// Only a flag: TurnPhysics is what switches the Rigidbody, and discarded sets this flag back
    /// to false when it is set.
    /// </summary>
    private bool m_bUsePhysics = false;
    public GameObject GetBody ()
    {
        return m_goBody;
    }

    private TEMP_TILE_TYPE GetTempTileType()
    {
        return m_eTempTileType;
    }

    public bool get_drawed()
    {
        return m_drawed;
    }

    public bool get_discarded()
    {
        return m_discarded;
    }

    public bool GetUsePhysics()
    {
        return m_bUsePhysics;
    }

    public void SetUsePhysics(bool bUsePhysics)
    {
        m_bUsePhysics = bUsePhysics;
    }

    public void set_shift(float value)
    {
        m_shift = value;
    }

    public float get_shift()
    {
        return m_shift;
    }

    public bool get_draw_last()
    {
        return m_draw_last;
    }

    public short get_tile_index()
    {
        return m_tile_index;
    }

    public void set_tile_index(short index)
    {
        m_tile_index = index;
    }

    public void set_tsumo_giri_check(bool _value)
    {
        m_tsumo_giri_check = _value;
    }

    public bool get_tsumo_giri_check()
    {
        return m_tsumo_giri_check;
    }

    public void set_wall_player_index(sbyte _value)
    {
        m_wall_player_index = _value;
    }

    public sbyte get_wall_player_index()
    {
        return m_wall_player_index;
    }

    public void set_enable_color(bool _value)
    {
        m_enable_color = _value;
    }

    public bool get_enable_color()
    {
        return m_enable_color;
    }

    public void SetDrawStyle(TILE_DRAW_STYLE style)
    {
        m_draw_style = style;
    }

    public TILE_DRAW_STYLE GetDrawStyle()
    {
        return m_draw_style;
    }

    public sbyte get_draw_player_index()
    {
        return m_draw_player_index;
    }

    public GlobalDefines.MJ_MELD_TYPE get_meld_type()
    {
        return m_meld_type;
    }

    /// <summary>
    /// Lets physics move the body by clearing isKinematic, or freezes the body by setting it; does
    /// nothing when the body has no Rigidbody.
    /// </summary>
    public void TurnPhysics(bool bOn)
    {
        Rigidbody rigidbody = (m_goBody.GetComponent(typeof(Rigidbody))) as Rigidbody;
        if (rigidbody == null)
        {
            return;
        }

        if (bOn)
        {
            rigidbody.isKinematic = false;
        }
        else
        {
            rigidbody.isKinematic = true;
        }
    }

    public GlobalDefines.MJ_TILE_TYPE TileType
    {
        get { return m_tile_type; }
    }

    /// <summary>
    /// Replaces UVs 0 to 3 of the body mesh with the corners of the face cell and leaves the back
    /// UVs (index 4 onward) untouched. MeshFilter.mesh returns this renderer's own mesh instance,
    /// so tiles that share the mesh asset are not affected.
    /// </summary>
    public virtual void SetType(GlobalDefines.MJ_TILE_TYPE type)
    {
        m_tile_type = type;
        MeshFilter goMeshFilter = (MeshFilter)m_goBody.GetComponentInChildren(typeof(MeshFilter));
        // The changed array must be assigned back to mesh.uv as a whole; changing elements of the
        // returned array alone does not update the mesh.
        Vector2[] v2UVs = (Vector2[])goMeshFilter.mesh.uv.Clone();
        // Tile type values start at 1. Example: type 5 reads entry 4, whose corner is (0.5,
        // 0.875), which gives the corners (0.5, 0.875), (0.625, 0.875), (0.5, 1) and (0.625, 1).
        int iIndex = (int)type - 1;
        if (iIndex == -1)
        {
            iIndex = 34;
        }

        // Vertices 0, 1, 2 and 3 receive the lower-left, lower-right, upper-left and upper-right
        // corners of the cell.
        v2UVs[0] = m_TileUVs[iIndex];
        v2UVs[1] = m_TileUVs[iIndex] + new Vector2(m_u_gap, 0f);
        v2UVs[2] = m_TileUVs[iIndex] + new Vector2(0f, m_v_gap);
        v2UVs[3] = m_TileUVs[iIndex] + new Vector2(m_u_gap, m_v_gap);
        goMeshFilter.mesh.uv = v2UVs;
    }

    /// <summary>
    /// Rewrites every UV from vertex 4 to the end from m_TileBackUVs; the face UVs 0 to 3 keep
    /// their values. Types below 8 shift the base right by type/8 at the same scale, and types 8
    /// and up double the base coordinates, shift them right by type/4 and up by 1/8.
    /// </summary>
    public void SetBackTexture(GlobalDefines.MJ_TILE_BACK_TYPE type)
    {
        MeshFilter goMeshFilter = (MeshFilter)m_goBody.GetComponentInChildren(typeof(MeshFilter));
        Vector2[] v2UVs = (Vector2[])goMeshFilter.mesh.uv.Clone();

        int iLength = v2UVs.Length;
        if ((int)type < 8)
        {
            // The mesh may hold at most 40 UVs, because index i - 4 must stay within the 36 base
            // entries.
            for (int i = 4; i < iLength; i++)
            {
                // Example: back type 2 moves every back UV right by 0.25, a quarter of the texture
                // width.
                v2UVs[i] = m_TileBackUVs[i - 4] + new Vector2((1 / 8f) * (int)type, 0f);
            }
        }
        else
        {
            for (int i = 4; i < iLength; i++)
            {
                v2UVs[i] = new Vector2(m_TileBackUVs[i - 4].x * 2f + (2f / 8f) * (int)type, m_TileBackUVs[i - 4].y * 2 + 1 / 8f);
            }
        }
		goMeshFilter.mesh.uv = v2UVs;
    }

    /// <summary>
    /// Tints the body's own material instance, so only this tile changes. The yellow, blue and
    /// default colors carry alpha 1, which replaces any fade alpha until the next Update step.
    /// </summary>
    public void SetColor(TILE_COLOR color)
    {
        Color col;
        switch (color)
        {
            case TILE_COLOR.TC_YELLOW:
                col = new Color(0.98f, 0.98f, 0.32f, 1f);
                break;
            case TILE_COLOR.TC_LIGHTBLUE:
                col = CUtil.GetColor(160, 215, 244);
                break;
            case TILE_COLOR.TC_BLUE:
                col = new Color(0.28f, 0.69f, 0.98f, 1f);
                break;
            case TILE_COLOR.TC_GRAY:
                col = CUtil.GetColor(150, 150, 150);
                break;
            default:
                col = new Color(1f, 1f, 1f, 1f);
                break;
        }
        m_goBody.renderer .material.color = col;
    }

    private void SetColor(Color clr)
    {
        m_goBody.renderer .material.color = clr;
    }

    /// <summary>
    /// Keeps the tint and changes only its alpha, then picks the render queue to match. A fade-in
    /// reaches exactly 1.0 because Update clamps it there, so it ends in the opaque queue.
    /// </summary>
    public void SetAlpha(float fAlpha)
    {
        Color clr = m_goBody.renderer .material.color;
        clr.a = fAlpha;
        m_goBody.renderer .material.color = clr;

        if (fAlpha == 1.0f)
        {
            m_goBody.renderer.material.renderQueue = OPAQUE_RENDER_QUEUE;
        }
        else
        {
            m_goBody.renderer.material.renderQueue = TRAMSPARENT_RENDER_QUEUE;
        }
    }

    public Vector3 get_pos()
    {
        return gameObject.transform.position;
    }
    public bool get_enable()
    {
        return m_enable;
    }
    /// <summary>
    /// Recolors at once through reset_color: a disabled tile turns gray and an enabled one white,
    /// which replaces any other tint such as the push highlight.
    /// </summary>
    public void set_enable(bool _enable)
    {
        m_enable = _enable;
        reset_color();
    }
    public void reset_color()
    {
        SetColor(m_enable ? TILE_COLOR.TC_DEFAULT : TILE_COLOR.TC_GRAY);
    }

    private bool m_bFaceDown = false;
    private bool m_bLandscape = false;

    /// <summary>
    /// Gives the tile its index and face and clears the face-down and sideways flags left from the
    /// previous hand; set_enable(true) also resets the tint to white.
    /// </summary>
    public virtual void StartUp(short index, GlobalDefines.MJ_TILE_TYPE type)
    {
        m_tile_index = index;
        m_bFaceDown = false;
        m_bLandscape = false;

        SetType(type);
        set_enable(true);
    }

    /// <summary>
    /// Returns the tile to a wall and resets the draw, discard, meld, dora and riichi fields to
    /// their -1 or false defaults for a new hand. The face-down and sideways flags are cleared by
    /// StartUp, not here.
    /// </summary>
    public void Setup(sbyte playerIndex, short tileOffset)
    {
        m_wall_player_index = playerIndex;
        m_dora = false;
        m_drawed = false; m_draw_style = TILE_DRAW_STYLE.TDS_RESET_DRAW; m_draw_player_index = -1; m_draw_tile_offset = -1; m_draw_last = false;
        m_discarded = false; m_discard_player_index = -1; m_discard_tile_offset = -1; m_riichi = CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE;
        m_meld_player_index = -1; m_meld_order = -1; m_meld_tile_offset = -1;

        m_shift = 0f;

		// Outside tutorial lecture mode, the last meld type and any running clip are kept.
		if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
		{
			m_AnimTarget.Stop();
			m_meld_type = GlobalDefines.MJ_MELD_TYPE.MJMT_NONE;
		}
    }

    /// <summary>
    /// The early return means effect calls happen only on a real change. Turning on adds one
    /// TAKABLE_TILE effect at the tile's position; turning off calls Remove by effect type, not for
    /// this tile in particular.
    /// </summary>
    public void set_takable(bool takable)
    {
        if (m_takable == takable) { return; }

        m_takable = takable;
        if (m_takable)
        {
            m_scpGame.GetEffectManager().Add(CEffectManager.TYPE.TAKABLE_TILE, gameObject.transform.position, Quaternion.identity, true);
        }
        else
        {
            m_scpGame.GetEffectManager().Remove(CEffectManager.TYPE.TAKABLE_TILE);
        }
    }

    /// <summary>
    /// Removes the takable effect, clears the tsumo giri check flag and hides the body; the draw,
    /// discard and meld fields stay until Setup.
    /// </summary>
    public void cleanup()
    {
        set_takable(false);
        set_tsumo_giri_check(false);
        Show(false);
    }

    private void SetTileType(GlobalDefines.MJ_TILE_TYPE type)
    {
        m_tile_type = type;
    }

    /// <summary>
    /// Records the meld, then computes the tile's spot on the table: start at the seat's meld
    /// position, step past the player's earlier melds, add this tile's slot through
    /// compute_meld_transform, and lift it by 0.5. It then either snaps the tile there (while
    /// resetting or in replay skip) or plays the meld clips. Only one tile per meld drives the
    /// hand, dust and sound: slot 1 for ordinary melds and slot 3 for an added kan.
    /// </summary>
    public void melded(GlobalDefines.MJ_MELD_TYPE meld_type, sbyte player_index,
                        int order, GlobalDefines.MJ_POSITION _from, short tile_offset)
    {
        set_takable(false);
        m_meld_type = meld_type;
        m_meld_player_index = player_index;
        m_meld_order = order;
        m_meld_tile_offset = tile_offset;

        if (GlobalDefines.MJ_IS_RUNS(meld_type))
        {
            // For runs, offset 0 is laid out as slot 1 and offset 1 as slot 0; offset 2 keeps its
            // slot.
            if (tile_offset == 0) { m_meld_tile_offset = 1; }
            else if (tile_offset == 1) { m_meld_tile_offset = 0; }
        }

        m_enable_color = true;

        // Claiming a discarded tile leaves a copy at half alpha; the added tile of a late kan is
        // excluded.
        if (get_discarded() && m_meld_type != GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE)
        {
            CTile temp_tile = m_scpGame.AddTempTile(TEMP_TILE_TYPE.TTT_MELD_GHOST, m_tile_type, this);
            temp_tile.SetAlpha(0.5f);
        }

        CPlayer player = m_scpGame.get_player(m_meld_player_index);
        Vector3 meld_position = m_scpGame.m_meldPosition[m_meld_player_index];
        Vector3 meld_offset = m_scpGame.m_meldOffset[m_meld_player_index];
        // The local player's meld row starts four meld offsets earlier along the row.
        if (m_meld_player_index == m_scpGame.GetMyIndex())
        {
            Vector3 hand_offset = meld_offset;
            meld_position -= hand_offset * 4.0f;
        }
        // Widths along the meld row: 1.7 for each upright tile, and 2.3341 for a sideways tile,
        // which is 1.7 plus the extra 0.6341 used in compute_meld_transform.
        float MELD_GAP = 1.7f;
        float MELD_GAP_EX_LANDSCAPE = 2.3341f;
        if (player != null)
        {
            // Each earlier meld moves the start along the row: a closed kan by four upright tiles
            // (6.8), an open kan by three upright and one sideways (7.4341), and any other meld by
            // two upright and one sideways (5.7341). Example: order 2 after a pon and a closed kan
            // advances 5.7341 + 6.8 = 12.5341 meld offsets.
            for (int i = 0; i < m_meld_order; i++)
            {
                // Stops at the player's meld count, so an order larger than the number of recorded
                // melds never reads past them.
                if (i >= player.get_meld_size()) { break; }

                GlobalDefines.MJ_MELD_TYPE _type = player.get_meld_type(i);
                if (_type == GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED)
                {
                    meld_position += meld_offset * (MELD_GAP * 4.0f);
                }
                else if (_type == GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN)
                {
                    meld_position += meld_offset * (MELD_GAP * 3.0f + MELD_GAP_EX_LANDSCAPE);
                }
                else
                {
                    meld_position += meld_offset * (MELD_GAP * 2.0f + MELD_GAP_EX_LANDSCAPE);
                }
            }
        }


        Vector3 rotation = Vector3.zero;
        Vector3 rotation_sub = Vector3.zero;


        bool bFaceDown = false;
        bool bLandscape = false;

        compute_meld_transform(ref meld_position, ref rotation, ref rotation_sub, ref bFaceDown, ref bLandscape,
                                m_meld_player_index, _from, m_meld_type, m_meld_tile_offset);

        meld_position += new Vector3(0f, 0.5f, 0f);

        // These flags are only ever set here, never cleared; StartUp clears them for the next
        // hand.
        if (bFaceDown)
        {
            m_bFaceDown = true;
        }

        if (bLandscape)
        {
            m_bLandscape = true;
        }

        Show(true);

        // Seat rotation used in both branches: seat n turns -90·n degrees about the up axis.
        Quaternion q = Quaternion.AngleAxis(m_meld_player_index * -90, Vector3.up);
        // In this branch, body rotations are reset to identity and no clip plays; LateUpdate then
        // applies the face-down or sideways flags.
        if (m_scpGame.get_resetting() || m_scpGame.is_replay_skip_mode())
        {
            // Wait skip melded
            m_AnimTarget.Stop();
            if (m_meld_type == GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE)
            {
                // Only slot 3 of a late kan moves; the other slots of that meld are left where
                // they are.
                if (m_meld_tile_offset == 3)
                {
                    gameObject.transform.rotation = Quaternion.identity;
                    m_goBody.transform.parent.transform.rotation = Quaternion.identity;
                    m_goBody.transform.localRotation = Quaternion.identity;
                    gameObject.transform.rotation = Quaternion.Euler(0, m_meld_player_index * -90, 0);
                    gameObject.transform.position = meld_position;

                }
            }
            else
            {
                gameObject.transform.rotation = Quaternion.identity;
                m_goBody.transform.parent.transform.rotation = Quaternion.identity;
                m_goBody.transform.localRotation = Quaternion.identity;
                if (m_bLandscape)
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, m_meld_player_index * -90, 0);
                }
                else
                {
                    gameObject.transform.rotation = Quaternion.Euler(0, m_meld_player_index * -90, 0);
                }
                gameObject.transform.position = meld_position;
            }
        }
        else
        {
            if (m_meld_type == GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE)
            {
                // The sideways flag that compute_meld_transform set for slot 3 is cleared here, so
                // LateUpdate does not force a rotation over meld03.
                if (m_meld_tile_offset == 3)
                {
                    gameObject.transform.position = meld_position;
                    gameObject.transform.rotation = q;
                    m_bLandscape = false;
                    SetAnimation("meld03");
                }
                if (m_meld_tile_offset == 3 && player != null)
                {
                    player.DoMelded(meld_position, "meld03");
                    // Plays the dora sound when the tile's type is a dora according to is_dora, or
                    // when dora() was called on this tile.
                    if (m_scpGame.is_dora((short)m_tile_type, 0))
                    {
                        CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DROP_DORA_KK);
                    }
                    else if (m_dora) { CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DROP_DORA_KK); }
                    else { CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DROP_KK); }
                }
            }
            else
            {

                // Every tile of an ordinary meld plays meld01 at its own spot; only slot 1
                // triggers the hand clip, dust and sound, so each fires once per meld.
                gameObject.transform.position = meld_position;
                gameObject.transform.rotation = q;
                SetAnimation("meld01");


                if (m_meld_tile_offset == 1)
                {
                    CPlayer claim_player = m_scpGame.get_player(m_meld_player_index);
                    if (claim_player != null)
                    {
                        claim_player.DoMelded(meld_position, "meld01");

                        // The dust spot sits at height 0.5, offset by (-4.41, 0, 1.98) in seat
                        // space (x becomes -3.11 for chi and pon) and is rotated by the seat
                        // quaternion.
                        Vector3 v = new Vector3(meld_position.x, 0.5f, meld_position.z);
                        Vector3 v2 = new Vector3(-4.41f, 0, 1.98f);
                        if (m_meld_type == GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN ||
                            m_meld_type == GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN)
                        {
                            v2.x = -3.11f;
                        }
                        v += q * v2;
                        m_scpGame.GetEffectManager().Add(CEffectManager.TYPE.MELD_DUST, v, q, false);

                        if (m_scpGame.is_dora((short)m_tile_type, 0))
                        {
                            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DROP_MELD_DORA);
                        }
                        else { CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_DROP_MELD); }
                    }
                }
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    private void compute_meld_transform(ref Vector3 translation, ref Vector3 rotation, ref Vector3 rotation_sub,
                                        ref bool bFaceDown, ref bool bLandscape,
                                         sbyte meld_player_index, GlobalDefines.MJ_POSITION meld_from,
                                        GlobalDefines.MJ_MELD_TYPE meld_type, short tile_offset)
    {
        //////////////////////////////////////////////////////////////////////////
        //CAMERA VIEW => FRONT
        // (0)user	(1)opposite	(2)left	    (3)right
        //////////////////////////////////////////////////////////////////////////
        Vector3 normalFront = m_scpGame.m_front[meld_player_index];
        // Adds this tile's offset inside its meld to translation and raises the face-down or
        // sideways flags; rotation and rotation_sub come back unchanged. Upright slots lie 1.7
        // apart along normalRight. A sideways tile takes 0.6341 more width, is centered by half of
        // that along the row, and moves the same half back against normalFront.
        Vector3 normalRight = m_scpGame.m_meldOffset[meld_player_index];

        switch (meld_type)
        {
            // Closed kan: four upright slots, with the two outer slots (0 and 3) face down.
            case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_CLOSED:
                {
                    translation += normalRight * (1.7f * (tile_offset));

                    if (tile_offset == 0 || tile_offset == 3) { bFaceDown = true; }
                }
                break;
            case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_LATE:
            case GlobalDefines.MJ_MELD_TYPE.MJMT_PON_OPEN:
            case GlobalDefines.MJ_MELD_TYPE.MJMT_CHI_OPEN:
                {
                    // meld1tile is the slot of the claimed tile, which lies sideways: 2 when it
                    // came from the left, 1 from across, 0 from the right, and 0 for any other
                    // source. Example: for a pon from across, slot 2 gets 1.7 × 2 = 3.4 plus
                    // 0.6341 because the sideways slot 1 comes before it, 4.0341 along normalRight
                    // in total.
                    short meld1tile = 0;
                    switch (meld_from)
                    {
                        case GlobalDefines.MJ_POSITION.MJP_LEFT: meld1tile = 2; break;
                        case GlobalDefines.MJ_POSITION.MJP_ACROSS: meld1tile = 1; break;
                        case GlobalDefines.MJ_POSITION.MJP_RIGHT: meld1tile = 0; break;
                    }

                    if (tile_offset < 3)
                    {
                        translation += normalRight * (1.7f * (tile_offset));
                        if (meld1tile == tile_offset)
                        {
                            translation += normalRight * (0.6341f / 2f);
                            translation -= normalFront * (0.6341f / 2f);
                        }
                        else if (meld1tile < tile_offset)
                        {
                            translation += normalRight * 0.6341f;
                        }
                    }
                    else
                    {
                        // Slot 3, the added tile of a late kan, takes the claimed tile's row
                        // position and half-width shift, then moves 1.7 - 0.31705 = 1.38295 along
                        // normalFront.
                        translation += normalRight * (1.7f * (meld1tile));
                        translation += normalRight * (0.6341f / 2f);
                        translation += normalFront * (1.7f);
                        translation -= normalFront * (0.6341f / 2f);
                    }

                    // The claimed slot and slot 3 are the tiles laid sideways.
                    if ((meld1tile == tile_offset) || (tile_offset == 3)) { bLandscape = true; }
                }
                break;
            case GlobalDefines.MJ_MELD_TYPE.MJMT_KAN_OPEN:
                {
                    // Open kan: the claimed slot is 3 from the left, 2 from across and 0 from the
                    // right; the spacing follows the same rules as above, over four slots.
                    short meld1tile = 0;
                    switch (meld_from)
                    {
                        case GlobalDefines.MJ_POSITION.MJP_LEFT: meld1tile = 3; break;
                        case GlobalDefines.MJ_POSITION.MJP_ACROSS: meld1tile = 2; break;
                        case GlobalDefines.MJ_POSITION.MJP_RIGHT: meld1tile = 0; break;
                    }

                    translation += normalRight * (1.7f * (tile_offset));

                    if (meld1tile == tile_offset)
                    {
                        translation += normalRight * (0.6341f / 2f);
                        translation -= normalFront * (0.6341f / 2f);
                    }
                    else if (meld1tile < tile_offset)
                    {
                        translation += normalRight * 0.6341f;
                    }

                    if (meld1tile == tile_offset) { bLandscape = true; }
                }
                break;
        }
    }

    /// <summary>
    /// Moves a drawn tile to its final hand slot and clears the just-drawn marks. Insert moves
    /// glide the tile and the right hand to the slot; step moves only nudge the tile by 2 or 4
    /// units and leave the rest to the clip; the default case snaps the tile into place.
    /// </summary>
    public void sorted(short tile_offset, HAND_TILE_SORT move_type)
    {
        m_draw_tile_offset = tile_offset;
        m_draw_last = false;
        m_draw_style = TILE_DRAW_STYLE.TDS_RESET_DRAW;


        // Uses the seat stored by Drawed. When get_player returns null for it, only the
        // bookkeeping above has taken effect.
        sbyte player_index = m_draw_player_index;
        CPlayer player = m_scpGame.get_player(player_index);
        if (player == null)
        {
            return;
        }
        float shift = get_shift() / 2.0f;

        // Slot position = handPosition - handOffset·(shift/2) + handOffset·tile_offset, at hand
        // height 1.87. Example: a shift of 2 and a tile_offset of 3 give handPosition +
        // 2·handOffset.
        Vector3 tile_position = m_scpGame.m_handPositions[player_index] - m_scpGame.m_handOffsets[player_index] * shift + m_scpGame.m_handOffsets[player_index] * tile_offset;
        tile_position = new Vector3(tile_position.x, 1.87f, tile_position.z);

        switch (move_type)
        {
            // Insert moves register glides for both the tile and the right hand, from the current
            // spot to the slot (0.8 and 0.2 here, 0.7 and 0.15 for the left insert). Both the tile
            // and the player's object must carry a CTranslateEvent.
            case HAND_TILE_SORT.HTS_INSERT:
            case HAND_TILE_SORT.HTS_INSERT_RIGHT:
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "sort01");
                    player.GetHandRight().transform.position = gameObject.transform.position;
                    SetAnimation("sort01_01");

                    CTranslateEvent scpTranTile = (CTranslateEvent)(gameObject.GetComponent(typeof(CTranslateEvent)));
                    CTranslateEvent scpTranPlayer = (CTranslateEvent)(player.gameObject.GetComponent(typeof(CTranslateEvent)));

                    scpTranTile.RegisterTranslateEvent(gameObject, 0.8f, 0.2f, gameObject.transform.position, tile_position);
                    scpTranPlayer.RegisterTranslateEvent(player.GetHandRight(), 0.8f, 0.2f, gameObject.transform.position, tile_position);
                }
                break;
            case HAND_TILE_SORT.HTS_INSERT_LEFT:
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "sort02");
                    player.GetHandRight().transform.position = gameObject.transform.position;
                    SetAnimation("sort02_01");

                    CTranslateEvent scpTranTile = (CTranslateEvent)(gameObject.GetComponent(typeof(CTranslateEvent)));
                    CTranslateEvent scpTranPlayer = (CTranslateEvent)(player.gameObject.GetComponent(typeof(CTranslateEvent)));

                    scpTranTile.RegisterTranslateEvent(gameObject, 0.7f, 0.15f, gameObject.transform.position, tile_position);
                    scpTranPlayer.RegisterTranslateEvent(player.GetHandRight(), 0.7f, 0.15f, gameObject.transform.position, tile_position);
                }
                break;
            case HAND_TILE_SORT.HTS_LEFT_1_STEP:
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "sort03");
                    player.GetHandRight().transform.position = gameObject.transform.position;
                    SetAnimation("sort03");
                }
                break;
            case HAND_TILE_SORT.HTS_LEFT_1_STEP_AFTER_LEFT_1_STEP:
                {
                    // The hand offset is normalized, so one step is exactly 2 units whatever the
                    // slot spacing; the two-step case moves 4.
                    Vector3 normalRight = m_scpGame.m_handOffsets[player_index];
                    normalRight.Normalize();
                    gameObject.transform.position -= normalRight * 2f;
                    SetAnimation("sort03");
                }
                break;
            case HAND_TILE_SORT.HTS_LEFT_2_STEP:
                {
                    Vector3 normalRight = m_scpGame.m_handOffsets[player_index];
                    normalRight.Normalize();
                    gameObject.transform.position -= normalRight * 2f * 2;
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "sort04");
                    player.GetHandRight().transform.position = gameObject.transform.position;
                    SetAnimation("sort04_01");
                }
                break;
            case HAND_TILE_SORT.HTS_INSERT_AFTER_RIGHT_1_STEP:
                {
                    Vector3 normalRight = m_scpGame.m_handOffsets[player_index];
                    normalRight.Normalize();
                    gameObject.transform.position += normalRight * 2f;
                    SetAnimation("sort01_02");
                }
                break;
            case HAND_TILE_SORT.HTS_INSERT_AFTER_LEFT_1_STEP:
                {
                    Vector3 normalRight = m_scpGame.m_handOffsets[player_index];
                    normalRight.Normalize();
                    gameObject.transform.position -= normalRight * 2f;
                    SetAnimation("sort02_02");
                }
                break;
            case HAND_TILE_SORT.HTS_LEFT_2_STEP_AFTER_LEFT_1_STEP:
                {
                    Vector3 normalRight = m_scpGame.m_handOffsets[player_index];
                    normalRight.Normalize();
                    gameObject.transform.position -= normalRight * 2f;
                    SetAnimation("sort04_02");
                }
                break;
            default:
                {
                    // Resets the inner "ani" child and the body to fixed local poses, then places
                    // the tile in its slot with the seat rotation and no clip.
                    GameObject goInnerBody = CUtil.FindChild(gameObject, "ani");
                    goInnerBody.transform.localRotation = Quaternion.Euler(0f, 180f, 180f);
                    goInnerBody.transform.localPosition = new Vector3(0f, 0f, 0f);
                    m_goBody.transform.localRotation = Quaternion.Euler(90, 0, 0);
                    m_goBody.transform.localPosition = new Vector3(0f, 0f, 0f);
                    gameObject.transform.rotation = Quaternion.Euler(0, player_index * -90, 0);
                    gameObject.transform.position = tile_position;
                }
                break;
        }
    }


    /// <summary>
    /// Marks the tile as drawn by playerIndex at slot tileOffset and places it according to style.
    /// A normal draw goes one slot beyond tileOffset (offset 13 lands in slot 14). Normal draws,
    /// and the local player's deal draws, are snapped lying at height 1.87; deal draws for other
    /// seats keep their x and z and play deal01 or deal02, with hand-give sounds when hand is true.
    /// </summary>
    public void Drawed(TILE_DRAW_STYLE style, sbyte playerIndex, short tileOffset, float delay, bool hand)
    {
        m_drawed = true;
        m_draw_last = true;
        m_draw_player_index = playerIndex;
        m_draw_tile_offset = tileOffset;
        SetDrawStyle(style);

        float shift = get_shift() / 2.0f;

        short _offset = m_draw_tile_offset;
        if (m_draw_style == TILE_DRAW_STYLE.TDS_NORMAL_DRAW)
        {
            _offset = (short)(_offset + 1);
        }

        Vector3 _pos = m_scpGame.m_handPositions[m_draw_player_index] - m_scpGame.m_handOffsets[m_draw_player_index] * shift + m_scpGame.m_handOffsets[m_draw_player_index] * _offset;
        gameObject.transform.position = _pos;

        Quaternion q = Quaternion.AngleAxis(m_draw_player_index * -90, Vector3.up);


        gameObject.transform.rotation = q;
        if (m_draw_style == TILE_DRAW_STYLE.TDS_RESET_DRAW)
        {
            if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
            {
                m_AnimTarget.Stop();
            }
        }
        else if (m_draw_style == TILE_DRAW_STYLE.TDS_NORMAL_DRAW)
        {
            m_AnimTarget.Stop();

            // Tilts 90 degrees about the tile's right axis, read after the seat rotation above,
            // combined with the seat turn.
            Quaternion q90 = Quaternion.AngleAxis(90, gameObject.transform.right);
            Quaternion q1 = Quaternion.AngleAxis(m_draw_player_index * -90, Vector3.up);

            gameObject.transform.position = new Vector3(_pos.x, 1.87f, _pos.z);
            gameObject.transform.rotation = q90 * q1;
        }
        else if (m_draw_style == TILE_DRAW_STYLE.TDS_DEAL_DRAW_4_TILE)
        {
            if (m_draw_player_index == m_scpGame.GetMyIndex())
            {
                m_AnimTarget.Stop();

                Quaternion q90 = Quaternion.AngleAxis(90, gameObject.transform.right);
                Quaternion q1 = Quaternion.AngleAxis(m_draw_player_index * -90, Vector3.up);

                gameObject.transform.position = new Vector3(_pos.x, 1.87f, _pos.z);
                gameObject.transform.rotation = q90 * q1;
            }
            else
            {
				// Other seats keep the tile's current x and z and only drop it to hand height; the
				// deal clip animates it from there.
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, 1.87f, gameObject.transform.position.z);

                SetAnimation("deal01");
				
				if ( hand )
				{
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE01);
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE02, 0.4f);
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE03, 1f);
				}
            }
        }
        else if (m_draw_style == TILE_DRAW_STYLE.TDS_DEAL_DRAW_1_TILE)
        {
            if (m_draw_player_index == m_scpGame.GetMyIndex())
            {
                m_AnimTarget.Stop();

                Quaternion q90 = Quaternion.AngleAxis(90, gameObject.transform.right);
                Quaternion q1 = Quaternion.AngleAxis(m_draw_player_index * -90, Vector3.up);

                gameObject.transform.position = new Vector3(_pos.x, 1.87f, _pos.z);
                gameObject.transform.rotation = q90 * q1;
            }
            else
            {
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, 1.87f, gameObject.transform.position.z);

                SetAnimation("deal02");
				
				if ( hand )
				{
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE01);
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE02, 0.4f);
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDGIVE03, 1f);
				}
            }
        }

    }

    /// <summary>
    /// Records the riichi kind first, because discarded reads it to choose the riichi clip or the
    /// sideways pose; both style flags are passed as false.
    /// </summary>
    public void riichied(sbyte player_index, short tile_offset, CYaku.MJ_YAKU_RIICHI riichi, sbyte style)
    {
        m_riichi = riichi;
        discarded(style, player_index, tile_offset, false, false);
    }

    /// <summary>
    /// Records the discard and lays the tile into player_index's pond at the slot from
    /// get_discarded_position. Mode 3 snaps it there; every other mode moves the right hand to the
    /// slot and plays the same discard, riichi or arrange clip on the hand and the tile.
    /// </summary>
    public void discarded(sbyte discard_style, sbyte player_index, short tile_offset,
                            bool discard_style_type, bool arrange_style_type)
    {
        m_discarded = true;
        m_discard_style = discard_style;
        m_discard_player_index = player_index;
        m_discard_tile_offset = tile_offset;
        m_discard_style_type = discard_style_type;
        m_arrange_style_type = arrange_style_type;

        m_enable_color = true;
        CPlayer player = m_scpGame.get_player(m_discard_player_index);
        // tile_offset / 6 is an integer division before it becomes a float. Rows hold six tiles,
        // and rows past the third extend row 2: offset 20 gives row 3 and column 2, which becomes
        // row 2, column 8.
        float row_shift = tile_offset % 6;
        float discard_row = tile_offset / 6;
        if (discard_row > 2)
        {
            row_shift += (discard_row - 2) * 6;
            discard_row = 2;
        }

        // The row is reported to the game before the seat check below, so it is updated even when
        // the discard is rejected.
        m_scpGame.SetCurrentTileRow((int)discard_row);

        // The seat must be 0 to 3. Otherwise the method logs and returns without moving the tile,
        // with the discard fields above already written.
        if (m_discard_player_index < 0 || m_discard_player_index > 3)
        {
            CUtil.LogError( ("CPlayer::discarded(), player_index, " + m_discard_player_index + ", out of range") );
            return;
        }
        Vector3 position = Vector3.zero;
        Vector3 translation = Vector3.zero;
        Vector3 rotation = Vector3.zero;

        get_discarded_position(out position, out translation, out rotation);
        // A discarded tile that had physics on has the flag turned off.
        bool usePhysics = false;

        if (GetUsePhysics())
        {
            SetUsePhysics(usePhysics);
        }

        // Mode 3: no hand clip; the tile goes 0.5 above the slot with the seat rotation and a flat
        // pivot, and a riichi discard is laid sideways by LateUpdate.
        if (m_discard_style == 3)
        {
            gameObject.transform.position = position + new Vector3(0, 0.5f, 0);
            gameObject.transform.rotation = Quaternion.AngleAxis(player_index * -90, Vector3.up);
            m_goBody.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            if (m_riichi != CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE)
            {
                m_bLandscape = true;
            }
        }
        else
        {
            string anim_name = "discard01";
            // A riichi clip overrides every mode choice; a riichi kind other than normal or double
            // keeps discard01.
            if (m_riichi != CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NONE)
            {
                switch (m_riichi)
                {
                    case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_NORMAL:
                        anim_name = "riichi01";
                        break;
                    case CYaku.MJ_YAKU_RIICHI.MJY_RIICHI_DOUBLE:
                        anim_name = "riichi02";
                        break;
                }
            }
            else
            {
                // In row 2, the chosen clip becomes discard02 when enable_disacrd_all_style
                // rejects the column.
                if (m_discard_style == 1)
                {
                    switch ((int)discard_row)
                    {
                        case 0:
                        case 1:
                            anim_name = m_discard_style_type ? "discard04" : "discard05";
                            break;
                        case 2:
                            anim_name = m_discard_style_type ? "discard04" : "discard05";
                            if (!enable_disacrd_all_style((int)row_shift))
                            {
                                anim_name = "discard02";
                            }
                            break;
                    }
                }
                else
                {
                    switch ((int)discard_row)
                    {
                        case 0:
                        case 1:
                            anim_name = m_discard_style_type ? "discard01" : "discard03";
                            break;
                        case 2:
                            anim_name = m_discard_style_type ? "discard01" : "discard03";
                            if (!enable_disacrd_all_style((int)row_shift))
                            {
                                anim_name = "discard02";
                            }
                            break;
                    }

                    // Arrange clips replace the discard clip only in columns 2, 3 and 5. Columns 2
                    // and 3 use arrange03 only while the player's arrange row is below this row;
                    // column 5 always uses arrange05. Both raise the arrange row to this row, so
                    // with the arrange row below 0, offset 2 gets arrange03 and offset 3 keeps its
                    // discard clip.
                    if (m_arrange_style_type)
                    {
                        switch ((int)discard_row)
                        {
                            case 0:
                                switch ((int)row_shift)
                                {
                                    case 2:
                                    case 3:
                                        if (player.get_arrange_row() >= 0) { break; }
                                        anim_name = "arrange03";
                                        player.set_arrange_row(0);
                                        break;
                                    case 5:
                                        anim_name = "arrange05";
                                        player.set_arrange_row(0);
                                        break;
                                }
                                break;
                            case 1:
                                switch ((int)row_shift)
                                {
                                    case 2:
                                    case 3:
                                        if (player.get_arrange_row() >= 1) { break; }
                                        anim_name = "arrange03";
                                        player.set_arrange_row(1);
                                        break;
                                    case 5:
                                        anim_name = "arrange05";
                                        player.set_arrange_row(1);
                                        break;
                                }
                                break;
                            case 2:
                                switch ((int)row_shift)
                                {
                                    case 2:
                                    case 3:
                                        if (player.get_arrange_row() >= 2) { break; }
                                        anim_name = "arrange03";
                                        player.set_arrange_row(2);
                                        break;
                                    case 5:
                                        anim_name = "arrange05";
                                        player.set_arrange_row(2);
                                        break;
                                }
                                break;
                        }
                    }
                }
            }

            // The hand goes to the pond slot and the tile 0.5 above it; both play the same clip
            // name, so the clip must exist on the hand and on the tile.
            player.GetHandRight().transform.position = position;
            player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, anim_name);

            gameObject.transform.position = position + new Vector3(0, 0.5f, 0);
            gameObject.transform.rotation = Quaternion.AngleAxis(player_index * -90, Vector3.up);
            SetAnimation(anim_name);
        }
    }

    /// <summary>
    /// The pond slot of this discard: six to a row, overflow past row 2 extends row 2. The riichi
    /// tile lies sideways, so it and the later tiles of its row move along by the extra width
    /// (0.6341, as in the melds).
    /// </summary>
    private void get_discarded_position(out Vector3 position, out Vector3 translation, out Vector3 rotation)
    {
        int p = m_discard_player_index;
        int column = m_discard_tile_offset % 6;
        int row = m_discard_tile_offset / 6;
        if (row > 2)
        {
            column += (row - 2) * 6;
            row = 2;
        }

        Vector3 columnDir = m_scpGame.m_discardColumnOffsets[p] / 2f;		// the column step is 2 long
        translation = m_scpGame.m_discardRowOffsets[p] * row + m_scpGame.m_discardColumnOffsets[p] * column;

        // The riichi tile's row is clamped like this tile's row, so a riichi tile in the overflow
        // still affects row 2. Example: riichi at offset 8 (row 1) shifts offset 10 by
        // columnDir·0.6341, shifts the riichi tile itself by half that along columnDir and against
        // front, and leaves rows 0 and 2 unchanged.
        int riichi_index = m_scpGame.get_player((sbyte)p).get_riichi_index();
        int riichi_row = Math.Min(riichi_index / 6, 2);
        if (riichi_index >= 0 && riichi_row == row)
        {
            if (riichi_index == m_discard_tile_offset)
            {
                translation += columnDir * (0.6341f / 2f);
                translation -= m_scpGame.m_front[p] * (0.6341f / 2f);
            }
            else if (riichi_index < m_discard_tile_offset)
            {
                translation += columnDir * 0.6341f;
            }
        }

        position = m_scpGame.m_discardPositions[p] + translation;
        rotation = new Vector3(0, p * -90, 0);
    }

    /// <summary>
    /// Returns the stretch of stacks on the current player's wall side that lie inside the span
    /// from start to end, as 1-based ranges s1..e1 and s2..e2, with 0 meaning no range. Side n
    /// covers wall indices 34n to 34n + 33, which is 17 stacks of two. Example: for turn 1 (indices
    /// 34 to 67), start 40 and end 60 give the ranges 1..14 and 4..17.
    /// </summary>
    private void get_front_tiles_interval(out int offset_s1, out int offset_e1, out int offset_s2, out int offset_e2)
    {
        offset_s1 = 0;
        offset_e1 = 0;
        offset_s2 = 0;
        offset_e2 = 0;
        int player_turn = m_scpGame.GetPlayerTurn();
        // Adding 136 before % keeps start non-negative for broken values from 0 to 136; both 0 and
        // 136 give 0. end lies 14 + remain indices past start, wrapped the same way.
        short start = (short)((136 - m_scpGame.get_tile_broken()) % 136);
        short end = (short)((start + 14 + m_scpGame.get_tile_remain()) % 136);

        int begin = 34 * player_turn;
        int over = 34 * (player_turn + 1) - 1;

        if (begin <= start && start <= over &&
            begin <= end && end <= over)
        {
            offset_s1 = 1;
            offset_e1 = (end - begin) / 2 + 1;
            offset_s2 = (start - begin) / 2 + 1;
            offset_e2 = 17;
        }
        else if (begin <= start && start <= over)
        {
            offset_s1 = (start - begin) / 2 + 1;
            offset_e1 = 17;
        }
        else if (begin <= end && end <= over)
        {
            offset_s1 = 1;
            offset_e1 = (end - begin) / 2 + 1;
        }
        else
        {
            // Neither bound lies on this side, so the side is either fully inside the span (1..17)
            // or fully outside it (all zero). For a span that wraps past 135, the side counts as
            // inside when it begins at or after start, or at or before end.
            if (start < end)
            {
                if (start <= begin && over <= end)
                {
                    offset_s1 = 1;
                    offset_e1 = 17;
                }
            }
            else
            {
                if (begin >= start)
                {
                    offset_s1 = 1;
                    offset_e1 = 17;
                }
                else if (begin <= end)
                {
                    offset_s1 = 1;
                    offset_e1 = 17;
                }
            }

        }

    }


    /// <summary>
    /// Decides whether a row-2 discard in this column may keep the clip chosen for rows 0 and 1,
    /// using the ranges from get_front_tiles_interval. It returns true when no range exists, or
    /// when a single range neither starts at 1 nor ends at 17.
    /// </summary>
    private bool enable_disacrd_all_style(int column)
    {
        int offset_s1;
        int offset_e1;
        int offset_s2;
        int offset_e2;

        get_front_tiles_interval(out offset_s1, out offset_e1, out offset_s2, out offset_e2);

        if (offset_s1 != 0 && offset_e1 != 0)
        {

            if (offset_s2 != 0 && offset_e2 != 0)
            {

                // Example: column 3 with the ranges 1..9 and 16..17 passes, because 10 > 9 and 14
                // < 16; with a second range starting at 14 it fails.
                if ((column + 7) > offset_e1 && (column + 7 + 4) < offset_s2)
                {
                    return true;
                }
                return false;
            }
            else
            {
                if (offset_s1 == 1)
                {
                    if ((column + 7) > offset_e1)
                    {
                        return true;
                    }
                    return false;
                }
                else if (offset_e1 == 17)
                {
                    if ((column + 7 + 4) < offset_s1)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Reveals a dora: marks this tile, finds the indicator tile and, when putdown is not -1, the
    /// putdown tile, then picks an eDoraOpenType and animates through the wall owner or the putdown
    /// tile's wall owner. While resetting, no clips or player calls run; the indicator's pivot is
    /// set to identity rotation.
    /// </summary>
    public void dora(short idx_dora, short putdown)
    {
        m_dora = true;

        bool bResetting = false;
        if (m_scpGame.get_resetting())
        {
            bResetting = true;
        }

        CTile putdown_t = null;
        if (putdown != -1)
        {
            putdown_t = m_scpGame.GetTile(putdown);
            // A putdown index with no matching tile logs a warning and returns, with m_dora
            // already set.
            if (putdown_t == null)
            {
                CUtil.LogWarning("can't find putdown tile : " + putdown);
                return;
            }
        }

        // idx_dora is 1-based into the dora list, so it must be 1 or more.
        CTile dora_t = m_scpGame.GetTile(m_scpGame.get_dora_cont()[idx_dora - 1]);

        sbyte wall = get_wall_player_index();
        // claim is -1 without a putdown tile, and player2 is then null; only the two putdown types
        // below use them.
        sbyte claim = putdown_t != null ? putdown_t.get_wall_player_index() : (sbyte)-1;

        CPlayer player = m_scpGame.get_player(wall);
        CPlayer player2 = (claim != -1 ? m_scpGame.get_player(claim) : null);

        eDoraOpenType type = eDoraOpenType.DOT_UNKNOWN;
        if (putdown != -1)
        {
            // With a putdown tile, index 1 gives DOT_PUTDOWN_DORA, index 3 gives the serial type
            // when the putdown tile has the same wall owner as this tile and the plain putdown
            // type otherwise, and any other index gives DOT_DORA.
            switch (idx_dora)
            {
                case 1:
                    if (putdown != -1) { type = eDoraOpenType.DOT_PUTDOWN_DORA; }
                    else { type = eDoraOpenType.DOT_DORA; }
                    break;
                case 3:
                    {
                        if (wall == claim)
                        {
                            type = eDoraOpenType.DOT_DORA_PUTDOWN_SERIAL;
                        }
                        else
                        {
                            type = eDoraOpenType.DOT_DORA_PUTDOWN;
                        }
                    }
                    break;
                default: type = eDoraOpenType.DOT_DORA; break;
            }
        }
        else
        {
            type = eDoraOpenType.DOT_DORA;
        }

        if (type == eDoraOpenType.DOT_PUTDOWN_DORA)
        {
            // The putdown tile moves 2 units back along the claim seat's hand direction and 1.516
            // down; the move also happens while resetting, and only the clip is skipped.
            Vector3 normalRight = m_scpGame.m_handOffsets[claim];
            normalRight.Normalize();
            putdown_t.transform.position -= normalRight * 2f + new Vector3(0, 1.516f, 0);
            if (!bResetting)
            {
                putdown_t.SetAnimation("dora01");

                player2.Dora(type);
            }
            else
            {
                dora_t.GetBody().transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else if (type == eDoraOpenType.DOT_DORA_PUTDOWN_SERIAL)
        {
            Vector3 normalRight = m_scpGame.m_handOffsets[claim];
            normalRight.Normalize();
            putdown_t.transform.position -= normalRight * 2f + new Vector3(0, 1.516f, 0);
            if (!bResetting)
            {
                putdown_t.SetAnimation("dora04_02");
                player2.Dora(type);

                dora_t.SetAnimation("dora04_01");
            }
            else
            {
                dora_t.GetBody().transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else if (type == eDoraOpenType.DOT_DORA_PUTDOWN || type == eDoraOpenType.DOT_DORA)
        {
            // Plain reveals animate only the indicator and call Dora on this tile's wall owner.
            if (!bResetting)
            {
                dora_t.SetAnimation("dora03");
                player.Dora(type);
            }
            else
            {
                dora_t.GetBody().transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else
        {
            CUtil.LogError("unknown dora type!!! check this plz");
        }
    }

    public void roned(CEffectManager.TYPE ronType, CYaku.MJ_YAKU_GAME_RESULT_TYPE max_yaku_type)
    {
        set_takable(false);
        on_roned(ronType, max_yaku_type);
    }

    public void ended(short tile_offset)
    {
    }

    /// <summary>
    /// Picks the sound tier from the result type's enum order: yakuman or above plays EFF_RON03,
    /// mankan or above plays EFF_RON02, and anything else EFF_RON01. The effect is then placed at
    /// the tile's x and z at height 0.5, rotated to the local seat.
    /// </summary>
    private void on_roned(CEffectManager.TYPE ronType, CYaku.MJ_YAKU_GAME_RESULT_TYPE max_yaku_type)
    {
        if (max_yaku_type >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_YAKUMAN)
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_RON03);
        }
        else if (max_yaku_type >= CYaku.MJ_YAKU_GAME_RESULT_TYPE.MJY_GRT_MANKAN)
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_RON02);
        }
        else
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_RON01);
        }
        Quaternion q = Quaternion.AngleAxis(m_scpGame.GetMyIndex() * -90, Vector3.up);

        Vector3 v = new Vector3(transform.position.x, 0.5f, transform.position.z);
        m_scpGame.GetEffectManager().Add(ronType, v, q, false);
    }

    //////////////////////////////////////////////////////////////////////////
    public void Fade(bool bIn, float fLifeTime)
    {
        // Always starts from fully transparent or fully opaque, whatever the current alpha.
        // Nothing is drawn at the new alpha until the next Update applies it.
        m_fFadeLifeTime = fLifeTime;
        if (bIn)
        {
            m_fAlpha = 0f;
            m_eFadeType = TILE_FADE_STYLE.TFS_FADEIN;
        }
        else
        {
            m_fAlpha = 1f;
            m_eFadeType = TILE_FADE_STYLE.TFS_FADEOUT;
        }
    }

    private void FadeProcess()
    {
        SetAlpha(m_fAlpha);
    }
    //////////////////////////////////////////////////////////////////////////
    public virtual void RegisterAnimEvent()
    {
        // Resets the CTileAnimEvent on the "i_tile" child; that child must carry the component.
        GameObject targetObject = CUtil.FindChild(gameObject, "i_tile");
        CTileAnimEvent scpAnimEvent = (CTileAnimEvent)(targetObject.GetComponent(typeof(CTileAnimEvent)));
        scpAnimEvent.Reset();
    }

    /// <summary>
    /// Opens the tile when a hand ends. A tsumo win plays scene01 with the right hand one unit in
    /// front; hands under 4 tiles play open02; larger hands play open03 at exactly 4 tiles and
    /// open01 above that, using the left or right hand as requested. Any delay above 0 switches to
    /// coroutines that wait a fixed 1.2 s, and the tile then moves 1.403278 back along front.
    /// </summary>
    public void faceup(bool l_hand, bool r_hand, float delay, bool tsumo_pae, bool mankan, bool yakuman, bool rinjankaihoo)
    {
        CPlayer player = m_scpGame.get_player(m_draw_player_index);
        if (player != null)
        {
            short hand_count = player.GetHandTileCount();
            if (tsumo_pae)
            {
                Vector3 hand_position = gameObject.transform.position;
                hand_position += m_scpGame.m_front[m_draw_player_index] * -1f;

                player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "scene01");
                GameObject handR = player.GetHandRight();
                handR.transform.position = new Vector3(hand_position.x, 1.253f, hand_position.z);
                gameObject.transform.position = new Vector3(hand_position.x, 1.253f, hand_position.z);
                SetAnimation("scene01");
                CSoundManager.SFX eff_ron2 = CSoundManager.SFX.SE_NUM;

                if (!mankan)
                {
                    if (eff_ron2 != CSoundManager.SFX.SE_NUM) { CSoundManager.Instance.PlaySound(eff_ron2); }
                }
            }
            else if (hand_count < 4)
            {
                if (delay > 0f)
                {
                    StartCoroutine("_DelayOpenRightHand", "open02");
                    StartCoroutine("_DelayOpenTile", "open02");
                }
                else
                {
                    if (l_hand)
                    {
                        player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "open02");
                        GameObject handR = player.GetHandRight();
                        handR.transform.position = gameObject.transform.position;
                    }

                    SetAnimation("open02");
                    gameObject.transform.position += m_scpGame.m_front[m_draw_player_index] * -1.403278f;
                }
            }
            else
            {
                // Only a hand of exactly 4 tiles uses the "03" clip; 5 or more tiles use "01".
                string breath = hand_count == 4 ? "open03" : "open01";
                if (l_hand)
                {
                    if (delay > 0f)
                    {
                        StartCoroutine("_DelayOpenLeftHand", breath);
                    }
                    else
                    {
                        player.SetAnimation(CPlayer.eHandAnimType.eHAT_LEFT, breath);
                        GameObject handL = player.GetHandLeft();
                        handL.transform.position = gameObject.transform.position;
                    }
                }
                else if (r_hand)
                {
                    if (delay > 0f)
                    {
                        StartCoroutine("_DelayOpenRightHand", breath);
                    }
                    else
                    {
                        player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, breath);
                        GameObject handR = player.GetHandRight();
                        handR.transform.position = gameObject.transform.position;
                    }
                }

                if (delay > 0f)
                {
                    StartCoroutine("_DelayOpenTile", breath);
                }
                else
                {
                    SetAnimation(breath);
                    gameObject.transform.position += m_scpGame.m_front[m_draw_player_index] * -1.403278f;
                }
            }
        }
    }

    /// <summary>
    /// Closes the hand. The tile equal to the player's first hand entry drives the left hand (the
    /// right hand for hands under 4 tiles), and the last entry drives the right hand in larger
    /// hands. Every tile moves 3.443285 back along front, and the hand needs at least one tile,
    /// since index hand_count - 1 is read.
    /// </summary>
    public void facedown()
    {
        CPlayer player = m_scpGame.get_player(m_draw_player_index);
        if (player != null)
        {
            short hand_count = player.GetHandTileCount();
            short hand_14th = player.GetHandTile(0);
            short draw_tile = player.GetHandTile((short)(hand_count - 1));
            if (hand_count < 4)
            {
                if (get_tile_index() == hand_14th)
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, "close03");
                    player.GetHandRight().transform.position = gameObject.transform.position;
                }
                SetAnimation("close03");
                gameObject.transform.position += m_scpGame.m_front[m_draw_player_index] * -3.443285f;
            }
            else
            {
                // For 4 or more tiles the hand plays close02 or close01, but the tile itself
                // always plays close01.
                string breath = hand_count == 4 ? "close02" : "close01";
                if (get_tile_index() == hand_14th)
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_LEFT, breath);
                    player.GetHandLeft().transform.position = gameObject.transform.position;
                }
                else if (get_tile_index() == draw_tile)
                {
                    player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, breath);
                    player.GetHandRight().transform.position = gameObject.transform.position;
                }
                SetAnimation("close01");
                gameObject.transform.position += m_scpGame.m_front[m_draw_player_index] * -3.443285f;
            }

            // Only the first hand tile plays the close sound, tiered by hand count: 13 or more
            // tiles use 01, 6 to 12 use 02, and fewer use 03.
            if (get_tile_index() == hand_14th)
            {
                CSoundManager.SFX se_sfx;
                if (hand_count >= 13) { se_sfx = CSoundManager.SFX.GAME_HANDCLOSE01; }
                else if (hand_count >= 6) { se_sfx = CSoundManager.SFX.GAME_HANDCLOSE02; }
                else { se_sfx = CSoundManager.SFX.GAME_HANDCLOSE03; }
                CSoundManager.Instance.PlaySound(se_sfx);
            }
        }
    }

    /// <summary>
    /// Showing resets the alpha to 1 through SetAlpha, which also restores the opaque queue; hiding
    /// only disables the renderer and leaves the alpha as it was.
    /// </summary>
    public virtual void Show(bool bShow)
    {
        if (bShow)
        {
            m_fAlpha = 1.0f;
            FadeProcess();
        }
        m_goBody.renderer.enabled = bShow;
    }

    /// <summary>
    /// Clears the playing flag even if other clips are still running on the same Animation.
    /// </summary>
    public void StopAnimation(string strAnim)
    {
        m_AnimTarget.Stop(strAnim);
        m_bAnimPlay = false;
    }

    /// <summary>
    /// Rewinding first makes a repeated request restart the clip from its start instead of letting
    /// it continue. Four UI clip names also play a sound.
    /// </summary>
    public void SetAnimation(string strAnim)
    {

        if (m_AnimTarget.IsPlaying(strAnim))
        {
            m_AnimTarget.Rewind(strAnim);
        }
        m_bAnimPlay = true;
        m_AnimTarget.Play(strAnim);

        if (strAnim == "ui_draw02" || strAnim == "ui_draw02_edge")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAELOOK);
        }
        else if (strAnim == "ui_tsumo" || strAnim == "ui_tsumo_edge")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAECOME);
        }
    }

    /// <summary>
    /// Waits a fixed 1.2 s, then plays the clip and moves the tile back exactly as the immediate
    /// path in faceup does.
    /// </summary>
    public IEnumerator _DelayOpenTile(string strAnim)
    {
        yield return new WaitForSeconds(1.2f);
        SetAnimation(strAnim);
        gameObject.transform.position += m_scpGame.m_front[m_draw_player_index] * -1.403278f;

        StopCoroutine("_DelayOpenTile");
    }

    /// <summary>
    /// Looks the player up after the wait, using the draw seat as it is at that moment.
    /// </summary>
    public IEnumerator _DelayOpenLeftHand(string strAnim)
    {
        yield return new WaitForSeconds(1.2f);

        CPlayer owner_player = m_scpGame.get_player(m_draw_player_index);
        owner_player.SetAnimation(CPlayer.eHandAnimType.eHAT_LEFT, strAnim);
        GameObject goHandL = owner_player.GetHandLeft();
        goHandL.transform.position = gameObject.transform.position;

        StopCoroutine("_DelayOpenLeftHand");
    }

    public IEnumerator _DelayOpenRightHand(string strAnim)
    {
        yield return new WaitForSeconds(1.2f);

        CPlayer owner_player = m_scpGame.get_player(m_draw_player_index);
        owner_player.SetAnimation(CPlayer.eHandAnimType.eHAT_RIGHT, strAnim);
        GameObject goHandR = owner_player.GetHandRight();
        goHandR.transform.position = gameObject.transform.position;

        StopCoroutine("_DelayOpenRightHand");
    }

    /// <summary>
    /// Dispatches on the event string. "animEnd" clears the playing flag, and the land and slide
    /// keys play their sounds. "tsumo", "scene01_land" and the open*_land keys compute the first
    /// winner's result type from fan and points and choose the sound and camera shake by its value
    /// (7 and up, or 3 and up).
    /// </summary>
    protected virtual void OnAnimationEvent(AnimationEvent animEvent)
    {
        if (animEvent.stringParameter == "animEnd")
        {
            m_bAnimPlay = false;
        }
        else if (animEvent.stringParameter == "tsumo")
        {
            // A rinjankaihoo win uses its own effect; the effect faces the local seat turned 180
            // degrees and sits at the tile's x and z at height 0.5.
            CEffectManager.TYPE eftNo = m_scpGame.IsRinjankaihoo() ? CEffectManager.TYPE.RINJANKAIHOO : CEffectManager.TYPE.TSUMO_AGARI_TILE;

            Quaternion q = Quaternion.AngleAxis(m_scpGame.GetMyIndex() * -90 + 180, Vector3.up);
            Vector3 v = new Vector3(transform.position.x, 0.5f, transform.position.z);
            m_scpGame.GetEffectManager().Add(eftNo, v, q, false);
            CYaku.MJ_YAKU_GAME_RESULT_TYPE hanindex = CYakuUtilities.calc_game_result_type(m_scpGame.GetPlayerWinner(0).m_fan, m_scpGame.GetPlayerWinner(0).m_point);
            if ((int)hanindex >= 7)
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TUMO03);
            }
            else if ((int)hanindex >= 3)
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TUMO02);
            }
        }
        else if (animEvent.stringParameter == "discard01_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "discard01_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE03);
        }
        else if (animEvent.stringParameter == "discard02_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "discard02_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE03);
        }
        else if (animEvent.stringParameter == "discard03_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP02);
        }
        else if (animEvent.stringParameter == "discard03_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE01);
        }
        else if (animEvent.stringParameter == "discard04_land")
        {
            // Unity's implicit check skips the dust effect once the body object has been
            // destroyed; the sound still plays.
            if (m_goBody)
            {
                Quaternion q = Quaternion.AngleAxis(m_discard_player_index * -90, Vector3.up);
                m_scpGame.GetEffectManager().Add(CEffectManager.TYPE.DISCRAD_DUST, m_goBody.transform.position, q, false);
            }
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_SDROP);
        }
        else if (animEvent.stringParameter == "discard04_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE02);
        }
        else if (animEvent.stringParameter == "discard05_land")
        {
            if (m_goBody)
            {
                Quaternion q = Quaternion.AngleAxis(m_discard_player_index * -90, Vector3.up);
                m_scpGame.GetEffectManager().Add(CEffectManager.TYPE.DISCRAD_DUST, m_goBody.transform.position, q, false);
            }
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_SDROP);
        }
        else if (animEvent.stringParameter == "riichi01_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP01);
        }
        else if (animEvent.stringParameter == "riichi02_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP01);
        }
        else if (animEvent.stringParameter == "riichi02_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE01);
        }
        else if (animEvent.stringParameter == "arrange01_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "arrange01_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE02);
        }
        else if (animEvent.stringParameter == "arrange02_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP02);
        }
        else if (animEvent.stringParameter == "arrange03_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "arrange03_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE02);
        }
        else if (animEvent.stringParameter == "arrange04_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "arrange04_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE01);
        }
        else if (animEvent.stringParameter == "arrange05_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "arrange05_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE01);
        }
        else if (animEvent.stringParameter == "arrange06_land")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_NDROP03);
        }
        else if (animEvent.stringParameter == "arrange06_slide")
        {
            CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_PAESLIDE01);
        }
        else if (animEvent.stringParameter == "scene01_land")
        {
            CYaku.MJ_YAKU_GAME_RESULT_TYPE hanindex = CYakuUtilities.calc_game_result_type(m_scpGame.GetPlayerWinner(0).m_fan, m_scpGame.GetPlayerWinner(0).m_point);
            if ((int)hanindex >= 7)
            {
                m_scpGame.CameraShake();
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_AGARIPAE03);
            }
            else if ((int)hanindex >= 3)
            {
                m_scpGame.CameraShake();
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_AGARIPAE02);
            }
            else
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.EFF_TUMO01);
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_AGARIPAE01);
            }
        }
        else if (animEvent.stringParameter == "open01_land")
        {
            // Only the tile that is first in the player's hand list plays the hand-open sound, so
            // it fires once per hand; the list must be non-empty and hold boxed shorts for the
            // cast to succeed.
            CYaku.MJ_YAKU_GAME_RESULT_TYPE yakumanType = CYakuUtilities.calc_game_result_type(m_scpGame.GetPlayerWinner(0).m_fan, m_scpGame.GetPlayerWinner(0).m_point);
            CPlayer player = m_scpGame.get_player(m_draw_player_index);
            ArrayList hand = player.GetListHandTile();

            if ((short)hand[0] == m_tile_index)
            {
                short hand_count = player.GetHandTileCount();
                CSoundManager.SFX sfx_ron;
                if (hand_count >= 13) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW01; }
                else if (hand_count >= 6) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW02; }
                else { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW03; }
                CSoundManager.Instance.PlaySound(sfx_ron);
            }
            if ((int)yakumanType >= 7)
            {
                m_scpGame.CameraShake();
            }
            else if ((int)yakumanType >= 3)
            {
                m_scpGame.CameraShake();
            }
        }
        else if (animEvent.stringParameter == "open02_land")
        {
            CPlayer player = m_scpGame.get_player(m_draw_player_index);
            ArrayList hand = player.GetListHandTile();

            if ((short)hand[0] == m_tile_index)
            {
                short hand_count = player.GetHandTileCount();
                CSoundManager.SFX sfx_ron;
                if (hand_count >= 13) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW01; }
                else if (hand_count >= 6) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW02; }
                else { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW03; }
                CSoundManager.Instance.PlaySound(sfx_ron);
            }
            CYaku.MJ_YAKU_GAME_RESULT_TYPE yakumanType = CYakuUtilities.calc_game_result_type(m_scpGame.GetPlayerWinner(0).m_fan, m_scpGame.GetPlayerWinner(0).m_point);
            if ((int)yakumanType >= 7)
            {
                m_scpGame.CameraShake();
            }
            else if ((int)yakumanType >= 3)
            {
                m_scpGame.CameraShake();
            }
        }
        else if (animEvent.stringParameter == "open03_land")
        {
            CPlayer player = m_scpGame.get_player(m_draw_player_index);
            ArrayList hand = player.GetListHandTile();

            if ((short)hand[0] == m_tile_index)
            {
                short hand_count = player.GetHandTileCount();
                CSoundManager.SFX sfx_ron;
                if (hand_count >= 13) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW01; }
                else if (hand_count >= 6) { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW02; }
                else { sfx_ron = CSoundManager.SFX.GAME_HANDOPENLOW03; }
                CSoundManager.Instance.PlaySound(sfx_ron);
            }
            CYaku.MJ_YAKU_GAME_RESULT_TYPE yakumanType = CYakuUtilities.calc_game_result_type(m_scpGame.GetPlayerWinner(0).m_fan, m_scpGame.GetPlayerWinner(0).m_point);
            if ((int)yakumanType >= 7)
            {
                m_scpGame.CameraShake();
            }
            else if ((int)yakumanType >= 3)
            {
                m_scpGame.CameraShake();
            }
        }
    }

    /// <summary>
    /// This overload reports the flag kept by SetAnimation, animEnd and StopAnimation; the named
    /// overload asks the Animation directly about a single clip.
    /// </summary>
    public bool IsPlayAnim()
    {
        return m_bAnimPlay;
    }

    public bool IsPlayAnim(string name)
    {
        return m_AnimTarget.IsPlaying(name);
    }
}
