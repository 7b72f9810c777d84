/*
 * Hurts any player object touching this trigger except the one stored in FirePlayer. It sends 1
 * damage on entry and 1 more on every physics step the player stays inside. The hit is reported
 * through that player's own SendHit, under its own name.
 */
using UnityEngine;

public class ChiLun : MonoBehaviour {

    [HideInInspector]
    public GameObject FirePlayer;
    void OnTriggerEnter(Collider o)
    {
        // FirePlayer is compared with the colliding GameObject itself, so only that exact object
        // is spared.
        if (o.gameObject.tag == "Player" && FirePlayer!=o.gameObject)
        {
            Player player = o.gameObject.GetComponent<Player>();
            if (player)
            {
                player.SendHit(player.name, 1);

            }
        }
    }

    void OnTriggerStay(Collider o)
    {
        if (o.gameObject.tag == "Player" && FirePlayer != o.gameObject)
        {
            Player player = o.gameObject.GetComponent<Player>();
            if (player)
            {
                player.SendHit(player.name, 1);
                
            }
        }
    }
}
