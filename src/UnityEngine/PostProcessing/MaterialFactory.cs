/*
 * Caches one Material per shader name for post-processing. Get looks up the shader on its first
 * request for a name and builds a DontSave material named after the last part of the shader's
 * path. It returns that same instance on later calls. Dispose destroys every cached material and
 * empties the cache, after which Get builds new ones.
 */
using System;
using System.Collections.Generic;
using UnityEngine.PostProcessing;

namespace UnityEngine.PostProcessing
{
public sealed class MaterialFactory : IDisposable
{
    private Dictionary<string, Material> m_Materials;

    public MaterialFactory()
    {
        this.m_Materials = new Dictionary<string, Material>();
    }

    public Material Get(string shaderName)
    {
        Material material;
        if (!this.m_Materials.TryGetValue(shaderName, out material))
        {
            Shader shader = Shader.Find(shaderName);
            if (shader == null)
            {
                // A missing shader throws instead of caching null, so the next call for that name
                // looks the shader up again.
                throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
            }
            // For example, "A/B" gives "PostFX - B". A name without '/' is used whole, because
            // LastIndexOf returns -1.
            material = new Material(shader)
            {
                name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                hideFlags = HideFlags.DontSave
            };
            this.m_Materials.Add(shaderName, material);
        }
        return material;
    }

    public void Dispose()
    {
        using (Dictionary<string, Material>.Enumerator enumerator = this.m_Materials.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Material value = enumerator.Current.Value;
                // Each cached material is destroyed through GraphicsUtils. DontSave objects are
                // not unloaded automatically, so Dispose is what frees them.
                GraphicsUtils.Destroy(value);
            }
        }
        this.m_Materials.Clear();
    }
}
}
