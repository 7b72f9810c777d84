/*
 * Moves this object every frame from keyboard input chosen by type: Player1 uses the Horizontal
 * and Vertical axes and Player2 uses the arrow keys, at 10 units per second along local axes.
 */
using UnityEngine;

public class PlayerSpace : MonoBehaviour
{

    public PlayerType type;
    void Start()
    {

    }
    void Update()
    {

        if (type == PlayerType.Player1)
        {
            float x = Input.GetAxis("Horizontal");//左右。a d
            // Translate works in local space, and the axis value between -1 and 1 scales the
            // speed, so full right gives 10 units per second.
            transform.Translate(Vector3.right * x * Time.deltaTime * 10);
            float y = Input.GetAxis("Vertical");//前后w s
            transform.Translate(Vector3.forward * y * Time.deltaTime * 10);
        }
        else if(type==PlayerType.Player2)
        {
            // Each key is checked separately, so opposite arrows held together cancel out.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                transform.Translate(Vector3.forward * Time.deltaTime * 10);
            }
            
            if (Input.GetKey(KeyCode.DownArrow))
            {
                transform.Translate(Vector3.back * Time.deltaTime * 10);
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                transform.Translate(Vector3.left * Time.deltaTime * 10);
            }
            
            if (Input.GetKey(KeyCode.RightArrow))
            {
                transform.Translate(Vector3.right * Time.deltaTime * 10);
            }
        }
    }
}
