/*
 * Scatters copies of a chosen texture over the source through a hidden shader, driven by a seeded
 * table of random vectors. Apply runs SetupMaterial, which writes the bomb texture, flipbook
 * layout, count, scale, rotation and colour-variation settings to the shared static material.
 * After that it renders through the base class. The random table is rebuilt from randomSeed on
 * every setup, so the same seed and settings always produce the same table and therefore the same
 * inputs to the shader.
 */
using UnityEngine;

namespace VacuumShaders.TextureAdjustments
{
    [System.Serializable]
    public class Adjust_TextureBombing : AdjustmentBase
    {
        static public string shaderName = "Hidden/VacuumShaders/Texture Adjustments/Texture Bombing";
        static Material material = null;

        [HideInInspector] public Texture texture;
        /// <summary>
        /// isFlipBook is sent as 1 or 0, and flipBookColumns and flipBookRows are sent together as
        /// one vector.
        /// </summary>
        [HideInInspector] public bool isFlipBook;
        [HideInInspector] public int flipBookColumns;
        [HideInInspector] public int flipBookRows;


        [HideInInspector] public int randomSeed;
        /// <summary>
        /// The inspector range is not the limit the shader sees: SetupMaterial clamps this to
        /// 1..4000, and a null texture forces it to 1.
        /// </summary>
        [Range(10, 4000)] [HideInInspector] public int count;
        /// <summary>
        /// Sent to the shader as-is, x first and y second; Reset sets it to 2 and 10.
        /// </summary>
        [HideInInspector] public Vector2 scaleMinMax;
        [HideInInspector] public bool rotate;


        [Range(0, 1)] [HideInInspector] public float hue;
        [Range(0, 1)] [HideInInspector] public float color;
        [Range(0, 1)] [HideInInspector] public float transparency;


        //=================================================================================================== Methods
        public override ADJUSTMENT_TYPE GetAdjustmentType() { return ADJUSTMENT_TYPE.TextureBombing; }

        public Adjust_TextureBombing(bool enabled = true)
        {
            Reset(enabled);
        }

        public Adjust_TextureBombing(Adjust_TextureBombing _right)
        {
            CopyFrom(_right);
        }

        public void CopyFrom(Adjust_TextureBombing _right)
        {
            if (_right == null)
            {
                Reset(false);
                return;
            }

            //Copy all values - NOT OPTIMAL
            isEnabled = _right.isEnabled;

            CopyAlpha(_right);
            CopyIncludeChannel(_right);

            texture = _right.texture;
            isFlipBook = _right.isFlipBook;
            flipBookColumns = _right.flipBookColumns;
            flipBookRows = _right.flipBookRows;

            randomSeed = _right.randomSeed;
            count = _right.count;
            scaleMinMax = _right.scaleMinMax;
            rotate = _right.rotate;

            hue = _right.hue;
            color = _right.color;
            transparency = _right.transparency;
        }

        //=================================================================================================== Virtual Methods
        public override string GetAdjustmentName()
        {
            return "Texture Bombing";
        }

        public override string GetAdjustmentShaderName()
        {
            return shaderName;
        }

        public override void Reset(bool enabled = true)
        {
            base.Reset(enabled);

            texture = null;
            isFlipBook = false;
            flipBookColumns = 2;
            flipBookRows = 2;

            randomSeed = 1;
            count = 16;
            scaleMinMax = new Vector2(2, 10);
            rotate = true;

            hue = 0;
            color = 0;
            transparency = 0;
        }


        public override void Apply(Texture _srcTexture, ref RenderTexture _dstTexture, bool _dstTextureIsTemporary)
        {
            if (!SetupMaterial(_srcTexture)) return;
            Render_RenderTexture(_srcTexture, ref _dstTexture, _dstTextureIsTemporary, material);
        }

        //=================================================================================================== Material
        bool SetupMaterial(Texture _srcTexture)
        {
            if (!InitMaterial(_srcTexture, ref material, shaderName) || material == null) return false;

            material.SetTexture("_V_TA_TextureBombing_BombTexture", texture);

            material.SetFloat("_V_TA_TextureBombing_IS_FlipBook", isFlipBook ? 1 : 0);
            material.SetVector("_V_TA_TextureBombing_FlipBook_ColumnsRows", new Vector2(flipBookColumns, flipBookRows));

            material.SetFloat("_V_TA_TextureBombing_Seed", randomSeed);

            // With no bomb texture the count is 1 whatever count holds; otherwise 5000 is sent as
            // 4000 and 0 as 1.
            if (texture == null)
                material.SetInt("_V_TA_TextureBombing_Bomb_Count", 1);
            else
                material.SetInt("_V_TA_TextureBombing_Bomb_Count", Mathf.Clamp(count, 1, 4000));


            // Seeding Unity's global Random makes the table depend only on randomSeed, but it also
            // reseeds the sequence for any other code that uses UnityEngine.Random afterwards.
            Random.InitState(randomSeed);


            // The table length is fixed at 1010 whatever count is, and each entry holds four
            // Random.value samples in the 0..1 range.
            Vector4[] randomValues = new Vector4[1010];

            for (int i = 0; i < randomValues.Length; i++)
                randomValues[i] = new Vector4(Random.value, Random.value, Random.value, Random.value);


            material.SetVectorArray("_RandomFloatArray", randomValues);


            material.SetVector("_V_TA_TextureBombing_Scale", scaleMinMax);
            material.SetFloat("_V_TA_TextureBombing_RandomRotate", rotate ? 1 : 0);

            material.SetFloat("_V_TA_TextureBombing_RandomHue", hue);
            material.SetFloat("_V_TA_TextureBombing_RandomColor", color);
            material.SetFloat("_V_TA_TextureBombing_RandomAlpha", transparency);

            // Forwards includeChannel.alpha to the shader as 1 or 0.
            material.SetFloat("_V_TA_TextureBombing_SaveAlpha", includeChannel.alpha ? 1 : 0);

            return true;
        }
    }
}
