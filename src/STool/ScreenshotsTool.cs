/*
 * Runs screenshot sessions. A key combination or a Capture call starts one coroutine run that
 * freezes time and reroutes screen-space overlay canvases through a UI-only camera. Outside mobile
 * platforms, the run also resizes the window to each enabled resolution from the settings asset.
 * At each size it captures once per language when a LanguageAdapter sits on the same GameObject,
 * writing PNGs into per-language and per-resolution folders. BackupState must run before anything
 * changes, because the restore steps replay the window size, time scale, animator modes and canvas
 * modes it recorded. Only the first instance survives, and it persists across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace STool
{
    public class ScreenshotsTool : MonoBehaviour
    {
        /// <summary>
        /// Filled in by the surviving instance's Awake and used in log text, including the message
        /// in Instance.
        /// </summary>
        private static string className;
        private static string settingsClassName;

        /// <summary>
        /// Ordered by verbosity: LogMessage prints a message only when its mode is not above the
        /// configured logMode.
        /// </summary>
        private enum LogMode { None, Error, Warning, All }

        /// <summary>
        /// Set by the first Awake; any later instance destroys its own GameObject.
        /// </summary>
        private static ScreenshotsTool instance;

        /// <summary>
        /// When left unassigned, Awake loads the first settings asset found in Resources or builds
        /// an empty one.
        /// </summary>
        [SerializeField] private ScreenshotsToolSettings settings;
        [SerializeField] private LogMode logMode;

        #region Private Fields

        /// <summary>
        /// Non-null while a run is in progress; only the key check in Update consults it before
        /// starting a run.
        /// </summary>
        private Coroutine mainCoroutine = null;

        /// <summary>
        /// Both adapters are optional and are looked up on this GameObject in Start. When they are
        /// null, no resize notifications are sent and one capture is taken per resolution.
        /// </summary>
        private ResolutionAdapter resolutionAdapter;
        private LanguageAdapter languageAdapter;

        private Camera overlayCamera;
        /// <summary>
        /// Incremented once per run and put into every file name of that run, so repeated runs in
        /// one session do not overwrite earlier files in the same folders.
        /// </summary>
        private int captureCount;

        /// <summary>
        /// A snapshot taken at the start of each run; ToggleCameras only touches cameras listed
        /// here.
        /// </summary>
        private Camera[] gameCameras;
        private float gameTimeScale;

        /// <summary>
        /// windowResolution is the game window size and screenResolution the display mode at run
        /// start; the latter caps every resize.
        /// </summary>
        private Resolution windowResolution;
        private UnityEngine.Resolution screenResolution;
        private bool userFullScreen = false;

        /// <summary>
        /// Hold the original update modes of the animators switched to Normal for the run, and the
        /// overlay canvases moved onto overlayCamera; both are restored when the run ends.
        /// </summary>
        private Dictionary<Animator, AnimatorUpdateMode> animators;
        private List<Canvas> overlayCanvases;

        #endregion

        #region Properties

        public static ScreenshotsTool Instance
        {
            get
            {
                if (instance == null)
                {
                    // Creating the GameObject with the component runs its Awake immediately, which
                    // assigns instance and className before the log line and the return.
                    GameObject go = new GameObject(typeof(ScreenshotsTool).Name, typeof(ScreenshotsTool));
                    Debug.Log(className + " object created as " + go.name);
                }
                return instance;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The callback is invoked only after time, animators and canvases have been restored.
        /// </summary>
        public void Capture(System.Action callback = null)
        {
            mainCoroutine = StartCoroutine(MainCoroutine(callback));
        }

        #endregion

        #region Unity Methods

        private void Awake()
        {
            // A later copy removes its whole GameObject, so any other components on it go too.
            if (instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                instance = this;

                DontDestroyOnLoad(gameObject);

                className = typeof(ScreenshotsTool).Name;
                settingsClassName = typeof(ScreenshotsToolSettings).Name;

                if (settings == null)
                {
                    LogMessage("Settings not configured, trying to load from resources", LogMode.All);
                    // An empty path loads from every Resources folder; when several assets exist,
                    // the first in the returned array wins.
                    ScreenshotsToolSettings[] settingsAssets = Resources.LoadAll<ScreenshotsToolSettings>(string.Empty);

                    if (settingsAssets.Length == 0)
                    {
                        // A fresh instance with empty arrays and an empty path, which the checks
                        // below then flag.
                        settings = ScriptableObject.CreateInstance<ScreenshotsToolSettings>();
                        settings.Resolutions = new Resolution[0];
                        settings.KeysCombination = new KeyCode[0];
                        settings.Path = string.Empty;
                        LogMessage("No " + settingsClassName + " asset was not found in Resources, using default configuration.", LogMode.Warning);
                    }
                    else
                    {
                        settings = settingsAssets[0];
                        if (settingsAssets.Length > 1)
                        {
                            LogMessage("Multiple " + settingsClassName + "assets found in Resources, using: " + settings.name, LogMode.Warning);
                        }
                    }
                }
                else
                {
                    LogMessage("Using " + settings.name + " settings asset", LogMode.All);
                }

                // These checks only warn. The fallbacks themselves are applied in MainCoroutine,
                // IsKeysCombinationPressed and CaptureFrame.
                if (settings.Resolutions.Length == 0)
                {
                    LogMessage("Resolutions for capture is empty. The current resolution will be used.", LogMode.Warning);
                }

                if (settings.KeysCombination.Length == 0)
                {
                    LogMessage("KeyCombination for capture is empty. The default keys combination will be used (Shift+Space).", LogMode.Warning);
                }

                if (settings.Path.Length == 0)
                {
                    LogMessage("Path for capture is empty. The default path will be used (Screenshots subfolder at the root folder).", LogMode.Warning);
                }

                // The depth-only clear keeps what the game cameras drew, and the mask limits this
                // camera to the UI layer. The camera stays inactive except during runs.
                GameObject cameraGo = new GameObject("overlayCamera", typeof(Camera));
                overlayCamera = cameraGo.GetComponent<Camera>();
                overlayCamera.clearFlags = CameraClearFlags.Depth;
                // Shifting 1 by the layer index gives a mask with only that layer's bit set.
                overlayCamera.cullingMask = 1 << LayerMask.NameToLayer("UI");
                cameraGo.SetActive(false);
                cameraGo.transform.Translate(5000, 0, 0);

                animators = new Dictionary<Animator, AnimatorUpdateMode>();
                overlayCanvases = new List<Canvas>();

                cameraGo.AddComponent<cDontDestroyOnLoad>();
            }
        }

        private void Start()
        {
            resolutionAdapter = GetComponent<ResolutionAdapter>();
            languageAdapter = GetComponent<LanguageAdapter>();
        }

        private void Update()
        {
            // Keys are read with GetKey, so holding the combination past the end of a run starts
            // another one on the next frame.
            if (mainCoroutine == null && IsKeysCombinationPressed())
            {
                this.Capture();
            }

            // P toggles between paused and normal speed; any time scale other than 1 becomes 1.
            if (Input.GetKeyDown(KeyCode.P))
            {
                if (Time.timeScale == 1)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            }
        }

        #endregion

        private bool IsKeysCombinationPressed()
        {
            // An empty setting means LeftShift plus Space, and every listed key must be held at
            // once.
            KeyCode[] comb = settings.KeysCombination;
            if (comb.Length == 0)
            {
                comb = new KeyCode[] { KeyCode.LeftShift, KeyCode.Space };
            }

            foreach (KeyCode key in comb)
            {
                if (!Input.GetKey(key)) return false;
            }

            return true;
        }

        private IEnumerator MainCoroutine(System.Action callback)
        {
            // BackupState must run first, because it records the window size, display mode and
            // time scale that the resizes and restore steps read.
            BackupState();
            FreezeTime();
            captureCount++;

            Resolution[] resolutions = settings.Resolutions;

            // Mobile platforms and an empty resolution list skip resizing and capture once at the
            // window size recorded by BackupState, with superSize 1.
            if (Application.isMobilePlatform || resolutions.Length == 0)
            {
                yield return StartCoroutine(CaptureCoroutine(windowResolution, 1));
            }
            else
            {
                foreach (Resolution res in resolutions)
                {
                    // Entries with Use off are skipped silently; sizes below 10 pixels are skipped
                    // with a warning.
                    if (!res.Use) continue;

                    if (res.Width < 10 || res.Height < 10)
                    {
                        LogMessage(res.Name + "'s width or height is less than 10. This resolution is not supported, so it'll be ignored.", LogMode.Warning);
                        continue;
                    }

                    // Cameras with a targetTexture are switched off around each resize and
                    // switched back on a frame after it. The waits use realtime because timeScale
                    // is 0 here, which would stall WaitForSeconds.
                    ToggleCameras(false);
                    yield return new WaitForSecondsRealtime(0.25f);
                    int superSize = SetResolution(res);
                    // These yields give Screen.SetResolution a frame to apply and the re-enabled
                    // cameras a frame to render before the capture.
                    yield return null;
                    ToggleCameras(true);
                    yield return null;
                    yield return StartCoroutine(CaptureCoroutine(res, superSize));
                }

                // After the last resolution, the window returns to its recorded size with the same
                // camera toggling.
                ToggleCameras(false);
                yield return new WaitForSecondsRealtime(0.25f);
                ResetResolution();
                yield return null;
                ToggleCameras(true);
            }

            // RestoreTime uses the scale saved in BackupState, so a game paused before the run
            // stays paused.
            RestoreTime();
            RestoreAnimators();
            RestoreCanvases();

            // Cleared before the callback so the key combination can start a new run again.
            mainCoroutine = null;
            if (callback != null) callback();
        }

        private IEnumerator CaptureCoroutine(Resolution res, int superSize)
        {
            // With a language adapter, each language from 0 to Count-1 is applied in turn and
            // captured, and the language active beforehand is then put back.
            if (languageAdapter != null)
            {
                languageAdapter.Backup();

                for (int i = 0; i < languageAdapter.Count; i++)
                {
                    languageAdapter.SetLanguage(i);
                    LogMessage("Language changed to: " + languageAdapter.Current(), LogMode.All);

                    // The frame before the capture lets the language change be laid out and drawn.
                    yield return null;
                    CaptureFrame(res, superSize);

                    yield return null;
                }
                
                LogMessage("Resetting language", LogMode.All);
                languageAdapter.Restore();
            }
            else
            {
                CaptureFrame(res, superSize);
            }

            // This final yield means a run always spans at least one frame, even when Count is
            // zero. Capture's assignment to mainCoroutine therefore happens before MainCoroutine
            // clears it.
            yield return null;
        }

        private void BackupState()
        {
            // The window size and full-screen flag are recorded so ResetResolution can put them
            // back. Screen.currentResolution gives the display mode used as the size cap.
            windowResolution = GameViewAccess.GetCurrentSize();
            screenResolution = Screen.currentResolution;
            userFullScreen = Screen.fullScreen;

            gameTimeScale = Time.timeScale;
            gameCameras = FindObjectsOfType<Camera>();

            // Cleared first because Dictionary.Add throws on a key left over from an earlier run.
            // Normal update mode ties each animator to scaled time, so timeScale 0 holds it still.
            animators.Clear();
            Animator[] animsArr = FindObjectsOfType<Animator>();
            foreach (Animator anim in animsArr)
            {
                animators.Add(anim, anim.updateMode);
                anim.updateMode = AnimatorUpdateMode.Normal;
            }

            // Screen-space overlay canvases are switched to camera space on overlayCamera, which
            // is activated just above. Canvases already in another mode are left alone, and
            // RestoreCanvases reverses both changes.
            overlayCamera.gameObject.SetActive(true);
            Canvas[] canvasesArr = FindObjectsOfType<Canvas>();
            overlayCanvases.Clear();
            foreach (Canvas canvas in canvasesArr)
            {
                if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    overlayCanvases.Add(canvas);
                    canvas.renderMode = RenderMode.ScreenSpaceCamera;
                    canvas.worldCamera = overlayCamera;
                }
            }
        }

        private void FreezeTime()
        {
            Time.timeScale = 0;
        }

        private void RestoreTime()
        {
            Time.timeScale = gameTimeScale;
        }

        private void ToggleCameras(bool state)
        {
            // Only cameras rendering to a texture are toggled; cameras drawing to the screen stay
            // active.
            foreach (Camera cam in gameCameras)
            {
                if (cam.targetTexture != null) cam.gameObject.SetActive(state);
            }
        }

        private void RestoreAnimators()
        {
            foreach (KeyValuePair<Animator, AnimatorUpdateMode> entry in animators)
            {
                entry.Key.updateMode = entry.Value;
            }
        }

        private void RestoreCanvases()
        {
            foreach (Canvas canvas in overlayCanvases)
            {
                // Every canvas listed was in overlay mode before the run, so overlay is the mode
                // restored.
                canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                canvas.worldCamera = null;
            }
            overlayCamera.gameObject.SetActive(false);
        }

        private int SetResolution(Resolution resolution)
        {
            LogMessage("Setting resolution to: " + resolution, LogMode.All);
            // The returned factor is later passed to CaptureScreenshot, so a resolution larger
            // than the display is captured from a reduced window. The adapter receives the
            // requested size, not the reduced window size.
            int superSize = GameViewAccess.SetSize(resolution, screenResolution);
            if (resolutionAdapter != null) resolutionAdapter.OnResolutionChanged(resolution);
            return superSize;
        }

        private void ResetResolution()
        {
            LogMessage("Resetting resolution to: " + windowResolution, LogMode.All);
            // Unlike the capture resizes, this restores the recorded full-screen flag and the
            // display's refresh rate. The adapter receives a freshly named copy of the window
            // size.
            GameViewAccess.SetSize(windowResolution, screenResolution, userFullScreen, screenResolution.refreshRate);
            if (resolutionAdapter != null) resolutionAdapter.OnResolutionChanged(new Resolution(windowResolution.Width, windowResolution.Height));
        }

        private void CaptureFrame(Resolution res, int superSize)
        {
            // With no language adapter the language folder is ".", so the path has no language
            // level.
            string lang = ".";
            if (languageAdapter != null) lang = SanitizeForFileName(languageAdapter.Current());

            string basePath = string.Empty;
            string screenshotsFolder = settings.Path;
            // A configured Path is ignored on mobile platforms. The default Screenshots folder
            // sits under persistentDataPath on mobile, one level above dataPath in a Windows
            // player, and two levels above it in a macOS player. On other platforms, including the
            // Editor, it is relative to the working directory.
            if (Application.isMobilePlatform || screenshotsFolder.Length == 0)
            {
                screenshotsFolder = "Screenshots";

                if (Application.isMobilePlatform)
                {
                    basePath = Application.persistentDataPath + "/";
                }
                else if (Application.platform == RuntimePlatform.OSXPlayer)
                {
                    basePath = Application.dataPath + "/../../";
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    basePath = Application.dataPath + "/../";
                }
            }

            // Example: a resolution named "HD/Wide" becomes the folder "HD-Wide", and an empty
            // name falls back to the "1920x1080" form from ToString.
            string resName = SanitizeForFileName(res.Name);
            if (resName.Length == 0) resName = res.ToString();
            string path = string.Format("{0}/{1}/{2}", screenshotsFolder, lang, resName);


            try
            {
                // Example: run 3 capturing 1920x1080 named "Full HD" in language english, with no
                // Path in a Windows player, saves <dataPath>/../Screenshots/english/Full
                // HD/1920x1080_3.png.
                System.IO.Directory.CreateDirectory(basePath + path);
                // On mobile the directory is created under persistentDataPath, but
                // CaptureScreenshot gets the relative path, which it resolves against
                // persistentDataPath on those platforms.
                string fullPath = !Application.isMobilePlatform ? basePath + path : path;
                string fileName = string.Format("{0}/{1}_{2}.png", fullPath, res.ToString(), captureCount);
                // superSize multiplies the window size, so a window halved by
                // GameViewAccess.SetSize still yields a full-size image.
                Application.CaptureScreenshot(fileName, superSize);
                LogMessage("Saved image as: " + fileName, LogMode.All);
            }
            catch (System.Exception ex)
            {
                // A failure is logged as an error and the run moves on to the next capture.
                LogMessage(ex.Message + "\n" + ex.StackTrace, LogMode.Error);
            }
        }

        private void LogMessage(string message, LogMode mode)
        {
            // Example: with logMode Warning, Error and Warning messages print while All messages
            // are dropped; None drops everything.
            if (logMode < mode) return;

            switch (mode)
            {
                case LogMode.Warning:
                    Debug.LogWarning(message);
                    break;

                case LogMode.Error:
                    Debug.LogError(message);
                    break;

                case LogMode.All:
                    Debug.Log(message);
                    break;
            }
        }

        private string SanitizeForFileName(string str)
        {
            // Both invalid path characters and invalid file-name characters become "-", so the
            // result works as a single folder name.
            foreach (char c in System.IO.Path.GetInvalidPathChars())
            {
                str = str.Replace(c, '-');
            }

            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                str = str.Replace(c, '-');
            }

            return str;
        }
    }
}
