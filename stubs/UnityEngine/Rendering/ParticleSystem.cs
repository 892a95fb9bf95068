// Stand-in for Unity's ParticleSystem (Unity 4): keeps its settings and counts emitted particles; a system plays for its duration on the game clock (Time.time), a looping one until stopped.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Times playback from Time.time. While the system plays, start marks when play began. While it
	/// is paused or stopped, held keeps the time, and Play resumes a paused system from held. Emit
	/// only adds to a counter, so particles never age or die and particleCount falls only through
	/// Clear.
	/// </summary>
	public class ParticleSystem : Component
	{
		[NonSerialized]
		bool playing, paused;
		[NonSerialized]
		float start, held;
		[NonSerialized]
		int count;

		public float duration { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying
		{
			get { return playing && (loop || Time.time - start < duration); }
		}

		public float time
		{
			get
			{
				float t = playing ? Time.time - start : held;
				return duration <= 0f ? 0f : loop ? t % duration : Math.Min(t, duration);
			}
			set
			{
				if (playing)
					start = Time.time - value;
				else
					held = value;
			}
		}

		public int particleCount
		{
			get { return count; }
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				if (ps.isPlaying)
					continue;
				ps.start = Time.time - (ps.paused ? ps.held : 0f);
				ps.playing = true;
				ps.paused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.playing = ps.paused = false;
				ps.held = 0f;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				if (ps.isPlaying)
				{
					ps.held = ps.time;
					ps.playing = false;
					ps.paused = true;
				}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.count = 0;
		}

		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
			{
				ps.held = (restart ? 0f : ps.time) + t;
				ps.playing = false;
				ps.paused = true;
			}
		}

		public void Emit(int count)
		{
			this.count += count;
		}
	}
}
