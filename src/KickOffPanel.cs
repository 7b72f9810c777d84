/*
 * Shows a notice on the Tips layer whose OKBth button sends the player back: BackLogin opens
 * LoginPanel, then closes this panel through the inherited Close method.
 */
using UnityEngine;
using UnityEngine.UI;

public class KickOffPanel : PanelBase
{
    private Button bth;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "KickOffPanel";
        layer = PanelMgr.PanelLayer.Tips;
    }

    public override void OnShowing()
    {
        base.OnShowing();

        Transform skinTrans = skin.transform;
        bth = skinTrans.Find("OKBth").GetComponent<Button>();
        bth.onClick.AddListener(BackLogin);
    }
    public void BackLogin()
    {
        PanelMgr.instance.OpenPanel<LoginPanel>("", string.Empty);
        Close();
    }
}
