/*
 * Runs the item's base effect on the player, then starts the MulFire skill.
 */
using UnityEngine;

public class MultFireSkill : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.MulFire);
    }
}
