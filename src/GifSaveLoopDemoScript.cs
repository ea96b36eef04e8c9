/*
 * Records GIFs in an endless cycle: it records for gifDuration seconds, saves, waits
 * delayBetweenGifs seconds from the moment Save is called, then records again. Start makes the
 * GifScript stop by itself and begins the first recording. The static GifPrepared handler calls
 * Save, the GifSaved handler raises a flag, and Update restarts recording once both conditions
 * hold.
 */
using DRALEVO.CaptureTool;
using UnityEngine;

public class GifSaveLoopDemoScript : MonoBehaviour
{
    public GifScript gifScript;
    public int gifDuration = 10;
    public int delayBetweenGifs = 10;
    private bool shouldStartNewGif = false;
    private float timeOfLastSave;
    
    private void Start()
    {
        gifScript.durationInSeconds = gifDuration;
        gifScript.stopAutomatically = true;
        GifScript.GifPrepared += GifPrepared;
        GifScript.GifSaved += GifSaved;

        gifScript.ToggleRecording();
    }
    private void OnDestroy()
    {
        GifScript.GifPrepared -= GifPrepared;
        GifScript.GifSaved -= GifSaved;
    }
    private void Update()
    {
        // Unscaled time keeps the delay running even when Time.timeScale is 0.
        if (Time.unscaledTime - timeOfLastSave >= delayBetweenGifs && shouldStartNewGif)
        {
            shouldStartNewGif = false;
            gifScript.ToggleRecording();
        }
    }
    private void GifPrepared(GifScript gifScript, Texture2D[] textures, float[] durations, bool saving)
    {
        // Both events are static and fire for any GifScript, so other instances are ignored; a
        // preparation already made for saving does not trigger Save again.
        if (gifScript != this.gifScript || saving)
        {
            return;
        }
        timeOfLastSave = Time.unscaledTime;
        gifScript.Save();
    }
    private void GifSaved(GifScript gifScript, string fileName)
    {
        if(gifScript != this.gifScript)
        {
            return;
        }
        shouldStartNewGif = true;
    }
}
