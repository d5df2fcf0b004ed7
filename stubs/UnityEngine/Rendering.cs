// Stand-in for Unity's rendering API (the renderer is not rebuilt here): Graphics.Blit copies
// pixels and runs no shader, Shader.Find finds the .shader files shipped beside the program, and a
// Material only keeps the values set on it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum ColorSpace { Gamma = 0, Linear = 1 }

    public static class QualitySettings
    {
        // Settable here, standing in for the player settings.
        public static ColorSpace activeColorSpace = ColorSpace.Gamma;
    }

    public static class Graphics
    {
        // Copies the nearest source pixel at each destination pixel's centre.
        public static void Blit(Texture source, RenderTexture dest, Material mat = null, int pass = -1)
        {
            if (mat != null)
                mat.SetTexture("_MainTex", source);

            Color[] pixels = new Color[dest.width * dest.height];
            for (int y = 0; y < dest.height; y++)
                for (int x = 0; x < dest.width; x++)
                    pixels[y * dest.width + x] = source.pixels[((2 * y + 1) * source.height / (2 * dest.height)) * source.width + (2 * x + 1) * source.width / (2 * dest.width)];
            dest.pixels = pixels;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            foreach (string file in Directory.EnumerateFiles(AppContext.BaseDirectory, "*.shader", SearchOption.AllDirectories))
                if (File.ReadAllText(file).Contains("Shader \"" + name + "\""))
                    return new Shader { name = name };
            return null;
        }
    }

    public class Material : Object
    {
        public string[] shaderKeywords;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader) { }

        // Takes a gamma colour; Unity converts it for the shader in linear projects, and GetColor
        // gives it back as it was set.
        public void SetColor(string name, Color value) { values[name] = value; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public void SetInt(string name, int value) { values[name] = value; }
        public void SetVector(string name, Vector4 value) { values[name] = value; }
        public void SetTexture(string name, Texture value) { values[name] = value; }
        public void SetVectorArray(string name, Vector4[] values) { this.values[name] = values.Clone(); }

        public Color GetColor(string name) { return Get<Color>(name); }
        public float GetFloat(string name) { return Get<float>(name); }
        public int GetInt(string name) { return Get<int>(name); }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public Vector4[] GetVectorArray(string name) { return Get<Vector4[]>(name); }

        T Get<T>(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }
    }
}
