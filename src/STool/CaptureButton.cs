/*
 * Hides its own GameObject, starts a capture run, and reactivates itself from the run's completion
 * callback, keeping the button out of every capture.
 */
using UnityEngine;

namespace STool
{
    public class CaptureButton : MonoBehaviour
    {
        public void StartCapture()
        {
            Hide();
            ScreenshotsTool.Instance.Capture(Show);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
