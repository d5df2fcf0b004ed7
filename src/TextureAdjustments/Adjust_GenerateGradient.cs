/*
 * Fills a one-pixel-high texture with samples of a Unity Gradient and passes it, with the shape
 * settings, to a hidden shader that renders into the destination texture. Apply first runs
 * SetupMaterial, which rebuilds the gradient strip from the current settings and writes every
 * shader property. Only after that does it render through the base class. The material is static
 * and so shared by every instance, and each Apply rewrites all of its properties, so it holds the
 * values of whichever instance applied last. Each instance owns its own strip, and Reset destroys
 * it.
 */
using UnityEngine;
using System;

namespace VacuumShaders.TextureAdjustments
{
    [System.Serializable]
    public class Adjust_GenerateGradient : AdjustmentBase
    {
        static public string shaderName = "Hidden/VacuumShaders/Texture Adjustments/GenerateGradient";
        /// <summary>
        /// Passed by ref to InitMaterial, which can assign it; SetupMaterial treats a null after
        /// that call as failure.
        /// </summary>
        static Material material = null;

        [HideInInspector] public TYPE type;
        [HideInInspector] public Gradient gradient;
        [HideInInspector] public TextureWrapMode wrapMode;
        [HideInInspector] public bool reverse;
        [HideInInspector] public float frequency;
        [HideInInspector] public float phase;
        [Range(0, 360F)] [HideInInspector] public float angle;
        [HideInInspector] public float gamma = 1;


        /// <summary>
        /// Private and not touched by CopyFrom, so a copy starts without a strip and builds its own
        /// on its first Apply, then keeps reusing it.
        /// </summary>
        private Texture2D gradientTexture;

        //=================================================================================================== Methods
        public override ADJUSTMENT_TYPE GetAdjustmentType() { return ADJUSTMENT_TYPE.GenerateGradient; }


        public Adjust_GenerateGradient(bool enabled = true)
        {
            Reset(enabled);
        }

        public Adjust_GenerateGradient(Adjust_GenerateGradient _right)
        {
            CopyFrom(_right);
        }

        public void CopyFrom(Adjust_GenerateGradient _right)
        {
            // A null source gives disabled defaults instead of an exception, and this also covers
            // the copy constructor being passed null.
            if (_right == null)
            {
                Reset(false);
                return;
            }

            //Copy all values - NOT OPTIMAL
            isEnabled = _right.isEnabled;

            CopyAlpha(_right);
            CopyIncludeChannel(_right);

            type = _right.type;
            gradient = _right.gradient;
            wrapMode = _right.wrapMode;
            reverse = _right.reverse;

            frequency = _right.frequency;
            phase = _right.phase;
            angle = _right.angle;
            gamma = _right.gamma;
        }


        public enum TYPE
        {
            Linear,
            Radial,
            Diamond,
            Angle
        }
        //=================================================================================================== Virtual Methods
        public override string GetAdjustmentName()
        {
            return "Gradient";
        }

        public override string GetAdjustmentShaderName()
        {
            return shaderName;
        }


        public override void Reset(bool enabled = true)
        {
            base.Reset(enabled);

            type = TYPE.Linear;

            gradient = new Gradient();
            // The default gradient runs from opaque black at 0 to fully transparent white at 1.
            gradient.SetKeys(
                  new GradientColorKey[] { new GradientColorKey(Color.black, 0.0f), new GradientColorKey(Color.white, 1.0f) },
                  new GradientAlphaKey[] { new GradientAlphaKey(1, 0.0f), new GradientAlphaKey(0, 1.0f) });

            wrapMode = TextureWrapMode.Clamp;
            reverse = false;

            frequency = 1;
            phase = 0;
            angle = 0;

            gamma = 1;


            // DestroyImmediate frees the old strip at once, and nulling the field makes the next
            // GenerateGradientTexture create a fresh one; on a new instance the field is still
            // null, so nothing is destroyed.
            if (gradientTexture != null)
                UnityEngine.Object.DestroyImmediate(gradientTexture);
            gradientTexture = null;
        }


        public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            if (!SetupMaterial(_srcTexture)) return;
            Render_RenderTexture(_srcTexture, ref _dstTexture, _dstTextureIsTemporary, material);
        }
        //=================================================================================================== Material
        bool SetupMaterial(Texture _srcTexture)
        {
            // On failure nothing is rendered, so Apply leaves the destination untouched.
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null) return false;

            GenerateGradientTexture(_srcTexture);

            material.SetTexture("_V_TA_Gradient_Texture", gradientTexture);
            material.SetFloat("_V_TA_Gradient_Reverse", reverse ? 1 : 0);
            material.SetFloat("_V_TA_Gradient_Frequency", frequency);
            material.SetFloat("_V_TA_Gradient_Phase", phase);

            // The angle sent depends on the type: Radial always sends 0, Angle adds 180 so an
            // angle of 30 is sent as 210, and Linear and Diamond pass the angle through unchanged.
            if (type == TYPE.Radial)
                material.SetFloat("_V_TA_Gradient_Angle", 0);
            else if (type == TYPE.Diamond)
                material.SetFloat("_V_TA_Gradient_Angle", angle);
            else if (type == TYPE.Angle)
                material.SetFloat("_V_TA_Gradient_Angle", 180 + angle);
            else
                material.SetFloat("_V_TA_Gradient_Angle", angle);

            // Sends the enum's integer value (Linear 0, Radial 1, Diamond 2, Angle 3), so
            // reordering TYPE changes the ID that saved data produces.
            material.SetInt("_GradientTypeID", (int)type);
            // Gamma is floored at 0.01, so 0 or any negative value is sent as 0.01.
            material.SetFloat("_V_TA_Gradient_Gamma", gamma > 0.01f ? gamma : 0.01f);


            return true;
        }

        void GenerateGradientTexture(Texture _srcTexture)
        {
            // The strip length is the longer side of the source, so a 512x256 source gives a 512x1
            // strip.
            int width = _srcTexture.width >= _srcTexture.height ? _srcTexture.width : _srcTexture.height;

            // The strip is created on first use and otherwise resized only when its size differs,
            // so repeated applies on same-size sources reuse it.
            if (gradientTexture == null)
                gradientTexture = TextureAdjustments.CreateTexture2D(width, 1, false);
            else if (gradientTexture.width != width || gradientTexture.height != 1)
                gradientTexture.Resize(width, 1);

            Color[] pixels = new Color[width];

            for (int i = 0; i < width; i++)
            {
                // Samples run from 0 to (width-1)/width. With width 4 they are 0, 0.25, 0.5 and 0.75.
                pixels[i] = gradient.Evaluate(i / (float)width);
            }

            // Texture2D.Apply uploads the new pixels to the GPU; without it the shader would
            // sample the old contents.
            gradientTexture.SetPixels(pixels);
            gradientTexture.Apply();

            // Sampling settings are set again on every call, so a changed wrapMode takes effect on
            // the next Apply.
            gradientTexture.filterMode = FilterMode.Bilinear;
            gradientTexture.anisoLevel = 8;
            gradientTexture.wrapMode = wrapMode;
        }
    }
}
