/*
 * Room browser panel. When shown, it hides the row template, wires the close, refresh and create
 * buttons, registers handlers for the room list reply and the server quit message, and requests
 * the list. Each list reply clears the old rows, builds one row per room from the template and
 * resizes the scroll content to fit. A row's join button sends an enter request carrying the row
 * index. Both join and create replies open RoomPanel on result 0 and show a tip otherwise, and
 * closing returns to the lobby panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class RoomList : PanelBase
{
    Transform cont;
    GameObject roomPrefabs;
    Button closeBth;
    Button newBth;
    Button refreshBth;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "RoomList";
        layer = PanelMgr.PanelLayer.Panel;
    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        Transform roomTrans = skinTrans.Find("roomImage");
        // The row named room under the content node is a template. It is deactivated so that only
        // copies made from it are visible.
        cont=roomTrans.Find("Conent");
        roomPrefabs = cont.Find("room").gameObject;
        roomPrefabs.SetActive(false);
        closeBth = skinTrans.Find("close").GetComponent<Button>();
        refreshBth = skinTrans.Find("refh").GetComponent<Button>();
        newBth = skinTrans.Find("new").GetComponent<Button>();
        refreshBth.onClick.AddListener(Refresh);
        newBth.onClick.AddListener(NewClick);
        closeBth.onClick.AddListener(OnClose);
        // These two handlers are removed in OnClosing. The list request is sent after they are
        // registered, so its reply is handled.
        NetMgr.connection.msd.AddLister ("GetRoomList",GetRoomList);
        NetMgr.connection.msd.AddLister("quit", quit);
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("GetRoomList");
        NetMgr.connection.Send(proto);
    }
    /// <summary>
    /// Handles a server quit the same way as the lobby: tip, close this panel, close the
    /// connection, open login.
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
        NetMgr.connection.msd.DelLister("GetRoomList", GetRoomList);
        NetMgr.connection.msd.DelLister("quit", quit);
    }
    /// <summary>
    /// Old rows are cleared before parsing. After the name and count, each room is three fields
    /// read in order: player count, status and mode.
    /// </summary>
    public void GetRoomList(Protoco pro)
    {
        ClearRoom();
        ProtocoByte protocoByte = (ProtocoByte)pro;
        int start = 0;
        string protoName = protocoByte.GetString(start,ref start);
        int count = protocoByte.GetInt(start,ref start);
        for (int i = 0; i < count; i++)
        {
            int num = protocoByte.GetInt(start,ref start);
            int status = protocoByte.GetInt(start,ref start);
            string mode = protocoByte.GetString(start,ref start);
            CreatRoom(i,num,status,mode);
        }
        // Content height is rows times (row height plus spacing), e.g. 3 rows of height 180 with
        // spacing 6 give 558.
        cont.GetComponent<RectTransform>().sizeDelta = new Vector2(cont.GetComponent<RectTransform>().sizeDelta.x, count * (roomPrefabs.GetComponent<RectTransform>().sizeDelta.y + cont.GetComponent<VerticalLayoutGroup>().spacing));
    }
    /// <summary>
    /// Only instantiated copies have Clone in their name, so the template row is kept while rows
    /// from the previous list are destroyed.
    /// </summary>
    public void ClearRoom()
    {
        for (int i = 0; i < cont.childCount; i++)
        {
            if(cont.GetChild(i).name.Contains("Clone"))
            {
                Destroy(cont.GetChild(i).gameObject);
            }
        }
    }
    public void CreatRoom(int i,int num, int stauts,string mode)
    {
        // Copies are parented to the content node and reset to scale 1 so the parent does not
        // rescale them.
        GameObject roomGo = Instantiate(roomPrefabs);
        roomGo.transform.SetParent(cont);
        roomGo.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
        roomGo.SetActive(true);
        // Each row is placed 186 units higher per index step, so index 2 goes to 558.
        roomGo.GetComponent<Transform>().position = new Vector3(0, (i+1)*186);
        Transform room = roomGo.transform;
        Text roomname = room.Find("roomname").GetComponent<Text>();
        Text roomNum = room.Find("roomnum").GetComponent<Text>();
        Text roomstats = room.Find("roomstats").GetComponent<Text>();
        Text roommode= room.Find("roommode").GetComponent<Text>();
        roomname.text = "序号" + (i+1).ToString();
        roomNum.text = "人数"+ num.ToString();
        // Status 1 shows the ready text in green; every other value shows the in-game text in red.
        if (stauts == 1)
        {
            roomstats.color = Color.green;
            roomstats.text = "准备中";
        }
        else
        {
            roomstats.color = Color.red;
            roomstats.text = "游戏中";
        }
        // Any mode other than Single, Jump or Fire leaves the template's mode text unchanged.
        if (mode == "Single")
        {
            roommode.text = "单人模式";
        }
        else if (mode == "Jump")
        {
            roommode.text = "跳跃模式";
        }else if(mode == "Fire")
        {
            roommode.text = "火种模式";
        }
        roommode.color = Color.gray;
        Button bth=room.Find("Join").GetComponent<Button>();
        // The join button is renamed to the row index so the click handler can read it back.
        // JoinRoom parses that name to an int for the enter request.
        bth.name = i.ToString();
        bth.onClick.AddListener(delegate () {
            JoinRoom(bth.name);
        });
       
    }
    public void Refresh()
    {
        PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "刷新成功");
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("GetRoomList");
        NetMgr.connection.Send(proto);
    }
    /// <summary>
    /// Sends the enter request for the given index, with the overload below as the reply callback.
    /// </summary>
    public void JoinRoom(string name)
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("EnterRoom");
        proto.AddInt(int.Parse(name));
        NetMgr.connection.Send(proto,JoinRoom);
    }
    public void JoinRoom(Protoco pro)
    {
        ProtocoByte protocoByte = (ProtocoByte)pro;
        int start = 0;
        string protoName = protocoByte.GetString(start,ref start);
        int result = protocoByte.GetInt(start,ref start);
        // Result 0 opens RoomPanel and closes the list, and -1 means the room is already in a
        // game. Any other value is a general join failure.
        if (result == 0)
        {
            PanelMgr.instance.OpenPanel<RoomPanel>(string.Empty);
            Close();
        }
        else if(result==-1)
        {
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "正在游戏的房间没法加入，等一会吧");
        }else
        {
            PanelMgr.instance.OpenPanel<TipPanel>(string.Empty, "连接房间失败");
        }
    }
    public void NewClick()
    {
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("CreatRoom");
        NetMgr.connection.Send(proto, NewClickBack);
        // The create button is hidden for one second after each click, which blocks repeated
        // create requests during that time.
        StartCoroutine(ShowBth());
    }
    IEnumerator ShowBth()
    {
        newBth.gameObject.SetActive(false);
        yield return new WaitForSeconds(1);
        newBth.gameObject.SetActive(true);
    }
    /// <summary>
    /// On the create reply, result 0 moves into RoomPanel and closes the list; anything else shows
    /// a failure tip.
    /// </summary>
    public void NewClickBack(Protoco pro)
    {
        ProtocoByte protocoByte = (ProtocoByte)pro;
        int start = 0;
        string protoName = protocoByte.GetString(start,ref start);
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
    /// Closing the list goes back to the lobby panel and does not log out.
    /// </summary>
    public void OnClose()
    {
        PanelMgr.instance.OpenPanel<RoomLabPanel>(string.Empty, string.Empty);
        Close();
    }
}
