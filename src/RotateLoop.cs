/*
 * Spins its object continuously; scaled deltaTime makes a zero timeScale halt it.
 */
using UnityEngine;

public class RotateLoop : MonoBehaviour
{
    private Vector3 rotation = new Vector3(2, 8, -1);

    private void Update()
    {
        transform.Rotate(rotation * Time.deltaTime);
    }
}
