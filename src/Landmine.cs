/*
 * Runs the item's base effect on the player, then starts the Landmine skill.
 */
using UnityEngine;

public class Landmine : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Landmine);
    }
}
