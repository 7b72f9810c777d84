/*
 * Requests a server message text when shown and writes the reply into its message label. The
 * listener is registered before the request is sent, so the GetServerMessage reply reaches
 * ReciveGetServerMessage, and OnClosing removes that listener again. The close button opens
 * RoomLabPanel before closing this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeverBoardingPanel : PanelBase
{
    private Transform cont;
    private Text message;
    private Button closeBth;

    public SeverBoardingPanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "SeverBoardingPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        closeBth = skinTrans.Find("closeBth").GetComponent<Button>();
        closeBth.onClick.AddListener(OnClose);
        message = skinTrans.Find("message").GetComponent<Text>();
        NetMgr.connection.msd.AddLister("GetServerMessage", ReciveGetServerMessage);
        ProtocoByte proto = new ProtocoByte();
        proto.AddString("GetServerMessage");
        NetMgr.connection.Send(proto);
    }

    public override void OnClosing()
    {
        NetMgr.connection.msd.DelLister("GetServerMessage", ReciveGetServerMessage);
    }

    public void ReciveGetServerMessage(Protoco pro)
    {
        ProtocoByte proto = pro as ProtocoByte;
        int index = 0;
        // After the protocol name is skipped, the next string is the text to show.
        string protoName = proto.GetString(index, ref index);
        string messageText = proto.GetString(index, ref index);
        message.text = messageText;
    }

    public void OnClose()
    {
        PanelMgr.instance.OpenPanel<RoomLabPanel>(string.Empty, string.Empty);
        Close();
    }
}
