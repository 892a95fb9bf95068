// Stand-in for Unity's AudioSource (Unity 4): keeps its settings; a clip plays for its length on the game clock (Time.time), a looping one until stopped.
using System;

namespace UnityEngine
{
	/// <summary>
	/// No sound is mixed: playback is only tracked against Time.time, so isPlaying and time follow
	/// the game clock and ignore pitch, which in Unity changes the playback speed.
	/// </summary>
	public enum AudioRolloffMode
	{
		Logarithmic,
		Linear,
		Custom
	}

	public class AudioSource : Behaviour
	{
		[NonSerialized]
		bool playing;
		[NonSerialized]
		float start, held, oneShotEnd = float.MinValue;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; }
		public bool playOnAwake { get; set; } = true;

		float Length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public bool isPlaying
		{
			get { return playing && (loop || Time.time - start < Length) || Time.time < oneShotEnd; }
		}

		public float time
		{
			get
			{
				float t = playing ? Time.time - start : held, length = Length;
				if (length <= 0f)
					return 0f;
				return loop && playing ? t % length : Math.Min(Math.Max(t, 0f), length);
			}
			set
			{
				if (playing)
					start = Time.time - value;
				else
					held = value;
			}
		}

		bool CanPlay
		{
			get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
		}

		public void Play()
		{
			if (clip == null || !CanPlay)
				return;
			playing = true;
			start = Time.time;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && CanPlay)
				oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
		}

		public void Pause()
		{
			if (!playing)
				return;
			held = Time.time - start;
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			held = 0f;
			oneShotEnd = float.MinValue;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			PlayClipAtPoint(clip, position, 1f);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null)
				return;
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length);
		}

		void OnEnable()
		{
			if (playOnAwake)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}
	}
}
