/*
 * Runs the item's base effect on the player, then starts the Sheid skill.
 */
using UnityEngine;

public class SheidItemSkill : Item {

    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Sheid);
    }

}
