/*
 * Camera-bound base behaviour that checks SystemInfo.supportsImageEffects on Start and disables
 * itself when image effects are unsupported. ExecuteInEditMode lets this check also run in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]//在编辑器能够运行
[RequireComponent(typeof(Camera))]//每次绑定该脚本时能自动绑定Camera组件，如果手动修改绑定的组件名称会被还原
public class PostEffectBase : MonoBehaviour {

    public PostEffectBase()
    {

    }
    protected void Start()
    {
        CheckResource();
    }

    /// <summary>
    /// 检查试验平台
    /// </summary>
    protected void CheckResource()
    {
        bool isSupport = CheckSupport();
        if (!isSupport)
        {
            NoSupport();
        }
    }


    /// <summary>
    /// 不支持图片特效
    /// </summary>
    protected bool CheckSupport()
    {
        if (SystemInfo.supportsImageEffects == false || SystemInfo.supportsImageEffects == false)
        {
            return false;
        }
        return true;
    }


    protected void NoSupport()
    {
        // A disabled behaviour no longer receives Unity's per-frame and render callbacks.
        enabled = false;
    }
}
