/*
 * Registers a new account. ResigetClick validates the id, password and repeated password, picks an
 * avatar index from seven toggles, connects if needed and sends a Resiget request.
 * ResigetClickBack maps the result code to a tip and, on success, returns to LoginPanel. REBth
 * also returns to LoginPanel without sending anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegPanel : PanelBase
{
    private InputField idInput;
    private InputField pwInput;
    private InputField repwInput;
    private Button loginBth;
    private Button reBth;
    private Toggle Head1;
    private Toggle Head2;
    private Toggle Head3;
    private Toggle Head4;
    private Toggle Head5;
    private Toggle Head6;
    private Toggle Head7;
    /// <summary>
    /// Keeps its value between clicks, so if no toggle is on, the previous choice is sent, starting
    /// at 0.
    /// </summary>
    int headIndex = 0;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "ResigetPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        idInput = skinTrans.Find("IDInput").GetComponent<InputField>();
        pwInput = skinTrans.Find("PWInput").GetComponent<InputField>();
        repwInput = skinTrans.Find("PWInput (1)").GetComponent<InputField>();
        loginBth = skinTrans.Find("LOBth").GetComponent<Button>();
        reBth = skinTrans.Find("REBth").GetComponent<Button>();
        Head1 = skinTrans.Find("Head1").GetComponent<Toggle>();
        Head2 = skinTrans.Find("Head2").GetComponent<Toggle>();
        Head3 = skinTrans.Find("Head3").GetComponent<Toggle>();
        Head4 = skinTrans.Find("Head4").GetComponent<Toggle>();
        Head5 = skinTrans.Find("Head5").GetComponent<Toggle>();
        Head6 = skinTrans.Find("Head6").GetComponent<Toggle>();
        Head7 = skinTrans.Find("Head7").GetComponent<Toggle>();
        loginBth.onClick.AddListener(ResigetClick);
        reBth.onClick.AddListener(OnClose);

    }
    public void OnClose()
    {
        PanelMgr.instance.OpenPanel<LoginPanel>("");
        Close();
    }
    public void ResigetClick()
    {
        // Checks run in this order and stop at the first failure: empty fields, mismatched
        // passwords, id shorter than 6, password shorter than 8, then non-alphanumeric characters
        // in the id and the password. For example, id "abc12" fails on length before its
        // characters are checked.
        if (idInput.text == string.Empty || pwInput.text == string.Empty)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名和密码不能为空");
            return;
        }
        if (pwInput.text != repwInput.text)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "两次密码不一样");
            return;
        }
        if (idInput.text.Length < 6)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名长度不够6个字符");
            return;
        }
        if (pwInput.text.Length < 8)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "密码长度不够8个字符");
            return;
        }
        string s = idInput.text;
        foreach (char c in s)
        {
            if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
            {
                continue;
            }
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名不能出现非英文和数字的字符");
            return;

        }
        s = pwInput.text;
        // Password "pass word" (9 characters) passes the length check but fails here on the space.
        foreach (char c in s)
        {
            if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9'))
            {
                continue;
            }
            PanelMgr.instance.OpenPanel<TipPanel>("", "密码不能出现非英文和数字的字符");
            return;

        }
        // The first toggle that is on wins, checked from Head1 to Head7.
        if (Head1.isOn)
        {
            headIndex = 1;
        }
        else if (Head2.isOn)
        {
            headIndex = 2;
        }
        else if (Head3.isOn)
        {
            headIndex = 3;
        }
        else if (Head4.isOn)
        {
            headIndex = 4;
        }
        else if (Head5.isOn)
        {
            headIndex = 5;
        }
        else if (Head6.isOn)
        {
            headIndex = 6;
        }
        else if (Head7.isOn)
        {
            headIndex = 7;
        }
        //向服务器发送连接协议
        if (NetMgr.connection.stat != Connect.Status.Connected)
        {
            // Same connect step as LoginPanel: host and port come from PlayerPrefs with the
            // defaults written here, and a failed connect shows a tip without sending.
            string host = PlayerPrefs.GetString("ServerHost", "203.0.113.10");
            int port = PlayerPrefs.GetInt("ServerPort", 1597);
            NetMgr.connection.pro = new ProtocoByte();
            if (!NetMgr.connection.Conect(host, port))
            {
                PanelMgr.instance.OpenPanel<TipPanel>("", "服务器连接失败");
                return;
            }

        }
        // Fields are sent as command name, id, password and avatar index; ResigetClickBack
        // receives the reply.
        ProtocoByte protocol = new ProtocoByte();
        protocol.AddString("Resiget");
        protocol.AddString(idInput.text);
        protocol.AddString(pwInput.text);
        protocol.AddInt(headIndex);
        NetMgr.connection.Send(protocol, ResigetClickBack);


    }
    public void ResigetClickBack(Protoco pb)
    {
        ProtocoByte protocol = (ProtocoByte)pb;
        int index = 0;
        string name = protocol.GetString(index, ref index);
        int i = protocol.GetInt(index, ref index);
        // On 0, the success tip opens, then LoginPanel, and this panel closes. -1, -2 and -3 give
        // specific tips, and any other code gives a generic failure tip, leaving this panel open.
        if (i == 0)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "注册成功");
            PanelMgr.instance.OpenPanel<LoginPanel>("");
            Close();

        }
        else if (i == -1)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "名字有非法字符");
        }
        else if (i == -2)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名已经被注册");
        }
        else if (i == -3)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "服务器出错");
        }
        else
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "注册失败");
        }
    }
}
