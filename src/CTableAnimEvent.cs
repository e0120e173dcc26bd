/*
 * Adds timed events to the table's animation clips and passes them on to an owner object as
 * OnAnimationEvent messages.
 */
using UnityEngine;

public class CTableAnimEvent : MonoBehaviour 
{
	public Animation	m_AnimTarget;
	public GameObject	m_goOwner;
	
	public CTableAnimEvent()
	{//constructor
	}


	void Start () {
		// Every table clip plays at normal speed.
		foreach(AnimationState anims in m_AnimTarget)
		{
			anims.speed = 1f;
		}
		
		// Each clip gets animEnd at its end. diceroll, walldown and wallup also get a named end
		// event at that same time. diceroll additionally gets a change_dice event 0.5 s in, which
		// CTable uses to show the rolled numbers.
		foreach(AnimationState anims in m_AnimTarget)
		{
			AnimationClip clip = m_AnimTarget.GetClip(anims.name);
			AnimationEvent iEvent = new AnimationEvent ();
            iEvent.time = clip.length;
            iEvent.functionName = "OnAnimationEvent";
           	iEvent.stringParameter = "animEnd";
			clip.AddEvent(iEvent);
			
			if(anims.name == "diceroll")						//다이스 굴리기 end
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = clip.length;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "animEnd_diceroll";
				clip.AddEvent(iEvent);

				iEvent = new AnimationEvent ();
	            iEvent.time = 0.5f;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "change_dice";
				clip.AddEvent(iEvent);
			}
			if(anims.name == "walldown")								//성내려오기 end
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = clip.length;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "animEnd_walldown";
				clip.AddEvent(iEvent);
			}
			if(anims.name == "wallup")								//성올라가기 end
			{
				iEvent = new AnimationEvent ();
	            iEvent.time = clip.length;
	            iEvent.functionName = "OnAnimationEvent";
	            iEvent.stringParameter = "animEnd_wallup";
				clip.AddEvent(iEvent);
			}
		}
	}

	void OnAnimationEvent(AnimationEvent animEvent)
	{
		// Unlike the hand relay, the message name stays OnAnimationEvent, the name CTable's
		// handler uses.
		m_goOwner.SendMessage("OnAnimationEvent",animEvent);
	}
}
