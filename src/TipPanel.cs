/*
 * Shows a short tip on the Tips layer and closes it three seconds later. Init takes the text from
 * its arguments, and OnShowing writes it into the Text child and starts the WaitForClose
 * coroutine, which waits and then calls Close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 用来显示提示信息
/// </summary>
public class TipPanel : PanelBase
{
    private Text text;
    private Button bth;
    private string str = string.Empty;

    public TipPanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "TipPanel";
        layer = PanelMgr.PanelLayer.Tips;
        // Only a call with exactly one argument sets the text; otherwise the text stays empty.
        if (arges.Length == 1)
        {
            str = (string)arges[0];
        }
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        text = skinTrans.Find("Text").GetComponent<Text>();
        text.text = str;
        StartCoroutine(WaitForClose());
    }

    /// <summary>
    /// 让提示信息显示一定时间
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForClose()
    {
        yield return new WaitForSeconds(3);
        Close();
    }
}
