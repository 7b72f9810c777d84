/*
 * Seat trigger under a SpacePlane. When an object tagged Player that has a PlayerSpace enters, the
 * trigger turns off its movement and collider and makes its rigidbody kinematic. It then parents
 * the object here at local zero and stores it in the SpacePlane field that matches type.
 */
using UnityEngine;

public class SubPlane : MonoBehaviour
{
    public PlaneType type;

    private SpacePlane sp;
    void Start()
    {
        // Finds SpacePlane on this object or one of its parents, once at start.
        sp = GetComponentInParent<SpacePlane>();
    }

    void OnTriggerEnter(Collider o)
    {
        if(o.tag=="Player")
        {
            PlayerSpace p = o.GetComponent<PlayerSpace>();

            if(p)
            {
                p.enabled = false;
                o.gameObject.transform.SetParent(transform);
                o.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                o.gameObject.GetComponent<CapsuleCollider>().enabled = false;
                // Being kinematic keeps physics from moving the occupant while it is seated;
                // SpacePlane.DropPlane undoes these steps.
                o.gameObject.GetComponent<Rigidbody>().isKinematic = true;

                if (type == PlaneType.Dirve)
                {
                    sp.Dirver = o.gameObject;
                }
                else if(type==PlaneType.Shoot1)
                {
                    sp.Shoot1 = o.gameObject;
                }
                else if (type == PlaneType.Shoot2)
                {
                    sp.Shoot2 = o.gameObject;
                }
                else if (type == PlaneType.Shoot3)
                {
                    sp.Shoot3 = o.gameObject;
                }
            }


        }
    }
}
