/*
 * Manages the single skill slot shown in the UI and passes its uses to the Player. Init loads a
 * pickup: a Nuclear pickup replaces the slot as a single use, while other types fill it only when
 * CanUse is 0 and get a per-type use count and icon. Use spends one charge and calls the matching
 * Player method. Further uses stay blocked until ResumSkills, 5 s later, reverts the timed effects
 * and reopens the slot. ShowInfo redraws the label after each step, and ReInit clears the slot so
 * a new pickup can be taken.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SkillSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so _instance points at the last SkillSystem to wake.
    /// </summary>
    public static SkillSystem _instance = null;

    public GameObject SkillIco;

    public GameObject SkillISlider;
    public GameObject SkillObstacle;
    public GameObject SkillLand;

    /// <summary>
    /// Chosen in Init for non-nuclear pickups; Use and ShowInfo switch on it.
    /// </summary>
    public Skill skillType;
    int skillRemain;

    /// <summary>
    /// Remaining uses of the current non-nuclear skill; ShowInfo hides the icon and the slider when
    /// it reaches 0.
    /// </summary>
    int useNum;

    [HideInInspector]
    public Player player;

    public int SkillRemain
    {
        get { return skillRemain; }
        set { skillRemain = value; }
    }
    /// <summary>
    /// Cooldown gate: false from a Use until ResumSkills runs. After a nuclear use it stays false
    /// until Init or ReInit sets it again.
    /// </summary>
    bool isCanUse = true;

    /// <summary>
    /// 0 means the slot is free and 1 means it is held. Init sets 1, and in this class only ReInit
    /// sets 0, so an emptied slot still refuses non-nuclear pickups until ReInit runs.
    /// </summary>
    public int CanUse;


    /// <summary>
    /// While set, Use and ShowInfo take their nuclear branch instead of the per-type one.
    /// </summary>
    public bool UseNuClear;
    void Awake()
    {
        _instance = this;
    }
    void Start()
    {
        SkillIco.gameObject.SetActive(false);
    }
    public void Init(Skill skillType)
    {
        

        if (skillType == Skill.Nuclear)
        {
            UseNuClear = true;

            // ReInit first clears any held skill and its count, so a nuclear pickup always
            // replaces it.
            ReInit();
           CanUse = 1;
            SkillISlider.gameObject.SetActive(true);
            SkillISlider.GetComponent<Slider>().value = 1f;

            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Speed");

            isCanUse = true;

            SkillIco.gameObject.SetActive(true);
            ShowInfo();
        }
        else
        {
                // A held non-nuclear skill blocks this pickup, even when it has no uses left,
                // because CanUse stays 1.
                if (CanUse == 0)   //可以使用
                {
                    SkillISlider.gameObject.SetActive(true);
                    SkillISlider.GetComponent<Slider>().value = 1f;
                     CanUse = 1;
                    isCanUse = true;
                    UseNuClear = false;

                    this.skillType = skillType;

                    // Use counts are 3 for AddSpeed, Bigger, Jump, Sheid and Landmine, 2 for
                    // MulFire and 1 for Obstancle; any other type keeps useNum as it was.
                    switch (skillType)
                    {
                        case Skill.AddSpeed:
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Speed");

                            useNum = 3;
                            break;
                        case Skill.MulFire:

                            useNum = 2;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/BigTank");

                            break;
                        case Skill.Bigger:
                            useNum = 3;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Eye");

                            break;
                        case Skill.Jump:

                            useNum = 3;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Jump");

                            break;
                        case Skill.Obstancle:
                            useNum = 1;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Obstancle");

                            break;
                        case Skill.Sheid:
                            useNum = 3;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Sheid");

                            break;
                        case Skill.Landmine:

                            useNum = 3;
                            (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/UI/Mine");

                            break;
                        default:
                            break;
                    }


                    SkillIco.gameObject.SetActive(true);
                    ShowInfo();
                }
            


        }
        
    }
    public void ReInit()
    {
        CanUse = 0;
        isCanUse = true;

        // Clears the label, the icon sprite and the count, hides the icon and the slider, and
        // resets the label color that the nuclear label turns red.
        SkillIco.GetComponentInChildren<Text>().text = string.Empty;
        (SkillIco.transform.Find("Ima")).GetComponent<Image>().sprite = null;
        SkillIco.gameObject.SetActive(false);
        useNum = 0;
        SkillISlider.gameObject.SetActive(false);
        SkillISlider.GetComponent<Slider>().value = 1f;
        SkillIco.GetComponentInChildren<Text>().color = Color.white;
    }

    void ShowInfo()
    {

        if (UseNuClear)
        {
            SkillIco.GetComponentInChildren<Text>().text = "核弹";
            SkillIco.GetComponentInChildren<Text>().color = Color.red;
        }
        else
        {
            // Example: after the last of three AddSpeed uses, useNum is 0, so the icon and the
            // slider hide while the label is still set with x0.
            if (useNum > 0)
            {
                SkillIco.gameObject.SetActive(true);
            }
            else
            {
                SkillIco.gameObject.SetActive(false);
                SkillISlider.gameObject.SetActive(false);
            }
            // The label is the skill name, an x and the remaining count, so AddSpeed with 2 uses
            // left reads 加速x2.
            switch (skillType)
            {
                case Skill.AddSpeed:
                    SkillIco.GetComponentInChildren<Text>().text = "加速" + "x" + useNum;
                    break;
                case Skill.MulFire:
                    SkillIco.GetComponentInChildren<Text>().text = "变身" + "x" + useNum;
                    break;
                case Skill.Bigger:
                    SkillIco.GetComponentInChildren<Text>().text = "视野" + "x" + useNum;
                    break;
                case Skill.Jump:
                    SkillIco.GetComponentInChildren<Text>().text = "跳跃" + "x" + useNum;
                    break;
                case Skill.Obstancle:
                    SkillIco.GetComponentInChildren<Text>().text = "雪人" + "x" + useNum;
                    break;
                case Skill.Sheid:
                    SkillIco.GetComponentInChildren<Text>().text = "盾牌" + "x" + useNum;
                    break;
                case Skill.Landmine:
                    SkillIco.GetComponentInChildren<Text>().text = "火堆" + "x" + useNum;
                    break;
                case Skill.Nuclear:
                    break;
                default:
                    break;
            }
        }
    }

    public void Use()
    {
        // The nuclear skill fires once: the icon hides, and isCanUse stays false until Init or
        // ReInit.
        if (UseNuClear)
        {
            if (isCanUse)
            {
                MultiBattle.instance.audioManager.PlayBth();
                isCanUse = false;
                player.FireNuclear();
                SkillIco.SetActive(false);
            }
        }
        else
        {
            if (useNum > 0)
            {


                // isCanUse blocks reuse until ResumSkills runs 5 s later. For example, the third of
                // three uses comes at least 10 s after the first.
                if (isCanUse)
                {
                    SkillISlider.GetComponent<Animator>().SetTrigger("Play");
                    MultiBattle.instance.audioManager.PlayBth();
                    isCanUse = false;
                    // The count drops before the effect runs, so the ShowInfo call below already
                    // shows the new count.
                    useNum--;
                    switch (skillType)
                    {
                        case Skill.AddSpeed:
                            player.AddSpeed();
                            break;
                        case Skill.MulFire:
                            player.BigTank();
                            break;
                        case Skill.Bigger:
                            player.AddSphere();
                            break;
                        case Skill.Jump:
                            player.Jump();
                            break;
                        case Skill.Obstancle:
                            player.SendSkillObstacle();
                            break;
                        case Skill.Sheid:
                            player.Sheid();
                            break;
                        case Skill.Landmine:
                            player.SendLandmine();
                            break;
                        default:
                            break;
                    }
                    ShowInfo();
                    // The type is passed in, so the revert matches the skill that was used even if
                    // a nuclear pickup replaces the slot in the meantime.
                    StartCoroutine(ResumSkills(skillType));
                }
            }
        }
    }

    IEnumerator ResumSkills(Skill type)
    {

        yield return new WaitForSeconds(5f);

        // Only AddSpeed and Bigger have effects reverted here; for the other skills this call just
        // ends the cooldown.
        switch (type)
        {
            case Skill.AddSpeed:
                player.ResumSpeed();
                break;
            case Skill.Bigger:
                player.SubSphere();
                break;
        }
        isCanUse = true;
        ShowInfo();
    }

    public void CreateObstacle(Vector3 pos, Vector3 rot)
    {
        GameObject temp = GameObject.Instantiate(SkillObstacle, pos, Quaternion.Euler(rot));
        // Spawned obstacles and mines are parented under MultiBattle.instance.mapTemps rather than
        // left at the scene root.
        temp.transform.parent = MultiBattle.instance.mapTemps.transform;
    }

    public void CreateMine(Vector3 pos, Vector3 rot, Player monster)
    {
        GameObject temp = GameObject.Instantiate(SkillLand, pos, Quaternion.Euler(rot));
        temp.transform.parent = MultiBattle.instance.mapTemps.transform;
    }



}
