/*
 * Solid barrier that sends 5 damage to a tagged player when a collision with it begins. Continued
 * contact deals no further damage.
 */
using UnityEngine;

public class FirstBarrier : MonoBehaviour {

    public void OnCollisionEnter(Collision o)
    {
        if (o.collider.tag == "Player")
        {
            Player player = o.collider.GetComponent<Player>();
            if (player)
            {
                player.SendHit(player.name, 5);

            }
        }
    }
}
