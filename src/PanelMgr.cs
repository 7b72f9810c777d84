/*
 * Keeps at most one instance of each panel type on the scene Canvas and builds its skin from
 * Resources. OpenPanel adds the panel component, calls Init to get the skin path and layer, places
 * the instantiated skin under that layer, then calls OnShowing and OnShowed. ClosePanel runs the
 * closing hooks and destroys both the skin and the component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelMgr : MonoBehaviour
{
    public static PanelMgr instance;
    private GameObject canval;
    public enum PanelLayer
    {
        Panel,
        Tips,
    }
    public Dictionary<string, PanelBase> dict;
    public Dictionary<PanelLayer, Transform> layer;

    public void Awake()
    {
        instance = this;
        Inint();
        dict = new Dictionary<string, PanelBase>();
    }

    private void Inint()
    {
        canval = GameObject.Find("Canvas");
        if (canval == null)
        {
            Debug.LogError("Canval is Null");
        }
        layer = new Dictionary<PanelLayer, Transform>();

        // Each layer is the Canvas child named after its enum value, so the Canvas needs children
        // named Panel and Tips.
        foreach (PanelLayer pl in System.Enum.GetValues(typeof(PanelLayer)))
        {
            string name = pl.ToString();
            Transform tran = canval.transform.Find(name);
            layer.Add(pl, tran);
        }
    }
    /// <summary>
    /// 打开一个特定的panel
    /// </summary>
    /// <typeparam name="T">一个特定的Panel</typeparam>
    /// <param name="path">对应显示的图片路径</param>
    /// <param name="args">可变参数</param>
    public void OpenPanel<T>(string path, params object[] args) where T : PanelBase
    {
        string name = typeof(T).ToString();

        // A panel type that is already open is not reopened, and the new args are dropped.
        if (dict.ContainsKey(name))
        {
            return;
        }
        PanelBase panel = canval.AddComponent<T>();
        panel.Init(args);
        dict.Add(name, panel);

        // An empty path means the panel's own skinPath, which its Init sets.
        path = path != string.Empty ? path : panel.skinPath;
        GameObject skin = Resources.Load<GameObject>(path);
        if (skin == null)
        {
            Debug.LogError("皮肤加载出错");
            dict.Remove(name);
            Destroy(panel);
            return;
        }
        //实例化皮肤
        panel.skin = Instantiate(skin);
        // Keeping the prefab's name drops the "(Clone)" suffix that Instantiate adds. The false
        // passed to SetParent below keeps the prefab's local layout under the layer.
        panel.skin.name = skin.name;
        Transform skinTran = panel.skin.transform;
        PanelLayer pl = panel.layer;
        Transform parent = layer[pl];
        skinTran.SetParent(parent, false);
        panel.OnShowing();
        panel.OnShowed();

    }

    public void ClosePanel(string name)
    {
        PanelBase panel = dict[name];

        if (panel == null)
        {
            return;
        }
        panel.OnClosing();
        // Removing the entry lets the same panel type be opened again.
        dict.Remove(name);
        panel.OnClosed();
        Destroy(panel.skin);
        Destroy(panel);
    }
}
