/*
 * Passes each capture size to every active Orientation, so grids follow the requested resolution
 * rather than the shrunken window.
 */
using STool;
using UnityEngine;

public class TestResolutionAdapter : ResolutionAdapter
{
    public override void OnResolutionChanged(STool.Resolution resolution)
    {
        Orientation[] orientations = FindObjectsOfType<Orientation>();
        foreach (Orientation orientation in orientations)
        {
            orientation.OnResolutionChanged(resolution.Width, resolution.Height);
        }
    }
}
