// Stand-in for the Unity engine, which is not rebuilt here.
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour
{
    public static void RunScene(int frameCount, params MonoBehaviour[] scene)
    {
        Time.frameCount = 0;
        foreach (string message in new[] { "OnEnable", "Start" }.Concat(Enumerable.Repeat("Update", frameCount)).Append("OnDisable"))
        {
            foreach (MonoBehaviour component in scene)
            {
                component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
            Time.frameCount += message == "Update" ? 1 : 0;
        }
    }
}

public struct Color32
{
    public byte r, g, b, a;
}

public class Texture2D(int width, int height)
{
    public int width = width, height = height;
    private Color32[] pixels;

    public Color32[] GetPixels32() => pixels;

    public void SetPixels32(Color32[] pixels) => this.pixels = pixels;
}

public static class ScreenCapture
{
    public static Texture2D CaptureScreenshotAsTexture()
    {
        Texture2D screenshot = new Texture2D(32, 24);
        screenshot.SetPixels32(Enumerable.Range(0, 32 * 24).Select(index => new Color32 { r = (byte)(index % 4 * 60), g = (byte)(index / 32 * 10), b = (byte)(index % 32 / 4 == Time.frameCount % 8 ? 255 : 0), a = 255 }).ToArray());
        return screenshot;
    }
}

public static class Time
{
    /// <summary>
    /// This field can be written here, unlike Unity's read-only Time.frameCount.
    /// </summary>
    public static int frameCount;
    /// <summary>
    /// This stub ties the value to frames at ten per second, unlike Unity, where it follows real
    /// elapsed time.
    /// </summary>
    public static float unscaledTime => frameCount / 10f;
}

public static class Mathf
{
    public static int Min(int first, int second) => Math.Min(first, second);
}

public static class Debug
{
    public static void LogError(object message) => Console.Error.WriteLine(message);
}
