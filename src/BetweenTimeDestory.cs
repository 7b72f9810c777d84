/*
 * Destroys its own GameObject Timer seconds after Start runs.
 */
using UnityEngine;

public class BetweenTimeDestory : MonoBehaviour {

    public float Timer;
    void Start()
    {
        Destroy(gameObject,Timer);
    }
}
