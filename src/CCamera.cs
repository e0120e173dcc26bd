/*
 * Moves the table camera to a seat's view and animates it between an overview pose and a steep
 * overhead pose. Each pose is a fixed offset rotated about the vertical axis by -90 degrees per
 * player index; StartUp snaps to it, and ZoomTable and ChangeZoomLevel tween to it. The tweening
 * is done by a CTranslateEvent found on the same GameObject. While zoomed in, the overhead offset
 * is scaled by the highest tile row reported since the last reset. A coroutine adds a short,
 * decaying sideways shake.
 */
using System.Collections;
using UnityEngine;


public class CCamera : MonoBehaviour
{
    #region eCameraState enum

    public enum eCameraState
    {
        eCS_NONE = 0,
        eCS_ZOOMIN = 1,
        eCS_ZOOMOUT = 2,
    }

    #endregion

    private Camera m_camera;
    private bool m_bShake;
    private int m_nCurrentTileRow;
    private eCameraState m_camState = eCameraState.eCS_ZOOMOUT;
    /// <summary>
    /// Seat used by ChangeZoomLevel; it holds the value from the last ZoomTable call, and -1 until
    /// then.
    /// </summary>
    private sbyte m_playerIndex = -1;

    #region scp_member

    private void Start()
    {
        m_camera = gameObject.GetComponentInChildren
            (typeof (Camera)) as Camera;
        gameObject.AddComponent(typeof (Animation));
    }

    #endregion

    #region Methods

    public void StartUp(sbyte playerIndex)
    {
        // For example, playerIndex 1 gives -90, which turns (0, 65, -51) into (51, 65, 0).
        float rotAngle = -90*playerIndex;
        Vector3 pos = new Vector3(0, 65, -51);

        Vector3 destPos = Quaternion.Euler(0, rotAngle, 0)*pos;

        gameObject.transform.position = destPos;
        gameObject.transform.rotation = Quaternion.Euler(53.44041f, rotAngle,
            0);
    }

    public void ResetZoomLevel()
    {
        m_nCurrentTileRow = 0;
    }

    public void SetCurrentTileRow(int row)
    {
        // The row only rises until ResetZoomLevel, so a lower row never pulls the camera back.
        if (m_nCurrentTileRow <= row)
        {
            m_nCurrentTileRow = row;
        }

        if (m_camState == eCameraState.eCS_ZOOMIN)
        {
            ChangeZoomLevel(m_nCurrentTileRow);
        }
    }

    public bool animation_done()
    {
        return true;
    }

    public void MainCameraShake()
    {
        if (m_bShake)
            return;

        m_bShake = true;
        // The m_bShake guard stops a second shake from starting until this one ends.
        StartCoroutine(_ShakeCamera(0.6f));
    }

    private IEnumerator _ShakeCamera(float lifeTime)
    {
        var originalPosition = m_camera.transform.localPosition;
        var shakeSpeed = 1.0f;
        var startTime = Time.time;
        var decayTime = 0.3f;

        while (Time.time - startTime <= lifeTime)
        {
            var timer = (Time.time - startTime)*shakeSpeed;

            if (timer < decayTime)
            {
                // Sine at 10 cycles per second along the camera's right axis, with an amplitude
                // falling linearly from 1 to 0 over decayTime. At timer 0.025, sin(pi/2)=1 times
                // 0.275/0.3 gives about 0.92. From 0.3 s to lifeTime the position is left
                // untouched.
                var d = Mathf.Sin(Mathf.PI*2*timer*10)*
                        (decayTime - timer)/decayTime;
                var vtrMove = m_camera.transform.right*d;

                m_camera.transform.localPosition = originalPosition + vtrMove;
            }

            yield return null;
        }

        StopCoroutine("_ShakeCamera");
        m_bShake = false;
    }

    public void FocusInDora(Vector3 dest)
    {
    }

    public void ZoomTable(bool bZoomIn, sbyte playerIndex)
    {
        m_playerIndex = playerIndex;

        if (bZoomIn)
        {
            CTranslateEvent trans =
                gameObject.GetComponent(typeof (CTranslateEvent))
                as CTranslateEvent;


            m_camState = eCameraState.eCS_ZOOMIN;
            float zoomLevel = 1;
            // Rows 0, 1 and 2 map to 0.8, 0.9 and 1.0; any other row keeps 1.
            switch (m_nCurrentTileRow)
            {
                case 0:
                    zoomLevel = 0.8f;
                    break;
                case 1:
                    zoomLevel = 0.9f;
                    break;
                case 2:
                    zoomLevel = 1.0f;
                    break;
            }

            float rotAngle = -90*playerIndex;

            var endPos = new Vector3(0, 79.2f, -4.2f);
            // The scale applies to the whole offset, height included. Row 0 for seat 0 gives (0,
            // 63.36, -3.36).
            Vector3 destPos = Quaternion.Euler(0, rotAngle, 0)*endPos*zoomLevel;

            trans.RegisterTransformEvent(gameObject,
                0,
                0.3f,
                gameObject.transform.position,
                destPos,
                gameObject.transform.rotation,
                Quaternion.Euler(89f, rotAngle, 0)
                );
        }
        else
        {
            CTranslateEvent trans =
                gameObject.GetComponent(typeof (CTranslateEvent))
                as CTranslateEvent;
            m_camState = eCameraState.eCS_ZOOMOUT;
            float rotAngle = -90*playerIndex;

            var startPos = new Vector3(0, 65, -51);
            Vector3 destPos = Quaternion.Euler(0, rotAngle, 0)*startPos;

            trans.RegisterTransformEvent(gameObject,
                0,
                0.3f,
                gameObject.transform.position,
                destPos,
                gameObject.transform.rotation,
                Quaternion.Euler(53.44041f, rotAngle, 0)
                );
        }
    }

    public void ChangeZoomLevel(int row)
    {
        float zoomLevel = 1;
        switch (row)
        {
            case 0:
                zoomLevel = 0.8f;
                break;
            case 1:
                zoomLevel = 0.9f;
                break;
            case 2:
                zoomLevel = 1.0f;
                break;
        }

        CTranslateEvent trans =
            gameObject.GetComponent(typeof (CTranslateEvent)) as
                CTranslateEvent;

        float rotAngle = -90*m_playerIndex;

        var endPos = new Vector3(0, 79.2f, -4.2f);
        Vector3 destPos = Quaternion.Euler(0, rotAngle, 0)*endPos*zoomLevel;

        // A shorter 0.1 s move than ZoomTable's 0.3 s, used for row changes while already zoomed
        // in.
        trans.RegisterTransformEvent(gameObject,
            0,
            0.1f,
            gameObject.transform.position,
            destPos,
            gameObject.transform.rotation,
            Quaternion.Euler(89f, rotAngle, 0)
            );
    }

    #endregion
}
