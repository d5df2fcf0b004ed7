// Stand-in for Unity's textures (UnityEngine is not rebuilt here): each texture holds its pixels
// on the CPU, row by row from the bottom, so that what a blit or a read-back produced can be read.
using System;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1 }
    public enum TextureFormat { ARGB32 = 5 }
    public enum RenderTextureFormat { ARGB32 = 0 }
    public enum RenderTextureReadWrite { Default = 0, sRGB = 2 }

    public class Object
    {
        public string name = "";

        // Frees the engine's copy in Unity; here the garbage collector does it.
        public static void DestroyImmediate(Object obj) { }
    }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode;
        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;

        internal Color[] pixels;

        protected Texture(int width, int height)
        {
            Allocate(width, height);
        }

        public int width { get; private set; }
        public int height { get; private set; }

        protected void Allocate(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }
        /// <summary>
        /// Format and mip chain are ignored here, while Unity makes the texture in that format and,
        /// when asked, with a mip chain.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base(width, height) { }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
                throw new ArgumentException("SetPixels: " + colors.Length + " colours for " + pixels.Length + " pixels");
            colors.CopyTo(pixels, 0);
        }

        // Uploads to the GPU in Unity; the pixels here are already the texture's.
        public void Apply() { }

        public bool Resize(int width, int height)
        {
            Allocate(width, height);
            return true;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture src = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    pixels[(destY + y) * width + destX + x] = src.pixels[((int)source.y + y) * src.width + (int)source.x + x];
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public bool useMipMap;
        public bool isTemporary;
        bool created;

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : base(width, height) { }

        /// <summary>
        /// Only sets a flag here; Unity's Create allocates the texture on the GPU.
        /// </summary>
        public bool Create()
        {
            created = true;
            return true;
        }

        public bool IsCreated()
        {
            return created;
        }

        public void Release()
        {
            created = false;
        }

        /// <summary>
        /// Always a new texture here, while Unity may hand back one that was released earlier from
        /// its pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0,
            RenderTextureFormat format = RenderTextureFormat.ARGB32, RenderTextureReadWrite readWrite = RenderTextureReadWrite.Default)
        {
            RenderTexture renderTexture = new RenderTexture(width, height, depthBuffer, format);
            renderTexture.isTemporary = true;
            return renderTexture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
                temp.Release();
        }
    }
}
