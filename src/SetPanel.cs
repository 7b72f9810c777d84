/*
 * Settings panel on the normal panel layer that finds its controls when it is shown and closes
 * when its OK button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPanel : PanelBase
{
    private Button okbth;
    private Slider Graphcslider;
    private Slider Fenbianlvslider;
    private string str = string.Empty;

    public SetPanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "SetPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        Graphcslider = skinTrans.Find("Graphcslider").GetComponent<Slider>();
        Fenbianlvslider = skinTrans.Find("Fenbianlvslider").GetComponent<Slider>();
        okbth = skinTrans.Find("Bth").GetComponent<Button>();
        // BthClick only closes the panel and saves nothing.
        okbth.onClick.AddListener(BthClick);
    }

    public void BthClick()
    {
        Close();
    }
}
