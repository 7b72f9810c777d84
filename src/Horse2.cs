/*
 * Panel-layer panel that BirdPanel's second command button opens. Init sets the Horse2 skin, and
 * after the base shows it, OnShowing binds closeBth to Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Horse2 : PanelBase
{
    Button closeBth;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "Horse2";
        layer = PanelMgr.PanelLayer.Panel;
    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skTran = skin.transform;
        closeBth = skTran.Find("closeBth").GetComponent<Button>();
        closeBth.onClick.AddListener(OnClose);


    }
    public void OnClose()
    {
        Close();
    }
}
