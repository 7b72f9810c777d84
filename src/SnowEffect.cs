using UnityEngine;

public class SnowEffect : MonoBehaviour {

    /// <summary>
    /// Ends the effect when a player-controlled unit leaves the trigger; other units are ignored.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player player = other.gameObject.GetComponent<Player>();
            if (player.playercontol == Player.PlayerContol.player)
            {
                player.ResumeEffect();
            }
        }
    }
    
    /// <summary>
    /// Runs on every physics step while the unit is inside, so Player.SnowEffect is applied
    /// repeatedly, not once on entry.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player player = other.gameObject.GetComponent<Player>();
            if (player.playercontol == Player.PlayerContol.player)
            {
            player.SnowEffect();
            }
        }
    }
}
