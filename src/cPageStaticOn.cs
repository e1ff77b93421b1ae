/*
 * The same pattern for the in-transition: each state update reports TransitionInComplete to the
 * cached cPage.
 */
using UnityEngine;

public class cPageStaticOn : StateMachineBehaviour
{
  private cPage m_CurrentPage = null;

  override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (m_CurrentPage == null)
    {
      m_CurrentPage = animator.gameObject.GetComponent<cPage>();
    }

    m_CurrentPage.TransitionInComplete();
  }
}
