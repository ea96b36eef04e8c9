/*
 * Builds a GIF in a GifScript from textures set in the inspector, each paired with a frame
 * duration in hundredths of a second. Start runs first and moves the older parallel texture and
 * duration lists into the pair list. LoadGif later splits the pairs back into two parallel lists
 * and hands them to the GifScript. When constantFrameDuration is set, every frame uses the shared
 * duration.
 */
using System;
using System.Collections.Generic;
using DRALEVO.CaptureTool;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TextureDurationPair
{
    public Texture2D texture;
    public int frameDurationInCentiseconds;
    public TextureDurationPair(Texture2D texture)
    {
        this.texture = texture;
    }
}
public class CreateGifFromScreenshotsScript : MonoBehaviour
{
    public GifScript gifScript;
    public bool showTexturePreview;
    public bool constantFrameDuration;
    public int frameDurationInCentiseconds;
    public List<TextureDurationPair> textureDurationPairs;
    [Obsolete("textures is deprecated. Please use textureDurationPairs.")]
    public List<Texture2D> textures;
    [Obsolete("framesDurationInCentiseconds is deprecated. Please use textureDurationPairs.")]
    public List<int> framesDurationInCentiseconds;

    public void Start()
    {
        // The old lists are moved only when the pair list is still empty, so pairs that are
        // already set are never overwritten or duplicated.
        if (textures != null && textures.Count > 0 && textureDurationPairs.Count <= 0) // copy deprecated variables if available
        {
            for (int i = 0; i < textures.Count; i++)
            {
                textureDurationPairs.Add(new TextureDurationPair(textures[i]));
            }
            // Per-frame durations are copied only when they will be used; any pair without a
            // matching old duration keeps 0, so 5 textures and 3 durations leave pairs 3 and 4 at
            // 0.
            if (!constantFrameDuration && framesDurationInCentiseconds != null)
            {
                for (int i = 0; i < Mathf.Min(framesDurationInCentiseconds.Count, textureDurationPairs.Count); i++)
                {
                    textureDurationPairs[i].frameDurationInCentiseconds = framesDurationInCentiseconds[i];
                }
            }
        }
    }

    public void LoadGif()
    {
        if (textureDurationPairs == null || textureDurationPairs.Count < 1)
        {
            Debug.LogError("No textures specified for loading.");
            return;
        }
        List<Texture2D> textures = new List<Texture2D>();
        List<int> frameDurations = new List<int>();
        foreach (TextureDurationPair textureDurationPair in textureDurationPairs)
        {
            textures.Add(textureDurationPair.texture);
            // With constantFrameDuration true and frameDurationInCentiseconds 10, every frame gets
            // 10, whatever value each pair holds.
            frameDurations.Add(constantFrameDuration ? frameDurationInCentiseconds : textureDurationPair.frameDurationInCentiseconds);
        }
        gifScript.LoadGifFromTexturesWithFrameDurationsInCentiseconds(textures, frameDurations, null, true);
    }
}
