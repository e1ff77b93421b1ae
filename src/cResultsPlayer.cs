/*
 * Shows the equipped character on the results screen. Each enable destroys any previous copy,
 * instantiates the equipped prefab under this object with a reset local transform, puts it on the
 * UI layer and starts the idle animation. PlayAnim switches to the high score animation.
 */
using UnityEngine;

public class cResultsPlayer : MonoBehaviour
{
    private GameObject m_CharacterObject;
    private Animator m_Animator;

    private void OnEnable()
    {
        SetupPlayer();
        PlayAnim(false);
    }

    private void SetupPlayer()
    {
        if (m_CharacterObject != null)
        {
            GameObject.Destroy(m_CharacterObject);
        }

        m_CharacterObject = GameObject.Instantiate(cMasterManager.GetInstance().m_CharacterManager.m_EquippedCharacter.m_CharacterPrefab);
        m_CharacterObject.transform.SetParent(transform);
        m_CharacterObject.transform.localScale = Vector3.one;
        m_CharacterObject.transform.localEulerAngles = Vector3.zero;
        m_CharacterObject.transform.localPosition = Vector3.zero;

        m_Animator = m_CharacterObject.transform.GetComponentInChildren<Animator>(true);

        cObjectPool.SetObjectsLayer(m_CharacterObject, "UI");
    }

    public void PlayAnim(bool celebrate)
    {
        if (m_Animator != null)
        {
            // Triggers need an Animator in the prefab; without one, both calls do nothing.
            m_Animator.SetTrigger(celebrate == false ? "result_screen_idle" : "result_screen_hi_score");
        }
    }
}
