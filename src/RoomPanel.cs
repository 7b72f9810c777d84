/*
 * Runs the multiplayer room screen. It wires eight seat slots, chat, game-mode and balance
 * toggles, and host and prepare buttons to network messages, and it redraws the seats from room
 * info the server sends. OnShowing must run first: it finds every UI element, fills the perfabs
 * seat list in order 0 to 7, registers six message listeners and then requests room info;
 * OnClosing removes those same listeners. Each user action builds a ProtocoByte whose first string
 * is the message name and sends it, and each reply is parsed in the same order after skipping that
 * name. The isHost and _isPrepare flags are set only from the local player's row in room info, and
 * they decide which buttons HostBthToggle shows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoomPanel : PanelBase
{
    private Button closeBth;
    private Button startBth;
    private Button PrepareBth;
    private Button CanelBth;
    private Image Head;
    private InputField textinput;
    private Button sendBth;

    private Toggle BaseGameToggle;

    private Toggle JumpGameToggle;

    private Toggle NewGameToggle;

    private Toggle ballanceToggle;

    /// <summary>
    /// Seat roots in order 0 to 7, filled by OnShowing: indices 0 to 3 sit under LowNumber and 4 to
    /// 7 under hightNumber. A seat's index matches the player's position in room info and the
    /// suffix of its KickButton.
    /// </summary>
    private List<Transform> perfabs = new List<Transform>();

    /// <summary>
    /// True only when the local player's room-info row has the host flag set to 1; only
    /// ReciveRoomMes assigns it.
    /// </summary>
    private bool isHost;

    /// <summary>
    /// True when the local player's readyState is 3 in the latest room info.
    /// </summary>
    private bool _isPrepare;
    private int Count;
    /// <summary>
    /// Parent for chat lines; each line is cloned from roomPrefabs and placed here.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// Template chat line, deactivated in OnShowing so that only its clones are visible.
    /// </summary>
    private GameObject roomPrefabs;

    public RoomPanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "RoomPerfabs";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        // Each kick button gets its own parameterless handler because onClick passes no argument;
        // SendKickN passes seat N on to SendKickPlayer.
        skinTrans.Find("LowNumber/Player0/KickButton0").GetComponent<Button>().onClick.AddListener(SendKick0);
        skinTrans.Find("LowNumber/Player1/KickButton1").GetComponent<Button>().onClick.AddListener(SendKick1);
        skinTrans.Find("LowNumber/Player2/KickButton2").GetComponent<Button>().onClick.AddListener(SendKick2);
        skinTrans.Find("LowNumber/Player3/KickButton3").GetComponent<Button>().onClick.AddListener(SendKick3);
        skinTrans.Find("hightNumber/Player4/KickButton4").GetComponent<Button>().onClick.AddListener(SendKick4);
        skinTrans.Find("hightNumber/Player5/KickButton5").GetComponent<Button>().onClick.AddListener(SendKick5);
        skinTrans.Find("hightNumber/Player6/KickButton6").GetComponent<Button>().onClick.AddListener(SendKick6);
        skinTrans.Find("hightNumber/Player7/KickButton7").GetComponent<Button>().onClick.AddListener(SendKick7);

        // perfabs must hold all eight seats before HostBthToggle or ReciveRoomMes index it; for
        // example, i = 5 finds hightNumber/Player5.
        for (int i = 0; i < 8; ++i)
        {
            string path = "Player" + i;
            Transform playerTransform = null;
            if (i <= 3)
                playerTransform = skinTrans.Find("LowNumber/" + path);
            else
                playerTransform = skinTrans.Find("hightNumber/" + path);
            perfabs.Add(playerTransform);
        }
        textinput = skinTrans.Find("Send_IF").GetComponent<InputField>();
        closeBth = skinTrans.Find("CloseBth").GetComponent<Button>();
        startBth = skinTrans.Find("StartBth").GetComponent<Button>();
        sendBth = skinTrans.Find("SendBth").GetComponent<Button>();
        CanelBth = skinTrans.Find("CanelBth").GetComponent<Button>();
        PrepareBth = skinTrans.Find("PrepareBth").GetComponent<Button>();

        //游戏模式
        BaseGameToggle = skinTrans.Find("GameMode/BaseGameToggle").GetComponent<Toggle>();
        BaseGameToggle.onValueChanged.AddListener(BaseGameModeSetting);
        JumpGameToggle = skinTrans.Find("GameMode/JumpGameToggle").GetComponent<Toggle>();
        JumpGameToggle.onValueChanged.AddListener(JumpGameModeSetting);
        NewGameToggle = skinTrans.Find("GameMode/NewGameToggle").GetComponent<Toggle>();
        NewGameToggle.onValueChanged.AddListener(NewGameModeSetting);
        ballanceToggle = skinTrans.Find("BallanceToggle").GetComponent<Toggle>();
        ballanceToggle.onValueChanged.AddListener(ChangeBallance);

        Transform Message = skinTrans.Find("MsgImage");
        cont = Message.Find("Conent").transform;
        roomPrefabs = cont.Find("Text").gameObject;
        // Hiding the template keeps it out of the chat list while clones are made from it.
        roomPrefabs.SetActive(false);
        closeBth.onClick.AddListener(OnClose);
        startBth.onClick.AddListener(OnStart);
        // Start, Prepare and Cancel start hidden; HostBthToggle shows the right ones once room
        // info contains the local player.
        startBth.gameObject.SetActive(false);
        sendBth.onClick.AddListener(OnSend);
        PrepareBth.onClick.AddListener(OnPrepare);
        PrepareBth.gameObject.SetActive(false);
        CanelBth.onClick.AddListener(OnCancel);
        CanelBth.gameObject.SetActive(false);
        // Listeners are registered before the GetRoomInfo request below so that its reply is
        // handled; OnClosing must remove exactly these six.
        NetMgr.connection.msd.AddLister("GetRoomInfo", ReciveRoomMes);
        NetMgr.connection.msd.AddLister("Fight", ReciveFight);
        NetMgr.connection.msd.AddLister("BeKick", ReciveKick);
        NetMgr.connection.msd.AddLister("Message", ReciveMessage);
        NetMgr.connection.msd.AddLister("GameMode", ReciveGameMode);
        NetMgr.connection.msd.AddLister("BallanceMode", ReciveBallanceMode);

        // The seat list arrives as a GetRoomInfo message and is drawn by ReciveRoomMes.
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("GetRoomInfo");
        NetMgr.connection.Send(protoco);
        // isHost is only assigned in ReciveRoomMes, so here it still holds its value from before
        // this request, which is false unless room info was already handled by this instance.
        if (!isHost)
        {
            ProtocoByte pro2 = new ProtocoByte();
            pro2.AddString("GetGameMode");
            // The reply goes to ReciveGameMode, which turns on the matching mode toggle.
            NetMgr.connection.Send(pro2, ReciveGameMode);
            pro2 = new ProtocoByte();
            // Sends the current balance toggle as 1 or 0, and the reply goes to
            // ReciveBallanceMode.
            pro2.AddString("BallanceMode");
            pro2.AddInt(ballanceToggle.isOn ? 1 : 0);
            NetMgr.connection.Send(pro2, ReciveBallanceMode);
        }
    }
    /// <summary>
    /// 修改平衡
    /// </summary>
    /// <param name="isOn"></param>
    private void ChangeBallance(bool isOn)
    {
        // Sent on every change of the balance toggle, on or off, encoded as 1 or 0.
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("BallanceMode");
        protoco.AddInt(isOn ? 1 : 0);
        NetMgr.connection.Send(protoco);
    }

    /// <summary>
    /// 游戏模式切换设置
    /// </summary>
    /// <param name="isOn"></param>
    private void BaseGameModeSetting(bool isOn)
    {
        // Only a toggle turning on sends a message, and a toggle turning off sends nothing.
        if (isOn)
        {
            ProtocoByte proto = new ProtocoByte();
            proto.AddString("GameMode");
            // Single, Jump and Fire are the same strings that ReciveGameMode matches.
            proto.AddString("Single");
            NetMgr.connection.Send(proto);
        }

    }

    private void JumpGameModeSetting(bool isOn)
    {
        if (isOn)
        {
            ProtocoByte proto = new ProtocoByte();
            proto.AddString("GameMode");
            proto.AddString("Jump");
            NetMgr.connection.Send(proto);
        }

    }

    private void NewGameModeSetting(bool isOn)
    {
        if (isOn)
        {
            ProtocoByte proto = new ProtocoByte();
            proto.AddString("GameMode");
            proto.AddString("Fire");
            NetMgr.connection.Send(proto);
        }

    }


    public override void OnClosing()
    {
        // Removes the six listeners that OnShowing added, using the same names and handlers, so
        // server messages stop reaching this closed panel.
        NetMgr.connection.msd.DelLister("GetRoomInfo", ReciveRoomMes);
        NetMgr.connection.msd.DelLister("Fight", ReciveFight);
        NetMgr.connection.msd.DelLister("Message", ReciveMessage);
        NetMgr.connection.msd.DelLister("BeKick", ReciveKick);
        NetMgr.connection.msd.DelLister("GameMode", ReciveGameMode);
        NetMgr.connection.msd.DelLister("BallanceMode", ReciveBallanceMode);
    }

    //离开房间
    public void OnClose()
    {
        ProtocoByte pro = new ProtocoByte();
        pro.AddString("LeaveRoom");
        // The server's reply is routed to OnCloseBack instead of to a registered listener.
        NetMgr.connection.Send(pro, OnCloseBack);
    }

    //离开房间的返回
    public void OnCloseBack(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        int index = 0;
        string protName = protocol.GetString(index, ref index);
        int rst = protocol.GetInt(index, ref index);
        // A result of 0 means the leave succeeded, so the room list opens and this panel closes;
        // any other value keeps the player here and shows a failure tip.
        if (rst == 0)
        {
            PanelMgr.instance.OpenPanel<RoomList>(string.Empty);
            Close();
        }
        else
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "操作失败");
    }

    #region 游戏模式和平衡
    /// <summary>
    /// 接受游戏模式
    /// </summary>
    /// <param name="pro"></param>
    public void ReciveGameMode(Protoco pro)
    {
        // The host ignores these updates, so only other players follow the mode.
        if (isHost)
            return;
        ProtocoByte proco = pro as ProtocoByte;
        int index = 0;
        string protoName = proco.GetString(index, ref index);
        string gameMode = proco.GetString(index, ref index);
        // Setting isOn raises the toggle's onValueChanged, so the matching mode-setting handler
        // runs as well. An unknown mode name leaves every toggle as it is.
        switch (gameMode)
        {
            case "Single":
                BaseGameToggle.isOn = true;
                break;
            case "Jump":
                JumpGameToggle.isOn = true;
                break;
            case "Fire":
                NewGameToggle.isOn = true;
                break;
            default:
                break;
        }
    }

    public void ReciveBallanceMode(Protoco pro)
    {
        if (isHost)
            return;
        var proto = pro as ProtocoByte;
        int index = 0;
        string protoName = proto.GetString(index, ref index);
        int i = proto.GetInt(index, ref index);
        // Any value other than 1 turns the toggle off, and setting isOn also raises
        // ChangeBallance.
        ballanceToggle.isOn = i == 1 ? true : false;
    }
    #endregion

    //被踢出房间
    public void ReciveKick(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        int index = 0;
        string protoName = protocol.GetString(index, ref index);
        int rst = protocol.GetInt(index, ref index);
        // A result of 0 means this player was removed: a tip shows, the room list opens and this
        // panel closes. Other values show a failure tip.
        if (rst == 0)
        {
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "您被移除房间");
            PanelMgr.instance.OpenPanel<RoomList>(string.Empty);
            Close();
        }
        else
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "操作失败");
    }

    public void OnStart()
    {
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("StartFight");
        // The balance choice is sent with the start request as 1 or 0.
        protoco.AddInt(ballanceToggle.isOn?1:0);
        NetMgr.connection.Send(protoco, OnStartBack);
    }

    public void OnCancel()
    {
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("NotPrepareFight");
        NetMgr.connection.Send(protoco);
    }

    public void OnPrepare()
    {
        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("PrepareFight");
        NetMgr.connection.Send(protoco);
    }

    public void OnStartBack(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        int index = 0;
        string protoName = protocol.GetString(index, ref index);
        int rst = protocol.GetInt(index, ref index);
        // Only the codes -1, -2 and -3 show a tip, and any other result shows nothing here. Fight
        // messages are handled separately by ReciveFight.
        if (rst == -1)
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "开始游戏失败"); ;
        if (rst == -2)
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "有玩家还没准备好"); ;
        if (rst == -3)
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "玩家数量不够"); ;
    }

    public void OnSend()
    {
        // Empty input sends nothing, and the input is cleared only after a send.
        if (string.IsNullOrEmpty(textinput.text)) return;
        //发送信息到服务器
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Message");//协议名
        proto.AddString(GameMgr.game.showname);//名字
        string str = textinput.text;
        proto.AddString(str);//信息
        NetMgr.connection.Send(proto);
        textinput.text = string.Empty;
    }

    //设置显示按钮
    private void HostBthToggle()
    {
        // For the host, only Start is shown and the balance toggle becomes usable.
        if (isHost)
        {
            startBth.gameObject.SetActive(true);
            PrepareBth.gameObject.SetActive(false);
            CanelBth.gameObject.SetActive(false);
            ballanceToggle.interactable = true;
        }
        // For a non-host, the mode and balance toggles are locked. Cancel shows when prepared and
        // Prepare when not; for example, _isPrepare true with isHost false shows Cancel and hides
        // Prepare.
        if (_isPrepare && !isHost)
        {
            CanelBth.gameObject.SetActive(true);
            PrepareBth.gameObject.SetActive(false);
            BaseGameToggle.interactable = false;
            JumpGameToggle.interactable = false;
            NewGameToggle.interactable = false;
            ballanceToggle.interactable = false;
        }
        else if (!isHost && !_isPrepare)
        {
            CanelBth.gameObject.SetActive(false);
            PrepareBth.gameObject.SetActive(true);
            BaseGameToggle.interactable = false;
            JumpGameToggle.interactable = false;
            NewGameToggle.interactable = false;
            ballanceToggle.interactable = false;
        }
        //显示或隐藏踢人按钮
        for (int i = 0; i < 8; i++)
        {
            // On occupied seats the kick button is visible only to the host, while seats showing
            // the empty-seat label keep their current visibility. Names are read as they stand at
            // this call.
            if (perfabs[i].transform.Find("name").GetComponent<Text>().text != "<空位>")
                perfabs[i].transform.Find("KickButton" + i).gameObject.SetActive(isHost);
        }
    }

    public void ReciveRoomMes(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        int index = 0;
        string protoName = protocol.GetString(index, ref index);
        // count is the number of player records that follow. They fill seats 0 to count-1, and the
        // seats after them are drawn empty.
        int count = protocol.GetInt(index, ref index);
        int i = 0;
        for (i = 0; i < count; i++)
        {
            // Each record is read in a fixed order: name, isPrepare, WinCount, totalCount, host
            // flag, character, readyState. Every field must be read, even one that goes unused, to
            // advance index to the next record.
            string name = protocol.GetString(index, ref index);
            int isPrepare = protocol.GetInt(index, ref index);
            int WinCount = protocol.GetInt(index, ref index);
            int totalCount = protocol.GetInt(index, ref index);
            int isHost = protocol.GetInt(index, ref index);
            int character = protocol.GetInt(index, ref index);
            int readyState = protocol.GetInt(index, ref index);
            // Seat i shows the i-th record.
            Transform trans = perfabs[i];
            // A seat that was dimmed while empty lights up again.
            trans.GetComponent<Image>().color = Color.white;
            Text nameText = trans.Find("name").GetComponent<Text>();
            nameText.alignment = TextAnchor.MiddleCenter;
            // Head is the class field, reassigned to each occupied seat's head image in turn.
            Head = trans.Find("Head").GetComponent<Image>();
            Head.enabled = true;//启动图片
            Toggle preDiceToggle = trans.Find("Toggle").GetComponent<Toggle>();
            preDiceToggle.enabled = true;//启动按钮
            // The ready toggle is reset here and then set from readyState below.
            preDiceToggle.isOn = false;
            string text = string.Empty;
            // For the host's seat, the name gets the host tag prefix and is left-aligned, the
            // ready toggle is disabled, and the Button and Image components of its kick button are
            // turned off so it can be neither seen nor clicked.
            if (isHost == 1)
            {
                text += "[房主]  ";
                nameText.alignment = TextAnchor.MiddleLeft;
                preDiceToggle.enabled = false;
                trans.Find("KickButton" + i).GetComponent<Button>().enabled = false;
                trans.Find("KickButton" + i).GetComponent<Image>().enabled = false;
            }
            // Only the local player's own record updates isHost and _isPrepare; readyState 3
            // counts as prepared, and any other value does not.
            if (name == GameMgr.game.showname)
            {
                if (isHost == 1)
                {
                    this.isHost = true;
                }
                else
                {
                    this.isHost = false;
                }
                if (readyState == 3)
                {
                    _isPrepare = true;
                }
                else
                {
                    _isPrepare = false;
                }
            }

            text += name;
            // For every player, the seat's ready toggle shows whether readyState is 3.
            if (readyState == 3)
            {
                preDiceToggle.isOn = true;
            }
            else
            {
                preDiceToggle.isOn = false;
            }
            if (name == GameMgr.game.showname)
            {
                HostBthToggle();
            }
            nameText.text = text;
            // Values 1 to 7 of character pick HeadUI/Head0 to Head6; for example, 4 loads Head3.
            // Any other value falls back to Head1.
            if (character == 1)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head0", typeof(Sprite)) as Sprite;
            }
            else if (character == 2)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head1", typeof(Sprite)) as Sprite;
            }
            else if (character == 3)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head2", typeof(Sprite)) as Sprite;
            }
            else if (character == 4)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head3", typeof(Sprite)) as Sprite;
            }
            else if (character == 5)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head4", typeof(Sprite)) as Sprite;
            }
            else if (character == 6)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head5", typeof(Sprite)) as Sprite;
            }
            else if (character == 7)
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head6", typeof(Sprite)) as Sprite;
            }
            else
            {
                Head.overrideSprite = Resources.Load("HeadUI/Head1", typeof(Sprite)) as Sprite;
            }
        }

        // i continues from count, so the seats from count through 7 are dimmed and given the
        // empty-seat label that HostBthToggle and SendKickPlayer test for; for example, count 3
        // empties seats 3 to 7.
        for (; i < 8; i++)
        {
            Transform trans = perfabs[i];
            //空位变暗
            Image img = trans.GetComponent<Image>();
            img.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
            //空位信息
            Text nameText = trans.Find("name").GetComponent<Text>();
            nameText.alignment = TextAnchor.MiddleCenter;
            nameText.text = "<空位>";
            // An empty seat hides its head image, and the loop above enables it again when a
            // player fills the seat.
            Image Head = trans.Find("Head").GetComponent<Image>();
            Head.enabled = false;
            Toggle preDiceToggle = trans.Find("Toggle").GetComponent<Toggle>();
            preDiceToggle.isOn = false;
        }
    }

    public void ReciveFight(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        // The whole protocol goes to MultiBattle.StartBattle without being parsed here, and then
        // this panel closes.
        MultiBattle.instance.StartBattle(protocol);
        Close();
    }

    public void ReciveMessage(Protoco pro)
    {
        ProtocoByte protocol = pro as ProtocoByte;
        int index = 0;
        string protoName = protocol.GetString(index, ref index);
        string name = protocol.GetString(index, ref index);
        string message = protocol.GetString(index, ref index);
        // Each message becomes one chat line: the name, the said marker, and then the text.
        CreatText(name + " 说：" + message + "\n");
    }

    public void CreatText(string Content)
    {
        // The clone copies the template's inactive state, so it is parented under cont before it
        // is shown.
        GameObject messageText = GameObject.Instantiate(roomPrefabs);
        messageText.GetComponent<Text>().text = Content;
        messageText.transform.SetParent(cont);
        messageText.SetActive(true);
    }

    public void SendKick0()
    {
        SendKickPlayer(0);
    }

    public void SendKick1()
    {
        SendKickPlayer(1);
    }

    public void SendKick2()
    {
        SendKickPlayer(2);
    }

    public void SendKick3()
    {
        SendKickPlayer(3);
    }

    public void SendKick4()
    {
        SendKickPlayer(4);
    }

    public void SendKick5()
    {
        SendKickPlayer(5);
    }

    public void SendKick6()
    {
        SendKickPlayer(6);
    }

    public void SendKick7()
    {
        SendKickPlayer(7);
    }

    public void SendKickPlayer(int BePlayerKick)
    {
        // Unity's object test skips a seat that is missing or destroyed.
        if (perfabs[BePlayerKick])
        {
            string name = perfabs[BePlayerKick].transform.Find("name").GetComponent<Text>().text;
            // Empty seats are never kicked; the server receives the seat's displayed name text.
            if (name != "<空位>")
            {
                ProtocoByte pro = new ProtocoByte();
                pro.AddString("Kick");
                pro.AddString(name);
                NetMgr.connection.Send(pro);
            }
        }
    }
}
