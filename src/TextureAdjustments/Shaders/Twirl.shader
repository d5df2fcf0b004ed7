Shader "Hidden/VacuumShaders/Texture Adjustments/Twirl"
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
			float _V_TA_Twirl_Strength;
			float4 _V_TA_Twirl_PivotPoint;
			float4 _V_TA_Twirl_ST;

			float4 frag(v2f_img i) : SV_Target
			{
				float2 p = i.uv * _V_TA_Twirl_ST.xy + _V_TA_Twirl_ST.zw - _V_TA_Twirl_PivotPoint.xy;

				// The full turn at the pivot fades to none at a distance of 0.5.
				float s, c;
				sincos(radians(_V_TA_Twirl_Strength) * saturate(1 - length(p) * 2), s, c);

				return tex2D(_MainTex, _V_TA_Twirl_PivotPoint.xy + float2(p.x * c - p.y * s, p.x * s + p.y * c));
			}
			ENDCG
		}
	}
}
