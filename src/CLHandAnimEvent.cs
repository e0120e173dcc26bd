/*
 * Speeds up every animation state on this object to 1.6 and, once per static flag cycle, adds an
 * event at the end of each clip. When that event fires, OnAnimationEvent forwards it to the parent
 * object as OnAnimationEventL. Reset clears the flag so the next Start adds the events again.
 */
using UnityEngine;

public class CLHandAnimEvent : MonoBehaviour
{
    private static bool s_eventRegisted;

    private GameObject m_goOwner;

    #region Mono virtual

    private void Start()
    {
        m_goOwner = gameObject.transform.parent.gameObject;

        foreach (AnimationState state in animation)
        {
            state.speed = 1.6f;
        }

        RegistEvent();
    }

    #endregion

    #region Static

    public static void Reset()
    {
        s_eventRegisted = false;
    }

    #endregion

    private void RegistEvent()
    {
        // Only the first instance to start after a Reset adds events; later instances skip this.
        if (s_eventRegisted)
            return;

        foreach (AnimationState state in animation)
        {
            var clip = animation.GetClip(state.name);

            var e = new AnimationEvent();
            // Placing the event at clip.length makes it fire when the clip reaches its end.
            e.time = clip.length;
            e.functionName = "OnAnimationEvent";
            e.stringParameter = "animEnd";

            clip.AddEvent(e);
        }

        s_eventRegisted = true;
    }

    private void OnAnimationEvent(AnimationEvent animEvent)
    {
        m_goOwner.SendMessage("OnAnimationEventL", animEvent);
    }
}
