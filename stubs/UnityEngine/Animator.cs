// Stand-in for the Unity engine (UnityEngine): Animator, its controller and state machine behaviours, for running the game's scripts without Unity.
//
// Host-facing builder (the art's controller, made in code):
//   RuntimeAnimatorController c = new RuntimeAnimatorController("Page");
//   c.AddState("Hidden", 1f, true);                       // name, clip length in seconds, loop; the first state is the default
//   c.AddState("In", 0.5f, false, "On");                  // a non-looping clip that goes on to state "On" when it ends
//   c.AddState("On", 1f, true).AddBehaviour(new cPageStaticOn());   // a template; each Animator gets its own copy
//   c.AddState("Open", 2f, false).AddEvent(1f, "StartChest").AddEvent(1.5f, "OnEvent", "done");
//                                                         // animation event: time (s), method called on the animator's
//                                                         // GameObject's MonoBehaviours, optional string/int/float/Object param
//   c.AddTrigger("TransitionIn", "In");                   // trigger → state, from any state (or AddTrigger(t, to, fromState))
//   c.AddBool("JumpLeft", true, "JumpL");                 // entered while the bool has that value (not re-entered)
//   c.AddTransition("JumpL", "Jump", "JumpLeft", true);   // trigger plus bool condition; optional fromState last
//   c.defaultState = "Hidden";
// Transitions are tried in the order added, at most one per update; a trigger is consumed when its transition fires and
// otherwise stays set. Animator.UpdateAll (called by Engine.Frame) advances every enabled Animator on an active object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode
	{
		Normal = 0,
		AnimatePhysics = 1,
		UnscaledTime = 2
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		internal float m_NormalizedTime;
		internal float m_Length;
		internal bool m_Loop;

		public bool IsName(string name)
		{
			return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
		}

		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool loop { get { return m_Loop; } }
		public int shortNameHash { get { return m_Name == null ? 0 : Animator.StringToHash(m_Name); } }
	}

	/// <summary>
	/// Gets OnStateEnter/Update/Exit from the Animator while its state runs; each Animator uses its own copy.
	/// </summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
		}

		internal StateMachineBehaviour Copy()
		{
			return (StateMachineBehaviour)MemberwiseClone();
		}
	}

	/// <summary>
	/// States with clip lengths, the transitions that enter them, their behaviours and animation events (see the file's top).
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public sealed class State
		{
			public readonly string name;
			public readonly float length;
			public readonly bool loop;
			public readonly string next;
			internal readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();
			internal readonly List<Event> m_Events = new List<Event>();

			internal State(string name, float length, bool loop, string next)
			{
				this.name = name;
				this.length = length;
				this.loop = loop;
				this.next = next;
			}

			public State AddBehaviour(StateMachineBehaviour behaviour)
			{
				m_Behaviours.Add(behaviour);
				return this;
			}

			public State AddEvent(float time, string functionName, object parameter = null)
			{
				int i = m_Events.Count;
				while (i > 0 && m_Events[i - 1].m_Time > time)
				{
					i--;
				}
				m_Events.Insert(i, new Event { m_Time = time, m_Function = functionName, m_Parameter = parameter });
				return this;
			}
		}

		internal sealed class Event
		{
			public float m_Time;
			public string m_Function;
			public object m_Parameter;
		}

		internal sealed class Transition
		{
			public string m_From;
			public string m_To;
			public int m_Trigger;
			public string m_Bool;
			public bool m_BoolValue;
		}

		internal readonly List<State> m_States = new List<State>();
		internal readonly List<Transition> m_Transitions = new List<Transition>();
		internal readonly HashSet<int> m_Triggers = new HashSet<int>();
		internal readonly HashSet<int> m_Bools = new HashSet<int>();
		public string defaultState;

		public RuntimeAnimatorController()
		{
		}

		public RuntimeAnimatorController(string name)
		{
			this.name = name;
		}

		public State AddState(string name, float length, bool loop, string next = null)
		{
			State s = new State(name, length, loop, next);
			m_States.Add(s);
			if (defaultState == null)
			{
				defaultState = name;
			}
			return s;
		}

		public void AddTrigger(string trigger, string toState, string fromState = null)
		{
			AddTransition(toState, trigger, null, false, fromState);
		}

		public void AddBool(string boolName, bool value, string toState, string fromState = null)
		{
			AddTransition(toState, null, boolName, value, fromState);
		}

		public void AddTransition(string toState, string trigger, string boolName, bool boolValue, string fromState = null)
		{
			Transition t = new Transition { m_From = fromState, m_To = toState, m_Bool = boolName, m_BoolValue = boolValue };
			if (trigger != null)
			{
				t.m_Trigger = Animator.StringToHash(trigger);
				m_Triggers.Add(t.m_Trigger);
			}
			if (boolName != null)
			{
				m_Bools.Add(Animator.StringToHash(boolName));
			}
			m_Transitions.Add(t);
		}

		internal State Find(string name)
		{
			return m_States.Find(s => s.name == name);
		}
	}

	/// <summary>
	/// Runs its controller's state machine. Runtime state is not copied by Instantiate, and is reset when the
	/// GameObject is deactivated, as in Unity; a disabled Animator keeps its state and does not advance.
	/// </summary>
	public class Animator : Behaviour
	{
		private static int s_Pass;
		private static bool s_InPass;

		public RuntimeAnimatorController m_Controller;
		public float m_Speed = 1f;
		public AnimatorUpdateMode m_UpdateMode = AnimatorUpdateMode.Normal;

		[NonSerialized] private RuntimeAnimatorController.State m_State;
		[NonSerialized] private float m_Time;
		[NonSerialized] private bool m_Fresh;
		[NonSerialized] private bool m_EnterPending;
		[NonSerialized] private HashSet<int> m_SetTriggers = new HashSet<int>();
		[NonSerialized] private Dictionary<int, bool> m_BoolValues = new Dictionary<int, bool>();
		[NonSerialized] private Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]> m_Behaviours;
		[NonSerialized] private int m_LastPass = -1;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set
			{
				m_Controller = value;
				ResetState();
			}
		}

		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public AnimatorUpdateMode updateMode { get { return m_UpdateMode; } set { m_UpdateMode = value; } }

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
			{
				h = (h ^ c) * 16777619;
			}
			return (int)h;
		}

		public void SetTrigger(string name)
		{
			SetTrigger(StringToHash(name));
		}

		public void SetTrigger(int id)
		{
			Sync();
			if (m_Controller != null && m_Controller.m_Triggers.Contains(id))
			{
				m_SetTriggers.Add(id);
			}
		}

		public void SetBool(string name, bool value)
		{
			Sync();
			int id = StringToHash(name);
			if (m_Controller != null && m_Controller.m_Bools.Contains(id))
			{
				m_BoolValues[id] = value;
			}
		}

		/// <summary>Enters the named state at once.</summary>
		public void Play(string stateName)
		{
			Sync();
			RuntimeAnimatorController.State s = m_Controller?.Find(stateName);
			if (s != null)
			{
				Switch(s);
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Sync();
			if (m_State == null && m_Controller != null && m_Controller.m_States.Count > 0)
			{
				EnterDefault();
			}
			return Info();
		}

		public bool IsInTransition(int layerIndex)
		{
			return false;
		}

		/// <summary>Advances the state machine by deltaTime (times speed), whether or not the Animator is enabled.</summary>
		public void Update(float deltaTime)
		{
			Sync();
			Advance(deltaTime * m_Speed);
		}

		internal static void UpdateAll(float deltaTime, float unscaledDeltaTime)
		{
			s_Pass++;
			s_InPass = true;
			foreach (Object o in FindObjectsOfType(typeof(Animator)))
			{
				Animator a = (Animator)o;
				if (a && a.gameObject.activeInHierarchy)
				{
					a.Sync();
					if (a.enabled)
					{
						a.Advance((a.m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDeltaTime : deltaTime) * a.m_Speed);
					}
				}
			}
			s_InPass = false;
			foreach (Object o in FindObjectsOfType(typeof(Animation)))
			{
				Animation a = (Animation)o;
				if (a && a.enabled && a.gameObject.activeInHierarchy)
				{
					a.Advance(deltaTime);
				}
			}
		}

		/// <summary>An Animator on an active object that missed the last pass was inactive: Unity resets it on reactivation.</summary>
		private void Sync()
		{
			if (m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (m_LastPass >= 0 && m_LastPass < (s_InPass ? s_Pass - 1 : s_Pass))
			{
				ResetState();
			}
			m_LastPass = s_Pass;
		}

		private void ResetState()
		{
			m_State = null;
			m_Time = 0f;
			m_EnterPending = false;
			m_SetTriggers.Clear();
			m_BoolValues.Clear();
			m_Behaviours = null;
		}

		/// <summary>The default state becomes current; its OnStateEnter comes with the next update.</summary>
		private void EnterDefault()
		{
			m_State = m_Controller.Find(m_Controller.defaultState) ?? m_Controller.m_States[0];
			m_Time = 0f;
			m_Fresh = true;
			m_EnterPending = true;
		}

		private AnimatorStateInfo Info()
		{
			if (m_State == null)
			{
				return new AnimatorStateInfo();
			}
			return new AnimatorStateInfo
			{
				m_Name = m_State.name,
				m_NormalizedTime = m_Time / Math.Max(m_State.length, 1E-04f),
				m_Length = m_State.length,
				m_Loop = m_State.loop
			};
		}

		private StateMachineBehaviour[] Behaviours(RuntimeAnimatorController.State s)
		{
			if (m_Behaviours == null)
			{
				m_Behaviours = new Dictionary<RuntimeAnimatorController.State, StateMachineBehaviour[]>();
			}
			StateMachineBehaviour[] list;
			if (!m_Behaviours.TryGetValue(s, out list))
			{
				list = s.m_Behaviours.ConvertAll(b => b.Copy()).ToArray();
				m_Behaviours[s] = list;
			}
			return list;
		}

		private void Switch(RuntimeAnimatorController.State to)
		{
			if (m_State != null)
			{
				AnimatorStateInfo old = Info();
				foreach (StateMachineBehaviour b in Behaviours(m_State))
				{
					b.OnStateExit(this, old, 0);
				}
			}
			m_State = to;
			m_Time = 0f;
			m_Fresh = true;
			m_EnterPending = false;
			AnimatorStateInfo info = Info();
			foreach (StateMachineBehaviour b in Behaviours(to))
			{
				b.OnStateEnter(this, info, 0);
			}
		}

		private RuntimeAnimatorController.Transition FindTransition()
		{
			foreach (RuntimeAnimatorController.Transition t in m_Controller.m_Transitions)
			{
				if (t.m_From != null && t.m_From != m_State.name)
				{
					continue;
				}
				if (t.m_Trigger != 0 && !m_SetTriggers.Contains(t.m_Trigger))
				{
					continue;
				}
				if (t.m_Bool != null)
				{
					bool v;
					m_BoolValues.TryGetValue(StringToHash(t.m_Bool), out v);
					if (v != t.m_BoolValue || (t.m_Trigger == 0 && t.m_To == m_State.name))
					{
						continue;
					}
				}
				return t;
			}
			return null;
		}

		/// <summary>
		/// One update: enter the default state if none, take the first transition whose conditions hold, advance the
		/// clip (firing its events), go on to the next state when a non-looping clip ends, else OnStateUpdate.
		/// </summary>
		private void Advance(float dt)
		{
			if (m_Controller == null || m_Controller.m_States.Count == 0)
			{
				return;
			}
			bool entered = false;
			if (m_State == null)
			{
				EnterDefault();
			}
			if (m_EnterPending)
			{
				m_EnterPending = false;
				entered = true;
				AnimatorStateInfo info = Info();
				foreach (StateMachineBehaviour b in Behaviours(m_State))
				{
					b.OnStateEnter(this, info, 0);
				}
			}
			RuntimeAnimatorController.Transition t = FindTransition();
			RuntimeAnimatorController.State to = t == null ? null : m_Controller.Find(t.m_To);
			if (to != null)
			{
				m_SetTriggers.Remove(t.m_Trigger);
				Switch(to);
				entered = true;
			}
			RuntimeAnimatorController.State s = m_State;
			float from = m_Time;
			m_Time += dt;
			if (!FireEvents(s, from, m_Time))
			{
				return;
			}
			RuntimeAnimatorController.State next = s.loop || s.next == null || m_Time < s.length ? null : m_Controller.Find(s.next);
			if (next != null)
			{
				Switch(next);
			}
			else if (!entered)
			{
				AnimatorStateInfo info = Info();
				foreach (StateMachineBehaviour b in Behaviours(s))
				{
					b.OnStateUpdate(this, info, 0);
				}
			}
		}

		/// <summary>Events in (from, to] of the clip (each loop for a looping one; time 0 too on entry); false when an event changed the state or deactivated the object.</summary>
		private bool FireEvents(RuntimeAnimatorController.State s, float from, float to)
		{
			if (to <= from)
			{
				return true;
			}
			bool fresh = m_Fresh;
			m_Fresh = false;
			if (s.m_Events.Count == 0)
			{
				return true;
			}
			float len = s.length;
			float cycle = s.loop && len > 0f ? (float)Math.Floor(from / len) * len : 0f;
			for (; cycle <= to; cycle += len)
			{
				foreach (RuntimeAnimatorController.Event e in s.m_Events)
				{
					float t = cycle + e.m_Time;
					if ((t > from || fresh && t >= from) && t <= to)
					{
						foreach (MonoBehaviour mb in m_GameObject.GetComponents<MonoBehaviour>())
						{
							if (!Engine.Call(mb, e.m_Function, e.m_Parameter ?? ""))
							{
								Engine.Call(mb, e.m_Function);
							}
						}
						if (m_State != s || !m_GameObject.activeInHierarchy)
						{
							return false;
						}
					}
				}
				if (!s.loop || len <= 0f)
				{
					break;
				}
			}
			return true;
		}
	}
}
