/*
 * Forwards an animation event to the free gift screen to start its chest movement.
 */
using UnityEngine;

public class cFreeGiftScreenAnimationEvents : MonoBehaviour
{
    public cFreeGiftScreen m_Screen;
	
    public void StartChest()
    {
        m_Screen.BeginChestMovement();
    }
}
