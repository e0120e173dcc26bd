/*
 * Shows the local player's hand as a pool of 14 reused tile objects, where the first
 * m_nHandTileCount entries of m_listTile are shown in hand order. Each shown tile is given a 3D
 * position and a 2D touch rectangle. The rebuild paths (AddTile, UpdateTileSet and
 * UpdateTileSetForDiscard) refill the pool from the front using the player's hand list.
 * ResetPosition then lays the tiles out, and UpdateZoomSize re-keys any extra gaps first.
 * InputProcess routes touches to press, raise, drag-reorder or discard tiles, and DoDiscard sends
 * the chosen tile through the player object. Every index kept here is a position in m_listTile.
 * Any reorder must swap the player's hand list the same way and re-resolve the active tile and the
 * gaps by tile index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CUITileSet : MonoBehaviour 
{
    /// <summary>
    /// Name of the animation clip on the drawn tile. InputProcess stops this clip when the screen
    /// is touched.
    /// </summary>
    public readonly string DRAWED_ANIMATION = "UpDown";
    const int S2D_STARTY = 541;
    const int S2D_TILE_WIDTH = 66;
    const int S2D_TILE_HEIGHT = 96;
    const int S2D_DRAW_TILE_GAP = 22;
    const float S3D_POSY = -589;
    const float S3D_POSZ = -170;
    const float S3D_POSY_ACTIVE = -579;
    /// <summary>
    /// The 3D tile width and gap are negative, so the 3D x value falls as the hand index rises. The
    /// 3D layout mirrors the 2D one.
    /// </summary>
    const float S3D_TILE_WIDTH = -66;
    const float S3D_DRAW_TILE_GAP = -22;
    const float S3D_TILE_SCALE = 33.45f;

    public const int INVALID_HAND_TILE_INDEX = -1;
    /// <summary>
    /// Template rectangle for every tile's touch area, built once in Start. ResetPosition copies it
    /// and changes only x.
    /// </summary>
    Rect RECT_2D;

    public GameObject RefUITile;       // CTile 붙어 있는 오브젝트
    /// <summary>
    /// Pool of 14 tile components created in Start. DragTile reorders the list itself, so list
    /// order is hand order.
    /// </summary>
    List<CUITile> m_listTile = new List<CUITile>();
    CGame m_scpGame;
    CSceneHud m_scpHud;
    int m_nHandTileCount;
    bool m_bTilesShow = false;

    /// <summary>
    /// Hand position of the freshly drawn tile. Layout puts this tile one draw gap further right,
    /// and drag sort will not move it.
    /// </summary>
    int m_drawTileHandIndex = INVALID_HAND_TILE_INDEX;
    /// <summary>
    /// Last tile pressed while enabled, remembered through a release. A new touch Began resets it.
    /// </summary>
    int m_lastEnabledPushTileHandIndex = INVALID_HAND_TILE_INDEX;

    bool m_pushTileEnabled;
    /// <summary>
    /// Tile currently under the finger and coloured yellow when m_pushTileEnabled is set.
    /// </summary>
    int m_pushTileHandIndex = INVALID_HAND_TILE_INDEX;
    /// <summary>
    /// Counts pushes onto a real tile in tutorial lecture mode. It is reset on touch release.
    /// ActiveTile refuses to act while it equals exactly 1.
    /// </summary>
    int m_pushTileCount;

    /// <summary>
    /// Raised (selected) tile. A second tap on it discards it.
    /// </summary>
    int m_activeTileHandIndex = INVALID_HAND_TILE_INDEX;

    /// <summary>
    /// Set on touch Began when the finger lands on the already raised, enabled tile. It is dropped
    /// if the finger moves to another tile, and the discard happens only if release occurs on this
    /// same tile.
    /// </summary>
    int m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;

    /// <summary>
    /// Set by DragTile and cleared on touch Began. It stops the release after a drag from raising
    /// the tile.
    /// </summary>
    bool m_draging;
    /// <summary>
    /// Latched by a two-finger touch. While set, single touches are ignored until InputProcess sees
    /// zero touches.
    /// </summary>
    bool m_multiTouching;

    public Rect TotalTileArea{
        // Besides storing the area, the setter publishes it to the gesture manager as the
        // hand-tile button area. Every layout pass therefore updates the gesture hit area too.
        set{
            m_totalTileArea = value;
            CGestureManager.s_buttonsArea[CGestureManager.GameButton.HandTile] = m_totalTileArea;
        }
    }
    Rect m_totalTileArea;
    public Rect getTotalTileArea() { return m_totalTileArea; }

    /// <summary>
    /// The count terms cancel: the result is always (14 - total gap size) / 2 with integer
    /// division. For example, 13 tiles with no draw tile gives drawTilePosFix 14, 960 - 0 = 960,
    /// and 0 + 22 + 924 = 946, so the result is 7. Gaps summing to 10 give (14 - 10) / 2 = 2.
    /// </summary>
    int GetStartX()
    {
        int drawTilePosFix = m_nHandTileCount;
        if (m_drawTileHandIndex == INVALID_HAND_TILE_INDEX) { drawTilePosFix++; }
        int vacant_width_3tile_list = (960 - ((14 - drawTilePosFix) * S2D_TILE_WIDTH));
        int vacant_width_14tile_list = (GetLeftMarginSizeSum(m_nHandTileCount - 1) + S2D_DRAW_TILE_GAP + (drawTilePosFix * S2D_TILE_WIDTH));
        return ((vacant_width_3tile_list - vacant_width_14tile_list) / 2);
    }

    /// <summary>
    /// Sums the sizes of gaps keyed at or before handIndex. A gap keyed k therefore pushes tile k
    /// and every tile to its right, so it opens space between tiles k-1 and k.
    /// </summary>
    int GetLeftMarginSizeSum(int handIndex)
    {
        int result = 0;
        foreach (KeyValuePair<int, MarginTile> rec in m_marginTiles)
        {
            if (rec.Key <= handIndex)
            {
                result += rec.Value.m_size;
            }
        }
        return result;
    }

    /// <summary>
    /// x = start + width × index + gaps up to this index + draw gap if drawn. The gap sum is added
    /// as it stands, not passed through RevisePos.
    /// </summary>
    int Get2D_Tile_X(int handIndex, bool drawTile)
    {
        float fNewX = CUtil.RevisePos(GetStartX()) + CUtil.RevisePos(S2D_TILE_WIDTH) * handIndex;
        fNewX += GetLeftMarginSizeSum(handIndex);
        if (drawTile)
        {
            fNewX += CUtil.RevisePos(S2D_DRAW_TILE_GAP);
        }

        return (int)fNewX;
    }

    /// <summary>
    /// Mirrors the 2D formula on a negative axis with the tile centre as origin. With start 7, tile
    /// 0 sits at -(7 + 33) = -40, and tile 2 at -40 - 132 = -172, less any gap sizes.
    /// </summary>
    float Get3D_Tile_X(int handIndex, bool drawTile)
    {
        float start3dPos = -(GetStartX() + (-S3D_TILE_WIDTH/2));
        float fNewX = start3dPos + handIndex*S3D_TILE_WIDTH;
        fNewX += -GetLeftMarginSizeSum(handIndex);
        if (drawTile)
        {
            fNewX += S3D_DRAW_TILE_GAP;
        }
        return fNewX;
    }

    /// <summary>
    /// Answers only for exactly one touch while tiles are shown. Like ProcessSingleTouch, it shifts
    /// x left by half the wide gap before testing the tile rectangles. mustEnableTile limits the
    /// hit to enabled tiles. Any other case returns INVALID_HAND_TILE_INDEX.
    /// </summary>
    public int GetTouchTleHandIdx(bool mustEnableTile)
    {
        List<TouchInput> touches = CInputManager.Touches;
        if (touches.Count == 1 && m_bTilesShow)
        {
            int touchedTileHandIdx = INVALID_HAND_TILE_INDEX;

            Vector2 pos = touches[0].pos;
            pos.x -= CUtil.UiWideGabTouch() / 2f;

            if (mustEnableTile)
            {
                if (GetEnableHandTileIndex(pos, out touchedTileHandIdx)){
                    return touchedTileHandIdx; 
                }
            }else{
                if (GetHandTileIndex(pos, out touchedTileHandIdx)){
                    return touchedTileHandIdx; 
                }
            }
        }
        return INVALID_HAND_TILE_INDEX;
    }

    public int GetLastPushTileHandIdx()
    {
        return m_lastEnabledPushTileHandIndex;
    }

    public int ActiveTileHandIndex { get {return m_activeTileHandIndex; } }
    public CUITile GetActiveTile() { return GetUITile(m_activeTileHandIndex); }

    /// <summary>
    /// Returns null for any index outside the pool, INVALID_HAND_TILE_INDEX included. Callers rely
    /// on this instead of checking for -1.
    /// </summary>
    public CUITile GetUITile(int handIndex)
    {
        if (handIndex < 0 || m_listTile.Count <= handIndex)
        {
            return null;
        }
        return m_listTile[handIndex];
    }

    /// <summary>
    /// Searches only the shown tiles. When nothing matches, handIndex is left equal to
    /// m_nHandTileCount.
    /// </summary>
    bool GetUITileWithTileIndex(short tileIndex, out CUITile tile, out int handIndex)
    {
        for (handIndex = 0; handIndex < m_nHandTileCount; handIndex++)
        {
            if (m_listTile[handIndex].get_tile_index() == tileIndex)
            {
                tile = m_listTile[handIndex];
                return true;
            }
        }
        tile = null;
        return false;
    }

    private void Start()
    {
        // Builds the template rect once here. Layout reads it, so ResetPosition must not run
        // before Start.
        RECT_2D = CUtil.ReviseRect(0, 3, S2D_TILE_WIDTH, S2D_TILE_HEIGHT);
        GameObject goGame = GameObject.Find("Game");
        m_scpGame = (CGame)goGame.GetComponent(typeof(CGame));

        GameObject goHud = CUtil.FindChild(this.gameObject, "UiGame");
        m_scpHud = (CSceneHud)goHud.GetComponent(typeof(CSceneHud));

        GameObject goUITile = CUtil.FindChild(this.gameObject, "UITile");

        // 최초에 미리 생성해 놓는다
        for (int i = 0; i < 14; i++)
        {
            GameObject goTile = (GameObject)Instantiate(RefUITile, Vector3.zero, Quaternion.identity);
            goTile.transform.localScale = new Vector3(S3D_TILE_SCALE, S3D_TILE_SCALE, S3D_TILE_SCALE);
            goTile.transform.parent = goUITile.transform;
            string objectName = string.Format("UITile_{0}", i);
            goTile.name = objectName;

            MeshRenderer rendererObj = goTile.GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
            if (rendererObj != null)
            {
                // Only the first child MeshRenderer found is moved to the tile layer.
                rendererObj.gameObject.layer = LayerMask.NameToLayer("UITileLayer");
            }

            CUITile scpTile = (CUITile)goTile.GetComponent(typeof(CUITile));
            scpTile.SetType(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            scpTile.Show(false);
            scpTile.LoadUIEffect();

            m_listTile.Add(scpTile);

            if (i == 0)
            {
                scpTile.RegisterAnimEvent();    // 대표 타일이 animation에 대한 이벤트를 갖는다
            }
        }

        // m_margining starts true, so this call gets past SetMargining's unchanged-value check and
        // runs the teardown branch.
        SetMargining(false);
    }

    /// <summary>
    /// UpdateColor runs after the count is set to 0, so its loop does nothing here.
    /// </summary>
    public void Clear()
    {
        m_nHandTileCount = 0;
        SetMargining(false);
        m_multiTouching = false;

        m_marginTiles.Clear();

        m_drawTileHandIndex = INVALID_HAND_TILE_INDEX;
        m_lastEnabledPushTileHandIndex = INVALID_HAND_TILE_INDEX;
        m_pushTileHandIndex = INVALID_HAND_TILE_INDEX;
        m_pushTileEnabled = false;
        m_activeTileHandIndex = INVALID_HAND_TILE_INDEX;
        m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;
        UpdateColor();
    }

    public void StartUp()
    {
        Clear();
        foreach (CUITile ui in m_listTile)
        {
            ui.Show(false);
        }
    }

    /// <summary>
    /// Tilts the tile 10 degrees about the X axis and resets the child named "ani". This undoes
    /// rotation or offset left on that child by tile animations.
    /// </summary>
    void SetUITileTransform(GameObject goTile)
    {
        Vector3 vRotateStandard = new Vector3(1f, 0f, 0f);
        goTile.transform.rotation = Quaternion.AngleAxis(10f, vRotateStandard);
        GameObject goModel = CUtil.FindChild(goTile, "ani");
        goModel.transform.localRotation = Quaternion.Euler(0, 0, 0);
        goModel.transform.localPosition = Vector3.zero;
    }

    void AddTileNoAni(short tileIndex, int handIndex, bool drawed)
    {
        AddTile(tileIndex, handIndex, drawed, false, false, null);
    }

    /// <summary>
    /// Always fills the next free pooled slot at m_nHandTileCount. handIndex is used only to record
    /// the draw position, so calls must come in hand order starting from a reset count. tenpai_item
    /// is read only when riichied is set, so the null passed by AddTileNoAni is never dereferenced.
    /// </summary>
    void AddTile(short tileIndex, int handIndex, bool drawed, bool startAni, bool riichied, CYaku.player_tenpai_s tenpai_item)
    {
        CUITile ui = GetUITile(m_nHandTileCount);
        if (ui == null)
        {
            return;
        }
        m_nHandTileCount++;

        if (drawed)
        {
            m_drawTileHandIndex = handIndex;
        }

        ui.StartUp(tileIndex, m_scpGame.get_tile_type(tileIndex));
        SetUITileTransform(ui.gameObject);

        ui.Show(true);

        // Clip choice: drawn during riichi and on a waiting tile gives ui_tsumo plus the tsumo
        // effect; drawn during riichi otherwise gives ui_draw02; drawn without riichi gives
        // ui_draw01; dealt tiles give ui_open. The _edge variants apply when this tile makes the
        // 14th.
        if (startAni)
        {
            if (drawed)
            {
                if (riichied)
                {
                    bool bIsWaitTile = false;
                    for (int i = 0; i < tenpai_item.waiting_tile_count; i++)
                    {
                        if (tenpai_item.waiting_tiles[i] == ui.TileType)
                        {
                            bIsWaitTile = true;
                            break;
                        }
                    }

                    if (bIsWaitTile)
                    {
                        if (m_nHandTileCount == 14)
                        {
                            ui.SetAnimation("ui_tsumo_edge");
                        }
                        else
                        {
                            ui.SetAnimation("ui_tsumo");
                        }
                        ui.UITsumoEffect(true);
                    }
                    else
                    {
                        if (m_nHandTileCount == 14)
                        {
                            ui.SetAnimation("ui_draw02_edge");
                        }
                        else
                        {
                            ui.SetAnimation("ui_draw02");
                        }
                    }
                }
                else
                {
                    ui.SetAnimation("ui_draw01");
                }
            }
            else
            {
                ui.SetAnimation("ui_open");
            }
        }
    }

    /// <summary>
    /// For a drawn tile, exactly one tile (startHandIndex) is added, whatever endHandIndex was.
    /// Pooled tiles past the new count are hidden. Layout goes through ActiveTile when a tile is
    /// raised, because ActiveTile itself calls ResetPosition.
    /// </summary>
    public void AddTile(CPlayer player, int startHandIndex, int endHandIndex, bool bDrawed, bool startAni)
    {
		m_bTilesShow = true;

        if (bDrawed)
        {
            endHandIndex = startHandIndex + 1;
        }
        for (int i = startHandIndex; i < endHandIndex; i++)
        {
            AddTile(player.GetHandTile((short)i), i, bDrawed, startAni, player.get_riichi(), player.get_yaku().get_riichi_tenpai());
        }

        for (int idx = m_nHandTileCount; idx < m_listTile.Count; idx++)
        {
            m_listTile[idx].Show(false);
        }

        if (m_activeTileHandIndex != INVALID_HAND_TILE_INDEX)
        {
            ActiveTile(m_activeTileHandIndex, true);
        }else{
            ResetPosition();
        }
    }

    /// <summary>
    /// Clearing the draw index before the rebuild lets every tile take its normal slot without the
    /// draw gap.
    /// </summary>
    public void OnRemoveTile()
    {
        m_drawTileHandIndex = INVALID_HAND_TILE_INDEX;
        UpdateTileSet();
    }

    /// <summary>
    /// Bubbles the source tile toward the destination by swapping with each enabled tile in
    /// between. Disabled tiles are skipped and stay put. Example: src 2, dest 5, tile 3 disabled:
    /// swap 2↔4, then 4↔5. The dragged tile ends at 5, and the old tile 4 ends at 2.
    /// </summary>
    void DragTile(int srcTileHandIdx, int destTileHandIdx)
    {
        if (srcTileHandIdx == destTileHandIdx)
        {
            return;
        }
        CUITile srcTile = GetUITile(srcTileHandIdx);
        if (srcTile == null) { return; }
        if (!srcTile.get_enable()) { return; }

        m_draging = true;
        bool changed = false;

        int step = srcTileHandIdx < destTileHandIdx ? 1 : -1;

        int nextTileHandIndex = srcTileHandIdx + step;
        while (srcTileHandIdx != destTileHandIdx && nextTileHandIndex != destTileHandIdx + step)
        {
            CUITile candidate = GetUITile(nextTileHandIndex);
            if (candidate == null || !candidate.get_enable())
            {
                nextTileHandIndex += step;
            }else{
                changed = true;
                // Swaps in both the UI list and the player's hand list, so the two orders stay
                // aligned. The active index follows whichever of the two tiles it was on.
                m_listTile[srcTileHandIdx] = candidate;
                m_listTile[nextTileHandIndex] = srcTile;

                if (srcTileHandIdx == m_activeTileHandIndex)
                {
                    m_activeTileHandIndex = nextTileHandIndex;
                }else if (nextTileHandIndex == m_activeTileHandIndex){
                    m_activeTileHandIndex = srcTileHandIdx;
                }

                // 같이 바꿔준다
                CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());
                ArrayList alListHandTile = player.GetListHandTile();
                alListHandTile[srcTileHandIdx] = candidate.get_tile_index();
                alListHandTile[nextTileHandIndex] = srcTile.get_tile_index();

                srcTileHandIdx = nextTileHandIndex;
                nextTileHandIndex = srcTileHandIdx + step;
            }
        }

        if (changed)
        {
            // Moves the press highlight to the dragged tile's new slot. The gaps are then
            // re-keyed, because their anchors are tile indices and not positions.
            PushTile(srcTileHandIdx, true);
            UpdateZoomSize();
            ResetPosition();
        }
    }

    /// <summary>
    /// State is keyed by tile index, not position, so it survives the reordering done by a rebuild.
    /// A duplicate tile index keeps the last tile's flag. active_tile_index is -1 when no tile is
    /// raised.
    /// </summary>
    void BackupUITileState(ref Dictionary<short, bool> enableStateBackup, out short active_tile_index)
    {
        for (int i = 0; i < m_nHandTileCount; ++i)
        {
            enableStateBackup[m_listTile[i].get_tile_index()] = m_listTile[i].get_enable();
        }
        
        active_tile_index = -1;
        if (m_activeTileHandIndex != INVALID_HAND_TILE_INDEX)
        {
            active_tile_index = m_listTile[m_activeTileHandIndex].get_tile_index();
        }
    }

    /// <summary>
    /// Tiles absent from the backup keep whatever enable flag the rebuild gave them. The raised
    /// tile becomes INVALID_HAND_TILE_INDEX if its tile index is no longer in the hand.
    /// </summary>
    void RestoreUITileState(Dictionary<short, bool> enableStateBackup, short active_tile_index)
    {
        for (int i = 0; i < m_nHandTileCount; ++i)
        {
            if (enableStateBackup.ContainsKey(m_listTile[i].get_tile_index()))
            {
                m_listTile[i].set_enable(enableStateBackup[m_listTile[i].get_tile_index()]);
            }
        }
        
        m_activeTileHandIndex = INVALID_HAND_TILE_INDEX;
        for (int i = 0; i < m_nHandTileCount; ++i)
        {
            if (m_listTile[i].get_tile_index() == active_tile_index)
            {
                m_activeTileHandIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Rebuilds the hand as it will be once the discard leaves. The discard is taken out of the
    /// player's list, the list is re-sorted unless manual sort is on, and the UI is rebuilt. The
    /// discard is then appended back, so the player's list ends exactly one longer than the UI. Any
    /// other count is treated as a sync failure.
    /// </summary>
    public void UpdateTileSetForDiscard(short discardTileIndex)
    {
        if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) { return; }

        if (!m_bTilesShow) { return; }
        
        Dictionary<short, bool> enableStateBackup = new Dictionary<short, bool>();
        short active_tile_index;
        this.BackupUITileState(ref enableStateBackup, out active_tile_index);

        CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());

        ArrayList alHandTile = player.GetListHandTile();
		alHandTile.Remove(discardTileIndex);

        if (!m_scpGame.get_manual_sort())
        {
            CUtil.InsertionSort(alHandTile, 0, alHandTile.Count, new CUtil.TileTypeComparer(m_scpGame, m_scpGame.m_scpGlobal.m_scpSetting.m_tileSortOrder));
        }

        // 정리시 여분의 타일을 보이지 않도록 한다
        m_listTile[m_nHandTileCount-1].Show(false);
        m_nHandTileCount = 0;

        for (int i = 0; i < alHandTile.Count; i++)
        {
            AddTileNoAni((short)alHandTile[i], i, false);
        }

        this.RestoreUITileState(enableStateBackup, active_tile_index);
        // OnRemoveTile calls UpdateTileSet, which rebuilds a second time from the player's list.
        // That list still lacks the discard at this point.
        OnRemoveTile();

        alHandTile.Add(discardTileIndex);

		if( alHandTile.Count != ( m_nHandTileCount + 1) )
		{
			CUtil.LogError("sync miss (player: " + alHandTile.Count + " UI: " + m_nHandTileCount + ")");
			m_scpGame.m_scpGlobal.ResetAll();
		}
    }

    public void LogTile()
    {
        string sUi = "Ui tiles: ";
        for (int i = 0; i < m_nHandTileCount; i++)
        {
            sUi += m_listTile[i].get_tile_index() + "(" + m_listTile[i].TileType + "), ";
        }
        CUtil.Log(sUi);
    }

    /// <summary>
    /// Rebuilds every shown tile from the player's hand with no animation and no draw flag. Enable
    /// flags and the raised tile are restored by tile index. UpdateZoomSize then re-keys the gaps
    /// and lays the tiles out again.
    /// </summary>
    public void UpdateTileSet()
    {
        if (!m_bTilesShow) { return; }

        Dictionary<short, bool> enableStateBackup = new Dictionary<short,bool>();
        short active_tile_index;
        this.BackupUITileState(ref enableStateBackup, out active_tile_index);

        CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());

        m_nHandTileCount = 0;

        AddTile(player, 0, player.GetHandTileCount(), false, false);

        this.RestoreUITileState(enableStateBackup, active_tile_index);
        UpdateZoomSize();
    }

    class MarginTile
    {
        public int m_size;
        public short m_tileIndex = -1;
        public List<short> m_secondTileIndexList = new List<short>();
    }

    void UpdateZoomSize()
    {
        SetMargining(false);

        // update margin tile
        Dictionary<int, MarginTile> updatedMarginTiles = new Dictionary<int, MarginTile>();
        foreach (KeyValuePair<int, MarginTile> pair in m_marginTiles)
        {
            int updatedHandIndex;
            CUITile tile;
            if (GetUITileWithTileIndex(pair.Value.m_tileIndex, out tile, out updatedHandIndex))
            {
                updatedMarginTiles[updatedHandIndex] = pair.Value;
            }else
            {
                foreach (short tileIndex in pair.Value.m_secondTileIndexList)
                {
                    if (GetUITileWithTileIndex(tileIndex, out tile, out updatedHandIndex))
                    {
                        pair.Value.m_tileIndex = m_listTile[updatedHandIndex].get_tile_index();
                        updatedMarginTiles[updatedHandIndex] = pair.Value;
                        break;
                    }
                }
            }
        }
        m_marginTiles = updatedMarginTiles;

        m_marginTiles.Remove(0);
        // With a draw tile present, the last proper tile is at count - 1. Gaps keyed there or
        // later are removed.
        int lastProperTileHandIndex = m_nHandTileCount;
        if (m_drawTileHandIndex != INVALID_HAND_TILE_INDEX)
        {
            lastProperTileHandIndex--;
        }
        List<int> restoreHandIndexList = new List<int>();
        foreach (KeyValuePair<int, MarginTile> pair in m_marginTiles)
        {
            if (pair.Key >= lastProperTileHandIndex || pair.Value.m_size <= 0)
            {
                restoreHandIndexList.Add(pair.Key);
            }
        }
        foreach (int handIndex in restoreHandIndexList)
        {
            m_marginTiles.Remove(handIndex);
        }

        
        foreach (KeyValuePair<int, MarginTile> pair in m_marginTiles)
        {
            UpdateSecondTile(pair.Key, pair.Value);
        }

        ResetPosition();
    }

    void UpdateSecondTile(int zoomTileHandIdx, MarginTile zoomTile)
    {
		zoomTile.m_secondTileIndexList.Clear();
        for (int i = zoomTileHandIdx + 1; i < m_nHandTileCount; i++)
		{
			if( i != m_drawTileHandIndex )
			{
            	zoomTile.m_secondTileIndexList.Add(m_listTile[i].get_tile_index());
			}
        }
    }



    /// <summary>
    /// The raised tile sits 10 units higher on y (-579 against -589). The touch area spans from the
    /// first tile's left edge to the last tile's right edge, shifted right by half the wide gap. An
    /// empty hand publishes a zero rectangle.
    /// </summary>
    void ResetPosition()
    {
        Vector3 pos3D = new Vector3(0f , 0f , S3D_POSZ);
        Rect pos2D = RECT_2D;
        for (int i = 0; i < m_nHandTileCount; i++)
        {
            pos3D.x = Get3D_Tile_X(i, (m_drawTileHandIndex == i));
            if (i == m_activeTileHandIndex){
                pos3D.y = S3D_POSY_ACTIVE;
            }
            else {
                pos3D.y = S3D_POSY;
            }
            m_listTile[i].transform.position = pos3D;

            pos2D.x = Get2D_Tile_X(i, (m_drawTileHandIndex == i));
            m_listTile[i].m_2Drect = pos2D;

            SetUITileTransform(m_listTile[i].gameObject);
        }

        if (m_nHandTileCount == 0)
        {
            TotalTileArea = new Rect(0, 0, 0, 0);
        }else{
            TotalTileArea = Rect.MinMaxRect(m_listTile[0].m_2Drect.x + CUtil.UiWideGabTouch() / 2f, 
                m_listTile[0].m_2Drect.y,
                m_listTile[m_nHandTileCount - 1].m_2Drect.x + m_listTile[m_nHandTileCount - 1].m_2Drect.width + CUtil.UiWideGabTouch() / 2f, 
                m_listTile[m_nHandTileCount - 1].m_2Drect.y + m_listTile[m_nHandTileCount - 1].m_2Drect.height);
        }
        

        if (m_margining && m_marginMark)
        {
            // The gap at key k sits between tiles k-1 and k, so the mark goes at their midpoint.
            // UpdateZoomSize never keeps key 0, so k-1 stays in range.
            CUITile lTile = m_listTile[m_marginingTileHandIdx - 1];
            CUITile rTile = m_listTile[m_marginingTileHandIdx];
            Vector3 pos = (lTile.transform.position + rTile.transform.position) / 2;
            pos.y = MARGIN_MARK_Y_POS;
            pos.z = MARGIN_MARK_Z_POS;
            m_marginMark.transform.position = pos;
        }
    }

    void UpdateColor()
    {
        for (int i = 0; i < m_nHandTileCount; i++)
        {
            if (m_pushTileEnabled && i == m_pushTileHandIndex)
            {
                m_listTile[i].SetColor( CTile.TILE_COLOR.TC_YELLOW);
            }else{
                m_listTile[i].reset_color();
            }
        }
    }

    /// <summary>
    /// Pushing INVALID_HAND_TILE_INDEX copies the previous press into
    /// m_lastEnabledPushTileHandIndex if that press was enabled, then clears all colours. Setting
    /// the flag false afterwards stops the next push from overwriting that remembered index. For
    /// example, tap tile 3 and release: the last push stays 3.
    /// </summary>
    void PushTileClear()
    {
        PushTile(INVALID_HAND_TILE_INDEX, true);
        m_pushTileEnabled = false;
    }

    /// <summary>
    /// In tutorial lecture mode every push onto a real tile is counted, repeats included, because
    /// counting happens before the early return. The discard-mark call clears the marks by passing
    /// the unknown type when the index is invalid.
    /// </summary>
    void PushTile(int handIndex, bool enable)
    {
        if ((m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) && (handIndex != INVALID_HAND_TILE_INDEX))
        { ++m_pushTileCount; }
        
        if (m_pushTileHandIndex == handIndex) { return; }

        if (m_pushTileEnabled)
        {
            m_lastEnabledPushTileHandIndex = m_pushTileHandIndex;
        }
        
        m_pushTileEnabled = enable;
        m_pushTileHandIndex = handIndex;
        UpdateColor();

        CUITile ui = GetUITile(handIndex);
        if (ui)
        {
            if (enable)
            {
                CSoundManager.Instance.PlaySound(CSoundManager.SFX.GAME_HANDSELECT);
            }

            m_scpGame.NearTypeDiscardTileMark(ui.TileType);
        }else{
            m_scpGame.NearTypeDiscardTileMark(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
        }
    }

    /// <summary>
    /// Without bForce, nothing is laid out again if no tile was raised.
    /// </summary>
    public void ActiveTileClear(bool bForce)
    {
        if (!bForce)
        {
            if (m_activeTileHandIndex == INVALID_HAND_TILE_INDEX) { return; }
        }

        m_activeTileHandIndex = INVALID_HAND_TILE_INDEX;

        ResetPosition();
    }

    /// <summary>
    /// bForce re-applies the layout even when the index is unchanged, and it skips the select
    /// effect. An out-of-range index leaves the current selection unchanged.
    /// </summary>
    public void ActiveTile(int handIndex, bool bForce)
    {
        if (!bForce)
        {
            if (m_activeTileHandIndex == handIndex) { return; }
        }
        if ((m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE) && (m_pushTileCount == 1)) { return; }

        CUITile ui = GetUITile(handIndex);
        if (ui)
        {
            m_activeTileHandIndex = handIndex;

            ResetPosition();

            if (!bForce)
            {
                ui.UISelectEffect(true);
            }
        }
    }

    /// <summary>
    /// Enables only the drawn tile. With no draw tile, GetUITile returns null and nothing happens.
    /// </summary>
    public void set_draw_tile_enable()
    {
        CUITile ui = GetUITile(m_drawTileHandIndex);
        if (ui)
        {
            ui.set_enable(true);
        }
    }

    // 내 손패를 모두 활성.비활성 화 한다.
    public void set_hand_tiles_enable(GlobalDefines.MJ_TILE_TYPE[] enable_tiles, int tile_count, bool enable)
    {
        if (enable_tiles == null || tile_count == 0)
        {
            for (int i = 0; i < m_nHandTileCount; i++)
            {
                CUITile ui = GetUITile(i);
                if (ui == null) { continue; }
				if(ui)
				{
					ui.set_enable(enable);
				}
            }
            return;
        }

        for (int i = 0; i < m_nHandTileCount; i++)
        {
            CUITile ui = GetUITile(i);
            if (ui == null) { continue; }
            ushort attr2 = GlobalDefines.MJGetTileAttr(ui.TileType);
            for (int j = 0; j < tile_count; j++)
            {
                if (attr2 == GlobalDefines.MJGetTileAttr(enable_tiles[j]))
                {
                    ui.set_enable(enable);
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Returns false for any out-of-range index, so callers can pass INVALID_HAND_TILE_INDEX.
	/// </summary>
	public bool IsEnablePae( int handIdx )
	{
		CUITile ui = GetUITile(handIdx);
		if (ui)
		{
			return ui.get_enable();
		}

		return false;
	}

    /// <summary>
    /// Both touches must lie within the tile row's y band widened by 20 on each side. The chosen
    /// point is the centre of the nearest adjacent pair of tiles before the draw tile. It must lie
    /// closer to the touch midpoint than half the touch spread. Example: touches at x 100 and 200
    /// give 150 and 50; a pair centred at 160 differs by 10, so the tile right of that gap is
    /// returned. zoomTile is left unchanged on false.
    /// </summary>
    bool GetZoomTile(Vector2 left, Vector2 right, ref int zoomTile)
    {
        var range = 20;
        var min_y = RECT_2D.y - range;
        var max_y = min_y + RECT_2D.height + range * 2;

        if (left.y < min_y || max_y < left.y || right.y < min_y || max_y < right.y)
        {
            return false;
        }

        var baseX = (left.x + right.x) / 2;
        var prevDiffX = baseX - left.x;

        int tile;
        var tileCount = m_nHandTileCount - 1;
        if (m_drawTileHandIndex != INVALID_HAND_TILE_INDEX) tileCount--;
        var minDiffX = prevDiffX;
        for (tile = 0; tile < tileCount; tile++)
        {
            var tile_x = (m_listTile[tile].m_2Drect.x + m_listTile[tile+1].m_2Drect.x + m_listTile[tile+1].m_2Drect.width) / 2;
            var diffX = Mathf.Abs(baseX - tile_x);
            if (diffX < minDiffX)
            {
                zoomTile = tile + 1;
                minDiffX = diffX;
            }
        }

        if (minDiffX >= prevDiffX)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the first tile whose rectangle contains the point. The point must already be shifted
    /// like the per-tile rectangles. On a miss, handIndex is left equal to m_nHandTileCount.
    /// </summary>
    bool GetHandTileIndex(Vector2 pos, out int handIndex)
    {
        for (handIndex = 0; handIndex < m_nHandTileCount; handIndex++)
        {
            if (m_listTile[handIndex].m_2Drect.Contains(pos))
            {
                return true;
            }
        }
        return false;
    }

    bool GetEnableHandTileIndex(Vector2 pos, out int handIndex)
    {
        if (GetHandTileIndex(pos, out handIndex))
        {
            return IsEnablePae(handIndex);
        }
        return false;
    }

    /// <summary>
    /// Tap flow: the first release on an enabled tile raises it. Pressing the raised tile makes it
    /// the discard candidate, and releasing on it discards it on the player's turn. Off turn it
    /// only lowers.
    /// </summary>
    void ProcessTouchtile(TouchInput touch, int pushTileHandIdx)
    {
        bool isEnabledTile = IsEnablePae(pushTileHandIdx);

        switch (touch.phase)
        {
            case TouchPhase.Began:
                m_draging = false;
                if (pushTileHandIdx == m_activeTileHandIndex && isEnabledTile)
                {
                    // start candidate discard tile
                    m_candidateDiscardTileHandIndex = pushTileHandIdx;
                }else{
                    m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;
                }
                PushTile(pushTileHandIdx, isEnabledTile);
                // Runs after PushTile, so a new press forgets the tile remembered from the
                // previous release.
                m_lastEnabledPushTileHandIndex = INVALID_HAND_TILE_INDEX;
                break;
            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                if (pushTileHandIdx != m_candidateDiscardTileHandIndex)
                {
                    m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;
                }

                if (m_scpGame.get_manual_sort()) // drag sort
                {
                    // Drag sort never moves the draw tile and never drops onto it. Starting on the
                    // draw tile and sliding off just moves the press to the new tile.
                    if (m_pushTileHandIndex != m_drawTileHandIndex && pushTileHandIdx != m_drawTileHandIndex)
                    {
                        DragTile(m_pushTileHandIndex, pushTileHandIdx);
                    }else if (m_pushTileHandIndex == m_drawTileHandIndex && pushTileHandIdx != m_drawTileHandIndex) {
                        PushTile(pushTileHandIdx, isEnabledTile);
                    }
                }

                // With auto sort, or when nothing is pressed yet, the press simply follows the
                // finger.
                if ( (!m_scpGame.get_manual_sort()) || (m_pushTileHandIndex == INVALID_HAND_TILE_INDEX))
                {
                    PushTile(pushTileHandIdx, isEnabledTile);
                }
                break;
            case TouchPhase.Ended:
                if (isEnabledTile)
                {
                    if (pushTileHandIdx == m_candidateDiscardTileHandIndex)
                    {
                        ActiveTileClear(false);
                        if (m_scpGame.GetPlayerTurn() == m_scpGame.GetMyIndex())
                        {
                            DoDiscard(pushTileHandIdx);
                        }else{
                            m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;
                        }
                    }else if (!m_draging){
                        ActiveTile(pushTileHandIdx, false);
                    }
                }

                PushTileClear();

                if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
                {
                    m_pushTileCount = 0;
                }
                
                break;
            default:
                PushTileClear();
                
                break;
        }
    }

    void ProcessSingleTouch(TouchInput touch)
    {
        if (m_multiTouching) { return; }
        if (m_scpGame.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE)
        {
            CPlayer myplayer = m_scpGame.get_player(m_scpGame.GetMyIndex());
            if (myplayer.GetEnableInput() == false) { return; }
        }
        
        int drawTileHandIndex;
        Vector2 pos = touch.pos;
        pos.x -= CUtil.UiWideGabTouch() / 2f;
        if (GetHandTileIndex(pos, out drawTileHandIndex))
        {
            ProcessTouchtile(touch, drawTileHandIndex);
        }else{
            // During a manual-sort drag over the hand area but between tiles, the press is kept so
            // the drag can continue. Any other miss clears it.
            if (m_scpGame.get_manual_sort() && m_pushTileHandIndex != m_drawTileHandIndex
                && (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary) && m_totalTileArea.Contains(pos))
            { }else{
                PushTileClear();
            }
        }
    }

    /// <summary>
    /// Any two-finger touch cancels the press and latches multi-touch. Single touches stay ignored
    /// until every finger is lifted.
    /// </summary>
    void ProcessMultiTouch(List<TouchInput> touches)
    {
        PushTileClear();
        m_multiTouching = true;
    }

    public void InputProcess()
    {
        CPlayer myplayer = m_scpGame.get_player(m_scpGame.GetMyIndex());
        if (myplayer == null) { return; }

        List<TouchInput> touches = CInputManager.Touches;
        // While the dialog is showing, input is handled as if there were no touches. This clears
        // the press and can release the multi-touch latch.
        if (m_scpHud.GetUiDialog().IsShow())
        {
            touches = new List<TouchInput>();
        }

        // The latch is released before the switch, so the frame with zero touches both unlatches
        // and clears the press.
        if (m_multiTouching)
        {
            if (touches.Count == 0)
            {
                m_multiTouching = false;
            }
        }

        switch (touches.Count)
        {
            case 1:
                {
                    ProcessSingleTouch(touches[0]);
                }
                break;
            case 2:
                {
                    ProcessMultiTouch(touches);
                }
                break;
            // Zero touches or three or more touches only clear the press. Three or more do not
            // latch multi-touch.
            default:
                PushTileClear();
                break;
        }
        // Any touch stops the drawn tile's bob animation and lays the hand out again.
        if (m_drawTileHandIndex != INVALID_HAND_TILE_INDEX)
        {
            if ((touches.Count > 0) && m_listTile[m_drawTileHandIndex].IsPlayAnim(DRAWED_ANIMATION))
            {
                m_listTile[m_drawTileHandIndex].StopAnimation(DRAWED_ANIMATION);
                ResetPosition();
            }
        }
    }

    /// <summary>
    /// Gives up if the tile is missing, it is not the player's turn, input is disabled, or the
    /// index is outside the player's hand list. Input is then disabled, so a further call returns
    /// false until it is enabled again. The tile stays in the UI here.
    /// </summary>
    public bool DoDiscard(int handIndex)
    {
        CUITile ui = GetUITile(handIndex);
        if (ui == null) { return false; }

        if (m_scpGame.GetPlayerTurn() != m_scpGame.GetMyIndex()) { return false; }

        CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());
        if (player.GetEnableInput() == false) { return false; }
        
        if (handIndex < 0 || player.GetListHandTile().Count <= handIndex)
        {
            CUtil.LogWarning( string.Format("!!!!!! UI tile Count: {0} nIndex: {1} player tile Count: {2}", m_listTile.Count, handIndex, player.GetListHandTile().Count));
            return false;
        }

        short discard = m_listTile[handIndex].get_tile_index();
        // The riichi button counts only in the drawn state, where riichi is declared together with
        // this discard. Otherwise a plain discard is sent with the elapsed gauge time.
        if (m_scpHud.GetUiButton().get_riichi_button_clicked() && GlobalDefines.MJ_CLIENT_STATE.MJCS_GUK_DRAWED == m_scpGame.get_state())
        {
            player.send_declare_riichi(discard);
        }
        else
        {
            player.send_declare_discard(discard, 0, m_scpHud.GetUiGuage().get_time_past(), false, false);
        }
		m_scpHud.GetUiButton().stop_all_button();
        m_scpHud.GetUiButton().set_riichi_button_clicked(false);
		player.SetEnableInput(false);
        ActiveTileClear(false);
        PushTileClear();
        m_candidateDiscardTileHandIndex = INVALID_HAND_TILE_INDEX;
        SetMargining(false);

        m_scpHud.GetUiGameTile().hide_melds();
        return true;
    }

    /// <summary>
    /// Uses the raised tile if it is enabled, otherwise the rightmost enabled tile. If no tile is
    /// enabled, it uses the last tile (count - 1). Example: 14 tiles, none raised, tiles 12 and 13
    /// disabled gives 11.
    /// </summary>
    public int GetAutoDiscardHandTileIndex()
    {
        int autoDiscardHandTileIndex = m_activeTileHandIndex;

        if (!IsEnablePae(m_activeTileHandIndex))
        {
            autoDiscardHandTileIndex = m_nHandTileCount - 1;
            for (int tileIdx = m_nHandTileCount - 1; tileIdx >= 0; tileIdx--)
            {
                if (IsEnablePae(tileIdx))
                {
                    autoDiscardHandTileIndex = tileIdx;
                    break;
                }
            }
        }
        return autoDiscardHandTileIndex;
    }

    /// <summary>
    /// Clears the riichi flag first, so a timed-out discard is always sent as a plain discard. A
    /// failed discard resets the whole game state.
    /// </summary>
    public void DiscardTimeOut(bool meld_chance)
    {
        CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());
        if (player.GetEnableInput() == false) { return; }

        m_scpHud.GetUiButton().set_riichi_button_clicked(false);
        if (!DoDiscard(this.GetAutoDiscardHandTileIndex()))
        {
            CUtil.LogError("can't discard (all tile disable)!!!!!");
            m_scpGame.m_scpGlobal.ResetAll();
        }
        m_scpHud.check_away_from_computer();
    }

    public bool IsPlayAnim()
    {
        foreach (CUITile tile in m_listTile)
        {
            if (tile.IsPlayAnim())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts true so the first SetMargining(false) in Start is not skipped.
    /// </summary>
    bool m_margining = true;
    int m_marginingTileHandIdx = INVALID_HAND_TILE_INDEX;
    int m_marginingDelta;
    Dictionary<int, MarginTile> m_marginTiles = new Dictionary<int, MarginTile>();
    const int MARGIN_NUM_MAX = 4;
    const int MARGIN_SIZE_MAX = 10;
    const int MARGIN_IN_X = 10;
    const int MARGIN_OUT_X = -10;
    const int MARGIN_RECOGNIZE_ADD_RANGE_Y = 20;
    GameObject m_marginMark;
    const float MARGIN_MARK_Y_POS = -630;
    const float MARGIN_MARK_Z_POS = -29;

  
    /// <summary>
    /// Does nothing if the value is unchanged. Turning margining off destroys the mark object.
    /// </summary>
    void SetMargining(bool margining)
    {
        if (m_margining == margining) { return; }

        m_margining = margining;
        if (margining)
        {
            ResetPosition();
        }else{
            DestroyObject(m_marginMark);
            m_marginMark = null;
        }
    }

    public void SetTilesShow(bool show)
    {
        m_bTilesShow = show;

        foreach (CUITile tile in m_listTile)
        {
            if (tile)
            {
                // Only the first m_nHandTileCount pool entries are shown, and only when show is
                // true. IndexOf gives each tile's current position, since DragTile reorders the
                // list.
                tile.Show(show && m_listTile.IndexOf(tile) < m_nHandTileCount);
            }
        }

        if( m_scpHud.m_scpGlobal.gameMode == GlobalDefines.GAME_MODE_TYPE.GMT_TUTORIAL_LECTURE )
        {
            // In tutorial lecture mode the game object is cast to CTutorial to reach the teacher's
            // tile background.
            CSceneTutorial scene = ((CTutorial)m_scpGame).GetSceneTutorial();
            if( scene != null )
            {
                CUiTutoTeacher teacher = scene.GetUiTeacher();
                if( teacher != null )
                {
                    teacher.setViewTileBg(show);
                }
            }
        }

        if (!show)
        {
            SetMargining(false);
        }
    }

    public void update_ui_dora_effect()
    {
        for (int i = 0; i < m_nHandTileCount; ++i)
        {
            CUITile ui = GetUITile(i);
            if(ui == null) { continue; }
            ui.UIDoraEffect(m_scpGame.is_dora(ui.get_tile_index(), 0));
        }
    }

    /// <summary>
    /// Resets the rotation of every pooled tile and its body before the rebuild. Tiles left in
    /// another pose are then laid out fresh.
    /// </summary>
    public void SetUpUITileRejoin()
    {
        foreach (CUITile ui in m_listTile)
        {
            ui.transform.rotation = Quaternion.Euler(10, 0, 0);
            ui.GetBody().transform.localRotation = Quaternion.Euler(270, 180, 0);
        }

        m_bTilesShow = true;
        UpdateTileSet();
    }

    public void StartDrawedAni()
    {
    }

    #region declare meld frame effect.
    CUiButton.DECLARE_BUTTONS m_declare_over = CUiButton.DECLARE_BUTTONS.DB_INVALID;

    /// <summary>
    /// Yellows the hand tiles that would form the meld. Each meld slot is matched at most once, and
    /// the discard slot (idx_discard_tile, -1 for none) is skipped. The slot array holds 4, so
    /// tile_count must not exceed 4. Example: pon on 5-man with three in hand and slot 0 as
    /// discard: slots 1 and 2 light the first two 5-man.
    /// </summary>
    public void on_indicated_meld(GlobalDefines.mj_melds_type_s meld_over, int idx_discard_tile)
    {
        // 먼저 초기화 하기.
        for (int idx_ui = 0; idx_ui < m_nHandTileCount; ++idx_ui)
        {
            CUITile ui_tile = m_listTile[idx_ui];
            if (ui_tile == null) { continue; }
            ui_tile.SetColor(CTile.TILE_COLOR.TC_DEFAULT);
        }

        int count_ui = 0;
        bool[] is_already_passed = new bool[4];

        for (int idx_ui = 0; idx_ui < m_nHandTileCount; ++idx_ui)
        {
            for (int idx_meld = 0; idx_meld < meld_over.tile_count; ++idx_meld)
            {
                if (idx_discard_tile != -1 && idx_discard_tile == idx_meld) { continue; }
                CUITile ui_tile = m_listTile[idx_ui];
                if (ui_tile == null) { continue; }
                if ((sbyte)ui_tile.TileType != meld_over.tiles[idx_meld]) { continue; }
                if (is_already_passed[idx_meld] == true) { continue; }
                is_already_passed[idx_meld] = true;
                ui_tile.SetColor(CTile.TILE_COLOR.TC_YELLOW);
                count_ui++;
                break;
            }
            // Stops early after 2 tiles for either chi, 3 for pon, 4 for open kan and 1 for added
            // kan.
            if (meld_over.meld_type == (int)GlobalDefines.DECLARE_MELD_TYPE.SUB_TYPE_CHI_LOW && count_ui == 2)
            {
                break;
            }
            if (meld_over.meld_type == (int)GlobalDefines.DECLARE_MELD_TYPE.SUB_TYPE_CHI_HIGH && count_ui == 2)
            {
                break;
            }
            if (meld_over.meld_type == (int)GlobalDefines.DECLARE_MELD_TYPE.TYPE_PON && count_ui == 3)
            {
                break;
            }
            if (meld_over.meld_type == (int)GlobalDefines.DECLARE_MELD_TYPE.SUB_TYPE_OPEN_KAN && count_ui == 4)
            {
                break;
            }
            if (meld_over.meld_type == (int)GlobalDefines.DECLARE_MELD_TYPE.SUB_TYPE_ADD_KAN && count_ui == 1)
            {
                break;
            }
        }
    }

    public void on_reset_indicated_meld()
    {
        for (int idx_ui = 0; idx_ui < m_nHandTileCount; ++idx_ui)
        {
            CUITile ui_tile = m_listTile[idx_ui];
            if (ui_tile == null) { continue; }
            ui_tile.SetColor(CTile.TILE_COLOR.TC_DEFAULT);
        }
    }

    /// <summary>
    /// Highlights every candidate meld for the hovered chi, pon or kan button, so overlapping
    /// candidates can light the same tiles. Any other button gives an empty list and clears the
    /// hover state.
    /// </summary>
    public void on_declare_over(CUiButton.DECLARE_BUTTONS button)
    {
        CPlayer player = m_scpGame.get_player(m_scpGame.GetMyIndex());
        CYaku.mj_yaku_jp_c yaku_jp = player.get_yaku();

        m_declare_over = button;
        ArrayList al_declare = null;
        switch (button)
        {
            case CUiButton.DECLARE_BUTTONS.DB_CHI:
            {
                al_declare = yaku_jp.get_info_declare().chi_cont;
                break;
            }
            case CUiButton.DECLARE_BUTTONS.DB_PON:
            {
                al_declare = yaku_jp.get_info_declare().pon_cont;
                break;
            }
            case CUiButton.DECLARE_BUTTONS.DB_KAN:
            {
                al_declare = yaku_jp.get_info_declare().kan_cont;
                break;
            }
            default:
            {
                al_declare = new ArrayList();
                m_declare_over = CUiButton.DECLARE_BUTTONS.DB_INVALID;
                break;
            }
        }

        on_reset_indicated_meld();
        for (int idx = 0; idx < al_declare.Count; ++idx)
        {
            CYaku.player_declare_s declare = (CYaku.player_declare_s)al_declare[idx];
            int cnt_ui = 0;
            // The slot-matching array is fresh for each candidate, so tiles are matched
            // independently per candidate.
            bool[] is_already_passed = new bool[4];

            for (int idx_ui = 0; idx_ui < m_nHandTileCount; ++idx_ui)
            {
                for (int idx_dec = 0; idx_dec < declare.tile_count; ++idx_dec)
                {
                    CUITile ui_tile = m_listTile[idx_ui];
                    if (ui_tile == null) { continue; }
                    if (declare.tiles[idx_dec] != ui_tile.TileType) { continue; }
                    if (is_already_passed[idx_dec] == true) { continue; }
                    is_already_passed[idx_dec] = true;
                    ui_tile.SetColor(CTile.TILE_COLOR.TC_YELLOW);
                    cnt_ui++;
                    break;
                }
                if (cnt_ui == declare.tile_count)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Colours are reset only if a hover was recorded, so leaving a button with no hover costs
    /// nothing.
    /// </summary>
    public void on_declare_leave()
    {
        if (m_declare_over != CUiButton.DECLARE_BUTTONS.DB_INVALID)
        {
            m_declare_over = CUiButton.DECLARE_BUTTONS.DB_INVALID;
            on_reset_indicated_meld();
        }
    }
    #endregion

    /// <summary>
    /// Checks the count and that each UI tile index appears somewhere in the list. How many times a
    /// tile index appears is not compared.
    /// </summary>
    public bool CompareTile(ArrayList listHandTile)
    {
        if (listHandTile.Count != this.m_nHandTileCount)
        {
            CUtil.LogError("listHandTile.Count(" + listHandTile.Count + ") != m_nHandTileCount(" + m_nHandTileCount + ")");
            LogTile();
            return false;
        }

        for (int i = 0; i < m_nHandTileCount; ++i)
        {
            if (listHandTile.IndexOf(m_listTile[i].get_tile_index()) == -1)
            {
                CUtil.LogError("uiTileset tile index " + m_listTile[i].get_tile_index() + "can't find srcTiles");
                LogTile();
                return false;
            }
        }
        return true;
    }
}
