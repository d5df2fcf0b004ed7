Shader "Hidden/VacuumShaders/Texture Adjustments/GenerateGradient"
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

			sampler2D _V_TA_Gradient_Texture;
			float _V_TA_Gradient_Reverse;
			float _V_TA_Gradient_Frequency;
			float _V_TA_Gradient_Phase;
			float _V_TA_Gradient_Angle;
			float _V_TA_Gradient_Gamma;
			int _GradientTypeID;

			float4 frag(v2f_img i) : SV_Target
			{
				float angle = radians(_V_TA_Gradient_Angle);
				float s, c;
				sincos(angle, s, c);
				float2 p = i.uv - 0.5;
				float t;

				if (_GradientTypeID == 0)		// Linear, 0 to 1 across the picture along the angle
					t = dot(p, float2(c, s)) / (abs(c) + abs(s)) + 0.5;
				else if (_GradientTypeID == 1)	// Radial
					t = length(p) * 2;
				else if (_GradientTypeID == 2)	// Diamond, turned by the angle
					t = (abs(p.x * c + p.y * s) + abs(p.y * c - p.x * s)) * 2;
				else							// Angle, a fraction of a turn from the angle
					t = frac((atan2(p.y, p.x) - angle) / UNITY_TWO_PI);

				t = t * _V_TA_Gradient_Frequency + _V_TA_Gradient_Phase;
				if (_V_TA_Gradient_Reverse > 0.5)
					t = 1 - t;
				t = sign(t) * pow(abs(t), _V_TA_Gradient_Gamma);

				return tex2D(_V_TA_Gradient_Texture, float2(t, 0.5));
			}
			ENDCG
		}
	}
}
