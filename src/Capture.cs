/*
 * Starts a ScreenshotsTool capture run without a callback each time S is pressed.
 */
using UnityEngine;
using STool;

public class Capture : MonoBehaviour
{
    private ScreenshotsTool ss;

    private void Start()
    {
        ss = ScreenshotsTool.Instance;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            ss.Capture();
        }
    }
}
