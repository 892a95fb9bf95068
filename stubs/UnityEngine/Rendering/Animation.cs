// Stand-in for Unity's legacy Animation (Unity 4): named clips with a length; a state plays for length / |speed| on the game clock (Time.time), a looping one until stopped. Nothing is sampled.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Gives each named state its own clock on Time.time. While a state plays, its time is baseTime
	/// plus the time elapsed since anchor, times speed. It runs until it passes its length, or 0
	/// when the speed is negative, unless it loops. Play stops the other running states, or with
	/// Queue starts the target when they end. No pose is sampled and no weights are blended.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimationPlayMode
	{
		Stop = 0,
		Queue = 1,
		Mix = 2
	}

	public class AnimationClip : Object
	{
		public AnimationClip()
		{
			length = 1f;
		}

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		readonly Animation owner;
		readonly AnimationClip source;
		readonly string stateName;
		WrapMode? wrap;
		bool playing;
		float baseTime, anchor, rate = 1f;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			this.owner = owner;
			stateName = name;
			source = clip;
		}

		public string name
		{
			get { return stateName; }
		}

		public AnimationClip clip
		{
			get { return source; }
		}

		public float length
		{
			get { return source == null ? 1f : source.length; }
		}

		public float weight { get; set; } = 1f;
		public int layer { get; set; }

		public WrapMode wrapMode
		{
			get
			{
				if (wrap.HasValue)
					return wrap.Value;
				return source != null && source.wrapMode != WrapMode.Default ? source.wrapMode : owner.wrapMode;
			}
			set { wrap = value; }
		}

		public float speed
		{
			get { return rate; }
			set
			{
				baseTime = time;
				anchor = Math.Max(anchor, Time.time);
				rate = value;
			}
		}

		public float time
		{
			get { return playing ? baseTime + Math.Max(0f, Time.time - anchor) * rate : baseTime; }
			set
			{
				baseTime = value;
				anchor = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return time / length; }
			set { time = value * length; }
		}

		public bool enabled
		{
			get { return playing; }
			set
			{
				if (value && !Running)
					Start(Time.time);
				else if (!value)
					playing = false;
			}
		}

		internal bool Loops
		{
			get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; }
		}

		internal bool Running
		{
			get
			{
				if (!playing)
					return false;
				float t = time;
				return Loops || (rate >= 0f ? t < length : t > 0f);
			}
		}

		internal float EndsAt
		{
			get { return rate == 0f ? float.MaxValue : Math.Max(anchor, Time.time) + (rate > 0f ? length - time : time) / Math.Abs(rate); }
		}

		internal void Start(float at)
		{
			playing = true;
			baseTime = rate < 0f ? length : 0f;
			anchor = at;
		}

		internal void Stop()
		{
			playing = false;
			baseTime = 0f;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationClip> clips = new List<AnimationClip>();
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		List<AnimationClip> AllClips()
		{
			List<AnimationClip> all = new List<AnimationClip>();
			foreach (AnimationClip c in clips)
				if (c != null)
					all.Add(c);
			if (clip != null && !all.Contains(clip))
				all.Add(clip);
			return all;
		}

		public AnimationClip GetClip(string name)
		{
			foreach (AnimationClip c in AllClips())
				if (c.name == name)
					return c;
			return null;
		}

		public int GetClipCount()
		{
			return AllClips().Count;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			AnimationClip added = clip;
			if (clip.name != newName)
			{
				added = (AnimationClip)clip.ShallowCopy();
				added.name = newName;
			}
			clips.RemoveAll(c => c != null && c.name == newName);
			clips.Add(added);
			states.Remove(newName);
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState(this, name, GetClip(name));
					states[name] = state;
				}
				return state;
			}
		}

		public IEnumerator GetEnumerator()
		{
			foreach (AnimationClip c in AllClips())
				if (!states.ContainsKey(c.name))
					states[c.name] = new AnimationState(this, c.name, c);
			return new List<AnimationState>(states.Values).GetEnumerator();
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in states.Values)
					if (state.Running)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return states.TryGetValue(name, out state) && state.Running;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name, PlayMode.StopSameLayer);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		/// <summary>
		/// The mode is ignored, so every other running state is stopped whatever its layer, while
		/// Unity's StopSameLayer stops only the states on the target's layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			return Play(animation, AnimationPlayMode.Stop);
		}

		public bool Play(string animation, AnimationPlayMode mode)
		{
			if (GetClip(animation) == null)
				return false;
			AnimationState target = this[animation];
			float at = Time.time;
			foreach (AnimationState state in states.Values)
			{
				if (state == target || !state.Running)
					continue;
				if (mode == AnimationPlayMode.Stop || mode == AnimationPlayMode.Queue && state.Loops)
					state.Stop();
				else if (mode == AnimationPlayMode.Queue)
					at = Math.Max(at, state.EndsAt);
			}
			if (!target.Running)
				target.Start(at);
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// fadeLength is ignored: the state starts at once, with no fade in of its weight as Unity
		/// does.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		/// <summary>
		/// Mix only starts the state and leaves the others running. In these overloads targetWeight
		/// and fadeLength are ignored, and no weight changes as it would in Unity.
		/// </summary>
		public void Blend(string animation)
		{
			Play(animation, AnimationPlayMode.Mix);
		}

		public void Blend(string animation, float targetWeight)
		{
			Play(animation, AnimationPlayMode.Mix);
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			Play(animation, AnimationPlayMode.Mix);
		}

		public void Stop()
		{
			foreach (AnimationState state in states.Values)
				state.Stop();
		}

		public void Stop(string name)
		{
			AnimationState state;
			if (states.TryGetValue(name, out state))
				state.Stop();
		}

		public void Rewind()
		{
			foreach (AnimationState state in states.Values)
				state.time = 0f;
		}

		public void Rewind(string name)
		{
			this[name].time = 0f;
		}

		/// <summary>
		/// Does nothing here, while Unity applies the current states to the object.
		/// </summary>
		public void Sample()
		{
		}

		void OnEnable()
		{
			if (playAutomatically && clip != null && !isPlaying)
				Play();
		}
	}
}
