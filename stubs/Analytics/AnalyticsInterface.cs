// Stand-in for the analytics service interface (Flurry and Countly back ends): each call prints one line.
using System.Text;
using UnityEngine;

/// <summary>
/// Component assigned to cAnalyticsManager.m_Interface; args are alternating key/value strings.
/// </summary>
public class AnalyticsInterface : MonoBehaviour
{
	public void LogEvent(string eventName, params string[] args)
	{
		Print(eventName, "", args);
	}

	public void LogEventFlurry(string eventName, params string[] args)
	{
		Print(eventName, "[Flurry]", args);
	}

	public void LogEventCountly(string eventName, int count, double sum, params string[] args)
	{
		Print(eventName, "[Countly] count=" + count + " sum=" + sum, args);
	}

	public void LogEventBegin(string eventName, params string[] args)
	{
		Print(eventName, "[begin]", args);
	}

	public void LogEventEnd(string eventName, params string[] args)
	{
		Print(eventName, "[end]", args);
	}

	public void LogEventFlurryBegin(string eventName, params string[] args)
	{
		Print(eventName, "[Flurry begin]", args);
	}

	public void LogEventFlurryEnd(string eventName, params string[] args)
	{
		Print(eventName, "[Flurry end]", args);
	}

	// "Analytics: <event> <tag> k=v k=v ..."
	static void Print(string eventName, string tag, string[] args)
	{
		StringBuilder line = new StringBuilder("Analytics: ").Append(eventName);
		if (tag.Length > 0)
			line.Append(' ').Append(tag);
		for (int i = 0; i < args.Length; i += 2)
			line.Append(' ').Append(args[i]).Append('=').Append(i + 1 < args.Length ? args[i + 1] : "");
		Debug.Log(line.ToString());
	}
}
