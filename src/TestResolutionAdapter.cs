using STool;
using UnityEngine;

public class TestResolutionAdapter : ResolutionAdapter
{
    public override void OnResolutionChanged(STool.Resolution resolution)
    {
        Orientation[] lockedInSize = FindObjectsOfType<Orientation>();
        foreach (Orientation orientation in lockedInSize)
        {
            // Passes the requested size, which can differ from Screen.width and Screen.height
            // while the resize is pending.
            orientation.OnResolutionChanged(resolution.Width, resolution.Height);
        }
    }
}
