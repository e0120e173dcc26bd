/*
 * Removes its whole GameObject on the first frame; this class never writes FPS.
 */
using UnityEngine;

public class CFrameCounter : MonoBehaviour
{
	public static float FPS = 0;

	void Start ()
	{
		Destroy (gameObject);
	}
}
