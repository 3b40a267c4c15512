using UnityEngine;

/// <summary>
/// Plays the game's sounds on the three scene sources: the environment source (clock and result
/// sounds), the player's source (player ball and interface sounds) and the AI's source (AI ball
/// sounds); the music plays on GameController's source. Clips are loaded from Resources under Audio/.
/// </summary>
public class SoundController : Singleton<SoundController>
{
    private const string AUDIO_PATH = "Audio/";
    // Ball speed is capped at 15 by Ball, so an impact at that speed plays at full volume.
    private const float MAX_IMPACT_SPEED = 15f;

    private AudioSource environmentAudio;
    private AudioSource playerAudio;
    private AudioSource aiAudio;

    public void SetupAudioResource(AudioSource environment, AudioSource player, AudioSource ai)
    {
        environmentAudio = environment;
        playerAudio = player;
        aiAudio = ai;

        BSKCore.NotificationController.Instance.RemoveEventListener((uint)EventEnum.Play_Bgm_PVP, OnPlayBgmPvP);
        BSKCore.NotificationController.Instance.AddNotificationListener((uint)EventEnum.Play_Bgm_PVP, OnPlayBgmPvP);
    }

    /// <summary> The music plays on GameController's own source, so the other sounds' stops leave it on. </summary>
    private AudioSource MusicAudio
    {
        get { return MonoSingleton<GameController>.Instance.GetComponent<AudioSource>(); }
    }

    private void OnPlayBgmPvP(Notification notific)
    {
        PlayLoop(MusicAudio, "bgm_pvp");
    }

    #region interface
    public void PlayButtonPress()
    {
        Play(playerAudio, "button_press");
    }

    public void PlayGuide()
    {
        Play(playerAudio, "guide");
    }

    public void PlayStar()
    {
        Play(playerAudio, "star");
    }

    public void PlayBigwinCard()
    {
        Play(playerAudio, "bigwin_card");
    }

    public void PlayBigwinOpen()
    {
        Play(playerAudio, "bigwin_open");
    }

    public void PlayBigwinCoin()
    {
        Play(playerAudio, "bigwin_coin");
    }
    #endregion

    #region environment
    public void PlayCountDown()
    {
        Play(environmentAudio, "count_down");
    }

    public void PlayLastCountDown()
    {
        Play(environmentAudio, "last_count_down");
    }

    /// <summary> Called every frame while time runs out; it keeps looping until stopped. </summary>
    public void PlayTimeOutCountDown()
    {
        PlayLoop(environmentAudio, "time_out_count_down");
    }

    public void PlayRefill()
    {
        Play(environmentAudio, "refill");
    }

    public void PlayWin()
    {
        Play(environmentAudio, "win");
    }

    public void PlayLose()
    {
        Play(environmentAudio, "lose");
    }

    public void StopEnvironmentAudio()
    {
        environmentAudio.Stop();
    }

    public void Stop()
    {
        MusicAudio.Stop();
        environmentAudio.Stop();
        playerAudio.Stop();
        aiAudio.Stop();
    }
    #endregion

    #region ball
    public void PlayWoofBall(bool ai = false)
    {
        Play(ai ? aiAudio : playerAudio, "woof_ball");
    }

    public void PlayImpactFloor(float speed, bool isPlayer)
    {
        PlayImpact("impact_floor", speed, isPlayer);
    }

    public void PlayImpactNet(float speed, bool isPlayer)
    {
        PlayImpact("impact_net", speed, isPlayer);
    }

    public void PlayImpactRing(float speed, bool isPlayer)
    {
        PlayImpact("impact_ring", speed, isPlayer);
    }

    public void PlayImpactSheet(float speed, bool isPlayer)
    {
        PlayImpact("impact_sheet", speed, isPlayer);
    }

    /// <summary> Louder the faster the ball hits. </summary>
    private void PlayImpact(string clipName, float speed, bool isPlayer)
    {
        float volume = System.Math.Min(speed / MAX_IMPACT_SPEED, 1f);
        Play(isPlayer ? playerAudio : aiAudio, clipName, volume);
    }
    #endregion

    private void Play(AudioSource source, string clipName, float volume = 1f)
    {
        source.clip = Resources.Load<AudioClip>(AUDIO_PATH + clipName);
        source.volume = volume;
        source.pitch = 1f;
        source.loop = false;
        source.Play();
    }

    // Does nothing while the same clip is already playing, so a running loop is not restarted.
    private void PlayLoop(AudioSource source, string clipName)
    {
        AudioClip clip = Resources.Load<AudioClip>(AUDIO_PATH + clipName);
        if (source.isPlaying && source.clip == clip)
        {
            return;
        }
        source.clip = clip;
        source.volume = 1f;
        source.pitch = 1f;
        source.loop = true;
        source.Play();
    }
}
