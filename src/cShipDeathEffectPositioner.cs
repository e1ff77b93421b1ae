using UnityEngine;

public class cShipDeathEffectPositioner : MonoBehaviour
{
  public GameObject m_ShipPieceToFollow;

  void OnEnable()
  {
    // Starts at the local origin until the first LateUpdate follows the piece.
    transform.localPosition = new Vector3(0, 0,0);
  }

  /// <summary>
  /// LateUpdate reads the piece after this frame's Update calls have run.
  /// </summary>
  void LateUpdate()
  {
    Vector3 piecePosition = m_ShipPieceToFollow.transform.localPosition;
    
    //Convert into a Top Down Map mode - Flatten, and swap z axis for y axis.
    Vector3 newPosition = new Vector3(piecePosition.x, 0, -piecePosition.y);
    transform.localPosition = newPosition;

  }
}
