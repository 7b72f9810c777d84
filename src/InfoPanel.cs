/*
 * Shows the InfoPanel skin on the Panel layer. The button found under the child name CloseBth
 * calls Clos, which closes the panel through the inherited Close method.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : PanelBase
{
    private Button cloasBth;
    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "InfoPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();

        Transform skinTrans = skin.transform;
        cloasBth = skinTrans.Find("CloseBth").gameObject.GetComponent<Button>();
        cloasBth.onClick.AddListener(Clos);
    }

    public void Clos()
    {
        Close();
    }
}
