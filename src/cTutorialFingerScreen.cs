/*
 * Tutorial pointer overlay. OnAwake comes from the IAwake interface, not from Unity. It caches the
 * animator, hides the finger, registers with the tutorial manager and resets the finger to the
 * local origin.
 */
using UnityEngine;

public class cTutorialFingerScreen : MonoBehaviour, IAwake
{
    public GameObject m_Background;
    public GameObject m_FingerHolder;

    private Animator m_Animator;

    public void OnAwake()
    {
        // Runs before the holder is hidden, since GetComponentInChildren without true skips
        // inactive objects.
        m_Animator = transform.GetComponentInChildren<Animator>();

        m_FingerHolder.SetActive(false);

        cMasterManager.GetInstance().m_TutorialManager.RegisterFingerScreen(this);
        this.SetFingerPosition(Vector3.zero);
    }

    public void ShowFinger(string trigger, bool showBackground)
    {
        m_FingerHolder.SetActive(true);

        m_Animator.SetTrigger(trigger);

        ShowBackground(showBackground);

    }

    public void HideFinger()
    {
        m_FingerHolder.SetActive(false);
    }

    public void ShowBackground(bool show)
    {
        m_Background.SetActive(show);
    }

    public void SetFingerPosition(Vector3 position)
    {
        m_FingerHolder.transform.localPosition = position;
    }
}
