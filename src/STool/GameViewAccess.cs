/*
 * Resizes the game window to a requested resolution shrunk by the smallest whole factor that fits
 * the display, and reports the current window size.
 */
using UnityEngine;

namespace STool
{
    public static class GameViewAccess
    {
        public static int SetSize(Resolution resolution, UnityEngine.Resolution screenResolution, bool fullScreen = false, int refreshRate = 60)
        {
            int superSize = 1;
            // Example: 3840x2160 on a 1920x1080 display gives factor 2 and a 1920x1080 window.
            while (resolution.Width / superSize > screenResolution.width || resolution.Height / superSize > screenResolution.height)
            {
                superSize++;
            }

            Screen.SetResolution(resolution.Width / superSize, resolution.Height / superSize, fullScreen, refreshRate);
            return superSize;
        }

        public static Resolution GetCurrentSize()
        {
            return new Resolution(Screen.width, Screen.height);
        }
    }
}
