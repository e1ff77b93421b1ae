/*
 * Base for receiving a string-carrying event, which subclasses override.
 */
using UnityEngine;

public class cAnimationEventCallback : MonoBehaviour {

	public virtual void OnEvent(string data)
    {
    }    
}
