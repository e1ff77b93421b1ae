// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines, for running the game's scripts without Unity.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>Something attached to a GameObject; name and tag are the GameObject's.</summary>
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.m_Transform; } }
		public override string name { get { return m_GameObject.m_Name; } set { m_GameObject.m_Name = value; } }
		public string tag { get { return m_GameObject.m_Tag; } set { m_GameObject.m_Tag = value; } }

		public bool CompareTag(string tag) { return m_GameObject.m_Tag == tag; }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	/// <summary>A component that can be enabled; switching a MonoBehaviour on an active object calls OnEnable/OnDisable.</summary>
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled != value)
				{
					m_Enabled = value;
					Engine.OnEnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }
	}

	/// <summary>Base of the game's scripts; the engine finds their lifecycle methods by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_EngineAwake;
		[NonSerialized] internal bool m_EngineEnabled;
		[NonSerialized] internal bool m_EngineStarted;

		/// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal object m_Wait;
		internal bool m_Done;
	}

	/// <summary>Waits in unscaled time.</summary>
	public class WaitForSecondsRealtime
	{
		internal double m_Until;

		public WaitForSecondsRealtime(float time) { m_Until = Time.s_Realtime + time; }
	}
}
