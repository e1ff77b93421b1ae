/*
 * Animator state behaviour that, on every update of its state, tells the cPage on the animated
 * object that its out-transition has finished. The page lookup is cached after the first call.
 */
using UnityEngine;

public class cPageStaticOff : StateMachineBehaviour
{
  private cPage m_CurrentPage = null;

  override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
  {
    if (m_CurrentPage == null)
    {
      m_CurrentPage = animator.gameObject.GetComponent<cPage>();
    }    

    m_CurrentPage.TransitionOutComplete();        
  }
}
