/*
 * Shows one child at a time, stepping to the next every m_SwapTime seconds; after the last it
 * wraps to the first, which stays shown an extra random pause drawn between the min and max times.
 */
using UnityEngine;

public class cDungeon_AnimatingObjectBehaviour : MonoBehaviour
{
	public float m_SwapTime;
	public float m_MinTimeBetweenCycles;
	public float m_MaxTimeBetweenCycles;

	private int	m_CurrentObject = 0;
	private float m_fTimer = 0;
	private float m_fTimeBetweenCycles = 0;

	void Awake()
	{
		for (int i = 0; i < transform.childCount; ++i)
			transform.GetChild(i).gameObject.SetActive(false);

		m_fTimeBetweenCycles = Random.Range(m_MinTimeBetweenCycles, m_MaxTimeBetweenCycles);
	}

	// Use this for initialization
	void OnEnable ()
	{
		if (transform.childCount > 0)
		{
			// Hides the child left active by an earlier enable, before restarting at the first.
			transform.GetChild(m_CurrentObject).gameObject.SetActive(false);

			m_CurrentObject = 0;

			transform.GetChild(m_CurrentObject).gameObject.SetActive(true);
		}

		// With a pause of 2 and a swap time of 0.5, the first swap comes after 2.5 seconds.
		m_fTimer = -m_fTimeBetweenCycles;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (transform.childCount > 0)
		{
			m_fTimer += Time.deltaTime;

			if (m_fTimer >= m_SwapTime)
			{
				transform.GetChild(m_CurrentObject).gameObject.SetActive(false);

				// Subtracting keeps any overshoot, so timing doesn't drift.
				m_fTimer -= m_SwapTime;

				m_CurrentObject++;

				if (m_CurrentObject >= transform.childCount)
				{
					m_CurrentObject = 0;

					m_fTimer -= m_fTimeBetweenCycles;
					m_fTimeBetweenCycles = Random.Range(m_MinTimeBetweenCycles, m_MaxTimeBetweenCycles);	
				}

				transform.GetChild(m_CurrentObject).gameObject.SetActive(true);
			}
		}
	}
}
