/*
 * Forwards animation events from this child object to its parent through SendMessage; Reset does
 * nothing.
 */
using UnityEngine;

public class CUITileAnimEvent : MonoBehaviour {

    GameObject m_goOwner = null;

    public void Reset() {
        
    }

    void Start() {
        m_goOwner = gameObject.transform.parent.gameObject;
    }

    void OnAnimationEvent(AnimationEvent animEvent) {
        m_goOwner.SendMessage("OnAnimationEvent", animEvent);
    }

}
