/*
 * Single-game entry panel: OnShowing wires its login, register and close buttons, and the close
 * button loads the Main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleGamePanel : PanelBase
{
    private Button loginBth;
    private Button reBth;
    private Button CloseBth;

    public SingleGamePanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "SingleGamePanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        loginBth = skinTrans.Find("LOBth").GetComponent<Button>();
        reBth = skinTrans.Find("REBth").GetComponent<Button>();
        CloseBth = skinTrans.Find("CloseBth").GetComponent<Button>();
        loginBth.onClick.AddListener(LoginClick);
        reBth.onClick.AddListener(OnRegClick);
        // The close button leaves by loading a scene instead of calling Close.
        CloseBth.onClick.AddListener(OnExitGame);
    }

    public void OnRegClick()
    {
    }

    public void LoginClick()
    {
    }

    private void OnExitGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
    }
}
