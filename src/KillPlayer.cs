/*
 * Hurts the locally controlled player by two routes, each switched on by its own flag. A collision
 * that begins sends 20 damage, and leaving the trigger sends 120.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour {

    public bool IsTrigger;
    public bool IsCollision;

    void OnCollisionEnter(Collision o)
    {
        if (!IsCollision)
        {
            return;
        }

        if (o.gameObject.tag == "Player")
        {
            Player player = o.gameObject.GetComponent<Player>();
            // Unity's bool test on player is false both when the component is missing and when it
            // has been destroyed.
            if (player && player.playercontol==Player.PlayerContol.player)
            {
                 player.SendHit(player.name, 20);

            }
        }
    }

    /// <summary>
    /// Only leaving counts: entering or staying inside this trigger does nothing.
    /// </summary>
    void OnTriggerExit(Collider o)
    {
        if (!IsTrigger)
        {
            return;
        }
        if (o.tag == "Player")
        {
            Player player = o.GetComponent<Player>();
            if (player && player.playercontol == Player.PlayerContol.player)
            {

                player.SendHit(player.name, 120);

            }

        }
    }
}
