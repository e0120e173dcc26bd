// Stand-in for the Unity engine: the legacy Animation component. Clips have a length and events; the
// player loop advances the playing states and sends the events as messages. Nothing is animated.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	public sealed class AnimationEvent
	{
		public string stringParameter { get; set; } = "";
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public AnimationState animationState { get; internal set; }

		internal AnimationEvent Copy()
		{
			return (AnimationEvent)MemberwiseClone();
		}
	}

	public sealed class AnimationClip : Object
	{
		internal float m_length;
		internal List<AnimationEvent> m_events = new List<AnimationEvent>();

		// a clip with no keys lasts until its last event
		public float length
		{
			get
			{
				float l = m_length;
				foreach (AnimationEvent e in m_events)
					if (e.time > l)
						l = e.time;
				return l;
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
		}
	}

	public class AnimationState
	{
		internal AnimationClip m_clip;
		internal string m_name;
		internal float m_time;
		internal bool m_playing;

		public string name
		{
			get { return m_name; }
		}

		public float speed { get; set; } = 1f;

		internal float length
		{
			get { return m_clip.length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> m_states = new List<AnimationState>();
		internal AnimationClip m_defaultClip;
		// false once Advance found no state playing, until Play sets one playing
		bool m_mayPlay;

		public WrapMode wrapMode { get; set; }

		internal override void CopyFieldsFrom(Component from, Dictionary<Object, Object> map)
		{
			Animation src = (Animation)from;
			m_enabled = src.m_enabled;
			wrapMode = src.wrapMode;
			m_defaultClip = src.m_defaultClip;
			foreach (AnimationState s in src.m_states)
				AddClipState(s.m_clip, s.m_name).speed = s.speed;
		}

		internal AnimationState AddClipState(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.m_clip = clip;
			s.m_name = name;
			m_states.Add(s);
			if ((object)m_defaultClip == null)
				m_defaultClip = clip;
			return s;
		}

		AnimationState State(string name)
		{
			foreach (AnimationState s in m_states)
				if (s.m_name == name)
					return s;
			return null;
		}

		public bool Play()
		{
			if ((object)m_defaultClip == null)
				return false;
			foreach (AnimationState s in m_states)
				if (s.m_clip == m_defaultClip)
					return Play(s.m_name);
			return false;
		}

		public bool Play(string animation)
		{
			AnimationState s = State(animation);
			if (s == null)
				return false;
			// Every other state is stopped here, since there are no layers; Unity's default Play
			// stops only the animations on the same layer.
			foreach (AnimationState other in m_states)
				if (other != s)
					other.m_playing = false;
			if (!s.m_playing)
				s.m_time = 0f;
			s.m_playing = true;
			m_mayPlay = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states)
			{
				s.m_playing = false;
				s.m_time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState s = State(name);
			if (s != null)
			{
				s.m_playing = false;
				s.m_time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_states)
				s.m_time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState s = State(name);
			if (s != null)
				s.m_time = 0f;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
					if (s.m_playing)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = State(name);
			return s != null && s.m_playing;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = State(name);
			return s == null ? null : s.m_clip;
		}

		public IEnumerator GetEnumerator()
		{
			return m_states.ToArray().GetEnumerator();
		}

		// one frame of playback: events between the old and the new time are sent to the GameObject;
		// a Loop clip goes on from its start (its events fire on each pass), any other clip stops at its end
		internal void Advance(float dt)
		{
			if (!m_mayPlay)
				return;
			if (!isPlaying)
			{
				m_mayPlay = false;
				return;
			}
			foreach (AnimationState s in m_states.ToArray())
			{
				if (!s.m_playing)
					continue;
				float from = s.m_time;
				float to = from + dt * s.speed;
				float len = s.length;
				// The component's wrapMode decides for every state here; in Unity an AnimationClip
				// and an AnimationState each also carry a wrapMode of their own.
				if (wrapMode == WrapMode.Loop)
				{
					if (len <= 0f)
						continue;
					for (float pass = 0f; pass < to; pass += len)
						foreach (AnimationEvent e in s.m_clip.m_events.ToArray())
							if (pass + e.time >= from && pass + e.time < to)
								Send(e, s);
					s.m_time = to % len;
					continue;
				}
				s.m_time = to;
				foreach (AnimationEvent e in s.m_clip.m_events.ToArray())
					if (e.time >= from && (e.time < to || (to >= len && e.time <= len)))
						Send(e, s);
				if (to >= len)
				{
					s.m_playing = false;
					s.m_time = 0f;
				}
			}
		}

		void Send(AnimationEvent e, AnimationState s)
		{
			AnimationEvent sent = e.Copy();
			sent.animationState = s;
			// An event whose function no script on the object has is dropped silently here; Unity
			// logs an error that the event has no receiver.
			gameObject.SendMessage(e.functionName, sent, SendMessageOptions.DontRequireReceiver);
		}
	}
}
