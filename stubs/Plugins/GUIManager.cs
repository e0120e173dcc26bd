// Stand-in for GUIManager of the GUI quad library: the component on a UI root that owns the quad managers below it.
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	// A quad manager's layer is the local z of its object (CUiBase.SetLayer): lower is nearer, drawn later.
	public enum Layers
	{
		GUIDIALOG = -3,
		GUIPOPUP = -2,
		GUIID = -1,
		GUILayer0 = 0,
		GUILayer1 = 1,
		GUILayer2 = 2
	}

	// Hands itself to the quad managers under it, as CUiResult and CUiFinalResult do for the UI they instantiate.
	void Awake()
	{
		gameObject.BroadcastMessage("InitQuadMgr", this, SendMessageOptions.DontRequireReceiver);
	}
}
