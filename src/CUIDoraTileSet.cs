/*
 * Creates five tiles face down in a row at Start and keeps them in left-to-right order. OpenDora
 * then reveals them one index at a time, either through the "ui_open" animation or by snapping the
 * rotation. Show toggles all five together, and Reset stops the animation and turns every tile
 * face down again.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class CUIDoraTileSet : MonoBehaviour
{
    private const int S2D_STARTX = 105;
    private const int S2D_STARTY = 53;
    private const int S2D_TILE_WIDTH = 22;
    private const int S2D_TILE_HEIGHT = 30;

    private const float S3D_POSY = -68;
    private const float S3D_POSZ = -170;
    private const float S3D_TILE_WIDTH = -22;
    private const float S3D_TILE_SCALE = 11;

    public GameObject RefUITile;

    private readonly List<CTile> m_listTile = new List<CTile>();

    private void Start()
    {
        GameObject goTile = CUtil.FindChild(gameObject, "UITile");

        // The loop makes exactly five tiles, so valid indexes for OpenDora are 0 to 4.
        for (var nCnt = 0; nCnt < 5; nCnt++)
        {
            var refTileObject = (GameObject)Instantiate(RefUITile, Vector3.zero, Quaternion.identity);
            refTileObject.transform.localScale = new Vector3(S3D_TILE_SCALE, S3D_TILE_SCALE, S3D_TILE_SCALE);
            refTileObject.transform.parent = goTile.transform;
            // x is -105 + UiWideGab/2 - 11 - 22*n. With a gap of 0, tile 0 sits at -116 and tile 1
            // at -138, spaced one tile width apart.
            refTileObject.transform.position = new Vector3(
                -S2D_STARTX + (CUtil.UiWideGab() / 2) - S3D_TILE_SCALE - (S2D_TILE_WIDTH * nCnt),
                S3D_POSY,
                S3D_POSZ);
            string strName = "UIDoraTile_" + nCnt;
            refTileObject.name = strName;
            var iMeshRender = refTileObject.GetComponentInChildren(typeof(MeshRenderer)) as MeshRenderer;
            if (iMeshRender != null)
            {
                iMeshRender.gameObject.layer = LayerMask.NameToLayer("UITileLayer");
                iMeshRender.renderer.material.shader = Shader.Find("Diffuse");
            }

            var tile = (CUITile)refTileObject.GetComponent(typeof(CUITile));
            tile.SetType(GlobalDefines.MJ_TILE_TYPE.MJTT_UNKNOWN);
            // An x rotation of -90 is the face-down pose that Reset restores. OpenDora without
            // animation adds a y rotation of 180 to show the face.
            tile.GetBody().transform.localRotation = Quaternion.Euler(-90, 0, 0);
            tile.Show(false);

            m_listTile.Add(tile);

            // Only the first tile calls RegisterAnimEvent.
            if (nCnt == 0)
            {
                tile.RegisterAnimEvent();
            }
        }
    }

    public void Show(bool bShow)
    {
        foreach (var iTile in m_listTile)
        {
            iTile.Show(bShow);
        }
    }

    /// <summary>
    /// Type and visibility are left as they are. Only the animation and the rotation are reset.
    /// </summary>
    public void Reset()
    {
        foreach (var iTile in m_listTile)
        {
            iTile.StopAnimation("ui_open");
            iTile.GetBody().transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }
    }

    /// <summary>
    /// The List indexer throws for an nIndex outside 0 to 4. tileType is cast straight to the
    /// tile-type enum.
    /// </summary>
    public void OpenDora(int nIndex, sbyte tileType, bool bAnim)
    {
        m_listTile[nIndex].SetType((GlobalDefines.MJ_TILE_TYPE)tileType);
        if (bAnim)
        {
            m_listTile[nIndex].SetAnimation("ui_open");
        }
        else
        {
            m_listTile[nIndex].GetBody().transform.localRotation = Quaternion.Euler(-90, 180, 0);
        }
    }

    private void Update()
    {
    }
};
