/*
 * Applies the inspector bias once, at start, to this renderer's main texture.
 */
using UnityEngine;

public class CMipmapBias : MonoBehaviour
{
	public float bias;

	void Start () 
	{
		renderer.material.mainTexture.mipMapBias = bias;
	}
}
