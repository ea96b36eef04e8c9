/*
 * The cutout copies a width-by-height rectangle that starts at x,y.
 */
using UnityEngine;

namespace DRALEVO.CaptureTool;

public abstract class TextureTransformation
{
    public abstract Texture2D Apply(Texture2D texture);
}

[Serializable]
public class CutoutTextureTransformation : TextureTransformation
{
    public int x, y, width, height;

    public override Texture2D Apply(Texture2D texture)
    {
        Color32[] pixels = texture.GetPixels32();
        Texture2D cutout = new Texture2D(width, height);
        // Output index i reads source row y+i/width and column x+i%width; with width 8, i=10 reads
        // row y+1, column x+2.
        cutout.SetPixels32(Enumerable.Range(0, width * height).Select(index => pixels[(y + index / width) * texture.width + x + index % width]).ToArray());
        return cutout;
    }
}
