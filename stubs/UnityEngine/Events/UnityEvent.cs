// Stand-in for the Unity engine (UnityEngine): UnityEvent and UnityAction, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// Runtime listeners live outside the event's fields, so a cloned event (Instantiate) starts
	/// with none, as in Unity where only persistent listeners are copied.
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Calls = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

		protected List<Delegate> Calls
		{
			get { return s_Calls.GetValue(this, e => new List<Delegate>()); }
		}

		protected void Add(Delegate call)
		{
			Calls.Add(call);
		}

		protected void Remove(Delegate call)
		{
			Calls.Remove(call);
		}

		protected Delegate[] Snapshot()
		{
			return Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			Remove(call);
		}

		public void Invoke()
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction)d)();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			Remove(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
