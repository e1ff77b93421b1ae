// Stand-in for TextMesh Pro (TMPro): the text components, for running the game's scripts without Unity.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	/// <summary>
	/// Holds the text; SetText(format, number) writes the number where the format has {0}, or
	/// {0:N} for N decimals (first digit after the colon), as TextMesh Pro does.
	/// </summary>
	public abstract class TMP_Text : MaskableGraphic
	{
		private static readonly Regex s_Arg0 = new Regex(@"\{0(?::(\d+))?\}");

		public string m_text = "";
		public Material m_sharedMaterial;
		public TMP_ColorGradient m_fontColorGradientPreset;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public Material fontSharedMaterial
		{
			get { return m_sharedMaterial; }
			set { m_sharedMaterial = value; }
		}

		public TMP_ColorGradient colorGradientPreset
		{
			get { return m_fontColorGradientPreset; }
			set { m_fontColorGradientPreset = value; }
		}

		public void SetText(string text)
		{
			this.text = text;
		}

		public void SetText(string text, float arg0)
		{
			this.text = s_Arg0.Replace(text ?? "", m =>
			{
				int decimals = m.Groups[1].Success ? m.Groups[1].Value[0] - '0' : 0;
				return arg0.ToString("F" + decimals, CultureInfo.InvariantCulture);
			});
		}

		public void SetText(StringBuilder text)
		{
			this.text = text.ToString();
		}

		public void ForceMeshUpdate()
		{
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}
}
