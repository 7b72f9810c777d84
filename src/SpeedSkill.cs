using UnityEngine;

public class SpeedSkill : Item {

    /// <summary>
    /// Runs the base pickup behaviour first, then grants the AddSpeed skill.
    /// </summary>
    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.AddSpeed);
    }

}
