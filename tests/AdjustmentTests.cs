/*
 * Runs each adjustment through Apply on small red-and-blue sources and checks the destination's
 * size, name, wrap mode and pixels, and the values left on the adjustment's static material. That
 * material is read back by reflection. Helpers build the source, run an adjustment with a
 * non-temporary destination, fetch its material, and copy a render texture into a Texture2D for
 * pixel comparisons. Because the materials are static and reused across runs, each check reads a
 * material right after the run that set it.
 */
using System;
using System.Reflection;
using UnityEngine;
using VacuumShaders.TextureAdjustments;
using VacuumShaders.TextureExtensions;
using Xunit;

// One class, so that the tests never share the adjustments' static materials at the same time.
public class AdjustmentTests
{
    static readonly Color blue = new Color(0, 0, 1);

    // width x height, red on the left half and blue on the right.
    static Texture2D Source(int width = 8, int height = 4)
    {
        Texture2D texture = new Texture2D(width, height);
        texture.name = "Source";
        Color[] pixels = new Color[width * height];
        // For width 8 the test i % 8 < 4 makes columns 0 to 3 red and 4 to 7 blue in every row, so
        // half of all pixels are each colour.
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = i % width < width / 2 ? Color.red : blue;
        texture.SetPixels(pixels);
        return texture;
    }

    // Each adjustment keeps its material in a private static field.
    static Material MaterialOf(Type type)
    {
        // GetField gives null when a type has no private static field named material, and this
        // line then throws a NullReferenceException instead of returning null.
        return (Material)type.GetField("material", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }

    static Material Apply(AdjustmentBase adjustment, Texture source, ref RenderTexture destination)
    {
        // Always asks for a non-temporary destination, and the material is read only after Apply
        // so that it holds what this run set on it.
        adjustment.Apply(source, ref destination, false);
        return MaterialOf(adjustment.GetType());
    }

    static Material Apply(AdjustmentBase adjustment)
    {
        RenderTexture destination = null;
        return Apply(adjustment, Source(), ref destination);
    }

    static void AssertColor(float r, float g, float b, float a, Color c)
    {
        // Compares channel by channel within 1e-4, since averaged and interpolated floats need not
        // match exactly.
        Assert.Equal(new[] { r, g, b, a }, new[] { c.r, c.g, c.b, c.a }, (x, y) => Math.Abs(x - y) < 1e-4f);
    }

    [Fact]
    public void AverageColor()
    {
        // Four red and four blue columns average to (0.5, 0, 0.5, 1), and a null texture gives
        // clear.
        AssertColor(0.5f, 0, 0.5f, 1, Source().AverageColor());
        AssertColor(0, 0, 0, 0, ((Texture)null).AverageColor());
    }

    [Fact]
    public void BlurAverage()
    {
        RenderTexture destination = null;
        Material material = Apply(new Adjust_BlurAverage(), Source(), ref destination);

        Assert.Equal((8, 4), (destination.width, destination.height));
        // The destination takes the source's size and its name, followed by a space and the
        // adjustment's name.
        Assert.Equal("Source Blur Average", destination.name);
        AssertColor(0.5f, 0, 0.5f, 1, material.GetColor("_AverageColor"));

        // The destination is temporary when the caller says so.
        RenderTexture temporary = null;
        new Adjust_BlurAverage().Apply(Source(), ref temporary, true);
        Assert.True(temporary.isTemporary);

        // No source: nothing is rendered.
        RenderTexture untouched = null;
        // With a null source the adjustment stops before allocating anything, so the reference
        // passed in stays null.
        new Adjust_BlurAverage().Apply(null, ref untouched, false);
        Assert.Null(untouched);
    }

    [Fact]
    public void BlurAverage_LinearColorSpace()
    {
        // The colour space is a process-wide static, so it is put back to Gamma in finally for the
        // tests that follow.
        QualitySettings.activeColorSpace = ColorSpace.Linear;
        try
        {
            // SetColor converts to linear itself, so the colour it gets stays gamma.
            AssertColor(0.5f, 0, 0.5f, 1, Apply(new Adjust_BlurAverage()).GetColor("_AverageColor"));
        }
        finally
        {
            QualitySettings.activeColorSpace = ColorSpace.Gamma;
        }
    }

    [Fact]
    public void EdgeExtend()
    {
        Adjust_EdgeExtend adjustment = new Adjust_EdgeExtend();
        adjustment.edgeSize = 2;
        adjustment.edgeColor = Adjust_EdgeExtend.EDGE_COLOR.TextureEdge;
        RenderTexture destination = null;
        Material material = Apply(adjustment, Source(), ref destination);

        // Each side grows by edgeSize: 8 + 2 * 2 = 12 and 4 + 2 * 2 = 8.
        Assert.Equal((12, 8), (destination.width, destination.height));
        Assert.Equal("Source Edge Extend", destination.name);
        Assert.Equal(1, material.GetFloat("_EdgeColor"));
        // For these numbers the scale is new size over old, 12 / 8 = 1.5 and 8 / 4 = 2. The offset
        // is minus the margin over the old size, -2 / 8 = -0.25 and -2 / 4 = -0.5.
        Assert.Equal(new Vector4(1.5f, 2, 0, 0), material.GetVector("_Scale"));
        Assert.Equal(new Vector4(-0.25f, -0.5f, 0, 0), material.GetVector("_Offset"));
    }

    [Fact]
    public void EdgeExtend_DisabledOrNoMargin_CopiesAtSourceSize()
    {
        Adjust_EdgeExtend disabled = new Adjust_EdgeExtend(false);
        Adjust_EdgeExtend noMargin = new Adjust_EdgeExtend();
        noMargin.edgeSize = 0;

        foreach (Adjust_EdgeExtend adjustment in new[] { disabled, noMargin })
        {
            RenderTexture destination = null;
            Texture2D source = Source();
            Apply(adjustment, source, ref destination);

            Assert.Equal((8, 4), (destination.width, destination.height));
            // Here the name gets no adjustment suffix and the pixels match the source's, so the
            // result is a plain copy at source size.
            Assert.Equal("Source", destination.name);
            Assert.Equal(source.GetPixels(), ReadBack(destination).GetPixels());
        }
    }

    static Texture2D ReadBack(RenderTexture renderTexture)
    {
        Texture2D texture = null;
        RenderTextureToTexture2D.ToTexture2D(renderTexture, ref texture);
        return texture;
    }

    [Fact]
    public void Gradient()
    {
        Adjust_GenerateGradient adjustment = new Adjust_GenerateGradient();
        adjustment.type = Adjust_GenerateGradient.TYPE.Diamond;
        adjustment.wrapMode = TextureWrapMode.Repeat;
        adjustment.reverse = true;
        RenderTexture destination = null;
        Material material = Apply(adjustment, Source(), ref destination);

        Assert.Equal((8, 4), (destination.width, destination.height));
        Assert.Equal(2, material.GetInt("_GradientTypeID"));
        Assert.Equal(1, material.GetFloat("_V_TA_Gradient_Reverse"));

        // A lookup as wide as the longer side, sampled at i / 8: black and opaque to white and clear.
        Texture2D lookup = (Texture2D)material.GetTexture("_V_TA_Gradient_Texture");
        // The lookup is one row as wide as the longer side, 8, and takes the adjustment's wrap
        // mode.
        Assert.Equal((8, 1, TextureWrapMode.Repeat), (lookup.width, lookup.height, lookup.wrapMode));
        AssertColor(0, 0, 0, 1, lookup.GetPixels()[0]);
        // Pixel 4 samples time 4 / 8 = 0.5, halfway from opaque black to clear white, so every
        // channel is 0.5.
        AssertColor(0.5f, 0.5f, 0.5f, 0.5f, lookup.GetPixels()[4]);
    }

    [Theory]
    [InlineData(Adjust_GenerateGradient.TYPE.Linear, 30)]
    [InlineData(Adjust_GenerateGradient.TYPE.Radial, 0)]
    [InlineData(Adjust_GenerateGradient.TYPE.Diamond, 30)]
    [InlineData(Adjust_GenerateGradient.TYPE.Angle, 210)]
    public void Gradient_AngleByType(Adjust_GenerateGradient.TYPE type, float expected)
    {
        Adjust_GenerateGradient adjustment = new Adjust_GenerateGradient();
        adjustment.type = type;
        adjustment.angle = 30;

        // Linear and Diamond keep the angle of 30, Radial gives 0, and Angle adds 180 to make 210.
        Assert.Equal(expected, Apply(adjustment).GetFloat("_V_TA_Gradient_Angle"));
    }

    [Theory]
    [InlineData(2.5f, 2.5f)]
    [InlineData(0, 0.01f)]
    [InlineData(-3, 0.01f)]
    public void Gradient_GammaFloor(float gamma, float expected)
    {
        Adjust_GenerateGradient adjustment = new Adjust_GenerateGradient();
        adjustment.gamma = gamma;

        // Gamma is floored at 0.01: 2.5 passes unchanged, while 0 and -3 both become 0.01.
        Assert.Equal(expected, Apply(adjustment).GetFloat("_V_TA_Gradient_Gamma"));
    }

    [Fact]
    public void Mipmap()
    {
        Adjust_Mipmap adjustment = new Adjust_Mipmap();
        adjustment.mipmap = 3;
        RenderTexture destination = null;
        Material material = Apply(adjustment, Source(), ref destination);

        Assert.Equal((8, 4), (destination.width, destination.height));
        Assert.Equal(3, material.GetFloat("_V_TA_Mipmap"));
        // The texture the material last sampled as _MainTex is a render texture on which Create
        // was never called, so IsCreated reports false.
        Assert.False(((RenderTexture)material.GetTexture("_MainTex")).IsCreated());
    }

    [Theory]
    [InlineData(20, 16)]
    [InlineData(-1, 0)]
    public void Mipmap_Clamp(int mipmap, float expected)
    {
        Adjust_Mipmap adjustment = new Adjust_Mipmap();
        adjustment.mipmap = mipmap;

        // Levels are clamped to 0..16: 20 gives 16 and -1 gives 0.
        Assert.Equal(expected, Apply(adjustment).GetFloat("_V_TA_Mipmap"));
    }

    [Fact]
    public void TextureBombing()
    {
        Adjust_TextureBombing adjustment = new Adjust_TextureBombing();
        adjustment.texture = Source(2, 2);
        adjustment.count = 100;
        adjustment.includeChannel.alpha = false;
        RenderTexture destination = null;
        Material material = Apply(adjustment, Source(), ref destination);

        Assert.Equal((8, 4), (destination.width, destination.height));
        Assert.Equal(100, material.GetInt("_V_TA_TextureBombing_Bomb_Count"));
        Assert.Same(adjustment.texture, material.GetTexture("_V_TA_TextureBombing_BombTexture"));
        // For a count of 100 the random array holds 1010 vectors.
        Assert.Equal(1010, material.GetVectorArray("_RandomFloatArray").Length);
        // With alpha left out of the channels, the save-alpha flag is 0.
        Assert.Equal(0, material.GetFloat("_V_TA_TextureBombing_SaveAlpha"));
    }

    [Theory]
    [InlineData(true, 0, 1)]
    [InlineData(true, 5000, 4000)]
    [InlineData(false, 100, 1)]
    public void TextureBombing_Count(bool withStamp, int count, int expected)
    {
        Adjust_TextureBombing adjustment = new Adjust_TextureBombing();
        adjustment.texture = withStamp ? Source(2, 2) : null;
        adjustment.count = count;

        // With a stamp texture the count is clamped to 1..4000, so 0 gives 1 and 5000 gives 4000;
        // without a stamp texture the count is 1 whatever was asked.
        Assert.Equal(expected, Apply(adjustment).GetInt("_V_TA_TextureBombing_Bomb_Count"));
    }

    [Fact]
    public void TextureBombing_Seed()
    {
        Adjust_TextureBombing adjustment = new Adjust_TextureBombing();
        Vector4[] first = Apply(adjustment).GetVectorArray("_RandomFloatArray");
        // A second run with the same seed gives an equal array, so the random state is seeded
        // again on each Apply, and seed 2 gives a different array.
        Vector4[] again = Apply(adjustment).GetVectorArray("_RandomFloatArray");
        adjustment.randomSeed = 2;
        Vector4[] other = Apply(adjustment).GetVectorArray("_RandomFloatArray");

        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
    }

    [Fact]
    public void Twirl_GivesTheSourceItsWrapModeBack()
    {
        Adjust_Twirl adjustment = new Adjust_Twirl();
        adjustment.strength = 90;
        adjustment.wrapMode = TextureWrapMode.Repeat;
        adjustment.tiling = new Vector2(2, 2);
        adjustment.offset = new Vector2(0.5f, 0);
        Texture2D source = Source();
        source.wrapMode = TextureWrapMode.Clamp;
        RenderTexture destination = null;
        Material material = Apply(adjustment, source, ref destination);

        Assert.Equal((8, 4), (destination.width, destination.height));
        Assert.Equal(90, material.GetFloat("_V_TA_Twirl_Strength"));
        // Tiling and offset are packed into one vector as (tiling.x, tiling.y, offset.x,
        // offset.y).
        Assert.Equal(new Vector4(2, 2, 0.5f, 0), material.GetVector("_V_TA_Twirl_ST"));
        Assert.Equal(TextureWrapMode.Repeat, destination.wrapMode);
        // The destination takes the adjustment's Repeat, while the source still has its own Clamp
        // after the run.
        Assert.Equal(TextureWrapMode.Clamp, source.wrapMode);
    }

    [Fact]
    public void CopyFrom_CopiesSettings_AndNullResets()
    {
        Adjust_EdgeExtend original = new Adjust_EdgeExtend(false);
        original.mask.texture = Source();
        original.includeChannel.alpha = false;
        original.edgeSize = 3;

        // The copy takes the disabled state, the edge size, the same mask texture reference and
        // the channel setting.
        Adjust_EdgeExtend copy = new Adjust_EdgeExtend(original);
        Assert.Equal((false, 3), (copy.isEnabled, copy.edgeSize));
        Assert.Same(original.mask.texture, copy.mask.texture);
        Assert.False(copy.includeChannel.alpha);

        copy.isEnabled = true;
        // Copying from null resets edge size to 10, clears the mask and includes alpha again. It
        // leaves the adjustment disabled even though it had been switched on.
        copy.CopyFrom(null);
        Assert.Equal((false, 10), (copy.isEnabled, copy.edgeSize));
        Assert.Null(copy.mask.texture);
        Assert.True(copy.includeChannel.alpha);
    }

    [Fact]
    public void MaskAndChannelSteps()
    {
        Adjust_Twirl adjustment = new Adjust_Twirl();
        Texture2D maskTexture = Source(2, 2);
        Texture2D source = Source();
        RenderTexture destination = null;

        // Neither step runs with the default settings.
        Assert.True(adjustment.mask.IsReady() && adjustment.includeChannel.IsReady());
        Apply(adjustment, source, ref destination);
        // Both materials exist from the IsReady calls above. With no mask texture and alpha
        // included, neither step has set its source texture to this source.
        Assert.NotSame(source, MaterialOf(typeof(AdjustmentMask)).GetTexture("_V_TA_Source_Texture"));
        Assert.NotSame(source, MaterialOf(typeof(AdjustmentIncludeChannel)).GetTexture("_V_TA_Source_Texture"));

        adjustment.mask.texture = maskTexture;
        adjustment.includeChannel.alpha = false;
        // A mask texture and alpha left out switch on both steps, and each step sets the source as
        // _V_TA_Source_Texture.
        Apply(adjustment, source, ref destination);

        Material mask = MaterialOf(typeof(AdjustmentMask));
        Assert.Same(maskTexture, mask.GetTexture("_V_TA_Mask_Texture"));
        Assert.Same(source, mask.GetTexture("_V_TA_Source_Texture"));
        Assert.Same(source, MaterialOf(typeof(AdjustmentIncludeChannel)).GetTexture("_V_TA_Source_Texture"));
        // Graphics.Blit here copies pixels without running the material, so after both steps the
        // destination still holds the source's pixels.
        Assert.Equal(ReadBack(destination).GetPixels(), source.GetPixels());
    }
}
