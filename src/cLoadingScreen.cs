/*
 * Drives app start-up as a frame-by-frame state machine. After a short delay it loads the Main
 * scene additively, and once that load has begun it warms up shader variants. It then waits for
 * the game manager to appear and loads the dungeon scenes for the chosen environment. When the
 * Main load and all dungeon loads are done, it makes the dungeon scene active and unloads the
 * Loading scene. Until then, the progress bar width follows the combined load progress on every
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class cLoadingScreen : MonoBehaviour
{
    /// <summary>
    /// States run in declaration order: each one waits in Update for its condition, then moves to
    /// the next, and DONE does nothing further.
    /// </summary>
    private enum eState
    {
        INIT,
        SHADERS,
        MAIN_SCENE,
        DUNGEON,
        DONE
    }

    /// <summary>
    /// Seconds spent in INIT before the Main scene load starts.
    /// </summary>
    public float m_DelayLoadingTime = 0.2f;
    private float m_fTimer;
    private eState m_State;
    /*
     * Since the loading screen is first in the build,
     * blanking out the white plane geometry by default
     * to avoid white flashes between scenes/app start.
     */
    private int m_BlankingCounter = 3;

    public Image m_ProgressBarFillImage;

    private AsyncOperation m_LoadingMainProgress;
    private List<AsyncOperation> m_LoadingDungeonProgress = new List<AsyncOperation>();

    private void Start()
    {
        // Moves the fill's right edge 1000 units inward before the first progress update sets its
        // size.
        Vector2 offsetMax = m_ProgressBarFillImage.rectTransform.offsetMax;
        offsetMax.x = -1000;
        m_ProgressBarFillImage.rectTransform.offsetMax = offsetMax;

        // Children stay hidden until the blanking counter in Update runs out.
        SetLoadingScreenVisible(false);
    }

    private void SetLoadingScreenVisible(bool visible)
    {
        foreach(Transform t in transform)
        {
            t.gameObject.SetActive(visible);
        }
    }

    private void Update()
    {
        // With the counter at 3, the decrements give 2, 1, 0 and then -1 on the fourth Update,
        // which shows the children once; after that the first test fails and the counter stops
        // changing.
        if(m_BlankingCounter >= 0 && (--m_BlankingCounter) < 0)
        {
            SetLoadingScreenVisible(true);
        }

        switch (m_State)
        {
            case eState.INIT:
                m_fTimer += Time.deltaTime;
                if (m_fTimer >= m_DelayLoadingTime)
                {
                    m_State = eState.SHADERS;
                    // Loads additively, so this Loading scene stays loaded and keeps updating
                    // while Main loads.
                    m_LoadingMainProgress = SceneManager.LoadSceneAsync("Main", LoadSceneMode.Additive);
                }
                break;
            case eState.SHADERS:
                // Progress above zero means the Main load has started; the shader collection is
                // optional, and warm-up is skipped when it is not found.
                if (m_LoadingMainProgress.progress > 0.0f)
                {
                    ShaderVariantCollection SVC = Resources.Load<ShaderVariantCollection>("ShaderVariants");
                    if (SVC != null)
                    {
                        SVC.WarmUp();
                    }
                    m_State = eState.MAIN_SCENE;
                }
                break;
            case eState.MAIN_SCENE:
                // Dungeon loading needs the game manager's chosen environment, so it waits until
                // the manager is available.
                if(cMasterManager.GetInstance().m_GameManager != null)
                {
                    m_State = eState.DUNGEON;
                    LoadDungeon();
                }
                break;
            case eState.DUNGEON:
                // Both conditions are needed: the dungeon loads can finish before Main, and
                // IsDungeonLoaded is false while no dungeon load has been started.
                if (m_LoadingMainProgress.isDone && IsDungeonLoaded())
                {
                    cMasterManager.GetInstance().m_GameManager.SetActiveDungeonScene();
                    SceneManager.UnloadScene("Loading");
                    m_State = eState.DONE;
                }
                break;
        }

        if(m_State != eState.DONE)
        {
            // Width runs from 25 at no progress to 940 at full. For example, Main done and one of
            // two dungeon loads half done gives (1 + 0.5) / 3 = 0.5 and a width of 25 + 457.5 =
            // 482.5.
            Vector2 vTemp = new Vector2(25.0f + GetLoadingProgress() * 915.0f, m_ProgressBarFillImage.rectTransform.sizeDelta.y);
            m_ProgressBarFillImage.rectTransform.sizeDelta = vTemp;
        }
    }

    /// <summary>
    /// Each of up to three operations adds a third of its own progress: Main, the environment load
    /// and the shared dungeon load. The sum reaches 1 only when all three finish.
    /// </summary>
    private float GetLoadingProgress()
    {
        float fProgress = 0.0f;
        if (m_LoadingMainProgress != null)
        {
            fProgress = m_LoadingMainProgress.progress / 3.0f;
        }

        for (int i = 0; i < m_LoadingDungeonProgress.Count; i++)
        {
            fProgress += m_LoadingDungeonProgress[i].progress / 3.0f;
        }

        return fProgress;
    }

    /// <summary>
    /// Loads the environment scene that matches the game manager's setting, and always loads the
    /// shared Dungeon scene. An environment outside the three cases loads only the shared scene, so
    /// progress then tops out at two thirds.
    /// </summary>
    private void LoadDungeon()
    {
        AsyncOperation DungeonEnvironmentProgress = null;

        eDungeonEnvironments eEnv = cMasterManager.GetInstance().m_GameManager.m_DungeonEnvironment;
        switch (eEnv)
        {
            case eDungeonEnvironments.AZTEC:
                DungeonEnvironmentProgress = SceneManager.LoadSceneAsync("Dungeon_Aztec", LoadSceneMode.Additive);
                break;
            case eDungeonEnvironments.ISLAND:
                DungeonEnvironmentProgress = SceneManager.LoadSceneAsync("Dungeon_Island", LoadSceneMode.Additive);
                break;
            case eDungeonEnvironments.DECK:
                DungeonEnvironmentProgress = SceneManager.LoadSceneAsync("Dungeon_Deck", LoadSceneMode.Additive);
                break;
        }

        AsyncOperation DungeonEnvironmentShared = SceneManager.LoadSceneAsync("Dungeon", LoadSceneMode.Additive);

        // Only started operations are tracked, so the progress sum and the done check cover just
        // those.
        if (DungeonEnvironmentProgress != null)
        {
            m_LoadingDungeonProgress.Add(DungeonEnvironmentProgress);
        }

        if(DungeonEnvironmentShared != null)
        {
            m_LoadingDungeonProgress.Add(DungeonEnvironmentShared);
        }
    }

    /// <summary>
    /// True only when at least one dungeon load was started and every one has finished.
    /// </summary>
    private bool IsDungeonLoaded()
    {
        if(m_LoadingDungeonProgress.Count > 0)
        {
            for (int i = 0; i < m_LoadingDungeonProgress.Count; i++)
            {
                if(!m_LoadingDungeonProgress[i].isDone)
                {
                    return false;
                }
            }
            return true;
        }

        return false;
    }
}
