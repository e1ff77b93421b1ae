/*
 * A fire pit toggles its hazard, which is a child box collider plus particle emission, through
 * Activate, and separately fades a child "WarningQuad" between black and its material's original
 * colour through ActivateWarning. Awake caches the children and that colour. OnEnable sets the
 * quad to match the on/off state and cancels any fade. Update advances a running fade each frame
 * while m_fTimer is non-negative. Colours go through a per-renderer MaterialPropertyBlock, so the
 * shared material itself stays unchanged.
 */
using UnityEngine;

public class cDungeon_FirePitBehaviour : MonoBehaviour 
{
	private ParticleSystem[]	m_ParticleSystems;
	private BoxCollider			m_Collider;

	private bool				m_bOn = true;
	private bool				m_bWarning;

	private MeshRenderer		m_WarningRenderer;
	private MaterialPropertyBlock m_WarningPropertyBlock;
	private Color				m_WarningColour;
	private float				m_fTimer;
	private float				m_fLerpTime;

	void Awake()
	{
		m_ParticleSystems = GetComponentsInChildren<ParticleSystem>();
		m_Collider = GetComponentInChildren<BoxCollider>();

		Transform WarningQuad = transform.Find ("WarningQuad");

		if (WarningQuad != null) 
		{
			m_WarningRenderer = WarningQuad.GetComponent<MeshRenderer>();
			if(m_WarningRenderer != null)
			{
				m_WarningPropertyBlock = new MaterialPropertyBlock();
				
				Material quadMat =  m_WarningRenderer.sharedMaterial;
				m_WarningColour = quadMat.color;
			}
		}
	}

	void OnEnable()
	{
		//Reset the warning
		if(m_bOn)
		{
			SetWarningColour(m_WarningColour);	
		}
		else
		{
			SetWarningColour(Color.black);
		}
		// A negative timer means no fade is running, and Update skips the fade while it stays
		// below zero.
		m_fTimer = -1.0f;
	}

	// Update is called once per frame
	void Update() 
	{
		if(m_fTimer >= 0)
		{
			m_fTimer += Time.deltaTime;
			// Clamping makes the last frame of a fade land exactly on the target colour.
			if(m_fTimer >= m_fLerpTime)
			{
				m_fTimer = m_fLerpTime;
			}

			// With a 0.5 lerp time and the timer at 0.25, the result is 0.5, so the colour is
			// halfway between black and the warning colour.
			float lerpValue = m_fTimer/m_fLerpTime;
			Color newColour;
			if(m_bWarning)
			{
				newColour = Color.Lerp(Color.black,m_WarningColour,lerpValue);
			}
			else
			{
				newColour = Color.Lerp(m_WarningColour, Color.black,lerpValue);
			}

			SetWarningColour(newColour);

			// The timer goes back to -1 only after the final colour has been applied.
			if(m_fTimer >= m_fLerpTime)
			{
				m_fTimer = -1.0f;
			}
		}
	}

	public bool IsOn()
	{
		return m_bOn;
	}

	public bool IsWarning()
	{
		return m_bWarning;
	}

	public void Activate(bool bOn)
	{
		m_bOn = bOn;

		m_Collider.enabled = bOn;
		for (int i = 0; i < m_ParticleSystems.Length; ++i)
		{
			ParticleSystem.EmissionModule emission = m_ParticleSystems[i].emission;
			emission.enabled = bOn;
		}
	}

	public void ActivateWarning(bool bOn, float fLerpTime)
	{ 
		m_bWarning = bOn;
		// Starting at 0 makes the next Update begin the fade from its start colour.
		m_fTimer = 0.0f;
		m_fLerpTime = fLerpTime;
	}

	private void SetWarningColour(Color colour)
	{
		// The block stays null when the quad or its MeshRenderer is missing, and then colour
		// changes do nothing.
		if(m_WarningPropertyBlock != null)
		{
			m_WarningPropertyBlock.SetColor("_Color",colour);
			m_WarningRenderer.SetPropertyBlock(m_WarningPropertyBlock);
		}
	}
}
