/*
 * Sends 1000 damage to any object tagged Player that has a Player component and enters this
 * trigger, whoever controls it.
 */
using UnityEngine;

public class DestoryMapOut : MonoBehaviour {

     void OnTriggerEnter(Collider o)
     {
        if (o.gameObject.tag == "Player")
        {
            Player player = o.gameObject.GetComponent<Player>();
            if (player)
            {
                player.SendHit(player.name, 1000);

            }
        }
    }
}
