/*
 * Post-processing pass that also runs in the editor and blits each rendered frame through the
 * assigned material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cCustomImageEffect : MonoBehaviour
{
  public Material m_EffectMaterial;

  private void Awake()
  {
    if (m_EffectMaterial != null)
      m_EffectMaterial.mainTexture = m_EffectMaterial.mainTexture;
  }

  void OnRenderImage(RenderTexture src, RenderTexture dst)
  {
    if (m_EffectMaterial != null)
      Graphics.Blit(src, dst, m_EffectMaterial);
  }
}
