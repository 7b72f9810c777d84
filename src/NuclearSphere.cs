using UnityEngine;

/// <summary>
/// The sphere a nuclear carrier takes along: an enemy player that it touches is destroyed, reported
/// only by the locally controlled carrier.
/// </summary>
public class NuclearSphere : MonoBehaviour
{
    [HideInInspector]
    public GameObject FirePlayer;

    void OnTriggerEnter(Collider col)
    {
        Player player = col.gameObject.GetComponent<Player>();
        if (player == null || FirePlayer == null || col.gameObject == FirePlayer)
        {
            return;
        }
        Player owner = FirePlayer.GetComponent<Player>();
        if (owner.playercontol == Player.PlayerContol.player && owner.playerCamp != player.playerCamp)
        {
            // Twice the full hp stays lethal through a shield, which halves it.
            player.SendHit(player.name, player.MaxHp * 2);
        }
    }
}
