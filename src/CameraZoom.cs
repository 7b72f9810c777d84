/*
 * A trigger zone that sets the main camera's orthographic size to Zoom while the locally
 * controlled player stays inside. When that player leaves, the size goes back to 12. The size has
 * a visible effect only while the camera is orthographic.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour { 
	    public int Zoom = 5;

    void OnTriggerStay(Collider o)
    {
        if (o.tag == "Player" && o.GetComponent<Player>().playercontol == Player.PlayerContol.player)
        {
            Camera.main.GetComponent<Camera>().orthographicSize = Zoom;  
        }
    }
	
	void OnTriggerExit(Collider o)
	{
        if (o.tag == "Player" && o.GetComponent<Player>().playercontol == Player.PlayerContol.player)
        {
            // 12 is fixed here, not the size the camera had before the player entered.
            Camera.main.GetComponent<Camera>().orthographicSize = 12;

        }

	}

	
}
