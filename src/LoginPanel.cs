/*
 * Collects an account id and password, connects to the server if needed, sends a login request,
 * and routes the player by the reply. OnShowing fills the fields from PlayerPrefs and registers a
 * listener for server notices. LoginClick validates and sends. LoginBack reads the result code,
 * saves the remembered credentials and opens NamePanel or RoomLabPanel. GameMgr.game.id is set
 * here before NamePanel sends it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginPanel : PanelBase
{
    private InputField idInput;
    private InputField pwInput;
    private Button loginBth;
    private Button reBth;
    private Button CloseBth;
    private Toggle RMPW;
    string LoginId = string.Empty;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "LoginPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        idInput = skinTrans.Find("IDInput").GetComponent<InputField>();
        if (PlayerPrefs.HasKey("username"))
        {
            idInput.text = PlayerPrefs.GetString("username");
        }
        RMPW = skinTrans.Find("RMPasswordToggle").GetComponent<Toggle>();
        // The toggle starts on exactly when a password is stored under "PM", which happens only
        // after a successful login with the toggle on.
        RMPW.isOn = PlayerPrefs.HasKey("PM");

        pwInput = skinTrans.Find("PWInput").GetComponent<InputField>();
        if (RMPW.isOn)
        {
            pwInput.text = PlayerPrefs.GetString("PM");
        }
        loginBth = skinTrans.Find("LOBth").GetComponent<Button>();
        reBth = skinTrans.Find("REBth").GetComponent<Button>();
        CloseBth = skinTrans.Find("CloseBth").GetComponent<Button>();
        loginBth.onClick.AddListener(LoginClick);
        reBth.onClick.AddListener(OnRegClick);
        CloseBth.onClick.AddListener(OnExitGame);
        // Server notices arrive through this listener. A notice whose second string is "Full"
        // shows a tip; any other type is ignored.
        NetMgr.connection.msd.AddLister("Server", ReciveServer);
    }
    public void ReciveServer(Protoco pro)
    {
        ProtocoByte pb = (ProtocoByte)pro;
        int index = 0;
        // Fields are read in order: each Get call starts at index and advances it past the value
        // it read.
        string name = pb.GetString(index, ref index);
        string typ = pb.GetString(index, ref index);
        if (typ == "Full")
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "服务器爆满");
        }

    }
    public void OnRegClick()
    {
        PanelMgr.instance.OpenPanel<RegPanel>("");
        Close();
    }
    public void LoginClick()
    {
        if (idInput.text == string.Empty || pwInput.text == string.Empty)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名和密码不能为空");
            return;
        }
        //向服务器发送连接协议
        if (NetMgr.connection.stat != Connect.Status.Connected)
        {
            // A connect is attempted only when not already connected. Host and port come from
            // PlayerPrefs, falling back to the defaults written here, and a failed connect shows a
            // tip and sends nothing.
            string host = PlayerPrefs.GetString("ServerHost", "203.0.113.10");
            int port = PlayerPrefs.GetInt("ServerPort", 1597);
            NetMgr.connection.pro = new ProtocoByte();
            if (!NetMgr.connection.Conect(host, port))
            {
                PanelMgr.instance.OpenPanel<TipPanel>("", "无法连接服务器···");
                return;
            }
        }
        // The request carries the command name, id, password and client version, in that order;
        // LoginBack receives the reply.
        ProtocoByte protocol = new ProtocoByte();
        protocol.AddString("Login");
        protocol.AddString(idInput.text);
        protocol.AddString(pwInput.text);
        protocol.AddInt(GameInfo.GetInstance().GetVersion);
        NetMgr.connection.Send(protocol, LoginBack);
        // ShowBth hides the login button for one second, so clicks in that window can't send
        // another request.
        StartCoroutine(ShowBth());


    }
    IEnumerator ShowBth()
    {

        loginBth.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        loginBth.gameObject.SetActive(true);

    }
    public void LoginBack(Protoco pb)
    {
        ProtocoByte protocol = (ProtocoByte)pb;
        int index = 0;
        string name = protocol.GetString(index, ref index);
        int i = protocol.GetInt(index, ref index);
        // Result 0 means success. -2 and -1 show tips and leave the panel open, and any other code
        // shows nothing.
        if (i == 0)
        {
            string showname = protocol.GetString(index, ref index);

            // Turning the toggle off deletes any saved password on the next successful login.
            if (RMPW.isOn)
            {
                PlayerPrefs.SetString("PM", pwInput.text);

            }
            else
            {
                PlayerPrefs.DeleteKey("PM");
            }
            PlayerPrefs.SetString("username", idInput.text);
            GameMgr.game.id = idInput.text;
            // An empty show name sends the player to NamePanel to create one; otherwise the name
            // is stored and RoomLabPanel opens.
            if (showname == string.Empty)
            {
                PanelMgr.instance.OpenPanel<NamePanel>("");
            }
            else
            {
                GameMgr.game.showname = showname;
                PanelMgr.instance.OpenPanel<RoomLabPanel>("");
            }
            Close();
        }
        else if (i == -2)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "游戏版本过低，请升级到最新版");
        }
        else if (i == -1)
        {
            PanelMgr.instance.OpenPanel<TipPanel>("", "用户名和密码不匹配");
        }

    }
    private void OnExitGame()
    {
        Application.Quit();
    }
}
