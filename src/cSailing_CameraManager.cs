using UnityEngine;

/// <summary>
/// Owner of the sailing camera; the player manager takes it over and parents it to the ship.
/// </summary>
public class cSailing_CameraManager : MonoBehaviour
{
	public Camera m_Camera;

	private static cSailing_CameraManager ms_Instance;

	public static cSailing_CameraManager GetInstance()
	{
		return ms_Instance;
	}

	void Awake()
	{
		ms_Instance = this;
	}

	void OnDestroy()
	{
		ms_Instance = null;
	}
}
