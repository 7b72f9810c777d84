// Stand-in for the EasyTouch asset's on-screen button (not the asset itself): while enabled and
// activated it sends its inspector message names to the receiver object: the down message once,
// the press message every frame while held, the up message on release.
using UnityEngine;

public class EasyButton : MonoBehaviour
{
    public bool enable = true;
    public bool isActivated = true;
    public GameObject receiverGameObject;
    public string downMethodName = string.Empty;
    public string pressMethodName = string.Empty;
    public string upMethodName = string.Empty;
    bool held;

    /// <summary>
    /// A touch on the button: "down", "press" (one frame of holding) or "up".
    /// </summary>
    public void Touch(string phase)
    {
        if (phase == "down")
        {
            held = true;
            Send(downMethodName);
        }
        else if (phase == "press")
        {
            Send(pressMethodName);
        }
        else if (phase == "up")
        {
            held = false;
            Send(upMethodName);
        }
    }

    void Update()
    {
        if (held)
        {
            Send(pressMethodName);
        }
    }

    void Send(string message)
    {
        if (enable && isActivated && receiverGameObject != null && message.Length > 0)
        {
            PlayerLoop.SendMessage(receiverGameObject, message, name);
        }
    }
}
