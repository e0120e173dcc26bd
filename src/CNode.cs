/*
 * Base animation state: Done is true whenever no animation runs.
 */
using UnityEngine;

public class CNode {
	
	protected bool			m_animate;
	protected float		    m_time;
	
	public CNode(){
	}
	
	public bool Done(){
		return !m_animate;
	}
}
