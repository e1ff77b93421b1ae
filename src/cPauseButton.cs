/*
 * On pointer down, before any click completes, switches on the input manager's TouchInputNextFrame
 * input blocker.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class cPauseButton : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        cMasterManager.GetInstance().m_InputManager.SetInputBlockerActive(cInputManager.InputBlocker.TouchInputNextFrame, true);
    }
}
