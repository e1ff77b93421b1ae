using UnityEngine;
using UnityEngine.UI;

public class cMaterialTimeProperty : MonoBehaviour 
{
	// OPTIONAL: if we are a ui image assign this will set the material to be the time property for the image
	public Image m_Image;
	
	// OPTIONAL: if we are a renderer assign this will set the material to be the time property for the render
	public Renderer m_Renderer;
	
	// the material instance we are changing
	protected Material m_MaterialInstance;
	public string m_PropertyName = "_MaterialTime";
	
	public float m_TimeMax = 1.0f;
	public float m_TimeMultiplier = 1.0f;
	
	private int m_MaterialPropertyNameID = 0;
	
	public float m_CurrentTime = 0.0f;
	
	
	void Start()
	{
		// cache the material property ID
		m_MaterialPropertyNameID = Shader.PropertyToID(m_PropertyName);

		// setup the ui image
		SetupImageMaterial();
		
		// setup the renderer
		SetupRendererMaterial();
	}
	
	void Update()
	{
		if(m_MaterialInstance == null)
			return;
		
		// The value wraps back into range, e.g. max 1.0 with time 1.05 gives 0.05; after a step
		// larger than m_TimeMax it can stay above max for one more frame.
		m_CurrentTime += Time.deltaTime * m_TimeMultiplier;
		
		if(m_CurrentTime > m_TimeMax)
			m_CurrentTime -= m_TimeMax;
		
		m_MaterialInstance.SetFloat(m_MaterialPropertyNameID, m_CurrentTime);
	}
	
	private void SetupImageMaterial()
	{
		if(m_Image == null)
			return;
		
		if(m_MaterialInstance == null)
		{
			// The image gets its own copy so the animation does not alter other images sharing the
			// material.
			m_MaterialInstance = new Material(m_Image.material);
		}
		
		m_Image.material = m_MaterialInstance;
	}
	
	// let other scripts do this for spawned prefabs
	public void SetupRendererMaterial(bool bForceChange = false)
	{
		if(m_Renderer == null)
			return;

		// Forcing a change destroys the old instance before Renderer.material clones a new one, so
		// no orphan material is left behind; an instance the renderer still holds is kept, as
		// Renderer.material would hand that same instance back.
		if( m_MaterialInstance == null || bForceChange )
		{
			if( m_MaterialInstance && m_MaterialInstance != m_Renderer.sharedMaterial )
			{
				// kill the material instance
				Destroy(m_MaterialInstance);
			}
			
			// new material instance
			m_MaterialInstance = m_Renderer.material;
		}
		else
		{
			// reuse instance
			if( m_MaterialInstance)
			{
				m_Renderer.material = m_MaterialInstance;
			}
		}
	}
}
