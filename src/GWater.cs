/*
 * A hazard that lifts and hurts only the locally controlled player. isCollison enables the
 * solid-collider handlers and isTrigger enables the trigger handlers. In both, isFly adds an
 * upward force of Force. Damage is sent when a collision begins, when the player enters the
 * trigger, and on every physics step inside the trigger. Continued solid contact only lifts and
 * sends no damage.
 */
using UnityEngine;

public class GWater : MonoBehaviour {

    public bool isTrigger;
    public bool isFly = true;
    public float Force = 200f;
    public float Damage = 10;
    public bool isCollison = true;

    void OnCollisionEnter(Collision other)
    {
        if (isCollison)
        {
            if (other.gameObject.tag == "Player")
            {
                Player p = other.gameObject.GetComponent<Player>();
                if (p.playercontol == Player.PlayerContol.player)
                {
                    if (isFly)
                    {
                        Rigidbody _ri = other.gameObject.GetComponent<Rigidbody>();
                        // AddForce uses ForceMode.Force by default, so the 200 is applied over a
                        // single physics step and not as an impulse.
                        _ri.AddForce(Vector3.up * Force);
                    }
                    if (p != null)
                    {
                        p.SendHit(p.name, Damage);
                    }
                }

            }
        } 
    }
    /// <summary>
    /// While contact continues, the lift keeps being added but no further damage is sent.
    /// </summary>
    void OnCollisionStay(Collision other)
    {
        if (isCollison)
        {
            if (other.gameObject.tag == "Player")
            {
                Player p = other.gameObject.GetComponent<Player>();
                if (p.playercontol == Player.PlayerContol.player)
                {
                    if (isFly)
                    {
                        Rigidbody _ri = other.gameObject.GetComponent<Rigidbody>();
                        _ri.AddForce(Vector3.up * Force);
                    }
                }

            }
        }


    }


    void OnTriggerEnter(Collider other)
    {
        if (isTrigger)
        {
            if (other.gameObject.tag == "Player")
            {
                Player p = other.gameObject.GetComponent<Player>();
                if (p.playercontol == Player.PlayerContol.player)
                {
                    if (isFly)
                    {
                        Rigidbody _ri = other.gameObject.GetComponent<Rigidbody>();
                        _ri.AddForce(Vector3.up * Force);
                    }
                    

                    if(p!=null)
                    {
                        p.SendHit(p.name, Damage);
                    }
                }

            }
        }
		
    }

    /// <summary>
    /// The isTrigger test guards the whole following if, because it has no braces. With a Damage of
    /// 10 and a 0.02 s step, a player who stays inside receives 500 per second.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
         if (isTrigger)
        if (other.gameObject.tag == "Player")
        {
            Player p = other.gameObject.GetComponent<Player>();
            if(p.playercontol==Player.PlayerContol.player)
            {
                if(p!=null)
                {
                    // Here damage is sent before the force, the reverse of the entry handlers.
                    // Neither step depends on the other.
                    p.SendHit(p.name, Damage);
                }
                if(isFly)
                {
                    Rigidbody _ri = other.gameObject.GetComponent<Rigidbody>();
                    _ri.AddForce(Vector3.up*Force);
                }
            }

         }

    }

     
          
}
