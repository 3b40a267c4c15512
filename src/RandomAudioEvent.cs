/*
 * Plays one clip, picked uniformly from clips (Random.Range excludes its integer upper bound),
 * once without looping, replacing whatever the source was playing. An empty array plays nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Audio Events/Random Audio")]
public class RandomAudioEvent : AudioEvent
{
    public AudioClip[] clips;

    public override void Play(AudioSource source, float volumeScale, float pitch = 1f)
    {
        if (clips.Length == 0)
        {
            return;
        }
        source.clip = clips[Random.Range(0, clips.Length)];
        source.volume = volumeScale;
        source.pitch = pitch;
        source.loop = false;
        source.Play();
    }
}
