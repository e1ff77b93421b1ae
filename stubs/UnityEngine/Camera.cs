// Stand-in for the Unity engine (UnityEngine): Camera (projection maths and render callbacks), for running the game's scripts without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// <summary>
	/// Looks along +Z of its transform; perspective (vertical fieldOfView) or orthographic (orthographicSize = half
	/// height) over the whole screen, screen origin bottom-left. It renders nothing; RenderAll gives its GameObject's
	/// enabled MonoBehaviours OnPreRender, OnPostRender and OnRenderImage.
	/// </summary>
	public class Camera : Behaviour
	{
		private static RenderTexture s_Source, s_Destination;

		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		/// <summary>
		/// clearFlags, cullingMask and targetTexture are never read in this stub. In Unity they
		/// decide what the camera clears, what it draws and what it renders into.
		/// </summary>
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		private float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
			{
				return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
			}
			float t = TanHalfFov;
			return new Vector3(0.5f + 0.5f * l.x / (l.z * t * aspect), 0.5f + 0.5f * l.y / (l.z * t), l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		/// <summary>position.z is the distance in front of the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float x = 2f * position.x - 1f, y = 2f * position.y - 1f;
			Vector3 l;
			if (orthographic)
			{
				l = new Vector3(x * orthographicSize * aspect, y * orthographicSize, position.z);
			}
			else
			{
				float t = TanHalfFov;
				l = new Vector3(x * t * aspect * position.z, y * t * position.z, position.z);
			}
			return transform.position + transform.rotation * l;
		}

		/// <summary>From the near plane, through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, direction);
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			return ViewportPointToRay(ScreenToViewportPoint(pos));
		}

		internal static void RenderAll()
		{
			List<Camera> cameras = new List<Camera>();
			foreach (Camera c in FindObjectsOfType<Camera>())
			{
				if (c.enabled)
				{
					cameras.Add(c);
				}
			}
			cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
			if (!s_Source)
			{
				s_Source = new RenderTexture(Screen.width, Screen.height, 24);
				s_Destination = new RenderTexture(Screen.width, Screen.height, 24);
			}
			foreach (Camera c in cameras)
			{
				Send(c, "OnPreRender");
				Send(c, "OnPostRender");
				// Every camera gets the same two shared textures, made once at the first call's
				// screen size and never drawn into. In Unity, source holds that camera's rendered
				// image.
				Send(c, "OnRenderImage", s_Source, s_Destination);
			}
		}

		private static void Send(Camera c, string message, params object[] args)
		{
			if (!c || !c.gameObject.activeInHierarchy)
			{
				return;
			}
			foreach (MonoBehaviour mb in c.GetComponents<MonoBehaviour>())
			{
				if (mb.isActiveAndEnabled)
				{
					Engine.Call(mb, message, args);
				}
			}
		}
	}
}
