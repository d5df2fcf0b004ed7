Shader "Hidden/VacuumShaders/Texture Adjustments/Include Channel"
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

			// The adjusted colour (_MainTex) with the source's alpha.
			float4 frag(v2f_img i) : SV_Target
			{
				return float4(tex2D(_MainTex, i.uv).rgb, tex2D(_V_TA_Source_Texture, i.uv).a);
			}
			ENDCG
		}
	}
}
