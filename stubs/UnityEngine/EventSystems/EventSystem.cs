// Stand-in for the Unity engine (UnityEngine.EventSystems): event system, input module, pointer data and handlers, for running the game's scripts without Unity.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	/// <summary>
	/// The enabled event systems in enable order; current is the first, as in Unity.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

		public static EventSystem current
		{
			get
			{
				s_Enabled.RemoveAll(e => e == null);
				return s_Enabled.Count > 0 ? s_Enabled[0] : null;
			}
		}

		protected virtual void OnEnable()
		{
			s_Enabled.Add(this);
		}

		protected virtual void OnDisable()
		{
			s_Enabled.Remove(this);
		}
	}

	public abstract class BaseInputModule : MonoBehaviour
	{
	}

	public class StandaloneInputModule : BaseInputModule
	{
		public bool forceModuleActive;
	}

	public class BaseEventData
	{
		protected readonly EventSystem m_EventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			m_EventSystem = eventSystem;
		}
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
