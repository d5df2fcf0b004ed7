/*
 * An adjustment's mask: where the mask texture's alpha is 0 the source shows, where it is 1 the
 * adjusted picture, blended in between by a hidden shader of its own.
 */
using UnityEngine;
using System;

namespace VacuumShaders.TextureAdjustments
{
    [Serializable]
    public class AdjustmentMask
    {
        public static string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Mask";
        static Material material = null;

        public Texture texture;

        public bool IsReady()
        {
            return TextureAdjustments.InitMaterial(ref material, shaderName);
        }

        public void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            material.SetTexture("_V_TA_Mask_Texture", texture);

            RenderStep(material, _srcTexture, _dstTexture);
        }

        /// <summary>
        /// Draws the adjusted picture in the destination back into it through the step's material,
        /// which reads the source as _V_TA_Source_Texture. Shared with AdjustmentIncludeChannel.
        /// </summary>
        internal static void RenderStep(Material _material, Texture _srcTexture, RenderTexture _dstTexture)
        {
            RenderTexture adjusted = RenderTexture.GetTemporary(_dstTexture.width, _dstTexture.height, 0, RenderTextureFormat.ARGB32);
            TextureAdjustments.Blit(_dstTexture, adjusted);

            _material.SetTexture("_V_TA_Source_Texture", _srcTexture);
            TextureAdjustments.Blit(adjusted, _dstTexture, _material, -1);

            RenderTexture.ReleaseTemporary(adjusted);
        }
    }
}
