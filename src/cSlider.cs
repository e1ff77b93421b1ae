using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slider counterpart of cButton: pages lock it during transitions and can look it up by type.
/// </summary>
public class cSlider : MonoBehaviour
{
	public enum eSlider
	{
		NOT_SET = 0,
		QUALITY,

		COUNT,
	}

	public eSlider	m_Slider;
	public bool		m_bAccessSliderGlobally;

	private Slider	m_SliderComponent;

	public void SetInteractable(bool bInteractable)
	{
		if (m_SliderComponent == null)
		{
			m_SliderComponent = GetComponent<Slider>();
		}

		m_SliderComponent.interactable = bInteractable;
	}
}
