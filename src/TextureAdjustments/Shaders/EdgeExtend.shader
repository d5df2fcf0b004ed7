Shader "Hidden/VacuumShaders/Texture Adjustments/Edge Extend"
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
			float4 _MainTex_TexelSize;
			float4 _BackgroundColor;
			float _EdgeColor;
			float4 _Scale;
			float4 _Offset;

			float4 frag(v2f_img i) : SV_Target
			{
				float2 uv = i.uv * _Scale.xy + _Offset.xy;

				if (any(uv < 0) || any(uv > 1))
				{
					// 0: CustomColor, 1: TextureEdge, the nearest edge pixel
					if (_EdgeColor < 0.5)
						return _BackgroundColor;
					uv = clamp(uv, _MainTex_TexelSize.xy * 0.5, 1 - _MainTex_TexelSize.xy * 0.5);
				}

				return tex2D(_MainTex, uv);
			}
			ENDCG
		}
	}
}
