using UnityEngine;

/// <summary>
/// Holds the UI camera, which turns screen points into viewport points for the flying currency
/// icons.
/// </summary>
public class cCameraManager : MonoBehaviour
{
	public Camera m_UICamera;

	private void Awake()
	{
		cMasterManager.GetInstance().m_CameraManager = this;
	}
}
