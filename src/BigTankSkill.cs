/*
 * Runs the item's base effect on the player, then starts the Bigger skill.
 */
using UnityEngine;

public class BigTankSkill : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Bigger);
    }

}
