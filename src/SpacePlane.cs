/*
 * An object with four seats, a driver and three shooters, whose occupants are filled in by
 * SubPlane triggers. Each frame, every occupied seat runs its controls. The driver moves this
 * object with the movement axes. Each shooter turns its Shoot transform with mouse X and spawns a
 * bullet at that transform's FirePos child. Pressing E releases whoever sits in a seat and gives
 * back their own movement and physics.
 */
using UnityEngine;

public class SpacePlane : MonoBehaviour
{

    [HideInInspector]
    public GameObject Dirver;
    [HideInInspector]
    public GameObject Shoot1;
    [HideInInspector]
    public GameObject Shoot2;
    [HideInInspector]
    public GameObject Shoot3;

    public Transform DriverTran;
    public Transform Shoot1Tran;
    public Transform Shoot2Tran;
    public Transform Shoot3Tran;

    private GameObject Bullet;
    void Start()
    {
        Bullet = Resources.Load("Player/SpaceBullet") as GameObject;
    }
    void Update()
    {
        // A Unity object reference tests false once it is null or destroyed, so an empty seat
        // skips its controls.
        if (Dirver)
        {
            Dirve();
        }
        if (Shoot1)
        {
            Shoot_1();
        }
        if (Shoot2)
        {
            Shoot_2();
        }
        if (Shoot3)
        {
            Shoot_3();
        }
    }

    void Dirve()
    {
        float x = Input.GetAxis("Horizontal");//左右。a d
        transform.Translate(Vector3.right * x * Time.deltaTime * 10);
        float y = Input.GetAxis("Vertical");//前后w s
        transform.Translate(Vector3.forward * y * Time.deltaTime * 10);


        // The seat field is passed by ref so that DropPlane can clear that exact field.
        DropPlane(ref Dirver);
    }
    void DropPlane(ref GameObject obj)
    {
        // Every occupied seat checks the key, so holding E empties all of them in the same frame.
        if (Input.GetKey(KeyCode.E))
        {
            obj.GetComponent<PlayerSpace>().enabled = true;
            obj.GetComponent<CapsuleCollider>().enabled = true;
            obj.GetComponent<Rigidbody>().isKinematic = false;

            // The occupant moves 2 units along the seat's negative local z before unparenting, so
            // it leaves from beside the seat.
            obj.transform.localPosition += new Vector3(0, 0, -2);
            obj.transform.SetParent(null);
            obj = null;
        }
    }

    void Shoot_1()
    {
        // The turn rate is 120 degrees per second times the mouse X axis.
        Shoot1Tran.Rotate(Vector3.up * Input.GetAxis("Mouse X") * 120 * Time.deltaTime);
        if (Input.GetMouseButton(0))
        {
            // A bullet spawns in every frame the left button is held, so the fire rate follows the
            // frame rate.
            GameObject.Instantiate(Bullet, Shoot1Tran.Find("FirePos").position, Shoot1Tran.Find("FirePos").rotation);
        }
        DropPlane(ref Shoot1);
    }
    void Shoot_2()
    {
        Shoot2Tran.Rotate(Vector3.up * Input.GetAxis("Mouse X") * 120 * Time.deltaTime);
        if (Input.GetMouseButton(0))
        {
            GameObject.Instantiate(Bullet, Shoot2Tran.Find("FirePos").position, Shoot2Tran.Find("FirePos").rotation);
        }
        DropPlane(ref Shoot2);
    }
    void Shoot_3()
    {
        Shoot3Tran.Rotate(Vector3.up * Input.GetAxis("Mouse X") * 120 * Time.deltaTime);
        if (Input.GetMouseButton(0))
        {
            GameObject.Instantiate(Bullet, Shoot3Tran.Find("FirePos").position, Shoot3Tran.Find("FirePos").rotation);
        }
        DropPlane(ref Shoot3);
    }
}
