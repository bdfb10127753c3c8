// Stand-in for Unity's rendering types (Shader, Material, Renderer, MeshRenderer, Camera, Sprite,
// Animator) and Debug: nothing is drawn; materials hold their colours and floats by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly List<string> propertyNames = new List<string>();

        /// <summary>Null for a null or empty name; any other name is taken as an existing shader.</summary>
        public static Shader Find(string name) => string.IsNullOrEmpty(name) ? null : new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!propertyNames.Contains(name)) propertyNames.Add(name);
            return propertyNames.IndexOf(name);
        }

        internal static string PropertyName(int id) => propertyNames[id];
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out var color) ? color : default;
        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.PropertyName(nameID), value);
    }

    public class Renderer : Component
    {
        bool instanced;

        /// <summary>The material asset, shared by every renderer that uses it.</summary>
        public Material sharedMaterial { get; set; }

        /// <summary>The renderer's own copy, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
    }
}
