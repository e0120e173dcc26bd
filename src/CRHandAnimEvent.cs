/*
 * Speeds up the hand's legacy animations, adds timed events to their clips, and passes each event
 * on to the parent object. Start caches the parent, sets playback speeds and then calls
 * RegistEvent. Every event added targets OnAnimationEvent on this component. That method forwards
 * the event to the parent as the message OnAnimationEventR, so the parent needs a receiver with
 * that name.
 */
using UnityEngine;

public class CRHandAnimEvent : MonoBehaviour 
{
	/// <summary>
	/// Parent game object, set in Start; every forwarded event is sent here.
	/// </summary>
	private GameObject	m_goOwner;
	
	public CRHandAnimEvent()
	{//constructor
	}

	/// <summary>
	/// Shared by every instance. Once one instance has added the events, later instances skip
	/// adding them until Reset clears the flag.
	/// </summary>
	static bool s_eventRegisted = false;

	static public void Reset()
	{
		s_eventRegisted = false;
	}
	

	void Start ()
	{
		m_goOwner = transform.parent.gameObject;
		
		foreach(AnimationState anims in animation)
		{
			// The three named clips play at 2.4 times normal speed and all other clips at 1.6.
			if(anims.name == "deal01" || anims.name == "deal02" || anims.name == "start01")
			{
				anims.speed = 2.4f;
			}
			else
			{	
				anims.speed = 1.6f;
			}
		}
		
		RegistEvent();
	}
	
	void RegistEvent()
	{
		if(s_eventRegisted == true)
			return;

		// Each clip gets an animEnd event at its last moment. dora01 and dora03 also get their own
		// end event at that same time, so the parent receives two events when those clips end.
		foreach(AnimationState anims in animation)
		{
			AnimationClip clip = animation.GetClip(anims.name);
			AnimationEvent iEvent = new AnimationEvent ();
            iEvent.time = clip.length;
            iEvent.functionName = "OnAnimationEvent";
            iEvent.stringParameter = "animEnd";
			clip.AddEvent(iEvent);
			
			if(anims.name == "start01")
			{
				iEvent = new AnimationEvent ();
	            // Event times are seconds of clip time. At the 2.4 speed set in Start, 1.3 s of
	            // clip time passes in about 0.54 s of real time (1.3 / 2.4).
	            iEvent.time = 1.3f;//카드 밀었다가 
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "push";
				clip.AddEvent(iEvent);
			}
			else if(anims.name == "dora01")								//드라 오픈
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = 1.2332101f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "sfx_dora_drop";
				clip.AddEvent(iEvent);
				
				iEvent = new AnimationEvent ();
	            iEvent.time = clip.length;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "animEnd_dora01";
				clip.AddEvent(iEvent);
			}
			else if(anims.name == "dora03")									//드라 솟기
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = 0.86658f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "sfx_dora_open";
				clip.AddEvent(iEvent);
				
				iEvent = new AnimationEvent ();
	            iEvent.time = clip.length;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "animEnd_dora03";
				clip.AddEvent(iEvent);
			}
			else if(anims.name == "dora04")									//드라 지움
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = 1.06656f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "sfx_dora_open";
				clip.AddEvent(iEvent);
				
				iEvent = new AnimationEvent ();
	            iEvent.time = 2.23311f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "sfx_dora_drop";
				clip.AddEvent(iEvent);
			}
			 else if(anims.name == "riichi03")							//리치 모션 3
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = 0.6666f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "sfx_riichibar";
				clip.AddEvent(iEvent);
			}
		}
		
		s_eventRegisted = true;
	}
	
	void OnAnimationEvent(AnimationEvent animEvent)
	{
		// The whole event object is passed, so the parent can read stringParameter to tell which
		// point was reached.
		m_goOwner.SendMessage("OnAnimationEventR",animEvent);
	}
}
