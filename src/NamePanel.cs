/*
 * Lets a logged-in player choose a show name, checks it locally, and sends it to the server with
 * GameMgr.game.id as a CreatShowName request. On success the reply opens RoomLabPanel and stores
 * the name; on failure it shows a tip and returns to LoginPanel.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text.RegularExpressions;
public class NamePanel : PanelBase
{
    private InputField idInput;
    private Button loginBth;
    string showname = string.Empty;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "NamePanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;

        idInput = skinTrans.Find("IDInput").GetComponent<InputField>();
        loginBth = skinTrans.Find("LOBth").GetComponent<Button>();
        loginBth.onClick.AddListener(LoginClick);
    }

    public bool IsSafe(string str)
    {
        // Returns false if the name contains any of the punctuation characters listed in the
        // character class.
        return !Regex.IsMatch(str, @"[》|《|<|>|?|^|&|+|=|-|_|$|￥|#|-|;|,|\/|\(|\)|\[|\]|\{|\}|%|@|\*|!|\']");
    }

    public void LoginClick()
    {
        showname = idInput.text;
        // Any character outside ASCII letters and digits stops the check. For example, "Player_1"
        // fails at the underscore.
        foreach (char c in showname)
        {
            if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
            {
                continue;
            }
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名不能出现非英文和数字的字符");
            return;

        }
        // Length must be 4 to 12 inclusive. An empty field passes the character loop and is caught
        // here as too short.
        if (showname.Length < 4)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "名字长度太短");
            return;
        }
        if (showname.Length > 12)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "名字长度太长");
            return;
        }
        if (!IsSafe(showname))
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "名字里面有非法字符");
            return;
        }
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("CreatShowName");
        protoco.AddString(GameMgr.game.id);
        protoco.AddString(showname);
        NetMgr.connection.Send(protoco, ReciveCreatShowName);
    }
    public void ReciveCreatShowName(Protoco pro)
    {
        Debug.Log("CeateNewName");
        ProtocoByte protoco = (ProtocoByte)pro;
        int index = 0;
        string protocoName = protoco.GetString(index, ref index);
        int i = protoco.GetInt(index, ref index);
        if (i == 0)
        {
            PanelMgr.instance.OpenPanel<RoomLabPanel>("", string.Empty);
            // The field holds the name captured at click time, so edits made while waiting for the
            // reply are not stored.
            GameMgr.game.showname = showname;
            Close();
        }
        else
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "创建失败");
            PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty, string.Empty);
            Close();
        }
    }
}
