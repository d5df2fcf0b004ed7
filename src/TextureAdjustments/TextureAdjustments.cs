using UnityEngine;

namespace VacuumShaders.TextureAdjustments
{
    /// <summary>
    /// The texture and render calls that the adjustments share.
    /// </summary>
    public static class TextureAdjustments
    {
        public static void Blit(Texture _srcTexture, RenderTexture _dstTexture)
        {
            Graphics.Blit(_srcTexture, _dstTexture);
        }

        public static void Blit(Texture _srcTexture, RenderTexture _dstTexture, Material _material, int _pass)
        {
            Graphics.Blit(_srcTexture, _dstTexture, _material, _pass);
        }

        /// <summary>
        /// Makes the material from the named shader once; false while the shader can't be found.
        /// </summary>
        public static bool InitMaterial(ref Material _material, string _shaderName)
        {
            if (_material == null)
            {
                Shader shader = Shader.Find(_shaderName);
                if (shader != null)
                    _material = new Material(shader);
            }

            return _material != null;
        }

        public static Texture2D CreateTexture2D(int _width, int _height, bool _mipmap)
        {
            return new Texture2D(_width, _height, TextureFormat.ARGB32, _mipmap);
        }

        /// <summary>
        /// Not created yet, so that settings such as useMipMap can still be changed.
        /// </summary>
        public static RenderTexture CreateRenderTexture(int _width, int _height)
        {
            return new RenderTexture(_width, _height, 0, RenderTextureFormat.ARGB32);
        }
    }
}
