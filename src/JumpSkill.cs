/*
 * Runs the item's base effect on the player, then starts the Jump skill.
 */
using UnityEngine;

public class JumpSkill : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Jump);
    }

}
