Shader "Hidden/VacuumShaders/Texture Adjustments/Mask"
{
	SubShader
	{
		Cull Off ZWrite Off ZTest Always

		Pass
		{
			CGPROGRAM
			#pragma vertex vert_img
			#pragma fragment frag
			#pragma target 3.0
			#include "UnityCG.cginc"

			sampler2D _MainTex;
			sampler2D _V_TA_Source_Texture;
			sampler2D _V_TA_Mask_Texture;

			// From the source to the adjusted picture (_MainTex) by the mask's alpha.
			float4 frag(v2f_img i) : SV_Target
			{
				return lerp(tex2D(_V_TA_Source_Texture, i.uv), tex2D(_MainTex, i.uv), tex2D(_V_TA_Mask_Texture, i.uv).a);
			}
			ENDCG
		}
	}
}
