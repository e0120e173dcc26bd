/*
 * Turns raw touches into taps, zooms and swipe gestures and forwards them to the CGame component.
 * Each frame Update reads CInputManager.Touches and, depending on m_state, either waits for
 * fingers to go down or tracks their movement into the per-slot Finger objects. When fingers lift,
 * stop updating or run past the time limit, AnalyizeTouch measures the movement, classifies it by
 * finger count and net direction, and calls OnTap, OnZoom or OnGesture, which reach CGame by
 * reflection. Every analysis ends with ResetTouchState, which returns to Waiting for the next
 * touch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class CGestureManager : MonoBehaviour
{
	public enum GameButton
	{
		System,
		Util,
		LongThink,
		ActionBtn,
		HandTile,
	}

	/// <summary>
	/// Longest a gesture may run, measured from the last Began touch; past it, TrackingTouch forces
	/// an analysis.
	/// </summary>
	private const float MAX_GESTURE_INPUT_TIME = 5.0f; //秒
	/// <summary>
	/// Delay after a finger goes down before Waiting switches to Tracking; a touch that ends sooner
	/// is analysed straight from Waiting.
	/// </summary>
	private const float GESTURE_WAIT_TIME = 0.1f; //秒
	/// <summary>
	/// A down finger with no position update for longer than this ends the gesture.
	/// </summary>
	private const float GESTURE_END_TIME = 0.1f; //秒
	
	/// <summary>
	/// Average movement in pixels below which the touch counts as a tap.
	/// </summary>
	private static int MAX_TAP_MAGNITUDE = 20;
	/// <summary>
	/// Minimum average movement for a swipe and minimum summed movement for a zoom; Start
	/// overwrites it from the screen size.
	/// </summary>
	private static int MIN_GESTURE_MAGNITUDE = 120;

	/// <summary>
	/// Named screen rectangles tested against finger down and current positions; a touch inside any
	/// of them can only produce Discard. Static, so every instance shares them.
	/// </summary>
	public static Dictionary<GameButton, Rect> s_buttonsArea = new Dictionary<GameButton, Rect>();
	
	
	public enum Direction{
		Center,
		NorthEast,
		North,
		NorthWest,
		West,
		SouthWest,
		South,
		SouthEast,
		East,
		Invalid = -1
	}
	
	public enum Gesture{
		Chi,
		Pon,
		Kang,
		Riichi,
		Agari,
		Cancel,
		Discard,
		Invalid
	}

	private enum State
	{
		Waiting,
		Tracking,
		Invalid,
	}


	/// <summary>
	/// Starts as Invalid, so Update would log an error until Start calls ResetTouchState and
	/// switches to Waiting.
	/// </summary>
	private State m_state = State.Invalid;

	private bool								m_zoomEnable;
	private float       						GestureStartTime;
	/// <summary>
	/// Counts Began events since the last reset, not fingers currently down; ZoomProcess requires
	/// exactly 2.
	/// </summary>
	private int    								m_usedFingerNum;
	private CGame								m_scpGame;
	/// <summary>
	/// Collects the fingers still marked down, in slot order, so index 0 holds the lower touch id.
	/// </summary>
	private List<Finger>						GetUsedFinger()
	{
		List<Finger> used = new List<Finger>();
		
		foreach( Finger finger in m_finger)
		{
			if( finger.m_down ) used.Add(finger);
		}
		
		return used;
	}
	
	/// <summary>
	/// True when any down finger began inside the rectangle or is inside it now; a button with no
	/// registered rectangle never matches.
	/// </summary>
	private bool ContainButtonArea(GameButton button)
	{
        if (s_buttonsArea.ContainsKey(button) == false)
        {
            return false;
        }
		
		for(int i=0; i<m_finger.Length; i++)
		{
			if( m_finger[i].m_down )
			{
				if( s_buttonsArea[button].Contains(m_finger[i].m_downPos) || s_buttonsArea[button].Contains(m_finger[i].m_pos) )
				{
					return true;
				}		
			}
		}
		
		return false;
	}
	
	private bool ContainButtonArea()
	{
		foreach( KeyValuePair<GameButton, Rect> n in s_buttonsArea)
		{
			if( ContainButtonArea(n.Key) ) return true;
		}
		return false;
	}

	/// <summary>
	/// One slot per touch id; both state handlers skip ids at or above MAX_TOUCH_COUNT.
	/// </summary>
	private Finger[]		m_finger = new Finger[CInputManager.MAX_TOUCH_COUNT];

	void Start()
	{
		// Android uses an eighth of the screen height and other platforms a tenth of the width: a
		// 1080-pixel-tall Android screen gives 135, a 1920-pixel-wide screen gives 192.
		if( Application.platform == RuntimePlatform.Android )
		{
			MIN_GESTURE_MAGNITUDE = Screen.height/ 8;
		}
		else
		{
			MIN_GESTURE_MAGNITUDE = Screen.width / 10;
		}

		// Needs a GameObject named Game carrying CGame, whose methods BroadCast invokes.
		GameObject gameObj = GameObject.Find("Game");
		m_scpGame = (CGame)gameObj.GetComponent(typeof(CGame));

		Input.multiTouchEnabled = true;

		for( int i=0; i<m_finger.Length; i++)
		{
			m_finger[i] = new Finger();
		}

		ResetTouchState();
	}
	
	void Update()
	{
		
		
		switch( m_state )
		{
		case State.Waiting:
		    WaitingTouchState();
		    break;
		case State.Tracking:
		    TrackingTouch();
		    break;
		default:
		   CUtil.LogError("Invalid state");
		   break;
		}
	}
	
	void ChangeState( State state )
	{
		if( state == m_state ) return;
		
		m_state = state;
	}

	/// <summary>
	/// Clears the down flags, trails, zoom flag and finger count but leaves m_release and the
	/// positions as they were; Finger.Down overwrites those on the next touch.
	/// </summary>
	public void ResetTouchState()
	{
		ChangeState(State.Waiting);
		
		m_zoomEnable=false;
		m_usedFingerNum = 0;
		
		for( int i=0; i<m_finger.Length; i++)
		{
			m_finger[i].m_down = false;
			m_finger[i].tracking.Clear();
		}
	}
	
	/// <summary>
	/// Registers new fingers and finished ones. If any finger ended this frame, the switch to
	/// Tracking is skipped and the touch is analysed at once; otherwise the first down finger held
	/// longer than GESTURE_WAIT_TIME moves the state to Tracking.
	/// </summary>
	private void WaitingTouchState()
	{
		bool release = false; 
		
		foreach ( TouchInput touch in CInputManager.Touches )
		{
			if( touch.id >= m_finger.Length ) continue;
			
			Finger finger = m_finger[touch.id];
			
			switch( touch.phase )
			{
			case TouchPhase.Began:
				finger.Down(touch.pos);
				// Each new finger restarts the clock, so both the wait and the 5-second limit
				// count from the last finger down.
				GestureStartTime=Time.time;
				m_usedFingerNum ++;
				break;
			case TouchPhase.Ended:
				if(finger.m_down)
				{
					finger.m_release = true;
					finger.UpdatePos(touch.pos);
					release = true;
				}
				break;
			// A cancelled touch drops the whole gesture without analysis.
			case TouchPhase.Canceled:
				ResetTouchState();
				return;
			}
			
			if ( release ) continue;
			if ( finger.m_down && Time.time - GestureStartTime>GESTURE_WAIT_TIME  )
			{
				ChangeState( State.Tracking );
				break;
			}
		}
		
		if( release )
		{
			AnalyizeTouch();
		}		
	}
	
	/// <summary>
	/// Runs only when exactly two fingers went down since the reset. On a detected zoom, both down
	/// positions move to the current ones, so the next zoom step is measured from here and not from
	/// the start, and m_zoomEnable keeps AnalyizeTouch from reading the pinch as a swipe.
	/// </summary>
	private void ZoomProcess()
	{
		if( m_usedFingerNum != 2 ) return;
		
		bool		zoomIn;
		
		List<Finger> used = GetUsedFinger();
		
		if( IsZoom(out zoomIn, used) )
		{
			m_zoomEnable = true;
			used[0].m_downPos = used[0].m_pos;
			used[1].m_downPos = used[1].m_pos;
			OnZoom(zoomIn);
		}
	}
	
	/// <summary>
	/// Appends a direction to each down finger's trail for every frame it appears in the touch
	/// list, then checks for a zoom and decides whether the gesture is over.
	/// </summary>
	private void TrackingTouch()
	{
	    foreach ( TouchInput touch in CInputManager.Touches )
		{
			if( touch.id >= m_finger.Length ) continue;
			Finger finger = m_finger[touch.id];

			switch( touch.phase )
			{
			case TouchPhase.Canceled:
				ResetTouchState();
				return;
			case TouchPhase.Ended:
				// The finger stays marked down; only m_release changes, which the all-released
				// check below reads.
				finger.m_release = true;
				break;
			}
				
			if ( finger.m_down )
				finger.UpdatePos(touch.pos);
			
		}
		
		ZoomProcess();
		
		bool goAnal = true;
		bool releaseGesture = false;
		// goAnal needs every slot released; an unused slot counts as released because Finger
		// starts with m_release set and only Down clears it.
		for( int i=0; i<m_finger.Length;i++ )
		{
			if(! m_finger[i].m_release ) goAnal = false;
			
			if( m_finger[i].m_down )
			{
				// releaseGesture fires when a down finger has not been updated for
				// GESTURE_END_TIME or the gesture has run past MAX_GESTURE_INPUT_TIME.
				if( Time.time - m_finger[i].m_lastTouchTime > GESTURE_END_TIME ) releaseGesture = true;
				if( Time.time - GestureStartTime > MAX_GESTURE_INPUT_TIME ) releaseGesture = true;
			}
		}
		
		if( goAnal || releaseGesture )
		{
			AnalyizeTouch();
		}	
	}
	
	
	
	/// <summary>
	/// Classifies the finished touch from the down fingers. A zoom ends it outright; otherwise the
	/// average distance from down position to current position decides between tap, ignored
	/// movement and swipe, and a swipe is matched by finger count and net direction.
	/// </summary>
	private void AnalyizeTouch()
	{
		List<Finger>used = GetUsedFinger();
		
		ZoomProcess();
		
		if( m_zoomEnable )
		{
			ResetTouchState();
			return;	
		}
		
		int trackingCount = 0;
		int tapMagnitude = 0;
		
		foreach( Finger finger in used )
		{
			finger.TrimTracking();
			
			trackingCount += finger.tracking.Count;
			// Each finger's distance is truncated to int before summing and then averaged: moves
			// of 30.9 and 50.2 pixels give (30 + 50) / 2 = 40.
			tapMagnitude += (int)(Vector2.Distance(finger.m_downPos, finger.m_pos));
		}
		trackingCount /= used.Count;
		tapMagnitude /= used.Count;
		
		// An average below 20 pixels is a tap; the state is reset either way, so no swipe is
		// checked.
		if( tapMagnitude < MAX_TAP_MAGNITUDE )
		{
			if( used.Count != 1 ) OnTap(m_usedFingerNum, used[0].m_downPos);
			ResetTouchState();
			return;
		}
		
		// Movement between the tap limit and MIN_GESTURE_MAGNITUDE is dropped: with a limit of
		// 192, a 100-pixel drag yields nothing.
		if( tapMagnitude < MIN_GESTURE_MAGNITUDE )
		{
			ResetTouchState();
			return;
		}
		
		List<FingerAnalInfo> analInfo = new List<FingerAnalInfo>();
		foreach( Finger finger in used )
		{
			// Collapses repeated directions in the trail; an empty trail gets Center so it is
			// never left empty.
			finger.SignatureFinger();
			if (finger.tracking.Count == 0) finger.tracking.Add(Direction.Center);
			// FingerAnalInfo takes its direction from the net move between the down and current
			// positions, and that direction is what the Is...Gesture checks read.
			analInfo.Add(new FingerAnalInfo(finger));
		}

		Gesture r = Gesture.Invalid;

		// One finger: East is Chi, South Pon, North Agari, West Cancel; two fingers: both South is
		// Kang, both East Riichi. No two checks can match together, so the order only sets which
		// one is tried first.
		if( IsChiGesture(analInfo ) )
		{
			r = Gesture.Chi;
		}
		else if( IsPonGesture(analInfo ) )
		{
			r = Gesture.Pon;
		}
		else if( IsKangGesture(analInfo ) )
		{
			r = Gesture.Kang;
		}
		else if( IsRiichiGesture(analInfo ) )
		{
			r = Gesture.Riichi;
		}
		else if( IsAgariGesture(analInfo ) )
		{
			r = Gesture.Agari;
		}
		else if( IsCancelGesture(analInfo ) )
		{
			r = Gesture.Cancel;
		}
		
		// Touches in a registered button area override the swipe result: only a one-finger upward
		// swipe that starts in HandTile and ends outside it survives, as Discard.
		if( ContainButtonArea() )
		{
			if( IsPushDiscardGesture(analInfo) )
			{
				r = Gesture.Discard;
			}
			else
			{
				r = Gesture.Invalid;
			}
		}
		
		if( r != Gesture.Invalid )
		{
			OnGesture(r);
		}
		ResetTouchState();
		return;
	}
	
	private bool IsChiGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 1 ) return false;
		if( analInfo[0].m_direction != Direction.East ) return false;
		return true;
	}

	private bool IsPonGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 1 ) return false;
		if( analInfo[0].m_direction != Direction.South ) return false;
		return true;
	}

	private bool IsKangGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 2 ) return false;
		if( analInfo[0].m_direction != Direction.South ) return false;
		if( analInfo[1].m_direction != Direction.South ) return false;
		return true;
	}
	
	private bool IsRiichiGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 2 ) return false;
		if( analInfo[0].m_direction != Direction.East ) return false;
		if( analInfo[1].m_direction != Direction.East ) return false;
		return true;
	}
	
	private bool IsAgariGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 1 ) return false;
		if( analInfo[0].m_direction != Direction.North ) return false;
		return true;
	}
	
	private bool IsCancelGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 1 ) return false;
		if( analInfo[0].m_direction != Direction.West ) return false;
		return true;
	}
	
	/// <summary>
	/// Requires an upward swipe from inside the hand-tile rectangle to a point outside it, such as
	/// dragging a tile up out of the hand.
	/// </summary>
	private bool IsPushDiscardGesture( List<FingerAnalInfo> analInfo )
	{
		if( analInfo.Count != 1 ) return false;
		if( analInfo[0].m_direction != Direction.North ) return false;
		if( !s_buttonsArea[GameButton.HandTile].Contains( analInfo[0].m_finger.m_downPos ) ) return false;
		if( s_buttonsArea[GameButton.HandTile].Contains( analInfo[0].m_finger.m_pos ) ) return false;
	
		return true;
	}
	
	/// <summary>
	/// Two fingers count as a zoom when their summed movement reaches MIN_GESTURE_MAGNITUDE and
	/// their movement vectors are at least 45 degrees apart; fingers moving the same way form a
	/// two-finger swipe instead. bZoomIn is true when the fingers end farther apart than they
	/// started.
	/// </summary>
	private bool IsZoom( out bool bZoomIn, List<Finger> usedFinger )
	{
		bZoomIn = true;
		
		if( usedFinger.Count != 2 ) return false;
		
		int magnitude = (int)Vector2.Distance(usedFinger[0].m_downPos, usedFinger[0].m_pos);
		magnitude += (int)Vector2.Distance(usedFinger[1].m_downPos, usedFinger[1].m_pos);
		if( magnitude < MIN_GESTURE_MAGNITUDE ) return false;
		
		Vector2 direction0 = usedFinger[0].m_pos - usedFinger[0].m_downPos;
		Vector2 direction1 = usedFinger[1].m_pos - usedFinger[1].m_downPos;
		
		float angle = Mathf.Abs(Vector2.Angle(direction0, direction1));

		if( angle < 45.0f ) return false;
		
		bZoomIn = Vector2.Distance(usedFinger[0].m_downPos, usedFinger[1].m_downPos) < Vector2.Distance(usedFinger[0].m_pos, usedFinger[1].m_pos);
		
		return true;
	}
	
	/// <summary>
	/// Returns the direction from P2 to P1 in degrees counter-clockwise from +x, in the range (0,
	/// 360], because the angle of P2 - P1 to -x equals the angle of P1 - P2 to +x. For P2 (100,100)
	/// and P1 (150,250) the move is (50,150), about 71.6 degrees; a purely rightward move gives
	/// 360, since equal y takes the 360 - angle branch.
	/// </summary>
	public static float GetAngle( Vector2 P1, Vector2 P2 )
	{
		float angle;
		Vector2 line = P2 - P1;
		Vector2 x = new Vector2(-1.0f,0.0f);
		angle = Vector2.Angle( line, x );

		if( P1.y <= P2.y ) angle = 360.0f - angle;

		return angle;
	}
	
	/// <summary>
	/// Splits the circle into 45-degree sectors centred on each compass point; anything at or below
	/// 22.5 or above 337.5, including 360, is East.
	/// </summary>
	public static Direction GetDirection8( float angle )
	{
		Direction direction = Direction.Invalid;
		
		if( angle > 22.5f && angle <= 67.5f ) direction = Direction.NorthEast;
		else if( angle > 67.5f && angle <= 112.5f ) direction = Direction.North;
		else if( angle > 112.5f && angle <= 157.5f ) direction = Direction.NorthWest;
		else if( angle > 157.5f && angle <= 202.5f ) direction = Direction.West;
		else if( angle > 202.5f && angle <= 247.5f ) direction = Direction.SouthWest;
		else if( angle > 247.5f && angle <= 292.5f ) direction = Direction.South;
		else if( angle > 292.5f && angle <= 337.5f ) direction = Direction.SouthEast;
		else  direction = Direction.East;
		
		return direction;
	}
	
	/// <summary>
	/// Four 90-degree sectors: (45,135] is North, (135,225] West, (225,315] South and the rest
	/// East, so a 71.6-degree move is North and exactly 45 is East.
	/// </summary>
	public static Direction GetDirection4( float angle )
	{
		Direction direction = Direction.Invalid;
		
		if( angle > 45.0f && angle <= 135.0f ) direction = Direction.North;
		else if( angle > 135.0f && angle <= 225.0f ) direction = Direction.West;
		else if( angle > 225.0f && angle <= 315.0f ) direction = Direction.South;
		else direction = Direction.East;
		
		return direction;
	}
	
	/// <summary>
	/// Looks up a public method of that name on CGame and invokes it with parms; if there is none,
	/// the event is dropped without notice.
	/// </summary>
	void BroadCast( string methodName, object[] parms )
	{
		
		MethodInfo meth2 = m_scpGame.GetType().GetMethod(methodName);
		if( meth2 != null )
		{
            meth2.Invoke(m_scpGame, parms);
            
		}
		
	}
	
	private void OnTap( int fingers, Vector2 pos)
	{
		object[] parms = new object[]{fingers, pos};
		BroadCast("OnTap",parms);
	}
	
	private void OnGesture( Gesture gesture )
	{
		object[] parms = new object[]{gesture};
		BroadCast("OnGesture",parms);
		CUtil.Log("OnGesture " + gesture);
	}
	
	private void OnZoom(bool zoomIn)
	{
		object[] parms = new object[]{zoomIn};
		BroadCast("OnZoom",parms);
		CUtil.Log("OnZoom " + zoomIn);
	}
	
	/// <summary>
	/// Net-direction summary of one finger, taken when analysis starts.
	/// </summary>
	private class FingerAnalInfo
	{
		public Finger m_finger;
		public float m_angle;
		public Direction m_direction;
		
		public FingerAnalInfo(Finger finger)
		{
			m_finger = finger;
			// The current position goes first and the down position second, so the angle is that
			// of the move from down to current.
			m_angle = GetAngle(finger.m_pos, finger.m_downPos);
			m_direction = GetDirection4(m_angle);
		}
	}
}

/// <summary>
/// State for one touch slot: down and release flags, start and latest positions, the time of the
/// last update and a trail of per-frame directions.
/// </summary>
class Finger
{
	public bool m_down;
	public bool m_release;
	public List<CGestureManager.Direction> tracking = new List<CGestureManager.Direction>();
	public Vector2 m_downPos;
	public Vector2 m_pos;
	public float m_lastTouchTime;
	
	public Finger()
	{
		// Starts released so an unused slot never blocks the all-released check in TrackingTouch.
		m_release = true;
	}
	
	public void Down( Vector2 downPos)
	{
		m_down = true;
		m_release = false;
		m_downPos = downPos;
		m_pos = downPos;
		m_lastTouchTime = Time.time;
	}
	
	public void UpdatePos( Vector2 newPos )
	{
		// An unchanged position adds Center and keeps m_pos; either way the update time is
		// refreshed, which holds off GESTURE_END_TIME.
		if( newPos == m_pos )
		{
			tracking.Add(CGestureManager.Direction.Center);
			
		}
		else
		{
			float trackingAngle = CGestureManager.GetAngle(newPos, m_pos);
			CGestureManager.Direction direction = CGestureManager.GetDirection4(trackingAngle);
			tracking.Add(direction);
			
			m_pos = newPos;
		}
		
		m_lastTouchTime = Time.time;
	}
	
	/// <summary>
	/// Removes single entries that differ from both neighbours, then drops the first and last
	/// entries. For [E,N,E,E], N at index 1 differs from both sides and goes, leaving [E,E,E], and
	/// trimming the ends leaves [E]. After a kept entry the index advances by two.
	/// </summary>
	public void TrimTracking()
	{
		int i=1;
		while( i<tracking.Count-1 )
		{
			if( ( tracking[i] != tracking[i-1] ) && (tracking[i] != tracking[i+1]) )
			{
				tracking.RemoveAt(i);
				continue;
			}
			i+=2;
		}
		
		if( tracking.Count > 0 )
			tracking.RemoveAt(0);
		
		if( tracking.Count > 0 )
			tracking.RemoveAt(tracking.Count-1);
	}
	
	/// <summary>
	/// Collapses runs of the same direction, so [E,E,N,N,E] becomes [E,N,E].
	/// </summary>
	public void SignatureFinger()
	{
		int i=1;
		while( i<tracking.Count )
		{
			if( tracking[i-1] == tracking[i] ) tracking.RemoveAt(i);
			else i++;
		}
	}
	
}
