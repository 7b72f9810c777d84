/*
 * Pickup base class. When the locally controlled player enters its trigger, it resets SkillSystem,
 * runs the subclass's DoSomething with that player, and hides every object in Meshs. Effect makes
 * this happen only once, and later entries are ignored. The pickup's own GameObject stays in the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : MonoBehaviour {

    public List<GameObject> Meshs = new List<GameObject>();

    private Vector3 qiQiuPos;
    private bool Effect;
    private bool Flying;

    void Start()
    {
      
    }

    void OnTriggerEnter(Collider o)
    {
        if (Effect)
        {
            return;
        }

        // Remote copies of players are skipped, so only the local player can collect the item.
        if (o.tag == "Player" && o.GetComponent<Player>().playercontol == Player.PlayerContol.player)
        {
            Player player = o.GetComponent<Player>();
            if (player != null)
            {

                SkillSystem._instance.ReInit();
                Effect = true;
                Flying = true;
                DoSomething(player);
                HideModel();
            }

        }
    }



    public virtual void DoSomething(Player p)
    {
    }

    private void HideModel()
    { 
        foreach(var t in Meshs)
        {
            t.gameObject.SetActive(false);
        }
    }

}
