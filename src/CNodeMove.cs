/*
 * Moves a 2D point linearly from origin to target over m_time seconds, advanced by the deltas
 * passed to DoMove.
 */
using UnityEngine;

public class CNodeMove : CNode {
	
	Vector2		origin;
	
	Vector2		target;
	
	Vector2		offset;
	
	float		anitime;
	
	public CNodeMove() : base(){
	}
	
	public void SetMove(float _time, Vector2 _origin, Vector2 _target){
		m_time				= _time;
		origin				= _origin;
		target				= _target;
		
		offset.x			= _target.x - _origin.x;
		offset.y			= _target.y - _origin.y;
		StartMove();
	}
	
	public void StartMove(){
		m_animate			= true;
		anitime				= 0.0f;
	}
	
	public Vector2 DoMove(float _time){
		if(!m_animate){
			return target;
		}
		
		anitime				+= _time;
		
		// Example: m_time 2, origin (0,0), target (10,4) and 0.5 elapsed give (2.5,1). A zero
		// duration returns target on the first call.
		if(anitime >= m_time){
			m_animate = false;
			return target;
		}
		
		Vector2		ret		= origin;
		ret.x				+= offset.x * (anitime/m_time);
		ret.y				+= offset.y * (anitime/m_time);
		return ret;
	}
}
