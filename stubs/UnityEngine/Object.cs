// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy, Find), for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns; a destroyed object compares equal to null and converts to false.</summary>
	public class Object
	{
		[NonSerialized] internal string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object x, Object y) { return Same(x, y); }
		public static bool operator !=(Object x, Object y) { return !Same(x, y); }
		public static implicit operator bool(Object exists) { return (object)exists != null && !exists.m_Destroyed; }

		private static bool Same(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull)
			{
				return xNull && yNull;
			}
			return ReferenceEquals(x, y);
		}

		public override bool Equals(object other) { return (other == null || other is Object) && Same(this, other as Object); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return m_Destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, Quaternion.identity); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, false, position, rotation); }

		/// <summary>Destroyed at the end of the current frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Engine.s_PendingDestroy.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
			{
				// A child object silently marks its whole root here. Unity's DontDestroyOnLoad
				// works only on root GameObjects or their components, and warns for any other
				// object.
				go.root.m_Scene = Engine.DontDestroyScene;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in Engine.FindActive(typeof(T)))
			{
				list.Add((T)o);
			}
			return list.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type) { return Engine.FindActive(type).ToArray(); }
	}

	/// <summary>Instantiate's deep copy: new objects of the same types, fields copied, references inside the copied tree remapped to the copies.</summary>
	internal static class Cloner
	{
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion rotation)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)NewInstance(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.m_Name = original.m_Name + "(Clone)";
				return copy;
			}

			List<GameObject> sources = new List<GameObject>();
			Collect(src.transform, sources);
			List<Component> from = new List<Component>(), to = new List<Component>();
			foreach (GameObject s in sources)
			{
				GameObject c = new GameObject(s.m_Name);
				c.m_ActiveSelf = s.m_ActiveSelf;
				c.m_Layer = s.m_Layer;
				c.m_Tag = s.m_Tag;
				map[s] = c;
				foreach (Component comp in s.m_Components)
				{
					Component nc;
					if (comp is Transform)
					{
						if (comp is RectTransform)
						{
							c.ReplaceTransform(new RectTransform());
						}
						nc = c.transform;
					}
					else
					{
						nc = (Component)NewInstance(comp.GetType());
						nc.m_GameObject = c;
						c.m_Components.Add(nc);
					}
					map[comp] = nc;
					from.Add(comp);
					to.Add(nc);
				}
				if (s != src)
				{
					Transform p = (Transform)map[s.transform.m_Parent];
					c.transform.m_Parent = p;
					p.m_Children.Add(c.transform);
				}
			}
			for (int i = 0; i < from.Count; i++)
			{
				CopyFields(from[i], to[i], map);
			}

			GameObject root = (GameObject)map[src];
			Transform rt = root.transform;
			root.m_Name = src.m_Name + "(Clone)";
			if (parent != null)
			{
				rt.m_Parent = parent;
				parent.m_Children.Add(rt);
				root.m_Scene = parent.gameObject.root.m_Scene;
				if (worldPositionStays)
				{
					rt.position = src.transform.position;
					rt.rotation = src.transform.rotation;
				}
			}
			else
			{
				rt.m_LocalPosition = position ?? src.transform.position;
				rt.m_LocalRotation = position.HasValue ? rotation : src.transform.rotation;
			}
			Engine.ActivateTree(root);
			return (Object)map[original];
		}

		private static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform child in t.m_Children)
			{
				Collect(child, list);
			}
		}

		private static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
			{
				return RuntimeHelpers.GetUninitializedObject(t);
			}
			return Activator.CreateInstance(t, true);
		}

		internal static bool IsEngineType(Type t)
		{
			string ns = t.Namespace;
			return ns != null && (ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro"));
		}

		/// <summary>Engine types: every field not [NonSerialized]; the game's types: the fields Unity serializes.</summary>
		private static FieldInfo[] GetFields(Type type)
		{
			FieldInfo[] fields;
			if (!s_Fields.TryGetValue(type, out fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					bool engine = IsEngineType(t);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized)
						{
							continue;
						}
						if (engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && IsSerializable(f.FieldType)))
						{
							list.Add(f);
						}
					}
				}
				fields = list.ToArray();
				s_Fields[type] = fields;
			}
			return fields;
		}

		private static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				// Arrays or Lists whose elements are themselves arrays or Lists pass this test and
				// get copied. Unity serializes no nested containers, so its Instantiate does not
				// carry them over.
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializable(t.GetGenericArguments()[0]);
			}
			return t.IsSerializable && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in GetFields(src.GetType()))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null field stays null in the copy here. When Unity serializes a null field of a
			// [Serializable] plain class, it creates a new default instance, so its clone holds an
			// object instead.
			if (v == null || v is Delegate)
			{
				return null;
			}
			object done;
			if (v is Object)
			{
				return map.TryGetValue(v, out done) ? done : v;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
			{
				return v;
			}
			// A plain object reached through several fields is copied once here and shared by all
			// of them. Unity serializes such classes inline, so after its Instantiate each field
			// holds a separate copy.
			if (!t.IsValueType && map.TryGetValue(v, out done))
			{
				return done;
			}
			if (v is Array a)
			{
				Type et = t.GetElementType();
				bool dropped = typeof(Delegate).IsAssignableFrom(et);
				if (a.Rank != 1)
				{
					return a.Clone();
				}
				Array na = Array.CreateInstance(et, dropped ? 0 : a.Length);
				map[v] = na;
				for (int i = 0; i < na.Length; i++)
				{
					na.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return na;
			}
			if (t.IsGenericType && (v is IList || v is IDictionary))
			{
				object n = Activator.CreateInstance(t);
				map[v] = n;
				if (v is IDictionary d)
				{
					foreach (DictionaryEntry e in d)
					{
						((IDictionary)n)[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
					}
				}
				else if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
				{
					foreach (object item in (IList)v)
					{
						((IList)n).Add(CopyValue(item, map));
					}
				}
				return n;
			}
			if (t.IsValueType)
			{
				if (IsPlainValue(t))
				{
					return v;
				}
				object box = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, box, map);
				return box;
			}
			if (t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System")))
			{
				object n = NewInstance(t);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}

		private static bool IsPlainValue(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (!(ft.IsPrimitive || ft.IsEnum || (ft.IsValueType && ft != t && IsPlainValue(ft))))
				{
					return false;
				}
			}
			return true;
		}
	}
}
