/*
 * Renders a source texture through a mipmap-enabled intermediate render texture and a hidden
 * shader that is given a chosen mip level. It then runs the optional mask and include-channel
 * passes. Apply sets up the shared static material first, and then Mipmap creates, fills, uses and
 * destroys the intermediate texture on every call. When the adjustment is disabled, the
 * intermediate is copied to the destination without the shader.
 */
using UnityEngine;

namespace VacuumShaders.TextureAdjustments
{
    [System.Serializable]
    public class Adjust_Mipmap : AdjustmentBase
    {
        static public string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Mipmap";
        static Material material = null;

        /// <summary>
        /// The inspector range is enforced again in SetupMaterial, which clamps to 0..16 before
        /// sending the value as a float, so 20 is sent as 16.
        /// </summary>
        [Range(0, 16)]
        [HideInInspector] public int mipmap;
        /// <summary>
        /// Sets bilinear rather than point filtering on the intermediate texture that the shader
        /// samples.
        /// </summary>
        [HideInInspector] public bool smooth;

        //=================================================================================================== Methods
        public override ADJUSTMENT_TYPE GetAdjustmentType() { return ADJUSTMENT_TYPE.Mipmap; }

        public Adjust_Mipmap(bool enabled = true)
        {
            Reset(enabled);
        }

        public Adjust_Mipmap(Adjust_Mipmap _right)
        {
            CopyFrom(_right);
        }

        public void CopyFrom(Adjust_Mipmap _right)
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

            mipmap = _right.mipmap;
            smooth = _right.smooth;
        }

        //=================================================================================================== Virtual Methods
        public override string GetAdjustmentName()
        {
            return "Mipmap";
        }
        public override string GetAdjustmentShaderName()
        {
            return shaderName;
        }

        public override void Reset(bool enabled = true)
        {
            base.Reset(enabled);

            mipmap = 0;
            smooth = true;
        }

        public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            if (!SetupMaterial(_srcTexture)) return;
            Mipmap(_srcTexture, ref _dstTexture, _dstTextureIsTemporary);
        }

        //=================================================================================================== Material
        bool SetupMaterial(Texture _srcTexture)
        {
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null) return false;

            material.SetFloat("_V_TA_Mipmap", Mathf.Clamp(mipmap, 0, 16));

            return true;
        }

        //=================================================================================================== Render
        void Mipmap(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            // The destination is set up with the source's size, name and wrap mode before anything
            // is drawn into it.
            InitRenderTexture(ref _dstTexture, _dstTextureIsTemporary, _srcTexture.width, _srcTexture.height, _srcTexture.name, _srcTexture.wrapMode);

            RenderTexture mipmappedTexture = TextureAdjustments.CreateRenderTexture(_srcTexture.width, _srcTexture.height);
            // Mip usage has to be chosen before Create, because Unity does not allow changing it
            // on a render texture that has already been created.
            mipmappedTexture.useMipMap = true;
            mipmappedTexture.filterMode = smooth ? FilterMode.Bilinear : FilterMode.Point;
            mipmappedTexture.Create();

            //Create a mipmapped texture
            TextureAdjustments.Blit(_srcTexture, mipmappedTexture);

            if (isEnabled)
            {
                TextureAdjustments.Blit(mipmappedTexture, _dstTexture, material, -1);

                // The mask and include-channel passes both take the intermediate as their source,
                // and each one runs only when both its use flag and its readiness check are true.
                if (DoUseMask() && mask.IsReady())
                    mask.Apply(mipmappedTexture, ref _dstTexture, _dstTextureIsTemporary);

                if (DoUseIncludeChannel() && includeChannel.IsReady())
                    includeChannel.Apply(mipmappedTexture, ref _dstTexture, _dstTextureIsTemporary);
            }
            else
            {
                // On the disabled path the intermediate is copied with no material and no mask or
                // channel passes.
                TextureAdjustments.Blit(mipmappedTexture, _dstTexture);
            }

            // A new texture is created on every call, so it has to be released and destroyed every
            // time or GPU memory and texture objects build up.
            mipmappedTexture.Release();
            Object.DestroyImmediate(mipmappedTexture);
        }
    }
}
