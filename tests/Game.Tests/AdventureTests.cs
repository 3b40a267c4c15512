using System;
using System.Linq;
using Controller;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdventureTests
{
	const string Completed = "CHALLENGE\nCOMPLETED";
	const string Failed = "CHALLENGE\nFAILED";

	[Fact]
	public void TheListStartsALevelThatEndsCompletedThenFailedAndReopensItsDialog()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(PlayLevelOne), data);
	}

	void GuideDone(string data)
	{
		GameRun.StartOnMenu(data);
		Player.Quit();
	}

	void PlayLevelOne(string data)
	{
		GameRun.Start(data);
		Player.Run(2);
		Player.Click("StartView(Clone)/ChallengeBtn");
		Player.Run(1);
		Transform grid = Player.Find("AdventureView(Clone)/ScrollRect/Grid").transform;
		Assert.Equal(8, grid.childCount);
		Assert.Equal("8", grid.GetChild(7).Find("LevelIndex").GetComponent<Text>().text);

		Player.Click("AdventureItemView(Clone)");
		Player.Run(1);
		Assert.Equal("LEVEL 1", Text("AdventureDialog(Clone)/ContentView/Title"));
		Assert.Equal("Score 4 points", Text("AdventureDialog(Clone)/ContentView/Desc"));
		Player.Click("AdventureDialog(Clone)/ContentView/BtnStart");
		Player.Run(2);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(0, Time.timeScale);

		// The first tap starts the level, and its throw drops into the left ring; three taps from
		// the floor bring the second basket and the target.
		Player.Tap(360, 640);
		Player.Run(3);
		Assert.Equal("<color=#00C1EAFF>2</color>", Text("PlayerScoreBlock/Score/SelfScore"));
		Assert.Null(Player.Find("AdventureScoreView(Clone)"));
		Player.Tap(360, 640);
		Player.Run(0.05f);
		Player.Tap(360, 640);
		Player.Run(0.383f);
		Player.Tap(360, 640);
		Player.Run(1);
		Assert.Equal(Completed, Text("AdventureScoreView(Clone)/ResultText"));
		Assert.Null(Player.Find("ShootView/ball_2D"));

		// Back on the menu, the list marks the level passed; Escape closes it.
		Player.Run(3);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Player.Click("StartView(Clone)/ChallengeBtn");
		Player.Run(1);
		grid = Player.Find("AdventureView(Clone)/ScrollRect/Grid").transform;
		Assert.Equal(ColorUtils.GetColorFromString("#5A5A5A"), grid.GetChild(0).GetComponent<Image>().color);
		Assert.Equal(ColorUtils.GetColorFromString("#FF8C28"), grid.GetChild(1).GetComponent<Image>().color);
		Player.Key(KeyCode.Escape);
		Player.Run(1);
		Assert.Null(Player.Find("AdventureView(Clone)"));
		Assert.False(Player.QuitRequested);

		// Again, and the clock runs out after the first basket: the save-me dialog, given up, ends
		// it; the list then opens that level's dialog again.
		GameRun.PlayFirstLevel();
		Player.Run(12);
		Player.Click("SaveMeDialog(Clone)/BtnContinue");
		Player.Run(1);
		Assert.Equal(Failed, Text("AdventureScoreView(Clone)/ResultText"));
		Player.Run(3);
		Player.Click("StartView(Clone)/ChallengeBtn");
		Player.Run(1);
		Assert.Equal("LEVEL 1", Text("AdventureDialog(Clone)/ContentView/Title"));
		Assert.True(CommonDataManager.Instance.GetPassPlayAdventureLevel(1));
	}

	/// <summary>
	/// Each level plays its type's rule: after the first tap's basket, the baskets given ("n" from
	/// just above the ring, "h" from high, "s" a star caught first) reach the target only with the
	/// last one.
	/// </summary>
	[Fact]
	public void EachLevelTypeIsWonWhenItsOwnMeasureReachesTheTarget()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(PlayLevel), data, 1, "n", Completed);       // score 4
		GameRun.Launch(this, nameof(PlayLevel), data, 2, "n", Completed);       // end with exactly 4
		GameRun.Launch(this, nameof(PlayLevel), data, 2, "h", Failed);          // 2 + 4 goes past it
		GameRun.Launch(this, nameof(PlayLevel), data, 3, "nnn", Completed);     // score 10 in 30 s
		GameRun.Launch(this, nameof(PlayLevel), data, 4, "h", Completed);       // 3 m high
		GameRun.Launch(this, nameof(PlayLevel), data, 5, "nn", Completed);      // 3 clean in a row
		GameRun.Launch(this, nameof(PlayLevel), data, 6, "hh", Completed);      // 2 from downtown
		GameRun.Launch(this, nameof(PlayLevel), data, 7, "sss", Completed);     // 3 stars
		GameRun.Launch(this, nameof(PlayLevel), data, 8, "nnnn", Completed);    // 5 baskets
	}

	void PlayLevel(string data, int id, string baskets, string result)
	{
		StartLevel(data, id);
		// Only the moving-net level's nets stretch.
		Assert.Equal(id == 8, Player.Find("ring/UpperNet").transform.localScale.y < 1);
		foreach (char basket in baskets)
		{
			Assert.True(Player.Find("AdventureScoreView(Clone)") == null, "level " + id + " ended early");
			if (basket == 's')
			{
				CatchStar();
			}
			Basket(basket == 'h' ? 7 : 1.5f);
		}
		Assert.Equal(result, Text("AdventureScoreView(Clone)/ResultText"));
	}

	[Fact]
	public void AStarLevelRunsOutOnItsClockAndAWatchedVideoGivesHalfItsTimeBack()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(ReviveStarLevel), data);
	}

	void ReviveStarLevel(string data)
	{
		StartLevel(data, 7);
		Assert.Equal("56.98s", Text("TimeText/CountDown"));
		Assert.NotNull(Player.Find("ShootView/Star(Clone)"));

		Player.Run(58);
		Assert.NotNull(Player.Find("SaveMeDialog(Clone)"));
		Assert.Null(Player.Find("ShootView/Star(Clone)"));
		Player.Click("SaveMeDialog(Clone)/BtnWatchAds");
		Player.Run(3);

		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Assert.Null(Player.Find("AdventureScoreView(Clone)"));
		Assert.Equal("30.00s", Text("TimeText/CountDown"));
		Assert.NotNull(Player.Find("ShootView/Star(Clone)"));
		Assert.True(GameController.Instance.IsPlaying);
	}

	/// <summary>
	/// Time away from the app is taken once off the clock that runs: none before the shot timer
	/// starts, the shot timer's only until it refills, and the level-wide clock's on a timed level.
	/// </summary>
	[Fact]
	public void TimeAwayFromTheAppIsTakenOnceOffTheClockThatRuns()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(AwayOnTheShotTimer), data);
		GameRun.Launch(this, nameof(AwayOnTheLevelClock), data);
	}

	void AwayOnTheShotTimer(string data)
	{
		// Level 6 (from downtown, which baskets from just above the ring do not count for); away
		// between the first tap and its basket, then 3 s of the shot timer's 8.6.
		StartLevel(data, 6, 5);
		Assert.NotNull(Player.Find("AdventureBgView(Clone)"));
		GameRun.Away(3);
		Basket(1.5f);
		// Away again on the pause view, where no clock runs.
		Player.Click("AdventureBgView(Clone)/ButtonPause");
		GameRun.Away(1);
		Player.Click("PauseView(Clone)/ButtonResume");

		// The refilled timer (8.2 s) runs in full.
		Player.Run(6);
		Assert.Null(Player.Find("AdventureScoreView(Clone)"));
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Player.Run(3);
		Assert.NotNull(Player.Find("SaveMeDialog(Clone)"));
	}

	void AwayOnTheLevelClock(string data)
	{
		StartLevel(data, 7);
		Assert.Equal("56.98s", Text("TimeText/CountDown"));
		GameRun.Away(2);
		Player.Step();
		Assert.Null(Player.Find("AdventureScoreView(Clone)"));
		Assert.Equal("54.97s", Text("TimeText/CountDown"));
		Player.Run(54);
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Player.Run(1.5f);
		Assert.NotNull(Player.Find("SaveMeDialog(Clone)"));
	}

	[Fact]
	public void ALevelKeepsItsBestRecordAndItsNewest()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(1);
		AdventureManager.Instance.Init();
		foreach (double points in new[] { 12.0, 6, 8 })
		{
			AdventureManager.Instance.UpdateLevelRecord(new AdventureGameRecord
			{
				LevelIndex = 3, Type = AdventureType.LongTime, TargetePoint = 10, AdventurePoint = points, PlayTime = DateTime.Now
			});
		}
		Assert.Equal(new[] { 12.0, 8 }, GameRecordManager.Instance.LoadAdventureGameRecord(3).Select(r => r.AdventurePoint));
		Assert.True(GameRecordManager.Instance.TopAdventureGameRecord(3).isWin);

		// The level takes its newest record: won, the list opens without the level's dialog.
		AdventureManager.Instance.UpdateLevelRecord(new AdventureGameRecord
		{
			LevelIndex = 3, Type = AdventureType.LongTime, TargetePoint = 10, AdventurePoint = 11, PlayTime = DateTime.Now
		});
		AdventureManager.Instance.CurrentLevel = AdventureManager.Instance.AllAdventureLevel()[2];
		DorneTra.WindowUtil.ShowNormalWindow("AdventureView");
		Player.Run(1);
		Assert.NotNull(Player.Find("AdventureView(Clone)"));
		Assert.Null(Player.Find("AdventureDialog(Clone)"));
	}

	/// <summary> Opens the level's dialog from a start on the menu, confirms it, and taps once (then away from the app for that long, if any): a basket in the left ring. </summary>
	static void StartLevel(string data, int id, float away = 0)
	{
		GameRun.Start(data);
		Player.Run(2);
		AdventureManager.Instance.Init();
		AdventureManager.Instance.ShowAdventureDialog(AdventureManager.Instance.AllAdventureLevel()[id - 1]);
		Player.Run(0.5f);
		Player.Click("AdventureDialog(Clone)/ContentView/BtnStart");
		Player.Run(2);
		Player.Tap(360, 640);
		if (away > 0)
		{
			GameRun.Away(away);
		}
		Player.Run(3);
	}

	/// <summary> Drops the ball from that height above the ring in play. </summary>
	static void Basket(float height)
	{
		BaseShootController court = Player.Find("ThreeDWindow/ShootView").GetComponent<BaseShootController>();
		string board = court.currentSide == RingBoardSide.Left ? "backboard_left" : "backboard_right";
		GameObject ball = Player.Find("ShootView/ball_2D");
		ball.transform.position = Player.Find(board + "/triggerRing").transform.position + new Vector3(0, height, 0);
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Player.Run(1.5f);
	}

	static void CatchStar()
	{
		GameObject ball = Player.Find("ShootView/ball_2D");
		ball.transform.position = Player.Find("ShootView/Star(Clone)").transform.position;
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Player.Step();
		Assert.Null(Player.Find("ShootView/Star(Clone)"));
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}
}
