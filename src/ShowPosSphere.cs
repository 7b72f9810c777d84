/*
 * Grows by 0.5 on each axis every physics step and destroys itself after DestoryTimer seconds. At
 * a 0.02 s step, 4 seconds adds about 100 to each axis of the scale.
 */
using UnityEngine;

public class ShowPosSphere : MonoBehaviour {

    public float DestoryTimer = 4;
    void Start()
    {
        Destroy(this.gameObject,DestoryTimer);
    }
    void FixedUpdate()
    {
        transform.localScale += new Vector3(0.5f, 0.5f, 0.5f);
    }
}
