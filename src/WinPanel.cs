using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// End-of-match result panel. Init turns the server's outcome code and winning team into a local
/// Result code relative to MultiBattle.instance.teamIndex, and stores the money text. OnShowing
/// then fills the result, battle and kill/death labels from that code and GameMgr.game, and starts
/// the panel animation. It keeps the OK button hidden until a 3.1-second coroutine reveals it;
/// pressing OK returns to RoomLabPanel.
/// </summary>
public class WinPanel : PanelBase
{
    Button okBth;
    Slider timeSilder;
    bool isWin = false;
    private string KillBossPlayer;
    /// <summary>
    /// Winning team index; a value 10 above this client's team marks the QV outcome.
    /// </summary>
    private int WinTeamName;
    private string money;
    Animator anim;
    Text WinTeamTex;
    Text PersonText;
    Text BattleText;
    Text MoneyResultText;
    /// <summary>
    /// Local outcome code read by OnShowing: Same, TV, TF, V, F or QV. It stays null for an
    /// unrecognised outcome, and then the three result labels keep their defaults.
    /// </summary>
    private string Result;
    /// <summary>
    /// The arguments must be, in order, an outcome string, an int winning team and a money string.
    /// Casts on the wrong types throw.
    /// </summary>
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "winPanel";
        layer = PanelMgr.PanelLayer.Panel;
        if (arges.Length > 0)
        {
            string outcome = (string)arges[0];
            // Indices 1 and 2 are read from args, so at least three values are needed once any are
            // passed.
            WinTeamName = (int)args[1];
            if (outcome == "TS")
            {
                Result = "Same";

            }
            else if (outcome == "TF")
            {

                // For timed results TF and TV alike, only the team comparison decides the result,
                // so the incoming code just marks a time-out ending.
                if (WinTeamName.ToString() == MultiBattle.instance.teamIndex.ToString())
                {
                    Result = "TV";
                }
                else
                {
                    Result = "TF";
                }
            }
            else if (outcome == "TV")
            {
                if (WinTeamName.ToString() == MultiBattle.instance.teamIndex.ToString())
                {
                    Result = "TV";
                }
                else
                {
                    Result = "TF";
                }
            }
            else if (outcome == "F")
            {
                // F and V likewise become V when this client's team won and F otherwise.
                if (WinTeamName.ToString() == MultiBattle.instance.teamIndex.ToString())
                {
                    Result = "V";
                }
                else
                {
                    Result = "F";

                }
                // This check runs after the win/lose choice and overrides it. With teamIndex 1 and
                // WinTeamName 11, the comparison above gives F, then 11 - 10 = 1 turns it into QV.
                if (WinTeamName - 10 == MultiBattle.instance.teamIndex)
                {
                    Result = "QV";
                }
            }
            else if (outcome == "V")
            {
                if (WinTeamName.ToString() == MultiBattle.instance.teamIndex.ToString())
                {
                    Result = "V";
                }
                else
                {
                    Result = "F";
                }
                if (WinTeamName - 10 == MultiBattle.instance.teamIndex)
                {
                    Result = "QV";
                }
            }

            // money is shown verbatim as the coin reward text.
            money = (string)args[2];
        }
    }

    /// <summary>
    /// Init must have run first, since Result and money drive every label set here.
    /// </summary>
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        // A listener is added on each showing of this skin.
        okBth = skinTrans.Find("ok").gameObject.GetComponent<Button>();
        okBth.onClick.AddListener(CloseEvent);
        // Hidden here and re-enabled by WaitSomeSeconds, so the player cannot leave before the
        // result animation has played.
        okBth.gameObject.SetActive(false);
        timeSilder = skinTrans.Find("Slider").gameObject.GetComponent<Slider>();

        WinTeamTex = skinTrans.Find("FinalBoard/WinTeam/ContentText").gameObject.GetComponentInChildren<Text>();
        BattleText = skinTrans.Find("FinalBoard/BattleInfo/ContentText").gameObject.GetComponentInChildren<Text>();
        PersonText = skinTrans.Find("FinalBoard/Person/ContentText").gameObject.GetComponentInChildren<Text>();

        // Every branch shows the same kill/death line; they differ only in the headline text, its
        // colour and the battle description.
        if (Result == "Same")
        {
            WinTeamTex.text = "平局";
            WinTeamTex.color = Color.gray;
            BattleText.text = "双方的目标点都没有损失~";
            PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
        }
        else
        {
            if (Result == "TF")
            {
                WinTeamTex.text = "失败";
                WinTeamTex.color = Color.black;
                BattleText.text = "时间到了,你们的目标点血量少";
                PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
            }
            else if (Result == "TV")
            {
                WinTeamTex.text = "胜利";
                WinTeamTex.color = Color.red;
                BattleText.text = "时间到了,你们的目标点血量多";
                PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
            }
            else if (Result == "F")
            {

                WinTeamTex.text = "失败";
                WinTeamTex.color = Color.black;
                BattleText.text = "你们的目标点消失了";
                PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
            }
            else if (Result == "V")
            {
                WinTeamTex.text = "胜利";
                WinTeamTex.color = Color.red;
                BattleText.text = "你们的目标点坚持住了";
                PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
            }
            else
            {
                if (Result == "QF")
                {

                }
                else if (Result == "QV")
                {
                    WinTeamTex.text = "胜利";
                    WinTeamTex.color = Color.red;
                    BattleText.text = "你的气场太强了，对面已经被你吓跑了";
                    PersonText.text = "死亡次数:" + GameMgr.game.die + "\n击杀次数:" + GameMgr.game.killNum;
                }
            }

        }

        // The money line is set for every outcome, including an unrecognised one.
        MoneyResultText = skinTrans.Find("MoneyResultPanel/Text").GetComponent<Text>();
        MoneyResultText.text = "金币：" + money;

        anim = skinTrans.GetComponent<Animator>();
        // The coroutine runs on this panel's MonoBehaviour, so closing the panel early stops it.
        StartCoroutine(WaitSomeSeconds());
    }

    public override void Update()
    {
        base.Update();
    }


    IEnumerator WaitSomeSeconds()
    {
        anim.SetTrigger("Play");
        // Fixed delay matching the result animation before the OK button appears.
        yield return new WaitForSeconds(3.1f);
        okBth.gameObject.SetActive(true);
    }

    public void CloseEvent()
    {
        // The room panel is opened before this one closes.
        PanelMgr.instance.OpenPanel<RoomLabPanel>("");
        Close();
    }

}
