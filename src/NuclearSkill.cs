using UnityEngine;

public class NuclearSkill : Item {

    /// <summary>
    /// The nuclear pickup that the map places on SpawnNuclear: it grants the Nuclear skill.
    /// </summary>
    public override void DoSomething(Player p)
    {
        base.DoSomething(p);
        SkillSystem._instance.Init(Skill.Nuclear);
    }

}
