/*
 * Lazily creates one material per shader name, caches it, and destroys all cached materials on
 * Dispose.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // Cached by exact shader name, so repeated calls return the same instance.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // A missing shader throws ArgumentException and nothing is cached.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps the part after the last '/', e.g. "Hidden/Post FX/Bloom" gives
                // "PostFX - Bloom"; with no slash LastIndexOf returns -1, so the whole name is
                // used.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                GraphicsUtils.Destroy(item.Value);
            }

            // After clearing, Get creates fresh materials again.
            m_Materials.Clear();
        }
    }
}
