// Stand-in for Unity's value types and maths helpers (UnityEngine is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }

        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
        public static Color operator /(Color x, float d) { return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }

        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 zero { get { return new Vector2(0, 0); } }

        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
        public static implicit operator Vector4(Vector2 v) { return new Vector4(v.x, v.y, 0, 0); }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// Built on System.Random, so a seed gives a different sequence from the one Unity's
        /// generator gives for the same seed.
        /// </summary>
        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>
        /// Lies in [0, 1) here, while Unity's Random.value can also return 1.
        /// </summary>
        public static float value { get { return (float)random.NextDouble(); } }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    /// <summary>
    /// Only blends between keys, while Unity's Gradient also has a mode whose Fixed setting holds
    /// each key's colour up to the next key.
    /// </summary>
    public class Gradient
    {
        GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        // Keys are taken in order of time.
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(this.colorKeys, (p, q) => p.time.CompareTo(q.time));
            Array.Sort(this.alphaKeys, (p, q) => p.time.CompareTo(q.time));
        }

        // Linear between keys, colour and alpha apart, held past the first and last key.
        public Color Evaluate(float time)
        {
            Color c = Lerp(colorKeys.Length, i => colorKeys[i].time, i => colorKeys[i].color, time);
            c.a = Lerp(alphaKeys.Length, i => alphaKeys[i].time, i => new Color(alphaKeys[i].alpha, 0, 0), time).r;
            return c;
        }

        static Color Lerp(int count, Func<int, float> timeAt, Func<int, Color> colorAt, float time)
        {
            int i = 0;
            while (i < count - 1 && timeAt(i + 1) < time)
                i++;
            if (i == count - 1 || time <= timeAt(i))
                return colorAt(i);
            float t = (time - timeAt(i)) / (timeAt(i + 1) - timeAt(i));
            Color p = colorAt(i), q = colorAt(i + 1);
            return new Color(p.r + (q.r - p.r) * t, p.g + (q.g - p.g) * t, p.b + (q.b - p.b) * t, p.a + (q.a - p.a) * t);
        }
    }
}
