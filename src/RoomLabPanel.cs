/*
 * Main lobby panel shown after login. When shown, it finds its UI elements in the loaded skin,
 * wires each button to a handler and registers network handlers for the stats reply and for a
 * server quit message. It then sends a stats request, and ReciveGetAchive fills in the name, win
 * rate, head image, coins and online count from the reply. Most buttons open another panel and
 * then close this one, while logout waits for the server reply before returning to login and
 * closing the connection. The network handlers added in OnShowing are removed in OnClosing, so the
 * two lists must be kept in step.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class RoomLabPanel:PanelBase
{
    Text idText;
    Text winText;
    Text playerText;
    Text moneyText;
    Button closeBth;
    Button mulBth;
    Button turoBth;
    Button scoreBth;
    Button settingBth;
    Button boardingBth;
    Button aboutBth;
    Button storeBth;
    Button taskBth;

    Image HeadImage;

    /// <summary>
    /// Sets the skin path and layer after base initialisation; OnShowing later searches the skin
    /// these describe by child name.
    /// </summary>
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "RoomLabPanel";
        layer = PanelMgr.PanelLayer.Panel;

    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;


        // The name, win rate and coin texts are children of winImage, not of the skin root, so
        // they are looked up under it.
        Transform winImage = skinTrans.Find("winImage");
        idText=winImage.Find("playername").GetComponent<Text>();
        winText=winImage.Find("wintext").GetComponent<Text>();
        
        HeadImage = skinTrans.Find("Head").GetComponent<Image>();

        closeBth = skinTrans.Find("close").GetComponent<Button>();
        turoBth=skinTrans.Find("Turoial_Bth").GetComponent<Button>();
        mulBth = skinTrans.Find("MulGame_Bth").GetComponent<Button>();

        storeBth = skinTrans.Find("Store_Bth").GetComponent<Button>();
        taskBth = skinTrans.Find("Task_Bth").GetComponent<Button>();

        playerText = skinTrans.Find("PlayerNumText").GetComponent<Text>();

        moneyText = winImage.Find("moneytext").GetComponent<Text>();
        // Random.Range with ints excludes the upper bound, so rn is 1 to 4 and the multiplayer
        // button shows sprite M1 to M4 at random each time the panel is shown.
        int rn= UnityEngine.Random.Range(1, 5);
        string type="M" + rn;
        mulBth.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Lab/" + type);
        scoreBth = skinTrans.Find("Rank_Bth").GetComponent<Button>();
        settingBth = skinTrans.Find("Set_Bth").GetComponent<Button>();
        boardingBth = skinTrans.Find("Boarding_Bth").GetComponent<Button>();
        aboutBth = skinTrans.Find("About_Bth").GetComponent<Button>();

        turoBth.onClick.AddListener(OnTutorial);
        mulBth.onClick.AddListener(NewClick);

        closeBth.onClick.AddListener(OnClose);
        scoreBth.onClick.AddListener(OnScore);
        settingBth.onClick.AddListener(OnSetting);
        boardingBth.onClick.AddListener(OnBoarding);
        aboutBth.onClick.AddListener(OnAbout);
        storeBth.onClick.AddListener(OnStore);
        taskBth.onClick.AddListener(OnTask);

        // Handlers are registered before the request below is sent, so its reply has a handler
        // waiting. OnClosing removes these same two.
        NetMgr.connection.msd.AddLister("GetAchive", ReciveGetAchive);
        NetMgr.connection.msd.AddLister("quit", quit);


        // Requests the player's stats; the reply arrives through ReciveGetAchive.
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("GetAchive");
        NetMgr.connection.Send(proto);

        // First-time players get FirstPanel opened on top of the lobby.
        if (GameInfo.GetInstance().IsFirstInGame())
        {
            PanelMgr.instance.OpenPanel<FirstPanel> (string.Empty, string.Empty);
        }

   



    }
    /// <summary>
    /// The store and task buttons only show a tip message and open nothing else.
    /// </summary>
    private void OnStore()
    {
        PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "商店功能下个版本解锁");
    }

    private void OnTask()
    {
        PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "任务功能下个版本解锁");
    }
    /// <summary>
    /// When the server sends quit, this shows a tip, closes this panel, closes the connection and
    /// sends the player back to login.
    /// </summary>
    public void quit(Protoco pro)
    {
        PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "服务器断开连接·");
        if (this != null)
        {
            Close();
        }
        NetMgr.connection.Close();
        PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty, string.Empty);
    }
    public override void OnClosing()
    {
        NetMgr.connection.msd.DelLister("GetAchive", ReciveGetAchive);
        NetMgr.connection.msd.DelLister("quit", quit);
    }
    /// <summary>
    /// Fields are read in a fixed order, and each read moves start past the one before. The order
    /// must therefore match how the reply was written: name, wins, games, head id, coins, online
    /// count.
    /// </summary>
    public void ReciveGetAchive(Protoco pro)
    {
        ProtocoByte protoco = (ProtocoByte)pro;
        int start = 0;
        string ptotoName = protoco.GetString(start, ref start);
        int winCount = protoco.GetInt(start, ref start  );
        int allCount = protoco.GetInt(start, ref start);
        int photoId = protoco.GetInt(start, ref start);
        float money = protoco.GetFloat(start, ref start);
        int playerNum = protoco.GetInt(start, ref start);
        playerText.text = "当前在线人数："+playerNum;
        idText.text = "用户名:" + GameMgr.game.showname;
        // With no games played, the win count itself is shown with two decimals, so there is no
        // division by zero. Otherwise, for example, 3 wins out of 4 games shows 0.75.
        if (allCount == 0)
        {
            winText.text = "胜率:" + float.Parse(winCount.ToString()).ToString("f2");
        }
        else
        {
            winText.text = "胜率:" + (float.Parse(winCount.ToString()) / float.Parse(allCount.ToString())).ToString("f2");
        }
        // Head ids 1 to 7 map to Head0 to Head6, so id 3 loads Head2. Any other id falls back to
        // Head1.
        if (photoId==1)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head0", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 2)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head1", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 3)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head2", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 4)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head3", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 5)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head4", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 6)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head5", typeof(Sprite)) as Sprite;
        }
        else if (photoId == 7)
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head6", typeof(Sprite)) as Sprite;
        }
        else
        {
            HeadImage.overrideSprite = Resources.Load("HeadUI/Head1", typeof(Sprite)) as Sprite;
        }
        moneyText.text = "金币:" + money.ToString();

    }
    /// <summary>
    /// Navigation handlers open the target panel first and then close this one.
    /// </summary>
    public  void OnTutorial()
    {
        PanelMgr.instance.OpenPanel<BirdPanel>(string.Empty, string.Empty);
        Close();
    }
    public void NewClick()
    {
        PanelMgr.instance.OpenPanel<RoomList>(string.Empty, string.Empty);
        Close();
    }
    public void NewClickBack(Protoco pro)
    {
        ProtocoByte protocoByte = (ProtocoByte)pro;
        int start = 0;
        string protoName = protocoByte.GetString(start, ref start);
        int result = protocoByte.GetInt(start, ref start);
        if (result == 0)
        {
            PanelMgr.instance.OpenPanel<RoomPanel>(string.Empty);
            Close();
        }
        else
        {
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "新建房间失败");
        }
    }
    /// <summary>
    /// Logout is sent with a callback, so the panel stays open until the server answers in
    /// OnCloseBack.
    /// </summary>
    public void OnClose()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("Logout");
        NetMgr.connection.Send(proto, OnCloseBack);
    }
    public void OnCloseBack(Protoco proto)
    {
        // The connection is closed last, after the login panel is open and this panel is closed.
        PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty, string.Empty);
        Close();
        NetMgr.connection.Close();
    }
    public void OnScore()
    {
        PanelMgr.instance.OpenPanel<RankingPanel>(string.Empty);
        Close();
    }
    public void OnSetting()
    {
        PanelMgr.instance.OpenPanel<SettingPanel>(string.Empty);
        Close();
    }
    public void OnBoarding()
    {
        PanelMgr.instance.OpenPanel<SeverBoardingPanel>(string.Empty);
        Close();
    }
    /// <summary>
    /// Opens an external web page in the browser and leaves this panel open.
    /// </summary>
    public void OnAbout()
    {
        Application.OpenURL("https://community.example/join");
    }
}
