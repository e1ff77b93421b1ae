/*
 * Animation event receiver that deactivates the obstacle in its parents when Finish fires.
 */
using UnityEngine;

public class cSailing_ObstacleAnimEvents : MonoBehaviour
{
	private cSailing_Obstacle m_Obstacle;

	void Awake()
	{
		m_Obstacle = transform.GetComponentInParent<cSailing_Obstacle>();
	}

	public void Finish()
	{
		if (m_Obstacle)
		{
			m_Obstacle.Deactivate();
		}
	}
}
