Shader "Hidden/VacuumShaders/Texture Adjustments/Texture Bombing"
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
			sampler2D _V_TA_TextureBombing_BombTexture;
			float _V_TA_TextureBombing_IS_FlipBook;
			float4 _V_TA_TextureBombing_FlipBook_ColumnsRows;
			int _V_TA_TextureBombing_Bomb_Count;
			float4 _RandomFloatArray[1010];
			float4 _V_TA_TextureBombing_Scale;
			float _V_TA_TextureBombing_RandomRotate;
			float _V_TA_TextureBombing_RandomHue;
			float _V_TA_TextureBombing_RandomColor;
			float _V_TA_TextureBombing_RandomAlpha;
			float _V_TA_TextureBombing_SaveAlpha;

			// Turns the colour around the grey axis by a fraction of a turn.
			float3 HueShift(float3 color, float turn)
			{
				float3 k = 0.57735;
				float s, c;
				sincos(turn * UNITY_TWO_PI, s, c);
				return color * c + cross(k, color) * s + k * dot(k, color) * (1 - c);
			}

			float4 frag(v2f_img i) : SV_Target
			{
				float4 source = tex2D(_MainTex, i.uv);
				float4 result = source;

				[loop]
				for (int n = 0; n < _V_TA_TextureBombing_Bomb_Count; n++)
				{
					// Place, size and turn; then flip-book cell, hue and transparency; then tint.
					float4 r0 = _RandomFloatArray[n % 1010];
					float4 r1 = _RandomFloatArray[(n + 505) % 1010];
					float4 r2 = _RandomFloatArray[(n + 337) % 1010];

					float s, c;
					sincos(r0.w * UNITY_TWO_PI * _V_TA_TextureBombing_RandomRotate, s, c);
					float2 p = i.uv - r0.xy;
					float2 uv = float2(p.x * c - p.y * s, p.x * s + p.y * c) * lerp(_V_TA_TextureBombing_Scale.x, _V_TA_TextureBombing_Scale.y, r0.z) + 0.5;
					if (any(uv < 0) || any(uv > 1))
						continue;

					if (_V_TA_TextureBombing_IS_FlipBook > 0.5)
					{
						float2 grid = max(1, _V_TA_TextureBombing_FlipBook_ColumnsRows.xy);
						float cell = floor(r1.x * grid.x * grid.y);
						uv = (uv + float2(fmod(cell, grid.x), grid.y - 1 - floor(cell / grid.x))) / grid;
					}

					float4 bomb = tex2Dlod(_V_TA_TextureBombing_BombTexture, float4(uv, 0, 0));
					bomb.rgb = HueShift(bomb.rgb, r1.y * _V_TA_TextureBombing_RandomHue);
					bomb.rgb = lerp(bomb.rgb, bomb.rgb * r2.rgb, _V_TA_TextureBombing_RandomColor);
					bomb.a *= 1 - r1.z * _V_TA_TextureBombing_RandomAlpha;

					result.rgb = lerp(result.rgb, bomb.rgb, bomb.a);
					result.a = lerp(result.a, 1, bomb.a);
				}

				// 1: the copies' alpha counts too; 0: the source's alpha stays.
				if (_V_TA_TextureBombing_SaveAlpha < 0.5)
					result.a = source.a;

				return result;
			}
			ENDCG
		}
	}
}
