using UnityEngine;

public class FirstBarrier : MonoBehaviour {

    /// <summary>
    /// This is not a Unity message name, so it runs only when other code calls it.
    /// </summary>
    public void OnTriggerCollision(Collision o)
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
