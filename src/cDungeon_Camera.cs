using UnityEngine;

/// <summary>
/// The dungeon camera. It sits at m_Offset (scaled by the zoom) from a followed point that tracks
/// the hero on x and only ever moves forwards on z. While playing it also creeps forwards at
/// m_ScrollSpeed, and a hero left below the bottom of the view is murdered (when it may kill).
/// The Camera component is expected on this object, rotated to look at the followed point.
/// </summary>
public class cDungeon_Camera : MonoBehaviour
{
	public Camera m_Camera;

	public Vector3 m_Offset = new Vector3(0.0f, 10.0f, -6.0f);
	public float m_FollowSpeed = 4.0f;
	public float m_ScrollSpeed = 0.6f;

	// Zoom is a scale on m_Offset: below 1 is closer than in play.
	public float m_StartZoom = 0.6f;
	public float m_TreasureZoom = 0.6f;
	public float m_ZoomTime = 1.0f;

	private static cDungeon_Camera ms_Instance;

	private Vector3 m_Focus;
	private float m_fZoom = 1.0f;
	private float m_fZoomFrom;
	private float m_fZoomTo;
	private float m_fZoomTimer;
	private bool m_bZooming;
	private bool m_bFollowing;
	private bool m_bCanKill = true;

	public static cDungeon_Camera GetInstance()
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

	/// <summary>
	/// Back to the hero's start, close up on the title unless a run is already under way.
	/// </summary>
	public void Restart()
	{
		m_Focus = cDungeon_PlayerController.GetInstance().GetStartPosition();
		m_fZoom = cMasterManager.GetInstance().m_GameManager.IsRunActive() ? 1.0f : m_StartZoom;
		m_bZooming = false;
		m_bFollowing = true;
		m_bCanKill = true;

		ApplyPosition();
	}

	public void ZoomOutAtStart()
	{
		StartZoom(1.0f);
	}

	public void ZoomInToTreasure()
	{
		StartZoom(m_TreasureZoom);
	}

	public bool IsZooming()
	{
		return m_bZooming;
	}

	public void OnPlayerDeath()
	{
		m_bFollowing = false;
	}

	/// <summary>
	/// The hero comes back further on, so the view jumps to it rather than chasing it.
	/// </summary>
	public void OnContinue()
	{
		Vector3 playerPosition = cDungeon_PlayerController.GetInstance().transform.position;
		m_Focus.x = playerPosition.x;
		m_Focus.z = playerPosition.z;
		m_bFollowing = true;

		ApplyPosition();
	}

	public void SetCanKill(bool bCanKill)
	{
		m_bCanKill = bCanKill;
	}

	public bool IsOffScreen(Vector3 worldPosition)
	{
		Vector3 screen = m_Camera.WorldToScreenPoint(worldPosition);
		return screen.z < 0.0f || screen.x < 0.0f || screen.x > Screen.width || screen.y < 0.0f || screen.y > Screen.height;
	}

	public bool IsOffBottomOfScreen(Vector3 worldPosition)
	{
		return m_Camera.WorldToScreenPoint(worldPosition).y < 0.0f;
	}

	void LateUpdate()
	{
		if (m_bZooming)
		{
			m_fZoomTimer += Time.deltaTime;
			float t = Mathf.Min(m_fZoomTimer / m_ZoomTime, 1.0f);
			m_fZoom = Mathf.Lerp(m_fZoomFrom, m_fZoomTo, t);
			m_bZooming = t < 1.0f;
		}

		cDungeon_PlayerController player = cDungeon_PlayerController.GetInstance();
		if (m_bFollowing && player != null)
		{
			Vector3 target = player.transform.position;
			float follow = Mathf.Min(Time.deltaTime * m_FollowSpeed, 1.0f);

			m_Focus.x = Mathf.Lerp(m_Focus.x, target.x, follow);
			if (target.z > m_Focus.z)
			{
				m_Focus.z = Mathf.Lerp(m_Focus.z, target.z, follow);
			}

			// Only a hero in open play is chased; the intro, digs, the end run and the tutorial's
			// safe stretch are left alone.
			if (m_bCanKill && !m_bZooming && cDungeon_Manager.GetInstance().GetState() == cDungeon_Manager.eState.STATE_PLAYING)
			{
				m_Focus.z += m_ScrollSpeed * Time.deltaTime;

				// Murder is called once here (it drops the murderer and calls OnPlayerDeath); the
				// murderer's hit calls it the second time.
				if (player.IsAlive() && IsOffBottomOfScreen(target))
				{
					player.Murder();
				}
			}
		}

		ApplyPosition();
	}

	private void StartZoom(float fZoomTo)
	{
		m_fZoomFrom = m_fZoom;
		m_fZoomTo = fZoomTo;
		m_fZoomTimer = 0.0f;
		m_bZooming = true;
	}

	private void ApplyPosition()
	{
		transform.position = m_Focus + m_Offset * m_fZoom;
	}
}
