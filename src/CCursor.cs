using UnityEngine;

public class CCursor : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// The component removes itself at once; the GameObject stays.
		Destroy(this);
	}
}
