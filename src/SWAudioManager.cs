/*
 * Each PlayAudio loads its clip by name and hands it to one AudioSource built on first use, which
 * DontDestroyOnLoad keeps across scene loads. playVolume and isMute together set the source's
 * volume whenever either changes, and a mute set before any play is applied at the first one.
 */
using UnityEngine;

/// <summary>
/// Plays the module's sounds, loaded from Resources "Audios/", one at a time through an
/// AudioSource on a persistent object. Muting keeps playing silently.
/// </summary>
public static class SWAudioManager
{
    private static AudioSource audioSource;
    private static bool isMute = false;
    private static float playVolume = 1f;

    public static void PlayAudio(string audioName, float volume)
    {
        // A missing clip returns before touching the source, so whatever is playing goes on.
        AudioClip clip = Resources.Load<AudioClip>("Audios/" + audioName);
        if (clip == null)
        {
            SWLogUtil.Warn("PlayAudio no clip:" + audioName);
            return;
        }
        if (audioSource == null)
        {
            GameObject audioObj = new GameObject("SWAudioManager");
            Object.DontDestroyOnLoad(audioObj);
            audioSource = audioObj.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }
        // Stored even while muted, so unmuting later restores this volume.
        playVolume = volume;
        audioSource.clip = clip;
        audioSource.volume = isMute ? 0f : playVolume;
        audioSource.Play();
    }

    public static void StopPlayAudio()
    {
        if (audioSource != null && audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }

    public static void SetPlayAudioMute(bool mute)
    {
        isMute = mute;
        if (audioSource != null)
        {
            audioSource.volume = isMute ? 0f : playVolume;
        }
    }
}
