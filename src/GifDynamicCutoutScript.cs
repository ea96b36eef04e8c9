/*
 * Puts a per-frame cutout transformation into a GifScript's frames when any GifScript reports the
 * NotRecording state and has frames. It listens to the static RecorderStateChanged event only
 * while enabled. For each frame with a matching list entry, it replaces any
 * CutoutTextureTransformation with that entry, or appends the entry if the frame has none.
 */
using System.Collections.Generic;
using DRALEVO.CaptureTool;
using UnityEngine;

public class GifDynamicCutoutScript : MonoBehaviour
{
    public List<CutoutTextureTransformation> cutoutTextureTransformations;
    private void OnEnable()
    {
        GifScript.RecorderStateChanged += AdjustCutoutPerFrame;
    }
    private void OnDisable()
    {
        GifScript.RecorderStateChanged -= AdjustCutoutPerFrame;
    }
    private void AdjustCutoutPerFrame(GifScript gifScript, GifScript.RecorderState recorderState)
    {
        if (recorderState != GifScript.RecorderState.NotRecording)
        {
            return;
        }
        if (!gifScript.hasFrames)
        {
            return;
        }
        // Frames beyond the shorter list stay unchanged; with 12 frames and 8 cutouts, only frames
        // 0 to 7 are updated.
        for (int frameIndex = 0; frameIndex < Mathf.Min(gifScript.frames.Count, cutoutTextureTransformations.Count); frameIndex++)
        {
            bool cutoutTextureTransformationFound = false;
            // The work is done on a copy, and the frame's array is replaced as a whole at the end.
            List<TextureTransformation> textureTransformationsForFrame = new List<TextureTransformation>(gifScript.frames[frameIndex].transformations);
            // Every cutout found is replaced, so a frame holding two ends with the same entry
            // twice rather than gaining a third.
            for (int index = textureTransformationsForFrame.Count - 1; index >= 0; index--)
            {
                if (textureTransformationsForFrame[index] is CutoutTextureTransformation)
                {
                    textureTransformationsForFrame[index] = cutoutTextureTransformations[frameIndex];
                    cutoutTextureTransformationFound = true;
                }
            }
            if (!cutoutTextureTransformationFound)
            {
                textureTransformationsForFrame.Add(cutoutTextureTransformations[frameIndex]);
            }
            gifScript.frames[frameIndex].transformations = textureTransformationsForFrame.ToArray();
        }
    }
}
