Shader "Hidden/VacuumShaders/Texture Adjustments/Blur Average"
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

			float4 _AverageColor;

			float4 frag(v2f_img i) : SV_Target
			{
				return _AverageColor;
			}
			ENDCG
		}
	}
}
