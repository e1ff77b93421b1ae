// Stand-in for the Unity engine (UnityEngine): GameObject (components, activation, layers, tags), for running the game's scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A node of the scene: a Transform plus components, active or not.</summary>
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal int m_Layer;
		[NonSerialized] internal string m_Tag = "Untagged";
		[NonSerialized] internal string m_Scene;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] internal bool m_Destroying;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.OnCreated(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		/// <summary>
		/// Any string is accepted as a tag here, and CompareTag simply compares strings. Unity
		/// throws when a tag is set that is not defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf)
					{
						return false;
					}
				}
				return true;
			}
		}

		internal GameObject root { get { return m_Transform.root.m_GameObject; } }

		public bool CompareTag(string tag) { return m_Tag == tag; }

		/// <summary>Calls OnEnable/OnDisable at once on the behaviours whose active state changes.</summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			Engine.OnHierarchyChanged(this, wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_Transform is RectTransform))
				{
					ReplaceTransform(new RectTransform());
				}
				return m_Transform;
			}
			// No [RequireComponent] or [DisallowMultipleComponent] handling happens here. Unity
			// adds the required components and refuses a duplicate of a disallowed one.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		/// <summary>A UI object's Transform becomes a RectTransform, keeping its place in the hierarchy.</summary>
		internal void ReplaceTransform(Transform nt)
		{
			Transform old = m_Transform;
			nt.m_GameObject = this;
			nt.m_LocalPosition = old.m_LocalPosition;
			nt.m_LocalRotation = old.m_LocalRotation;
			nt.m_LocalScale = old.m_LocalScale;
			nt.m_Parent = old.m_Parent;
			nt.m_Children = old.m_Children;
			if (old.m_Parent != null)
			{
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
			}
			foreach (Transform child in nt.m_Children)
			{
				child.m_Parent = nt;
			}
			m_Components[0] = nt;
			m_Transform = nt;
			old.m_Destroyed = true;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return default(T);
			}
			return (T)(object)Search(m_Transform, typeof(T), includeInactive, null);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> all = new List<Component>();
			if (includeInactive || activeInHierarchy)
			{
				Search(m_Transform, typeof(T), includeInactive, all);
			}
			T[] result = new T[all.Count];
			for (int i = 0; i < result.Length; i++)
			{
				result[i] = (T)(object)all[i];
			}
			return result;
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				// Inactive parents are searched as well in this stub. Unity's
				// GetComponentInParent() without includeInactive skips components on inactive
				// GameObjects.
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		/// <summary>Depth first, the object itself first; with a list, collects every match.</summary>
		private static Component Search(Transform t, Type type, bool includeInactive, List<Component> all)
		{
			foreach (Component c in t.m_GameObject.m_Components)
			{
				if (type.IsInstanceOfType(c))
				{
					if (all == null)
					{
						return c;
					}
					all.Add(c);
				}
			}
			foreach (Transform child in t.m_Children)
			{
				if (includeInactive || child.m_GameObject.m_ActiveSelf)
				{
					Component found = Search(child, type, includeInactive, all);
					if (found != null)
					{
						return found;
					}
				}
			}
			return null;
		}
	}
}
