/*
 * Removes its whole GameObject as soon as it starts.
 */
using UnityEngine;

public class CTimeFadeText : MonoBehaviour
{
    void Start()
    {
		Destroy( gameObject );
    }
}
