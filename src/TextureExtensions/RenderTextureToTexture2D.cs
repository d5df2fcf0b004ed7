/*
 * Copies a render texture's pixels back into a readable Texture2D. The given texture is reused,
 * made or resized to match, then RenderTexture.active is pointed at the source for ReadPixels. The
 * caller's previous target is put back afterwards.
 */
using UnityEngine;

namespace VacuumShaders.TextureExtensions
{
    public static class RenderTextureToTexture2D
    {
        /// <summary>
        /// Reads the render texture's pixels into _texture2D, made or resized to its size first.
        /// </summary>
        public static void ToTexture2D(RenderTexture _renderTexture, ref Texture2D _texture2D)
        {
            if (_texture2D == null)
                _texture2D = new Texture2D(_renderTexture.width, _renderTexture.height, TextureFormat.ARGB32, false);
            else if (_texture2D.width != _renderTexture.width || _texture2D.height != _renderTexture.height)
                _texture2D.Resize(_renderTexture.width, _renderTexture.height);

            // ReadPixels reads from whatever target is active, so the caller's target is saved
            // here and restored at the end; without that, a caller that had set its own target
            // would find it replaced.
            RenderTexture activeTexture = RenderTexture.active;
            RenderTexture.active = _renderTexture;

            _texture2D.ReadPixels(new Rect(0, 0, _renderTexture.width, _renderTexture.height), 0, 0);
            // Apply uploads the pixels just read, so the texture's GPU copy matches them.
            _texture2D.Apply();

            RenderTexture.active = activeTexture;
        }
    }
}
