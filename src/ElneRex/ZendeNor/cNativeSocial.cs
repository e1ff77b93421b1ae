using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Soomla.Store;

namespace ElneRex.ZendeNor {
	/// <summary>
	/// Static registry for the one native social agent; calls made before registration are queued
	/// until it arrives.
	/// </summary>
	public sealed class cNativeSocial {

		private static List<Action> g_WaitingList = new List<Action>();
		static NativeSocialAgent g_Agent = new NoNativeSocialAgent();

		public static NativeSocialAgent Agent {
			get { return g_Agent; }
		}

		public static bool AgentSet	{
			get { return !(g_Agent is NoNativeSocialAgent); }
		}

		public static void setAgent(cNativeSocialManager manager) {

			NativeSocialAgent set_agent = manager;

			// Registering the same agent again is a no-op; a different one after the first throws.
			if (g_Agent != set_agent) {
				if (AgentSet) {
					throw new System.ApplicationException("More than 1 attempt to register an agent for native social network operations");
				}
				g_Agent = set_agent;
				// Null marks the queue as flushed, so later DoAfterAgentIsSet calls, those the queued
				// actions make included, run at once instead of queueing.
				List<Action> waiting = g_WaitingList;
				g_WaitingList = null;
				//Oooh - we can now call it
				foreach (Action action in waiting) action();
			}
		}

		/// <summary>
		/// Runs the action now if an agent is already set, otherwise defers it to setAgent.
		/// </summary>
		public static void DoAfterAgentIsSet(Action action) {
			if (g_WaitingList == null) action();
			else g_WaitingList.Add(action);
		}
	}
}
