/*
 * Starts Clip looping at the given volume and pitch only when the source is idle. A call while
 * anything is playing changes neither the clip nor the settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Audio Events/Loop Audio")]
public class LoopAudioEvent : AudioEvent
{
    public AudioClip Clip;

    public override void Play(AudioSource source, float volumeScale = 1f, float pitch = 1f)
    {
        if (!source.isPlaying)
        {
            source.clip = Clip;
            source.volume = volumeScale;
            source.pitch = pitch;
            source.loop = true;
            source.Play();
        }

    }
}
