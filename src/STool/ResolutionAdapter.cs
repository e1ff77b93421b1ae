/*
 * ScreenshotsTool calls this with each capture size and the restored size.
 */
using UnityEngine;

namespace STool
{
    public abstract class ResolutionAdapter : MonoBehaviour
    {
        public abstract void OnResolutionChanged(Resolution resolution);
    }
}
