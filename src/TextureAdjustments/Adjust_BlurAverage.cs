/*
 * Fills a texture with one colour, its mean: each Apply computes the source's average colour and
 * hands it to a hidden shader on a material shared by all instances, then renders through it. Only
 * the enabled state and the alpha and channel settings are copied or reset.
 */
using UnityEngine;
using System;
using VacuumShaders.TextureExtensions;

namespace VacuumShaders.TextureAdjustments
{
	
	[Serializable]
	public class Adjust_BlurAverage : AdjustmentBase
	{
		public override ADJUSTMENT_TYPE GetAdjustmentType()
		{
			return ADJUSTMENT_TYPE.BlurAverage;
		}

		public static string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Blur Average";
		/// <summary>
		/// Static, so every instance shares one material, and SetupMaterial overwrites its settings
		/// on each Apply.
		/// </summary>
		static Material material = null;

		//CONSTRUCTORS--------------------------------------------------------------------------
		public Adjust_BlurAverage(bool enabled = true)
		{			
			Reset(enabled);
		}

		//Copy
		public Adjust_BlurAverage(Adjust_BlurAverage _right)
		{						
			CopyFrom(_right);
		}

		/// <summary>
		/// A null source resets this adjustment to disabled rather than copying.
		/// </summary>
		public void CopyFrom(Adjust_BlurAverage _right)
		{
			if(_right == null)
			{
				Reset(false);
				return;
			}
			
			this.isEnabled = _right.isEnabled;

			CopyAlpha(_right);
            CopyIncludeChannel(_right);
        }
		//--------------------------------------------------------------------------CONSTRUCTORS
		public override string GetAdjustmentName()
		{
			return "Blur Average";
		}

		public override string GetAdjustmentShaderName()
		{
			return shaderName;
		}

		public override void Reset(bool enabled = true)
		{
			base.Reset(enabled);
		}
		
		public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
		{
			// Leaves the destination untouched when the material can't be prepared.
			if (!SetupMaterial(_srcTexture))
				return;

			Render_RenderTexture(_srcTexture, ref _dstTexture, _dstTextureIsTemporary, material);        
		}
		
        //PRIVATE

        private bool SetupMaterial(Texture _srcTexture)
        {
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null)
                return false;

            // Clears keywords left on the shared material by an earlier use.
            material.shaderKeywords = null;

            // AverageColor returns gamma-encoded values, as SetColor expects: in linear projects
            // SetColor itself converts them before the shader gets them.
            material.SetColor("_AverageColor", _srcTexture.AverageColor());

            return true;
        }
    }
}
