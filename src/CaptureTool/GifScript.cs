/*
 * Records the screen into timed frames and encodes them as an animated GIF. While recording,
 * Update captures a screenshot each time the elapsed unscaled time passes another frame duration,
 * and it can stop itself. Stopping, Save and loading textures all call PrepareGif. PrepareGif
 * applies each frame's transformations, raises GifPrepared and, when saving, writes the file with
 * ImageSharp and raises GifSaved.
 */
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Gif;
using SixLabors.ImageSharp.PixelFormats;
using SixLabors.ImageSharp.Processing;
using UnityEngine;

namespace DRALEVO.CaptureTool;

public class GifScript : MonoBehaviour
{
    public enum RecorderState
    {
        NotRecording,
        Recording
    }

    public class Frame
    {
        public Texture2D texture;
        public int durationInCentiseconds;
        public TextureTransformation[] transformations = [];
    }

    /// <summary>
    /// These events are static, so one handler hears every GifScript and tells them apart by the
    /// first argument.
    /// </summary>
    public static event Action<GifScript, RecorderState> RecorderStateChanged;
    public static event Action<GifScript, Texture2D[], float[], bool> GifPrepared;
    public static event Action<GifScript, string> GifSaved;
    public int durationInSeconds = 10;
    public bool stopAutomatically;
    public int frameDurationInCentiseconds = 10;
    public List<Frame> frames = [];
    public bool hasFrames => frames.Count > 0;
    private RecorderState recorderState;
    private float recordingStartTime;

    public void ToggleRecording()
    {
        // XOR with Recording (1) flips between the two states.
        recorderState ^= RecorderState.Recording;
        if (recorderState == RecorderState.Recording)
        {
            frames.Clear();
            recordingStartTime = Time.unscaledTime;
        }
        RecorderStateChanged?.Invoke(this, recorderState);
        if (recorderState == RecorderState.NotRecording)
        {
            PrepareGif(false);
        }
    }

    private void Update()
    {
        int elapsedCentiseconds = (int)Math.Round((Time.unscaledTime - recordingStartTime) * 100);
        // Update adds at most one frame per call. With 10 cs frames and three captured, the next
        // frame waits until 40 cs have passed, so slow updates fall behind rather than catch up.
        if (recorderState == RecorderState.Recording && elapsedCentiseconds >= (frames.Count + 1) * frameDurationInCentiseconds)
        {
            frames.Add(new Frame { texture = ScreenCapture.CaptureScreenshotAsTexture(), durationInCentiseconds = frameDurationInCentiseconds });
        }
        if (recorderState == RecorderState.Recording && stopAutomatically && elapsedCentiseconds >= durationInSeconds * 100)
        {
            ToggleRecording();
        }
    }

    public void Save() => PrepareGif(true);

    public void LoadGifFromTexturesWithFrameDurationsInCentiseconds(List<Texture2D> textures, List<int> frameDurationsInCentiseconds, TextureTransformation[] transformations, bool save)
    {
        // Durations are matched to textures by index. A null transformations array becomes empty,
        // and one array is shared by every frame.
        frames = textures.Select((texture, index) => new Frame { texture = texture, durationInCentiseconds = frameDurationsInCentiseconds[index], transformations = transformations ?? [] }).ToList();
        PrepareGif(save);
    }

    private void PrepareGif(bool saving)
    {
        // Aggregate gives each transformation the previous one's output, starting from the raw
        // texture.
        Texture2D[] textures = frames.Select(frame => frame.transformations.Aggregate(frame.texture, (texture, transformation) => transformation.Apply(texture))).ToArray();
        // Durations are passed in seconds, so 10 cs becomes 0.1.
        GifPrepared?.Invoke(this, textures, frames.Select(frame => frame.durationInCentiseconds / 100f).ToArray(), saving);
        if (saving)
        {
            string fileName = "GIF_" + DateTime.Now.Ticks + ".gif";
            using Image<Rgba32> gif = new Image<Rgba32>(textures[0].width, textures[0].height);
            // The canvas takes the first texture's size, so saving needs at least one frame, and
            // later frames are resized to that size.
            for (int index = 0; index < textures.Length; index++)
            {
                using Image<Rgba32> image = Image.LoadPixelData(Array.ConvertAll(textures[index].GetPixels32(), pixel => new Rgba32(pixel.r, pixel.g, pixel.b, pixel.a)), textures[index].width, textures[index].height);
                // Unity texture rows run from the bottom and ImageSharp rows from the top, hence
                // the vertical flip.
                image.Mutate(context => context.Flip(FlipMode.Vertical).Resize(gif.Width, gif.Height));
                gif.Frames.AddFrame(image.Frames[0]).Metadata.GetGifMetadata().FrameDelay = frames[index].durationInCentiseconds;
            }
            // A new Image starts with one blank frame, and removing it leaves only the captured
            // frames.
            gif.Frames.RemoveFrame(0);
            // A repeat count of 0 makes the GIF loop forever.
            gif.Metadata.GetGifMetadata().RepeatCount = 0;
            gif.SaveAsGif(fileName);
            GifSaved?.Invoke(this, fileName);
        }
    }
}
