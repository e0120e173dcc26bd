/*
 * Sits on a child object that plays tile animations. On Start it sets the playback speed of each
 * animation state and, while bFirst is set, adds events to the clips that call OnAnimationEvent
 * with a string tag. Each event it receives is forwarded unchanged to the parent object through
 * SendMessage, so the parent handles every tile animation event. bFirst is static and shared by
 * all instances, so only the first instance to start after a Reset adds the events; later
 * instances skip that block.
 */
using UnityEngine;

public class CTileAnimEvent : MonoBehaviour {

    /// <summary>
    /// Animation on this object. Its states are walked by name, and their clips receive the events.
    /// </summary>
    Animation m_AnimTarget = null;
    /// <summary>
    /// Parent object that receives every forwarded event. It is set in Start, so the forward
    /// depends on Start having run.
    /// </summary>
    GameObject m_goOwner = null;

    /// <summary>
    /// Static, so one flag covers every instance. It is cleared at the end of the event-adding
    /// block and set again only by Reset.
    /// </summary>
    static bool bFirst = true;

    /// <summary>
    /// Re-arms the event-adding block for the next Start of any instance. Each Start that runs with
    /// the flag set adds a fresh set of events to the clips it reaches.
    /// </summary>
    public void Reset() {
        bFirst = true;
    }

    void Start() {
        // Requires a parent transform; without one this line throws.
        m_goOwner = gameObject.transform.parent.gameObject;
        m_AnimTarget = gameObject.animation;

        // Speed scales playback, so the event times below are in clip time. At speed 1.6, an event
        // at 0.8 s of clip time fires after 0.5 s of real time.
        foreach (AnimationState animState in m_AnimTarget) {
            if (animState.name == "setup") {
                animState.speed = 1.0f;
            } else if (animState.name == "deal01" || animState.name == "deal02") {
                // The two deal clips play fastest at 2.4. Every name not listed, including the
                // discard, riichi, arrange, scene and open clips, plays at 1.6.
                animState.speed = 2.4f;
            } else {
                animState.speed = 1.6f;
            }
        }


        if (bFirst) {
            AnimationClip clip;
            foreach (AnimationState animState in m_AnimTarget) {
                // GetClip looks up the clip registered under the state's name, and the events go
                // on that clip object.
                clip = m_AnimTarget.GetClip(animState.name);
                // Every clip gets an animEnd event at its full length, so the parent hears when
                // any clip reaches its end. Names that match no branch below get only this event.
                AnimationEvent evt_animEnd = new AnimationEvent();
                evt_animEnd.time = clip.length;
                // The function name must match the OnAnimationEvent method below, which Unity
                // calls by name on the components of the object playing the animation.
                evt_animEnd.functionName = "OnAnimationEvent";
                evt_animEnd.stringParameter = "animEnd";
                clip.AddEvent(evt_animEnd);

                // discard01 to discard05 each add a _land event followed by a later _slide event.
                // The times are seconds of clip time, and land comes before slide in every case.
                if (animState.name == "discard01") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard01_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.800000011920929f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard01_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "discard02") {
                    // discard02 uses the same two times as discard01.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard02_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.800000011920929f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard02_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "discard03") {
                    // discard03 puts its slide 0.2 s of clip time after its land.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.533333361148834f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard03_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.733333349227905f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard03_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "discard04") {
                    // discard04's slide follows its land by about 0.033 s of clip time, which is
                    // about 0.02 s of real time at speed 1.6.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.566666662693024f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard04_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.600000023841858f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard04_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "discard05") {
                    // discard05 keeps the same short land-to-slide gap as discard04, starting at
                    // 0.5 s.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.5f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard05_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.533333361148834f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "discard05_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "riichi01") {
                    // riichi01 and riichi02 follow the same land-then-slide pattern, each with its
                    // own times.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.633333325386047f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "riichi01_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "riichi01_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "riichi02") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.466666668653488f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "riichi02_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.533333361148834f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "riichi02_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange01") {
                    // The arrange clips also pair land and slide, except arrange02, which adds
                    // only a land event.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.800000011920929f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange01_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.833333313465118f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange01_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange02") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.800000011920929f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange02_land";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange03") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange03_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.733333349227905f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange03_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange04") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.533333361148834f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange04_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.566666662693024f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange04_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange05") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange05_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.800000011920929f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange05_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "arrange06") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.666666686534882f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange06_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.733333349227905f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "arrange06_slide";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "scene01") {
                    // scene01 adds a land event followed by a tsumo event instead of a slide.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.733333349227905f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "scene01_land";
                    clip.AddEvent(evt_animEnd);

                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = 0.833333313465118f;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "tsumo";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "open01") {
                    // Each open clip puts its land event at the clip's end, the same time as
                    // animEnd, so the parent receives two events when one of these clips finishes.
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = clip.length;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "open01_land";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "open02") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = clip.length;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "open02_land";
                    clip.AddEvent(evt_animEnd);
                }
                else if (animState.name == "open03") {
                    evt_animEnd = new AnimationEvent();
                    evt_animEnd.time = clip.length;
                    evt_animEnd.functionName = "OnAnimationEvent";
                    evt_animEnd.stringParameter = "open03_land";
                    clip.AddEvent(evt_animEnd);
                }
            }


            // Clearing the flag after the loop keeps other instances from adding these events
            // again until Reset.
            bFirst = false;
        }


    }

    /// <summary>
    /// Called by the animation system for each event and passes the whole event to the parent.
    /// SendMessage requires a receiver by default and logs an error if the parent has none.
    /// </summary>
    void OnAnimationEvent(AnimationEvent animEvent) {
        m_goOwner.SendMessage("OnAnimationEvent", animEvent);
    }

}
