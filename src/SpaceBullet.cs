/*
 * Moves this object forward along its own axis at 5 units per second.
 */
using UnityEngine;

public class SpaceBullet : MonoBehaviour
{
    void Update()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * 5);
    }
}
