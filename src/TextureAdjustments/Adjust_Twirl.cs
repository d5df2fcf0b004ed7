/*
 * Twirls the source texture around a pivot through a hidden shader, with its own tiling, offset
 * and wrap mode. SetupMaterial writes strength, pivot and a packed tiling/offset vector to the
 * shared static material. Apply then swaps the source's wrap mode for the render and restores it
 * afterwards.
 */
using UnityEngine;

namespace VacuumShaders.TextureAdjustments
{
    [System.Serializable]
    public class Adjust_Twirl : AdjustmentBase
    {
        static public string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Twirl";
        static Material material = null;

        [HideInInspector] public TextureWrapMode wrapMode;
        /// <summary>
        /// The 0..360 range is only an inspector limit; SetupMaterial sends strength unclamped.
        /// </summary>
        [Range(0, 360F)] [HideInInspector] public float strength;
        [HideInInspector] public Vector2 tiling = Vector2.one;
        [HideInInspector] public Vector2 offset = Vector2.zero;
        [HideInInspector] public Vector2 pivotPoint = Vector2.one * 0.5f;

        //=================================================================================================== Methods
        public override ADJUSTMENT_TYPE GetAdjustmentType() { return ADJUSTMENT_TYPE.Twirl; }

        public Adjust_Twirl(bool enabled = true)
        {
            Reset(enabled);
        }

        public Adjust_Twirl(Adjust_Twirl _right)
        {
            CopyFrom(_right);
        }

        public void CopyFrom(Adjust_Twirl _right)
        {
            if (_right == null)
            {
                Reset(false);
                return;
            }

            //Copy all values - NOT OPTIMAL
            isEnabled = _right.isEnabled;

            CopyAlpha(_right);
            CopyIncludeChannel(_right);


            wrapMode = _right.wrapMode;


            strength = _right.strength;

            pivotPoint = _right.pivotPoint;
            tiling = _right.tiling;
            offset = _right.offset;
        }

        //=================================================================================================== Virtual Methods
        public override string GetAdjustmentName()
        {
            return "Twirl";
        }

        public override string GetAdjustmentShaderName()
        {
            return shaderName;
        }

        public override void Reset(bool enabled = true)
        {
            base.Reset(enabled);

            wrapMode = TextureWrapMode.Clamp;

            strength = 0;
            pivotPoint = Vector2.one * 0.5f;
            tiling = Vector2.one;
            offset = Vector2.zero;
        }

        public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            // Setup runs before the wrap mode is swapped, so a failed setup returns with the
            // source's wrap mode untouched.
            if (!SetupMaterial(_srcTexture)) return;

            // The source's own wrap mode is saved and restored after rendering, so this
            // adjustment's wrapMode applies only to its own pass and the caller's texture keeps
            // its setting.
            TextureWrapMode srcTmpWrapMode = _srcTexture.wrapMode;
            _srcTexture.wrapMode = wrapMode;
            Render_RenderTexture(_srcTexture, ref _dstTexture, _dstTextureIsTemporary, material);
            _srcTexture.wrapMode = srcTmpWrapMode;
        }

        bool SetupMaterial(Texture _srcTexture)
        {
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null) return false;

            material.SetFloat("_V_TA_Twirl_Strength", strength);
            material.SetVector("_V_TA_Twirl_PivotPoint", pivotPoint);
            // Tiling and offset are packed into one vector, with tiling in xy and offset in zw:
            // tiling (2,1) with offset (0.5,0) gives (2,1,0.5,0).
            material.SetVector("_V_TA_Twirl_ST", new Vector4(tiling.x, tiling.y, offset.x, offset.y));

            return true;
        }
    }
}
