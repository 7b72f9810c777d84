/*
 * Runs the item's base effect on the player, then starts the Obstancle skill.
 */
using UnityEngine;

public class ObstancleSkill : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Obstancle);
    }
}
