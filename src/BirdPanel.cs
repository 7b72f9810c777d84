/*
 * A tabbed panel: Init sets the skin and layer that the panel manager uses, and OnShowing runs
 * after the base has shown that skin. OnShowing looks up the toggles, the four tab pages and the
 * buttons by path, then wires their handlers. Each toggle handler shows its own page and hides the
 * other three when it turns on, and the command page starts out visible. Six buttons under
 * CommandPanel/Items each open a Horse panel. The close button opens RoomLabPanel and then closes
 * this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class BirdPanel : PanelBase
{
    private Toggle commandTog;
    private Toggle graphicsTog;
    private Toggle soundTog;
    private Toggle playTog;

    private Button closeBth;

    private GameObject commandPanel;
    private GameObject graphicsPanel;
    private GameObject soundPanel;
    private GameObject playPanel;

    public override void Init(params object[] arges)
    {
        base.Init(arges);
        skinPath = "BirdPanel";
        layer = PanelMgr.PanelLayer.Panel;
    }
    public override void OnShowing()
    {
        base.OnShowing();
        Transform skTran = skin.transform;
        // Paths are relative to the skin root, and Find returns null for a missing child, so
        // renaming an object in the skin makes the GetComponent call on that line throw.
        commandTog = skTran.Find("ToggleGround/CommandToggle").GetComponent<Toggle>();
        commandTog.onValueChanged.AddListener(CommandToggleMethod);

        graphicsTog = skTran.Find("ToggleGround/GraphicsToggle").GetComponent<Toggle>();
        graphicsTog.onValueChanged.AddListener(GraphicsToggleMethod);

        soundTog = skTran.Find("ToggleGround/SoundToggle").GetComponent<Toggle>();
        soundTog.onValueChanged.AddListener(SoundToggleMethod);
        soundTog = skTran.Find("ToggleGround/PlayToggle").GetComponent<Toggle>();
        soundTog.onValueChanged.AddListener(PlayToggleMethod);

        commandPanel = skTran.Find("CommandPanel").gameObject;
        Transform tran = commandPanel.transform.Find("Items").transform;

        // Buttons are bound by child index: child 0 opens Horse1, and so on up to child 5, which
        // opens Horse6. Reordering the Items children in the skin changes which panel each button
        // opens.
        Button  bth= tran.GetChild(0).GetComponent<Button>();
        bth.onClick.AddListener(Horse1);

        bth = tran.GetChild(1).GetComponent<Button>();
        bth.onClick.AddListener(Horse2);
        bth = tran.GetChild(2).GetComponent<Button>();
        bth.onClick.AddListener(Horse3);
        bth = tran.GetChild(3).GetComponent<Button>();
        bth.onClick.AddListener(Horse4);
        bth = tran.GetChild(4).GetComponent<Button>();
        bth.onClick.AddListener(Horse5);
        bth = tran.GetChild(5).GetComponent<Button>();
        bth.onClick.AddListener(Horse6);
        // The command page starts visible and the other three start hidden, which is the same
        // state CommandToggleMethod produces.
        commandPanel.SetActive(true);

        graphicsPanel = skTran.Find("GraphicsPanel").gameObject;
        graphicsPanel.SetActive(false);
        soundPanel = skTran.Find("SoundPanel").gameObject;
        soundPanel.SetActive(false);
        playPanel = skTran.Find("PlayPanel").gameObject;
        playPanel.SetActive(false);

        closeBth = skin.transform.Find("closeBth").GetComponent<Button>();
        closeBth.onClick.AddListener(OnCloseClick);
    }


    /// <summary>
    /// Each HorseN method opens the matching Horse panel with two empty string arguments and leaves
    /// this panel open.
    /// </summary>
    public void Horse1()
    {
        PanelMgr.instance.OpenPanel<Horse1>(string.Empty, string.Empty);
    }
    public void Horse2()
    {
        PanelMgr.instance.OpenPanel<Horse2>(string.Empty, string.Empty);
    }
    public void Horse3()
    {
        PanelMgr.instance.OpenPanel<Horse3>(string.Empty, string.Empty);
    }
    public void Horse4()
    {
        PanelMgr.instance.OpenPanel<Horse4>(string.Empty, string.Empty);
    }
    public void Horse5()
    {
        PanelMgr.instance.OpenPanel<Horse5>(string.Empty, string.Empty);
    }
    public void Horse6()
    {
        PanelMgr.instance.OpenPanel<Horse6>(string.Empty, string.Empty);
    }

    public void CommandToggleMethod(bool isOn)
    {
        // Toggles report both turning on and turning off; only the on event changes pages, and an
        // off event leaves them as they are.
        if (isOn == true)
        {
            soundPanel.SetActive(false);
            graphicsPanel.SetActive(false);
            commandPanel.SetActive(true);
            playPanel.SetActive(false);
        }
    }
    public void GraphicsToggleMethod(bool isOn)
    {
        if (isOn == true)
        {
            commandPanel.SetActive(false);
            soundPanel.SetActive(false);
            graphicsPanel.SetActive(true);
            playPanel.SetActive(false);
        }
    }
    public void SoundToggleMethod(bool isOn)
    {
        if (isOn == true)
        {
            commandPanel.SetActive(false);
            graphicsPanel.SetActive(false);
            soundPanel.SetActive(true);
            playPanel.SetActive(false);
        }
    }
    public void PlayToggleMethod(bool isOn)
    {
        if (isOn == true)
        {
            commandPanel.SetActive(false);
            graphicsPanel.SetActive(false);
            soundPanel.SetActive(false);
            playPanel.SetActive(true);
        }
    }

    public void OnCloseClick()
    {
        // The room panel is opened before this panel closes, so it takes this panel's place.
        PanelMgr.instance.OpenPanel<RoomLabPanel>(string.Empty, string.Empty);
        Close();
    }

    /// <summary>
    /// The body is empty and does not call the base, so closing does no extra work here.
    /// </summary>
    public override void OnClosing()
    {
        
    }

}
