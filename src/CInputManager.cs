/*
 * Collects each frame's touches into a static list that other components read through
 * CInputManager.Touches. On a device it copies Unity's touches whose finger id is below
 * MAX_TOUCH_COUNT. In the editor it builds a touch from the left mouse button and, while
 * LeftControl or LeftAlt is held, adds a second synthetic touch for two-finger testing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchInput
{
	public int id;
	public Vector2 pos;
	public Vector2 deltaPos;
	public float deltaTime;
	public TouchPhase phase;
	public TouchInput(){
		
	}
	/// <summary>
	/// Field-by-field copy; Vector2 is a struct, so editing the copy's pos leaves the source touch
	/// unchanged.
	/// </summary>
	public TouchInput(TouchInput touch)
	{
		id = touch.id;
		pos = touch.pos;
		deltaPos = touch.deltaPos;
		deltaTime = touch.deltaTime;
		phase = touch.phase;
	}
	
	public TouchInput(Touch touch)
	{
		id = touch.fingerId;
		pos = touch.position;
		deltaPos = touch.deltaPosition;
		deltaTime = touch.deltaTime;
		phase = touch.phase;
	}
}



public class CInputManager : MonoBehaviour
{
	static private List<TouchInput> s_touches = new List<TouchInput>();
	
	private List<TouchInput> m_beforeTouches = new List<TouchInput>();
	
	private Vector2 m_zoomStartPos;
	
	static public List<TouchInput> Touches
	{
		get { return s_touches; }
	}
	
	public const int MAX_TOUCH_COUNT = 2;
	
	private const KeyCode MULTI_TOUCH_KEY_FOR_EDITOR = KeyCode.LeftControl;
	private const KeyCode ZOOM_KEY_FOR_EDITOR = KeyCode.LeftAlt;
	
	void Update()
	{
		// The list is replaced rather than cleared, so the previous frame's touches stay intact in
		// m_beforeTouches for delta and phase comparisons.
		m_beforeTouches = s_touches;
		
		s_touches = new List<TouchInput>();
		
		
		if( Application.isEditor )
		{
			TouchInput touch = makeTouchInputWithMouse();

			if( touch != null )
			{
				if( m_beforeTouches.Count > 1 ) touch.deltaTime = Time.deltaTime;
				s_touches.Add(touch);
				
				if( Input.GetKey(MULTI_TOUCH_KEY_FOR_EDITOR) )
				{
					// The second finger follows the mouse 200 pixels to the right with id 1, for
					// two-finger swipes.
					TouchInput secondTouch = new TouchInput(touch);
					secondTouch.id++;
					secondTouch.pos.x += 200.0f;
					s_touches.Add(secondTouch);
				}
				else if( Input.GetKey(ZOOM_KEY_FOR_EDITOR) )
				{
					TouchInput secondTouch = new TouchInput(touch);
					secondTouch.id++;
					secondTouch.pos.x += 200.0f;
					// On the first frame with two touches, the mouse position is stored as the
					// pinch origin.
					if( m_beforeTouches.Count < 2 )
					{
						secondTouch.deltaTime = 0.0f;
						m_zoomStartPos = touch.pos;
					}
					// Moves the second touch against the mouse: with origin (400,300) and the
					// mouse at (450,300) it lands at 450 + 200 - 100 = 550, 50 pixels left of its
					// starting 600.
					secondTouch.pos += (m_zoomStartPos - touch.pos) * 2.0f;
					secondTouch.deltaPos = -touch.deltaPos;
					if( m_beforeTouches.Count > 2 )
						secondTouch.deltaPos = secondTouch.pos - m_beforeTouches[1].pos;
					s_touches.Add(secondTouch);
				}
			}
			
		}
		else
		{
			foreach(Touch touch in Input.touches)
			{
				// Only ids that fit the gesture manager's finger slots are passed on.
				if( touch.fingerId >= MAX_TOUCH_COUNT ) continue;
				s_touches.Add( new TouchInput(touch) );
			}
		}	
	}
	
	/// <summary>
	/// Maps the left mouse button to one touch with id 0: Began on the press frame, Ended on the
	/// release frame, Moved or Stationary while held, and null when the button is up.
	/// </summary>
	private TouchInput makeTouchInputWithMouse()
	{
		TouchInput touch = new TouchInput();
		touch.pos = Input.mousePosition;
		touch.deltaPos = Vector2.zero;
		touch.id = 0;
		

		if( Input.GetMouseButtonDown(0) )
			touch.phase = TouchPhase.Began;
		else if( Input.GetMouseButtonUp(0) )
			touch.phase = TouchPhase.Ended;
		else if( Input.GetMouseButton(0) )
		{
			touch.phase = TouchPhase.Moved;
			if( m_beforeTouches.Count > 0 )
			{
				// Compared with the previous frame's first touch: an identical position is
				// Stationary, otherwise the difference becomes deltaPos.
				if( m_beforeTouches[0].pos == touch.pos ) 
					touch.phase = TouchPhase.Stationary;
				else 
					touch.deltaPos = touch.pos - m_beforeTouches[0].pos;
			}
		}
		else
			touch = null;
		
		return touch;
	}

}
