/*
 * Tips-layer panel whose OK button only closes it; Init picks the skin and layer, and OnShowing
 * binds the button once the base has shown the skin.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstPanel : PanelBase
{
    private Button bth;

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "FirstPanel";
        layer = PanelMgr.PanelLayer.Tips;
    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skTran = skin.transform;

        bth = skTran.Find("OKBth").GetComponent<Button>();
        bth.onClick.AddListener(BackLogin);
    }

    public void BackLogin()
    {
        Close();
    }
}
