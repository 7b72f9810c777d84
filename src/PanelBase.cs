using UnityEngine;

/// <summary>
/// Base of every panel that PanelMgr opens: the skin it loads, the layer it shows on, the
/// arguments it was opened with, and the steps of its life that PanelMgr calls.
/// </summary>
public class PanelBase : MonoBehaviour
{
    public string skinPath;
    public GameObject skin;
    public PanelMgr.PanelLayer layer;
    public object[] args;

    public virtual void Init(params object[] args)
    {
        this.args = args;
    }

    public virtual void OnShowing()
    {
    }

    public virtual void OnShowed()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnClosing()
    {
    }

    public virtual void OnClosed()
    {
    }

    /// <summary>
    /// PanelMgr keeps each open panel under its type name.
    /// </summary>
    protected void Close()
    {
        PanelMgr.instance.ClosePanel(GetType().ToString());
    }
}
