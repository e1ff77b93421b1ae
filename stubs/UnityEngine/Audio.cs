// Stand-in for the Unity engine (UnityEngine): AudioSource, AudioClip, AudioListener, for running the game's scripts without Unity.
using System;

namespace UnityEngine
{
	/// <summary>A named clip of a length in seconds; it holds no sound.</summary>
	public class AudioClip : Object
	{
		public float m_Length;

		public AudioClip()
		{
		}

		/// <summary>Host-facing: a clip with a name and a length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			m_Length = length;
		}

		public float length { get { return m_Length; } }
	}

	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
	}

	/// <summary>
	/// Plays nothing but prints "[Audio] play CLIP on OBJECT"; a played clip counts as playing for its length at the
	/// pitch (or until stopped if looping), measured in unscaled frame time.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool bypassReverbZones;
		public bool ignoreListenerVolume;
		public float minDistance = 1f;
		public float maxDistance = 500f;

		[NonSerialized] private bool m_Playing;
		[NonSerialized] private bool m_Paused;
		[NonSerialized] private double m_Start;
		[NonSerialized] private double m_PausedAt;

		private static double Now { get { return Time.realtimeSinceStartup; } }

		private double Elapsed { get { return (m_Paused ? m_PausedAt : Now) - m_Start; } }

		private float Duration { get { return clip == null ? 0f : clip.length / Math.Max(Math.Abs(pitch), 1E-04f); } }

		public bool isPlaying
		{
			get
			{
				if (m_Playing && !loop && Elapsed >= Duration)
				{
					m_Playing = false;
				}
				return m_Playing && !m_Paused;
			}
		}

		/// <summary>Position in the clip, in seconds.</summary>
		public float time
		{
			get
			{
				if (!isPlaying && !m_Paused || clip == null || clip.length <= 0f)
				{
					return 0f;
				}
				double t = Math.Max(0.0, Elapsed) * Math.Abs(pitch);
				return (float)(loop ? t % clip.length : Math.Min(t, clip.length));
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			m_Playing = clip != null;
			m_Paused = false;
			m_Start = Now + delay;
			if (m_Playing)
			{
				Console.WriteLine("[Audio] play " + clip.name + " on " + name);
			}
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}

		public void Pause()
		{
			if (isPlaying)
			{
				m_Paused = true;
				m_PausedAt = Now;
			}
		}

		public void UnPause()
		{
			if (m_Paused)
			{
				m_Start += Now - m_PausedAt;
				m_Paused = false;
			}
		}
	}
}
