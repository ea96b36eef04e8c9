/*
 * Runs the capture tool without a real engine. With first argument "screenshots" it builds one GIF
 * from stub screenshots, and each remaining argument sets a frame duration. Otherwise it runs a
 * 60-update scene that records and saves GIFs, and it adds cutouts when the first argument is
 * "cutout".
 */
using DRALEVO.CaptureTool;
using UnityEngine;

GifScript gifScript = new GifScript();
GifScript.GifSaved += (savedGifScript, fileName) => Console.WriteLine(fileName);
if (args is ["screenshots", ..])
{
    CreateGifFromScreenshotsScript screenshotsScript = new CreateGifFromScreenshotsScript { gifScript = gifScript, textureDurationPairs = [] };
    // Time.frameCount doubles as the argument index and starts at 1 to skip "screenshots", so each
    // capture happens at a different frame count.
    for (Time.frameCount = 1; Time.frameCount < args.Length; Time.frameCount++)
    {
        screenshotsScript.textureDurationPairs.Add(new TextureDurationPair(ScreenCapture.CaptureScreenshotAsTexture()) { frameDurationInCentiseconds = int.Parse(args[Time.frameCount]) });
    }
    screenshotsScript.Start();
    screenshotsScript.LoadGif();
    return;
}
// Cutout x cycles 0, 4, …, 20 every six entries; index 7 gives 7%6*4=4.
MonoBehaviour[] scene = { gifScript, new GifSaveLoopDemoScript { gifScript = gifScript, gifDuration = 2, delayBetweenGifs = 1 }, new GifDynamicCutoutScript { cutoutTextureTransformations = Enumerable.Range(0, 20).Select(index => new CutoutTextureTransformation { x = index % 6 * 4, width = 8, height = 8 }).ToList() } };
// Take(2) leaves out the cutout script unless the first argument is "cutout".
MonoBehaviour.RunScene(60, scene.Take(args is ["cutout", ..] ? 3 : 2).ToArray());
