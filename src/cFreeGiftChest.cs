/*
 * Component holding only a reference to the prize holder object.
 */
using UnityEngine;

public class cFreeGiftChest : MonoBehaviour
{
  public GameObject m_PrizeHolder;
}
