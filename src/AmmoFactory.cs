using UnityEngine;

/// <summary>
/// The map's ammo point: the local player that stays inside it gets a round each physics step,
/// up to its class's full load.
/// </summary>
public class AmmoFactory : MonoBehaviour {

    void OnTriggerStay(Collider o)
    {
        Player player = o.GetComponent<Player>();
        if (player != null && player.playercontol == Player.PlayerContol.player)
        {
            player.AddAmmo();
        }
    }
}
