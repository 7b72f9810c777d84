/*
 * Links settings toggles to game-wide effects. Three quality toggles set the shadow type through
 * MultiBattle.ChangeLightQuality, and two sound toggles start or stop lobby music through the
 * audio manager. OnShowing attaches every handler, and the close button opens RoomLabPanel before
 * closing this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : PanelBase
{
    private Button closeBth;
    private Toggle ShadowNode;
    private Toggle ShadowHigh;
    private Toggle ShadowSoft;
    private Toggle OnBG;
    private Toggle OffBG;

    public SettingPanel()
    {
    }

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "SettingPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }

    public override void OnShowing()
    {
        base.OnShowing();
        Transform skinTrans = skin.transform;
        ShadowNode = skinTrans.Find("CommandPanel/QualityGround/NoneToggle").GetComponent<Toggle>();
        ShadowNode.onValueChanged.AddListener(ShadowNodeMethod);
        ShadowHigh = skinTrans.Find("CommandPanel/QualityGround/LowToggle").GetComponent<Toggle>();
        ShadowHigh.onValueChanged.AddListener(ShadowHighMethod);
        ShadowSoft = skinTrans.Find("CommandPanel/QualityGround/HighToggle").GetComponent<Toggle>();
        ShadowSoft.onValueChanged.AddListener(ShadowSoftMethod);

        OnBG = skinTrans.Find("CommandPanel/SoundGround/OnToggle").GetComponent<Toggle>();
        OnBG.onValueChanged.AddListener(OnBGMethod);
        OffBG = skinTrans.Find("CommandPanel/SoundGround/OffToggle").GetComponent<Toggle>();
        OffBG.onValueChanged.AddListener(OffBGMethod);

        closeBth = skinTrans.Find("closeBth").GetComponent<Button>();
        closeBth.onClick.AddListener(OnCloseClick);
    }

    public void OnCloseClick()
    {
        PanelMgr.instance.OpenPanel<RoomLabPanel>(string.Empty, string.Empty);
        Close();
    }

    private void OnBGMethod(bool ison)
    {
        // isPlayBG takes the toggle's new state, and PlayLobbyMusic is then called whether the
        // toggle turned on or off.
        MultiBattle.instance.audioManager.isPlayBG = ison;
        MultiBattle.instance.audioManager.PlayLobbyMusic();

    }

    private void OffBGMethod(bool ison)
    {
        // Lobby music stops on any change of this toggle, whether it turned on or off.
        MultiBattle.instance.audioManager.StopPlayLobbyMusic();
    }

    private void ShadowNodeMethod(bool ison)
    {
        // Only a toggle turning on applies its shadow type: ShadowNode gives None, ShadowHigh
        // gives Hard and ShadowSoft gives Soft.
        if (ison)
            MultiBattle.instance.ChangeLightQuality(LightShadows.None);
    }

    private void ShadowHighMethod(bool ison)
    {
        if (ison)
            MultiBattle.instance.ChangeLightQuality(LightShadows.Hard);
    }

    private void ShadowSoftMethod(bool ison)
    {
        if (ison)
            MultiBattle.instance.ChangeLightQuality(LightShadows.Soft);
    }

    public override void OnClosing()
    {
    }
}
