using UnityEngine;

public class cDisableBasedOnQuality : MonoBehaviour
{
	[Header("If scirpt is not set then the whole game object will be disabled")]
	public MonoBehaviour m_ScriptToDisable;
	/// <summary>
	/// The comparison relies on eQuality being ordered from low to high.
	/// </summary>
	[Header("Only disables if game quality level is LOWER than selected value")]
	public cMasterManager.eQuality m_DisableBelow;

	void Awake()
	{
		cMasterManager.eQuality qualityLevel = cMasterManager.GetInstance().GetQualityLevel();
	
		// disable if we are below m_DisableBelow
		if( qualityLevel < m_DisableBelow)
		{
			// disable the script if it is set
			if(m_ScriptToDisable)
			{
				m_ScriptToDisable.enabled = false;
			}
			// disable the whole game object
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
}
