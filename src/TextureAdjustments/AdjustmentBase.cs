/*
 * The base of every adjustment: its enabled state, its mask and channel settings, and the material
 * and render texture set-up and the render that the adjustments share.
 */
using UnityEngine;
using System;
using VacuumShaders.TextureExtensions;

namespace VacuumShaders.TextureAdjustments
{
    public enum ADJUSTMENT_TYPE
    {
        BlurAverage,
        EdgeExtend,
        GenerateGradient,
        Mipmap,
        TextureBombing,
        Twirl
    }

    [Serializable]
    public abstract class AdjustmentBase
    {
        public bool isEnabled;

        public AdjustmentMask mask = new AdjustmentMask();
        public AdjustmentIncludeChannel includeChannel = new AdjustmentIncludeChannel();

        public abstract ADJUSTMENT_TYPE GetAdjustmentType();
        public abstract string GetAdjustmentName();
        public abstract string GetAdjustmentShaderName();
        public abstract void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary);

        /// <summary>
        /// Sets the enabled state and resets the mask and channel settings.
        /// </summary>
        public virtual void Reset(bool enabled = true)
        {
            isEnabled = enabled;

            mask.texture = null;
            includeChannel.alpha = true;
        }

        public void CopyAlpha(AdjustmentBase _right)
        {
            mask.texture = _right.mask.texture;
        }

        public void CopyIncludeChannel(AdjustmentBase _right)
        {
            includeChannel.alpha = _right.includeChannel.alpha;
        }

        public bool DoUseMask()
        {
            return mask.texture != null;
        }

        public bool DoUseIncludeChannel()
        {
            return !includeChannel.alpha;
        }

        //PROTECTED

        /// <summary>
        /// Makes the material once. False, with an error in the console, when there is no source
        /// or the shader can't be found.
        /// </summary>
        protected bool InitMaterial(Texture _srcTexture, ref Material _material, string _shaderName)
        {
            if (_srcTexture == null)
            {
                Tools.ConsoleDebug(LogType.Error, GetAdjustmentName() + ": source texture is null");
                return false;
            }

            if (!TextureAdjustments.InitMaterial(ref _material, _shaderName))
            {
                Tools.ConsoleDebug(LogType.Error, GetAdjustmentName() + ": can't find shader '" + _shaderName + "'");
                return false;
            }

            return true;
        }

        protected void InitRenderTexture(ref RenderTexture _dstTexture, bool _isTemporary, int _width, int _height, string _name, TextureWrapMode _wrapMode)
        {
            InitRenderTexture(this, ref _dstTexture, _isTemporary, _width, _height, _name, _wrapMode);
        }

        /// <summary>
        /// Allocates the destination when it is missing or of another size, then names it after
        /// the source and, when one is given, the adjustment.
        /// </summary>
        protected static void InitRenderTexture(AdjustmentBase _adjustment, ref RenderTexture _dstTexture, bool _isTemporary, int _width, int _height, string _name, TextureWrapMode _wrapMode)
        {
            if (_dstTexture == null || _dstTexture.width != _width || _dstTexture.height != _height)
            {
                if (_isTemporary)
                {
                    if (_dstTexture != null)
                        RenderTexture.ReleaseTemporary(_dstTexture);
                    _dstTexture = RenderTexture.GetTemporary(_width, _height, 0, RenderTextureFormat.ARGB32);
                }
                else
                    _dstTexture = TextureAdjustments.CreateRenderTexture(_width, _height);
            }

            _dstTexture.wrapMode = _wrapMode;
            _dstTexture.name = _adjustment == null ? _name : _name + " " + _adjustment.GetAdjustmentName();
        }

        protected void Render_RenderTexture(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary, Material _material)
        {
            InitRenderTexture(ref _dstTexture, _dstTextureIsTemporary, _srcTexture.width, _srcTexture.height, _srcTexture.name, _srcTexture.wrapMode);

            if (isEnabled)
            {
                TextureAdjustments.Blit(_srcTexture, _dstTexture, _material, -1);

                if (DoUseMask() && mask.IsReady())
                    mask.Apply(_srcTexture, ref _dstTexture, _dstTextureIsTemporary);

                if (DoUseIncludeChannel() && includeChannel.IsReady())
                    includeChannel.Apply(_srcTexture, ref _dstTexture, _dstTextureIsTemporary);
            }
            else
            {
                TextureAdjustments.Blit(_srcTexture, _dstTexture);
            }
        }
    }
}
