/*
 * Averages a texture's colour by blitting it into a small temporary render texture, reading that
 * back into a Texture2D and averaging its pixels; both temporaries are released before returning.
 */
using UnityEngine;

namespace VacuumShaders.TextureExtensions
{
    public static class TextureAverageColor
    {
        public static Color AverageColor(this Texture texture)
        {
            // A null texture logs an error and yields Color.clear instead of throwing.
            if (texture == null)
            {
                Tools.ConsoleDebug(LogType.Error, "texture == null");
                return Color.clear;
            }

            RenderTexture renderTexture = null;

            // In linear projects the target uses sRGB read/write, so the pixels read back are
            // gamma-encoded.
            if(QualitySettings.activeColorSpace == ColorSpace.Linear)
                renderTexture = RenderTexture.GetTemporary(64, 64, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
            else
                renderTexture = RenderTexture.GetTemporary(64, 64, 0, RenderTextureFormat.ARGB32);

            renderTexture.filterMode = FilterMode.Point;
            renderTexture.Create();

            Graphics.Blit(texture, renderTexture);

            Texture2D texture2D = null;

            RenderTextureToTexture2D.ToTexture2D(renderTexture, ref texture2D);

            Color[] pixels = texture2D.GetPixels();

            Color pixelColor = Color.clear;

            // All four channels are summed, then divided by the count: pixels (1,0,0,1) and
            // (0,0,1,1) average to (0.5,0,0.5,1).
            for (int i = 0; i < pixels.Length; i++)
            {
                pixelColor += pixels[i];
            }

            pixelColor /= pixels.Length;

            RenderTexture.ReleaseTemporary(renderTexture);
            Object.DestroyImmediate(texture2D);

            return pixelColor;
        }
    }
}
