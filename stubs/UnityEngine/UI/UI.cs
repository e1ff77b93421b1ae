// Stand-in for the Unity engine (UnityEngine.UI): graphics, text, buttons, sliders, dropdowns, layout and canvas scaler, for running the game's scripts without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		public Constraint constraint = Constraint.Flexible;
	}

	/// <summary>
	/// Keeps colour and material; with no material set it answers the shared default UI material.
	/// </summary>
	public abstract class Graphic : MonoBehaviour
	{
		private static Material s_DefaultMaterial;

		public Color color = Color.white;
		public Material m_Material;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultMaterial == null)
				{
					s_DefaultMaterial = new Material((Shader)null);
					s_DefaultMaterial.name = "Default UI Material";
				}
				return s_DefaultMaterial;
			}
		}

		public RectTransform rectTransform
		{
			get { return GetComponent<RectTransform>(); }
		}

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		public virtual bool IsInteractable()
		{
			return interactable;
		}
	}

	/// <summary>
	/// A click (the host's press) invokes onClick when the button is active, enabled and interactable.
	/// </summary>
	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
			{
				onClick.Invoke();
			}
		}
	}

	/// <summary>
	/// value is clamped to minValue..maxValue (rounded when wholeNumbers); a change invokes onValueChanged.
	/// </summary>
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue = 0f;
		public float maxValue = 1f;
		public bool wholeNumbers = false;
		public SliderEvent onValueChanged = new SliderEvent();
		public float m_Value = 0f;

		public float value
		{
			get { return m_Value; }
			set
			{
				float newValue = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers)
				{
					newValue = (float)Math.Round(newValue);
				}
				if (m_Value != newValue)
				{
					m_Value = newValue;
					onValueChanged.Invoke(newValue);
				}
			}
		}
	}

	/// <summary>
	/// value is clamped to the option indices; a change invokes onValueChanged.
	/// </summary>
	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;

			public OptionData()
			{
			}

			public OptionData(string text)
			{
				this.text = text;
			}
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int>
		{
		}

		public List<OptionData> options = new List<OptionData>();
		public DropdownEvent onValueChanged = new DropdownEvent();
		public int m_Value;

		public int value
		{
			get { return m_Value; }
			set
			{
				if (value != m_Value && options.Count > 0)
				{
					m_Value = Mathf.Clamp(value, 0, options.Count - 1);
					onValueChanged.Invoke(m_Value);
				}
			}
		}

		public void AddOptions(List<string> options)
		{
			for (int i = 0; i < options.Count; ++i)
			{
				this.options.Add(new OptionData(options[i]));
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
		}
	}
}
