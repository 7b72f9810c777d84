/*
 * Shows the player's own record and a ranking list requested from the server. OnShowing locates
 * the UI, hides the row template, registers listeners for the GetAchive and GetRankingList replies
 * and sends both requests without callbacks, so results arrive only through those listeners.
 * OnClosing removes the listeners. Each ranking reply clears the old rows and builds one copy of
 * the template per entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingPanel : PanelBase
{
    private Text idText;//显示用户名
    private Text rankingText;//显示用户排行
    private Transform cont;
    private GameObject roomPrefabs;//预设
    private Button closeBth;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "RankingPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        Transform roomImageTrans = skinTrans.Find("roomImage");
        Transform winImageTrans = skinTrans.Find("winImage");
        idText = winImageTrans.Find("playername").GetComponent<Text>();
        rankingText = winImageTrans.Find("ranking").GetComponent<Text>();
        cont = roomImageTrans.Find("Conent");
        roomPrefabs = cont.Find("room").gameObject;//获取预设到场景中
        // The room child is a template: it is hidden in place, copied by CreatRank, and never
        // destroyed by ClearRank because its name lacks "Clone".
        roomPrefabs.SetActive(false);
        closeBth = skinTrans.Find("close").GetComponent<Button>();

        closeBth.onClick.AddListener(OnCloseClick);

        NetMgr.connection.msd.AddLister("GetAchive", ReciveGetAchive);
        NetMgr.connection.msd.AddLister("GetRankingList", GetRankingList);


        ProtocoByte protoco = new ProtocoByte();
        protoco.AddString("GetAchive");
        NetMgr.connection.Send(protoco);

        ProtocoByte protoco2 = new ProtocoByte();
        protoco2.AddString("GetRankingList");
        NetMgr.connection.Send(protoco2);

    }
    public override void OnClosing()
    {
        NetMgr.connection.msd.DelLister("GetAchive", ReciveGetAchive);
        NetMgr.connection.msd.DelLister("GetRankingList", GetRankingList);
    }

    public void GetRankingList(Protoco pro)
    {
        ClearRank();
        ProtocoByte protoco = (ProtocoByte)pro;
        int index = 0;
        string name = protoco.GetString(index, ref index);
        // The reply holds a count followed by that many name, win and loss triples, read in order.
        // List position gives the rank.
        int SumNum = protoco.GetInt(index, ref index);
        for (int i = 0; i < SumNum; i++)
        {
            string playerName = protoco.GetString(index, ref index);
            int win = protoco.GetInt(index, ref index);
            int lost = protoco.GetInt(index, ref index);
            CreatRank(i, playerName, win, lost);
        }
        int count = cont.childCount;
        // The content height is the child count times the row height plus spacing. For example, 5
        // children of height 100 with spacing 10 give 550. The count includes the hidden template.
        cont.GetComponent<RectTransform>().sizeDelta = new Vector2(cont.GetComponent<RectTransform>().sizeDelta.x, count * (roomPrefabs.GetComponent<RectTransform>().sizeDelta.y + cont.GetComponent<VerticalLayoutGroup>().spacing));
    }
    public void ClearRank()
    {
        for (int i = 0; i < cont.childCount; i++)
        {
            // Instantiate appends "(Clone)" to copies, so only rows made by CreatRank match.
            if (cont.GetChild(i).name.Contains("Clone"))
                GameObject.Destroy(cont.GetChild(i).gameObject);
        }
    }
    public void CreatRank(int i, string name, int win, int lost)
    {

        GameObject rank = GameObject.Instantiate(roomPrefabs);
        rank.transform.SetParent(cont);
        rank.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
        rank.SetActive(true);
        rank.GetComponent<Transform>().position = new Vector3(0, (i + 1) * 186);
        Transform rankTrans = rank.transform;
        Text peopleName = rankTrans.Find("peopleName").GetComponent<Text>();
        Text peopleNum = rankTrans.Find("peopleNum").GetComponent<Text>();
        Text peopleSorce = rankTrans.Find("peopleSorce").GetComponent<Text>();
        peopleName.text = "姓名:  " + name;
        peopleNum.text = "名次:  " + (i + 1);
        // With no losses, the win count is shown as the ratio: 5 wins and 0 losses shows 5.00,
        // while 3 wins and 2 losses shows 1.50.
        if (lost == 0)
        {
            peopleSorce.text = "胜负比:   " + win.ToString("f2");
        }
        else
        {
            peopleSorce.text = "胜负比:   " + ((float)win / lost).ToString("f2");
        }


    }
    public void OnCloseClick()
    {
        // Closing returns to RoomLabPanel, which is opened before this panel closes.
        PanelMgr.instance.OpenPanel<RoomLabPanel>("", string.Empty);
        Close();

    }
    public void ReciveGetAchive(Protoco pro)
    {
        ProtocoByte protoco = (ProtocoByte)pro;
        int index = 0;
        string name = protoco.GetString(index, ref index);
        int winCount = protoco.GetInt(index, ref index);
        int allCount = protoco.GetInt(index, ref index);
        int photoId = protoco.GetInt(index, ref index);
        float money = protoco.GetFloat(index, ref index);
        idText.text = "姓名:" + GameMgr.game.id;
        // Wins are divided by allCount here, so 3 of 4 gives 0.75; with allCount 0 the raw win
        // count is shown. The name displayed is GameMgr.game.id, not the name in the reply.
        if (allCount == 0)
        {
            rankingText.text = "胜负比:" + winCount.ToString("f2");
        }
        else
        {
            rankingText.text = "胜负比:" + ((float)winCount / allCount).ToString("f2");
        }

    }
}
