/*
 * Removes only this component at start, leaving its GameObject and other components in place.
 */
using UnityEngine;

public class CMessageList : MonoBehaviour
{
    public GameObject messagePrefab;
    public Vector3 startPos;
    public float lineSize;
    public bool insertAbove;

    private void Start()
    {
        Destroy(this);
    }
}
