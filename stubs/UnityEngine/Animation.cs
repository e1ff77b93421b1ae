// Stand-in for the Unity engine (UnityEngine): legacy Animation, AnimationCurve and Keyframe, for running the game's scripts without Unity.
//
// Host-facing: animation.AddClip(string name, float length, bool loop = false) adds a named clip; the first added is
// the default clip that Play() plays. Animator.UpdateAll advances a playing Animation in scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public enum AnimationPlayMode
	{
		Stop = 0,
		Queue = 1,
		Mix = 2
	}

	/// <summary>
	/// Plays named clips for their length; a queued clip starts when the playing one ends.
	/// </summary>
	public class Animation : Behaviour
	{
		public List<string> m_ClipNames = new List<string>();
		public List<float> m_ClipLengths = new List<float>();
		public List<bool> m_ClipLoops = new List<bool>();
		public AnimationCullingType cullingType = AnimationCullingType.BasedOnRenderers;

		[NonSerialized] private int m_Playing = -1;
		[NonSerialized] private float m_Time;
		[NonSerialized] private List<int> m_Queue = new List<int>();

		public void AddClip(string name, float length, bool loop = false)
		{
			m_ClipNames.Add(name);
			m_ClipLengths.Add(length);
			m_ClipLoops.Add(loop);
		}

		public bool Play()
		{
			return m_ClipNames.Count > 0 && Play(m_ClipNames[0]);
		}

		public bool Play(string animation)
		{
			int i = m_ClipNames.IndexOf(animation);
			if (i < 0)
			{
				return false;
			}
			m_Queue.Clear();
			m_Playing = i;
			m_Time = 0f;
			return true;
		}

		public bool Play(string animation, AnimationPlayMode mode)
		{
			if (mode != AnimationPlayMode.Queue || m_Playing < 0)
			{
				return Play(animation);
			}
			int i = m_ClipNames.IndexOf(animation);
			if (i >= 0)
			{
				m_Queue.Add(i);
			}
			return i >= 0;
		}

		public bool IsPlaying(string name)
		{
			return m_Playing >= 0 && m_ClipNames[m_Playing] == name;
		}

		internal void Advance(float dt)
		{
			if (m_Playing < 0)
			{
				return;
			}
			m_Time += dt;
			if (!m_ClipLoops[m_Playing] && m_Time >= m_ClipLengths[m_Playing])
			{
				m_Time -= m_ClipLengths[m_Playing];
				m_Playing = -1;
				if (m_Queue.Count > 0)
				{
					m_Playing = m_Queue[0];
					m_Queue.RemoveAt(0);
				}
			}
		}
	}

	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	/// <summary>
	/// Keys evaluated as cubic Hermite segments with each key's in/out tangents (an infinite tangent steps), clamped
	/// to the first and last keys outside their range, as Unity's curves are.
	/// </summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] m_Keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		public AnimationCurve() : this(new Keyframe[0])
		{
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])m_Keys.Clone(); }
			set { m_Keys = new AnimationCurve(value).m_Keys; }
		}

		public int length { get { return m_Keys.Length; } }

		public float Evaluate(float time)
		{
			int n = m_Keys.Length;
			if (n == 0)
			{
				return 0f;
			}
			if (time <= m_Keys[0].time)
			{
				return m_Keys[0].value;
			}
			if (time >= m_Keys[n - 1].time)
			{
				return m_Keys[n - 1].value;
			}
			int i = 1;
			while (m_Keys[i].time < time)
			{
				i++;
			}
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent) || dt <= 0f)
			{
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * dt * k0.outTangent
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
		}
	}
}
