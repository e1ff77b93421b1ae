using UnityEngine;

/// <summary>
/// Holds the UI camera, which turns screen points into viewport points for the flying currency
/// icons. Left unassigned, the first camera named "UICamera" is used.
/// </summary>
public class cCameraManager : MonoBehaviour
{
	public Camera m_UICamera;

	private void Awake()
	{
		cMasterManager.GetInstance().m_CameraManager = this;
	}

	private void Start()
	{
		if (m_UICamera == null)
		{
			Camera[] cameras = GameObject.FindObjectsOfType<Camera>();
			for (int i = 0; i < cameras.Length; ++i)
			{
				if (cameras[i].name == "UICamera")
				{
					m_UICamera = cameras[i];
					break;
				}
			}
		}
	}
}
