/*
 * Hides its GameObject whenever Unity.Lang.Utils.isC4Mod() is true, checking on enable and on each
 * active frame.
 */
using UnityEngine;

public class cRemoveAdsButton : MonoBehaviour
{
    private void OnEnable()
    {
        if (Unity.Lang.Utils.isC4Mod())
        {
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (Unity.Lang.Utils.isC4Mod())
        {
            gameObject.SetActive(false);
        }
    }
}
