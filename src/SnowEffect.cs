using UnityEngine;

public class SnowEffect : MonoBehaviour {

    /// <summary>
    /// Ends the effect when a player-controlled unit leaves the trigger; other units are ignored.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player userInfomation = other.gameObject.GetComponent<Player>();
            if (userInfomation.playercontol == Player.PlayerContol.player)
            {
                userInfomation.ResnumeEffect();
            }
        }
    }
    
    /// <summary>
    /// Runs on every physics step while the unit is inside, so SonwEffect is applied repeatedly,
    /// not once on entry.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            Player userInfomation = other.gameObject.GetComponent<Player>();
            if (userInfomation.playercontol == Player.PlayerContol.player)
            {
            userInfomation.SonwEffect();
            }
        }
    }
}
