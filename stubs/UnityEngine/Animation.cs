// Stand-in for the legacy UnityEngine.Animation, AnimationState, TrackedReference, AnimationClip, AnimationEvent and AnimationCullingType (holders; clips carry no frames, so nothing plays).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		BasedOnClipBounds = 2,
	}

	public class TrackedReference
	{
		public static bool operator ==(TrackedReference x, TrackedReference y)
		{
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(TrackedReference x, TrackedReference y)
		{
			return !ReferenceEquals(x, y);
		}

		public static implicit operator bool(TrackedReference exists)
		{
			return !ReferenceEquals(exists, null);
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		AnimationClip m_Clip;

		internal AnimationState(string name)
		{
			m_Clip = new AnimationClip();
			m_Clip.name = name;
		}

		public string name
		{
			get { return m_Clip.name; }
		}

		public AnimationClip clip
		{
			get { return m_Clip; }
		}

		public float length
		{
			// Always 0 in this stub; Unity gives the length of the clip in seconds.
			get { return 0f; }
		}

		public int layer { get; set; }

		public float speed { get; set; }

		public float time { get; set; }

		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt)
		{
			// Events are only stored here; nothing plays, so none is ever sent, unlike Unity.
			m_Events.Add(evt);
		}
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }

		public string stringParameter { get; set; }

		public float time { get; set; }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		// A state is made for any name asked for; its clip is blank.
		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState state in m_States)
				{
					if (state.name == name)
					{
						return state;
					}
				}
				AnimationState added = new AnimationState(name);
				m_States.Add(added);
				return added;
			}
		}

		public AnimationClip clip { get; set; }

		public WrapMode wrapMode { get; set; }

		public AnimationCullingType cullingType { get; set; }

		// Clips have no length, so whatever is played is over at once.
		public bool isPlaying
		{
			get { return false; }
		}

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationState state in m_States)
			{
				if (state.name == name)
				{
					return state.clip;
				}
			}
			return null;
		}

		public bool Play()
		{
			return clip != null;
		}

		public bool Play(string animation)
		{
			// Always true in this stub, because the indexer makes a state for any name; Unity
			// returns false for an animation it does not have.
			return this[animation] != null;
		}

		public AnimationState PlayQueued(string animation)
		{
			return this[animation];
		}

		public void CrossFade(string animation)
		{
		}

		public void Stop()
		{
		}

		public void Stop(string name)
		{
		}

		public void Rewind()
		{
		}

		public void Rewind(string name)
		{
		}

		public IEnumerator GetEnumerator()
		{
			return m_States.ToArray().GetEnumerator();
		}
	}
}
