/// <summary>
/// The skills that SkillSystem holds; a random kill reward is one of 1 to 7, never Nuclear.
/// </summary>
public enum Skill
{
    Nuclear = 0,
    AddSpeed = 1,
    MulFire = 2,
    Bigger = 3,
    Jump = 4,
    Obstancle = 5,
    Sheid = 6,
    Landmine = 7,
}
