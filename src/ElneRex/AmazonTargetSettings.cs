/*
 * Loads one cached settings asset holding an Amazon packaging flag, and falls back to a fresh
 * in-memory instance with default values when no such asset exists.
 */
using UnityEngine;

namespace ElneRex
{
  public class AmazonTargetSettings : ScriptableObject
  {
    const string settingsAssetName = "FFAmazonTargetSettings";

    private static AmazonTargetSettings instance;
    public bool m_Amazon_PackageForUnderground = false;

    public static AmazonTargetSettings Instance
    {
      get
      {
        if (AmazonTargetSettings.instance == null)
        {
          // The as cast yields null when no asset of this name is found under Resources, or when
          // the asset is of another type.
          AmazonTargetSettings.instance = Resources.Load(AmazonTargetSettings.settingsAssetName) as AmazonTargetSettings;          
          if (AmazonTargetSettings.instance == null)          
            AmazonTargetSettings.instance = ScriptableObject.CreateInstance<AmazonTargetSettings>();
        }
        return AmazonTargetSettings.instance;
      }
    }
  }
}
