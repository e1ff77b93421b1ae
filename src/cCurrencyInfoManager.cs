/*
 * A persistent holder of per-currency display settings, registered on the master manager at Awake.
 * Each entry's font material is loaded from Resources using the path its localization term
 * translates to in the language active at Awake.
 */
using UnityEngine;
using TMPro;

public class cCurrencyInfoManager : MonoBehaviour
{
  public enum eCurrencyType
  {
    COINS = 0,
    SPADES,
    MAPS,
    POINTS,
    COUNT
  }

  [System.Serializable]
  public class cCurrencyInfo
  {
    public I2.Loc.LocalizedString m_FontMaterialKey;
    public Material m_FontMaterial;

    public TMP_ColorGradient m_TextGradient;
  }

  public cCurrencyInfo[] m_CurrencyInfos;

  void Awake()
  {
    DontDestroyOnLoad(gameObject);

    cMasterManager.GetInstance().m_CurrencyInfoManager = this;

    // Load the material assets from the localization keys.
    for (int loop = 0; loop < m_CurrencyInfos.Length; ++loop)
    {
      string fontMaterialValue = I2.Loc.ScriptLocalization.Get(m_CurrencyInfos[loop].m_FontMaterialKey.mTerm);

      m_CurrencyInfos[loop].m_FontMaterial = Resources.Load<Material>(fontMaterialValue);
    }
  }

  public cCurrencyInfo GetCurrencyInfo(eCurrencyType currency)
  {
    // Entries are indexed by enum value, so m_CurrencyInfos must be ordered COINS, SPADES, MAPS,
    // POINTS. COUNT or above gives null.
    if (currency < eCurrencyType.COUNT)
    {
      return m_CurrencyInfos[(int)currency];
    }

    return null;
  }
}
