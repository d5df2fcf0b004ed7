/*
 * Which channels an adjustment changes. With alpha left out, a hidden shader of its own keeps the
 * adjusted colour and puts the source's alpha back.
 */
using UnityEngine;
using System;

namespace VacuumShaders.TextureAdjustments
{
    [Serializable]
    public class AdjustmentIncludeChannel
    {
        public static string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Include Channel";
        static Material material = null;

        public bool alpha = true;

        public bool IsReady()
        {
            return TextureAdjustments.InitMaterial(ref material, shaderName);
        }

        public void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            AdjustmentMask.RenderStep(material, _srcTexture, _dstTexture);
        }
    }
}
