/*
 * Start menu with three buttons: LOBth loads the SingleGame scene, REBth loads the Game scene, and
 * CloseBth quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainPanel : PanelBase
{
    private Button loginBth;
    private Button reBth;
    private Button CloseBth;


    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "MainPanel";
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
        CloseBth.onClick.AddListener(OnExitGame);
    }
    public void OnRegClick()
    {
        // LoadScene completes on the next frame, so the Close call after it still runs on this
        // panel.
        SceneManager.LoadScene("Game");

        Close();
    }
    public void LoginClick()
    {
        SceneManager.LoadScene("SingleGame");
        Close();
    }
    private void OnExitGame()
    {
        // Application.Quit has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
