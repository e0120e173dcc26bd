/*
 * Turns single-finger vertical drags inside one screen rectangle into a scroll offset, and keeps
 * scrolling with decaying inertia after a flick. The caller passes the current position to Update
 * each frame and keeps the returned one. Velocity and release time persist between calls, and the
 * inertia phase runs only on frames without exactly one touch.
 */
using UnityEngine;
using System.Collections.Generic;

public class CScrollViewHelper
{
	private Rect m_rcContext;

	public CScrollViewHelper( Rect rcArea )
	{
		this.m_rcContext = CUtil.ReviseRect( rcArea );
	}
	
	public void SetContextRect( Rect rcArea )
	{
		this.m_rcContext = CUtil.ReviseRect( rcArea );
	}

	private float scrollVelocity;
	private const float inertiaDuration = 0.5f;
	private float timeTouchPhaseEnded;
	private int selected = -1;
	public Vector2 m_ptScrollPosition = Vector2.zero;

	public Vector2 Update( Vector2 ptScrollPosition, List<TouchInput> Touches )
	{
		m_ptScrollPosition = ptScrollPosition;

		if( Touches.Count == 1 )
		{
			TouchInput touch = Touches[0];
			
			// Touch positions count y from the screen bottom, while the rectangle counts from the
			// top, so y is flipped before the hit test.
			Vector2 pt = new Vector2( touch.pos.x, Screen.height - touch.pos.y );
			float fDeltaY = CUtil.RevisePos( touch.deltaPos.y );
			
			if( touch.phase == TouchPhase.Began )
			{
				if( m_rcContext.Contains( pt ) == true )
				{
					scrollVelocity = 0;
				}
			}
			else if( touch.phase == TouchPhase.Moved )
			{
				if( m_rcContext.Contains( pt ) == true )
				{
					m_ptScrollPosition.y += fDeltaY;
				}
			}
			else if( touch.phase == TouchPhase.Ended )
			{
				if( m_rcContext.Contains( pt ) == true )
				{
					if ( selected > -1 )
					{
						CUtil.Log( "Player selected row " + selected );
					}
					else
					{
						if ( Mathf.Abs( fDeltaY ) >= 10 )
						{
							// Only a last-frame move of at least 10 units starts inertia. The
							// velocity is distance per second, truncated to a whole number.
							scrollVelocity = (int)(fDeltaY / touch.deltaTime);
						}
						
						timeTouchPhaseEnded = Time.time;
					}
				}
			}
		}
		else
		{
			selected = -1;
			
			// Slow down over time
			if ( scrollVelocity != 0 )
			{
				// Decelerate over the timeline
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;  
				
				// Calculate the velocity at the current time
				float v = Mathf.Lerp( scrollVelocity, 0, t );
				
				// Adjust scroll position from velocity and frame time
				m_ptScrollPosition.y += v * Time.deltaTime;

				if( t >= 1.0f )
				{
					scrollVelocity = 0;
				}
			}
		}

		return m_ptScrollPosition;
	}
}
