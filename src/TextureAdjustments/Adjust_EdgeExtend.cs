/*
 * Grows a texture by edgeSize pixels on each side. SetupMaterial gives a shared hidden shader the
 * margin colour mode, the custom colour, and a scale and offset derived from the margin.
 * EdgeExtend then allocates a larger destination and blits through that material. When disabled or
 * with a margin under one pixel, the source is copied at its own size.
 */
using UnityEngine;
using System;
using VacuumShaders.TextureExtensions;

namespace VacuumShaders.TextureAdjustments
{
	[Serializable]
	public class Adjust_EdgeExtend : AdjustmentBase
	{
		public override ADJUSTMENT_TYPE GetAdjustmentType()
		{
			return ADJUSTMENT_TYPE.EdgeExtend;
		}

		public static string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Edge Extend";
		/// <summary>
		/// Shared by all instances; each Apply rewrites its colour, mode, scale and offset.
		/// </summary>
		static Material material = null;

		//Values		
		[HideInInspector]
		public int edgeSize;

		[HideInInspector]
		public EDGE_COLOR edgeColor;

		[HideInInspector]
		public Color customColor;

		/// <summary>
		/// Cast to float and sent to the shader as _EdgeColor, so the values 0 and 1 must stay as
		/// they are.
		/// </summary>
		public enum EDGE_COLOR
		{
			CustomColor = 0,
			TextureEdge = 1
		}

		//CONSTRUCTORS--------------------------------------------------------------------------
		public Adjust_EdgeExtend(bool enabled = true)
		{
            Reset(enabled);
		}

		//Copy
		public Adjust_EdgeExtend(Adjust_EdgeExtend _right)
		{						
			CopyFrom(_right);
		}

		public void CopyFrom(Adjust_EdgeExtend _right)
		{
			// A null source leaves this disabled with default values.
			if(_right == null)
			{
				Reset(false);
				return;
			}
			
			this.isEnabled = _right.isEnabled;

			CopyAlpha(_right);
            CopyIncludeChannel(_right);

			this.edgeSize = _right.edgeSize;
			this.edgeColor = _right.edgeColor;
			this.customColor = _right.customColor;
		}
		//--------------------------------------------------------------------------CONSTRUCTORS
		public override string GetAdjustmentName()
		{
			return "Edge Extend";
		}

		public override string GetAdjustmentShaderName()
		{
			return shaderName;
		}

		/// <summary>
		/// Defaults: a 10-pixel margin filled with red.
		/// </summary>
		public override void Reset(bool enabled = true)
		{
            base.Reset(enabled);

            edgeSize = 10;

			edgeColor = EDGE_COLOR.CustomColor;
			customColor = Color.red;
		}
		
		public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
		{
			if (!SetupMaterial(_srcTexture))
				return;

			EdgeExtend(_srcTexture, ref _dstTexture, _dstTextureIsTemporary);			
		}

        ////////////////PRIVATE

        private bool SetupMaterial(Texture _srcTexture)
        {
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null)
                return false;

            material.shaderKeywords = null;


            material.SetColor("_BackgroundColor", customColor);
            material.SetFloat("_EdgeColor", (float)edgeColor);

            // Ratio of new size to old: a width of 100 with edgeSize 10 gives 120/100 = 1.2.
            Vector2 scale = new Vector2((_srcTexture.width + edgeSize * 2.0f) / _srcTexture.width,
                                        (_srcTexture.height + edgeSize * 2.0f) / _srcTexture.height);

            material.SetVector("_Scale", scale);

            // Margin as a fraction of the source size, negated: 10/100 gives -0.1.
            Vector2 offset = new Vector2((float)edgeSize / _srcTexture.width,
                                         (float)edgeSize / _srcTexture.height) * -1.0f;

            material.SetVector("_Offset", offset);

            return true;
        }

        //Functions--------------
        public void EdgeExtend(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
		{
			// With nothing to extend, the destination is prepared at the source size and the
			// source is copied unchanged.
			if (!isEnabled || edgeSize < 1)
			{
				InitRenderTexture(null, ref _dstTexture, _dstTextureIsTemporary, _srcTexture.width, _srcTexture.height, _srcTexture.name, _srcTexture.wrapMode );
                Graphics.Blit(_srcTexture, _dstTexture);
				return;
			}

            // A 256x128 source with edgeSize 10 becomes 276x148.
            int width = _srcTexture.width + (edgeSize * 2);
            int height = _srcTexture.height + (edgeSize * 2);


            InitRenderTexture(this, ref _dstTexture, _dstTextureIsTemporary, width, height, _srcTexture.name, _srcTexture.wrapMode);

            TextureAdjustments.Blit(_srcTexture, _dstTexture, material, -1);
		}
		//-----------------FUNCTIONS
	}
}
