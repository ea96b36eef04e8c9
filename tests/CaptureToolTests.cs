/*
 * xUnit tests that run the example program and small scenes on the stub engine, then reload the
 * saved GIFs with ImageSharp to check frame counts, delays, sizes and pixels. Each test instance
 * adds a handler to the static GifSaved event and collects file names in its own list.
 */
using DRALEVO.CaptureTool;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using Xunit;

public class CaptureToolTests
{
    private List<string> savedFileNames = [];

    public CaptureToolTests()
    {
        GifScript.GifSaved += (gifScript, fileName) => savedFileNames.Add(fileName);
    }

    [Fact]
    public void LoopSavesOneGifAfterTheOther()
    {
        // An empty argument array runs the scene without cutouts, and the test checks the second
        // GIF saved.
        typeof(GifScript).Assembly.EntryPoint.Invoke(null, [new string[0]]);
        Image<Rgba32> gif = Image.Load<Rgba32>(savedFileNames[1]);
        Assert.Equal((20, 10, 0, 255), (gif.Frames.Count, gif.Frames[0].Metadata.GetGifMetadata().FrameDelay, gif.Metadata.GetGifMetadata().RepeatCount, gif[28, 0].B));
    }

    [Fact]
    public void CutoutCutsEachRecordedFrame()
    {
        GifScript gifScript = new GifScript();
        MonoBehaviour.RunScene(30, gifScript, new GifSaveLoopDemoScript { gifScript = gifScript, gifDuration = 2 }, new GifDynamicCutoutScript { cutoutTextureTransformations = Enumerable.Range(0, 15).Select(index => new CutoutTextureTransformation { x = index, y = 2, width = 8, height = 6 }).ToList() });
        Image<Rgba32> gif = Image.Load<Rgba32>(savedFileNames[0]);
        // The expected colour is stub pixel column 15, row 7: red 15%4*60=180 and green 7*10=70.
        Assert.Equal((8, 6, new Rgba32(180, 70, 0)), (gif.Width, gif.Height, gif.Frames[13][2, 0]));
    }

    [Theory]
    [InlineData(false, 10, 50)]
    [InlineData(true, 0, 0)]
    public void ScreenshotsOfTheDeprecatedListsMakeAGif(bool constantFrameDuration, int firstDelay, int secondDelay)
    {
        CreateGifFromScreenshotsScript screenshotsScript = new CreateGifFromScreenshotsScript { gifScript = new GifScript(), constantFrameDuration = constantFrameDuration, textureDurationPairs = [], textures = Enumerable.Repeat(ScreenCapture.CaptureScreenshotAsTexture(), 2).ToList(), framesDurationInCentiseconds = [10, 50] };
        screenshotsScript.Start();
        screenshotsScript.LoadGif();
        // The test expects a constant frame duration to give delays of 0; otherwise the list's 10
        // and 50 are kept.
        Assert.Equal([firstDelay, secondDelay], Image.Load(savedFileNames[0]).Frames.Select((ImageFrame frame) => frame.Metadata.GetGifMetadata().FrameDelay));
    }

    [Fact]
    public void ScreenshotsWithoutTexturesLogAnError()
    {
        StringWriter errors = new StringWriter();
        // The stub Debug.LogError writes to standard error, so redirecting it captures the
        // message.
        Console.SetError(errors);
        new CreateGifFromScreenshotsScript().LoadGif();
        Assert.Equal("No textures specified for loading.", errors.ToString().Trim());
    }
}
