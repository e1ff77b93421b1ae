using UnityEngine;

// disable an object on various quality levels
public class cDisableOnQuality : MonoBehaviour 
{
	public bool m_bDisableOnLow;
	public bool m_bDisableOnMedium;
	
	public Shader m_ShaderToSwap;
	public bool m_bDisableShadowsOnLowEnd;
	
	void Awake()
	{
		// get the quality level
		cMasterManager.eQuality eQuality = cMasterManager.GetInstance().GetQualityLevel();
		
		// get the renderer
		Renderer rend = GetComponent<Renderer>();
		
		// disable low stuff
		if( m_bDisableOnLow && eQuality == cMasterManager.eQuality.LOW)
		{
			gameObject.SetActive(false);
		}
		
		// disable medium stuff
		if( m_bDisableOnMedium && eQuality != cMasterManager.eQuality.HIGH)
		{
			gameObject.SetActive(false);
		}

		// modify the shader
		if(eQuality == cMasterManager.eQuality.LOW && rend != null && m_ShaderToSwap != null)
		{
			// This changes the shared material, which affects every renderer that uses it.
			rend.sharedMaterial.shader = m_ShaderToSwap;
			
			// disable the material time property
			cMaterialTimeProperty time = GetComponent<cMaterialTimeProperty>();
			if(time != null)
			{
				// The time animation is stopped because the replacement shader is not expected to
				// read the time property.
				time.enabled = false;
			}
		}
		
		if( m_bDisableShadowsOnLowEnd && eQuality != cMasterManager.eQuality.HIGH && rend != null)
		{
			rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			rend.receiveShadows = false;
		}
		
		// The work is done once in Awake, so the component switches itself off.
		enabled = false;
	}
}
