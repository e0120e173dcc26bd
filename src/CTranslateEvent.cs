/*
 * Moves a target GameObject from one position to another over a set time after a delay, and can
 * also turn it from one rotation to another. One of the Register methods sets the state and marks
 * the event active. Update then advances it each frame and clears IsActive once the time is up.
 */
using UnityEngine;

public class CTranslateEvent : MonoBehaviour
{	
	private float		m_fLaunchTime;
	private float		m_fLifeTime;
	private Vector3		m_startPos;
	private Vector3		m_endPos;
	private Quaternion	m_startRot;
	private Quaternion	m_endRot;

	private bool		m_bRot;

	private float 		m_fProcessTime;
	private bool		m_bActive;
	private GameObject	m_goRoot;

	public bool IsActive()
	{
		return m_bActive;
	}

	public void RegisterTranslateEvent( GameObject target, float fLaunchTime, float fLifeTime, Vector3 startPos, Vector3 endPos )
	{
		// The target can be any object, not necessarily the one this component sits on.
		m_goRoot = target;
		m_bActive = true;
		m_fLaunchTime = fLaunchTime;
		m_fLifeTime	  = fLifeTime;
		m_startPos	  = startPos;
		m_endPos	  = endPos;
		m_fProcessTime= 0.0f;
		m_bRot		  = false;
	}

	public void RegisterTransformEvent( GameObject target, float fLaunchTime, float fLifeTime, Vector3 startPos, Vector3 endPos, Quaternion startRot, Quaternion endRot )
	{
		m_goRoot = target;
		m_bActive = true;
		m_fLaunchTime = fLaunchTime;
		m_fLifeTime	  = fLifeTime;
		m_startPos	  = startPos;
		m_endPos	  = endPos;
		m_fProcessTime= 0.0f;
		m_startRot	  = startRot;
		m_endRot	  = endRot;
		m_bRot		  = true;
	}

	void Update()
	{
		if( m_bActive == true )
		{
			m_fProcessTime += Time.deltaTime;
            
			// Until the delay has passed, time accumulates and nothing moves.
			if( m_fProcessTime >= m_fLaunchTime )
			{
				float fTime = m_fProcessTime - m_fLaunchTime;
				// When the time is up, the target snaps to the exact end pose, so frame-time
				// overshoot leaves no gap.
				if( (float)fTime > m_fLifeTime )
				{
					m_bActive = false;
					
					m_goRoot.transform.position = m_endPos;
					if( m_bRot ) m_goRoot.transform.rotation = m_endRot;
				}
				else
				{
					// For example, with a launch time of 1 and a life time of 2, at 2 seconds
					// fTime is 1, the rate is 0.5 and the target sits midway.
					float fRate = fTime / m_fLifeTime;
					
					m_goRoot.transform.position = Vector3.Lerp( m_startPos, m_endPos, fRate );

					if( m_bRot ) m_goRoot.transform.rotation = Quaternion.Lerp( m_startRot, m_endRot, fRate );
				}
			}
		}
	}
}
