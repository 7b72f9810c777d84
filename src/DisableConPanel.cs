/*
 * Tips-layer panel with one OK button that opens the login panel and then closes this panel. Init
 * sets the skin and layer, and OnShowing binds the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableConPanel : PanelBase
{
    private Button bth;

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "DisablePanel";
        layer = PanelMgr.PanelLayer.Tips;
    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skTran = skin.transform;

        bth= skTran.Find("OKBth").GetComponent<Button>();
        bth.onClick.AddListener(BackLogin);
    }

    public void BackLogin()
    {
        PanelMgr.instance.OpenPanel<LoginPanel>(string.Empty, string.Empty);
        Close();
    }
}
