/*
 * Shows the prefab loaded from the Horse4 skin path on the Panel layer; its only control,
 * closeBth, closes the panel through the inherited Close method.
 */
using UnityEngine;
using UnityEngine.UI;
public class Horse4 : PanelBase
{
    private Button closeBth;

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "Horse4";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();

        Transform skinTrans = skin.transform;
        closeBth = skinTrans.Find("closeBth").GetComponent<Button>();
        closeBth.onClick.AddListener(OnClose);
    }
    public void OnClose()
    {
        Close();
    }
}
