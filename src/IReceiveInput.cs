using UnityEngine;

/// <summary>
/// Receiver of touch gestures from cInputManager; one is live at a time.
/// </summary>
public interface IReceiveInput
{
	float GetMinimumSwipeLength();
	void ProcessTapDown(Vector2 position);
	void ProcessTapUp(Vector2 start, Vector2 end);
	void ProcessSwipe(Vector2 start, Vector2 end);
}
