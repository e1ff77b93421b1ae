/*
 * Drives the dungeon player's jump and dig animations and attaches a pooled spade to the rig's
 * "spade_bone" child. CreateSpade takes a spade from the dungeon object manager, and DestroySpade
 * hands it back to the manager. Dig, ShowSpade and HideSpade only toggle the spade's visibility.
 * OnEnable resets the jump side and hides any attached spade, and Restart relies on this.
 */
using UnityEngine;

public class cDungeon_Player : MonoBehaviour
{
    CapsuleCollider m_Collider;
    Animator m_Animator;
    Transform m_SpadeBone;

    public GameObject m_Spade;
    
    /// <summary>
    /// Which jump side the next OnPlayerMove requests. It flips after each move.
    /// </summary>
    bool m_bLeftJump;

    void Awake()
    {
        m_Collider = GetComponentInChildren<CapsuleCollider>();
        m_Animator = GetComponentInChildren<Animator>();
        // Looked up again in CreateSpade if it is still null here.
        m_SpadeBone = cObjectPool.FindTransformChild(transform, "spade_bone");
    }

    void OnEnable()
    {
        m_bLeftJump = false;
        if (m_Spade != null)
        {
            m_Spade.SetActive(false);
        }
    }

    void OnDestroy()
    {
        DestroySpade();
    }

    /// <summary>
    /// Deactivating and then reactivating runs OnDisable and OnEnable. This resets m_bLeftJump and
    /// hides the spade without destroying anything.
    /// </summary>
    public void Restart()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    public void CreateSpade()
    {
        // Any spade already held goes back to the pool first, so the player never keeps two.
        DestroySpade();

        if (m_SpadeBone == null)
        {
            m_SpadeBone = cObjectPool.FindTransformChild(transform, "spade_bone");
        }

        if (m_SpadeBone != null)
        {
            cDungeon_ObjectManager objectManager = cDungeon_ObjectManager.GetInstance();
            if (objectManager != null)
            {
                m_Spade = cDungeon_ObjectManager.GetInstance().GetObject(eObjectTypes.OBJECT_TYPE_SPADE, true);
                if (m_Spade != null)
                {
                    // Passing false keeps the spade's local offset, so it sits relative to the
                    // bone rather than at its old world position.
                    m_Spade.transform.SetParent(m_SpadeBone, false);
                }
            }
        }
    }

    public void DestroySpade()
    {
        if (m_Spade != null && cDungeon_ObjectManager.GetInstance() != null)
        {
            cDungeon_ObjectManager.GetInstance().AddObject(m_Spade, eObjectTypes.OBJECT_TYPE_SPADE);
            // Cleared only after a successful hand-back. If no manager exists, the reference is
            // kept.
            m_Spade = null;
        }
    }

    public void OnPlayerMove()
    {
        if (m_Animator != null)
        {
            // The first move after enabling sends JumpLeft false, the next sends true, and so on
            // alternately.
            m_Animator.SetBool("JumpLeft", m_bLeftJump);
            m_Animator.SetTrigger("Jump");
            m_bLeftJump = !m_bLeftJump;
        }
    }

    public void PlayAnim(string trigger) 
    {
        if (m_Animator != null)
        {
            m_Animator.SetTrigger(trigger);
        }
    }

    public void OnPositionReset(float fOffset)
    {
    }    

    public CapsuleCollider GetCollider()
    {
        return m_Collider;
    }

    public void Dig(bool bDig)
    {
        if (bDig)
        {            
            ShowSpade();
            PlayAnim("dig_start");

            cAudioManager.GetInstance().TryPlaySound(cAudioManager.eSound.SHOVEL_DIG, null, true);
        }
        else
        {            
            HideSpade();
            PlayAnim("idle");

            cAudioManager.GetInstance().StopSound(cAudioManager.eSound.SHOVEL_DIG, false);
        }
    }

    public void ShowSpade()
    {
        if (m_Spade != null)
        {
            m_Spade.SetActive(true);
        }
    }

    public void HideSpade()
    {
        if (m_Spade != null)
        {
            m_Spade.SetActive(false);
        }
    }

    public void SetSpadeLayer(string layer)
    {
        if (m_Spade != null)
        {
            cObjectPool.SetObjectsLayer(m_Spade, layer);
        }
    }
}
