using UnityEngine;

/// <summary>
/// The view-range sphere of a player: an enemy inside it is shown to the owner's camp by moving its
/// meshes to that camp's layer, and hidden again on leaving by moving them back to its own.
/// </summary>
public class ViewWar : MonoBehaviour
{
    [HideInInspector]
    public Player player;

    void OnTriggerEnter(Collider o)
    {
        Player enemy = o.gameObject.GetComponent<Player>();
        if (enemy != null && player != null && enemy.playerCamp != player.playerCamp)
        {
            enemy.ToggleMesh(CampLayer(player.playerCamp));
        }
    }

    void OnTriggerExit(Collider o)
    {
        Player enemy = o.gameObject.GetComponent<Player>();
        if (enemy != null && player != null && enemy.playerCamp != player.playerCamp)
        {
            enemy.ToggleMesh(CampLayer(enemy.playerCamp));
        }
    }

    /// <summary>
    /// The layers that Player.Respawn gives each camp's meshes, which the other camp's camera hides.
    /// </summary>
    static int CampLayer(Player.PlayerCamp camp)
    {
        return camp == Player.PlayerCamp.Red ? 12 : 13;
    }
}
