using UnityEngine;

/// <summary> 音频事件抽象类 </summary>
public abstract class AudioEvent : ScriptableObject
{
    /// <summary> 事件名 </summary>
    public string EventName;

    ///<summary> 播放音频事件 </summary>
    ///<param name="source"> 音频组件 </param>
    ///<param name="volumeScale"> 音量缩放 </param>
    public abstract void Play(AudioSource source, float volumeScale = 1f, float pitch = 1f);
}
