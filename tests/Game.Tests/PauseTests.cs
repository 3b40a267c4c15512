/*
 * Checks pausing in two kinds of play, each in its own start of the game on a fresh data folder.
 * PvP unlocks the mode by the play count, reaches a match from the menu, checks its music, pauses
 * with the button and resumes with Escape; Adventure pauses the first level, resumes with the
 * button, then goes home from the pause. A time scale of 0 marks a paused game, 1 a running one.
 */
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

public class PauseTests
{
	[Fact]
	public void PvPAndAdventurePauseAndTheBackKeyClosesThePauseView_AndPvPPlaysItsMusic()
	{
		GameRun.Launch(this, nameof(PvP));
		GameRun.Launch(this, nameof(Adventure));
	}

	void PvP()
	{
		GameRun.Start();
		Player.Run(0.5f);
		CommonDataManager.Instance.HadShowGuide = true;
		CommonDataManager.Instance.SoloPlayCount = 8;
		BSKSceneManager.LoadMenuScene();
		Player.Run(2);
		Player.Click("StartView(Clone)/PvPBtn");
		// Long enough to wait out the opponent search and the warm-up, so the match is playing.
		Player.Run(10);
		Assert.True(GameController.Instance.IsPlaying);
		// The match starts its music.
		AudioSource music = GameObject.Find("GameController").GetComponent<AudioSource>();
		Assert.Equal("bgm_pvp", music.clip.name);
		Assert.True(music.isPlaying);

		Player.Click("PvPView(Clone)/ButtonPause");
		Player.Run(1);
		Assert.False(GameController.Instance.IsPlaying);
		Assert.Equal(0, Time.timeScale);
		Player.Key(KeyCode.Escape);
		Player.Run(0.5f);
		Assert.Null(Player.Find("PauseView(Clone)"));
		Assert.True(GameController.Instance.IsPlaying);
		Assert.NotNull(Player.Find("PvPView(Clone)"));
	}

	void Adventure()
	{
		GameRun.StartOnMenu();
		GameRun.PlayFirstLevel();
		Player.Run(1);

		Player.Click("AdventureBgView(Clone)/ButtonPause");
		Player.Run(1);
		Assert.NotNull(Player.Find("PauseView(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Player.Click("PauseView(Clone)/ButtonResume");
		Player.Run(0.5f);
		Assert.Null(Player.Find("PauseView(Clone)"));
		Assert.Equal(1, Time.timeScale);

		// Home from the pause: the menu, in play time.
		Player.Click("AdventureBgView(Clone)/ButtonPause");
		Player.Click("PauseView(Clone)/ButtonHome");
		Player.Run(1);
		Assert.Null(Player.Find("AdventureBgView(Clone)"));
		Assert.Equal(1, Time.timeScale);
	}
}
