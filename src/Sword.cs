using UnityEngine;

/// <summary>
/// The player's blade: like a bullet, it reports a hit on an enemy player, sent only by the
/// locally controlled swordsman.
/// </summary>
public class Sword : MonoBehaviour
{
    [HideInInspector]
    public GameObject FirePlayer;

    public float Damage = 25;

    void OnTriggerEnter(Collider col)
    {
        Player player = col.gameObject.GetComponent<Player>();
        Player owner = FirePlayer.GetComponent<Player>();
        if (player != null && col.gameObject != FirePlayer && owner.playercontol == Player.PlayerContol.player && owner.playerCamp != player.playerCamp)
        {
            player.SendHit(player.name, Damage);
        }
    }
}
