/*
 * Base for tutorial steps. Unity's Awake hands setup to each subclass's AdditionalAwake.
 * Completion is read from and written to the player's save data under m_TutorialType cast to an
 * int, so tutorials with the same type share one completion flag.
 */
using UnityEngine;

public abstract class cTutorial : MonoBehaviour
{
    [HideInInspector]
    public cTutorialManager.eTutorialIndex m_TutorialType;

    public abstract bool StartTutorial();
    public abstract bool IsTutorialActive();
    public abstract void ProgressTutorial();
    public abstract void ContinuePressed();

    private void Awake()
    {
        AdditionalAwake();
    }

    protected abstract void AdditionalAwake();

    public void SetComplete()
    {
        cSaveDataComponent_Player.GetInstance().GetSaveData().SetHasCompletedTutorial((int)m_TutorialType, true);
    }

    public bool HasCompletedTutorial()
    {
        return cSaveDataComponent_Player.GetInstance().GetSaveData().GetHasCompletedTutorial((int)m_TutorialType);
    }

    public void LogTelemetry(string stageName)
    {
        cMasterManager.GetInstance().m_TutorialManager.LogTelemetry(stageName);
    }
}
