// Does the host's part, as the tool's window would: makes a source texture, then runs each
// adjustment on it and prints what it produced.
using UnityEngine;
using VacuumShaders.TextureAdjustments;
using VacuumShaders.TextureExtensions;

static class Program
{
    static void Main()
    {
        // 16x8, red on the left half and blue on the right.
        Texture2D source = new Texture2D(16, 8);
        source.name = "Example";
        Color[] pixels = new Color[16 * 8];
        for (int i = 0; i < pixels.Length; i++)
            pixels[i] = i % 16 < 8 ? Color.red : new Color(0, 0, 1);
        source.SetPixels(pixels);
        source.Apply();

        System.Console.WriteLine("Average colour: " + source.AverageColor());

        Adjust_EdgeExtend edgeExtend = new Adjust_EdgeExtend();
        edgeExtend.edgeSize = 4;
        edgeExtend.edgeColor = Adjust_EdgeExtend.EDGE_COLOR.TextureEdge;

        Adjust_GenerateGradient gradient = new Adjust_GenerateGradient();
        gradient.type = Adjust_GenerateGradient.TYPE.Radial;

        Adjust_Mipmap mipmap = new Adjust_Mipmap();
        mipmap.mipmap = 2;

        Adjust_TextureBombing bombing = new Adjust_TextureBombing();
        bombing.texture = source;
        bombing.count = 100;

        Adjust_Twirl twirl = new Adjust_Twirl();
        twirl.strength = 90;

        AdjustmentBase[] adjustments = { new Adjust_BlurAverage(), edgeExtend, gradient, mipmap, bombing, twirl };
        foreach (AdjustmentBase adjustment in adjustments)
        {
            RenderTexture destination = null;
            adjustment.Apply(source, ref destination, false);
            System.Console.WriteLine(adjustment.GetAdjustmentName() + ": " + destination.width + "x" + destination.height);
        }
    }
}
