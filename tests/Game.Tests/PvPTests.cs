using System.Collections.Generic;
using System.IO;
using DorneTra;
using LitJson;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PvPTests
{
	[Fact]
	public void PvPFromTheMenuThroughTheSearchAndTheWarmUpToTheResultAndBack()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(Unlocked), data);
		GameRun.Launch(this, nameof(Match), data);
	}

	void Unlocked(string data)
	{
		GameRun.StartOnMenu(data);
		CommonDataManager.Instance.SoloPlayCount = 8;
		CommonDataManager.Instance.PVPTime = 12;
		Player.Quit();
	}

	void Match(string data)
	{
		GameRun.Start(data);
		Player.Run(2);
		Assert.Null(Player.Find("PvPBtn/PvPLockText"));
		Player.Click("StartView(Clone)/PvPBtn");
		Player.Run(0.5f);
		Assert.Equal("YOU", Text("PVPLoadingView(Clone)/PlayerPart/PlayerName"));
		Assert.NotNull(Player.Find("AIPart/SearchTxt"));
		Player.Run(2);
		Assert.Null(Player.Find("AIPart/SearchTxt"));
		Assert.Matches("^User_[A-Za-z0-9]{6}$", Text("AIPart/OpponentName"));

		// The court turns PvP's: the AI's ball joins the player's, and the warm-up counts down.
		Player.Run(3.1f);
		Assert.Null(Player.Find("PVPLoadingView(Clone)"));
		Assert.NotNull(Player.Find("ShootView/ball_2DAI(Clone)"));
		Assert.Equal("3", Text("WarmUpView(Clone)/CountDownTxt"));
		Assert.Equal("00:12", Text("PvPView(Clone)/TextTime"));
		Player.Run(4.2f);
		Assert.Null(Player.Find("WarmUpView(Clone)"));
		Assert.Equal(1, CommonDataManager.Instance.PvPPlayCount);

		// A tap throws the player's ball; dropped through the ring in play, it scores for the player.
		GameObject ball = Player.Find("ShootView/ball_2D");
		Player.Tap(360, 640);
		Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y > 0);
		ball.transform.position = Player.Find("backboard_left/triggerRing").transform.position + new Vector3(0, 1, 0);
		ball.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		Player.Run(1);
		int human = int.Parse(Text("HumanNum"));
		Assert.True(human > 0);

		// The AI throws on its own and scores; at time out the result shows both scores.
		int ai = 0;
		while (Player.Find("PVPScoreView(Clone)") == null && Time.time < 60)
		{
			ai = int.Parse(Text("AINum"));
			Player.Step();
		}
		Player.Step();
		Assert.True(ai > 0);
		Assert.Null(Player.Find("ShootView"));
		Assert.Equal("<color=#00C1EA>" + human + "</color>", Text("Result_Ours"));
		Assert.Equal("<color=#ff7f44>" + ai + "</color>", Text("Result_Theirs"));
		Assert.Equal(human > ai ? "WinView" : human < ai ? "LoseView" : "DrawView", ShownResult());

		// OK goes back to the menu before the result's own wait would.
		Player.Click("PVPScoreView(Clone)/ResultContent/OkBtn");
		Player.Run(1.2f);
		Assert.Null(Player.Find("PVPScoreView(Clone)"));
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.NotNull(Player.Find("StartView(Clone)/PvPBtn"));

		List<PvPGameRecord> records = JsonMapper.ToObject<List<PvPGameRecord>>(File.ReadAllText(Path.Combine(data, "pvp", "pvp_record.json")));
		Assert.Single(records);
		Assert.Equal(human, records[0].PlayScore);
		Assert.Equal(ai, records[0].AIScore);
		Assert.Equal(1, records[0].AILevel);
		Assert.Equal(1, CommonDataManager.Instance.DailyPvPPlayCount);
		Assert.False(CommonDataManager.Instance.IsFirstPVP);
	}

	[Fact]
	public void TheResultIsAWinALossOrADrawByTheScoresAndTheAIsWinsAreKeptByLevel()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(0.5f);
		UserDataManager.Instance.CurrentPattern = BSKGameModel.PvP;

		Assert.Equal("WinView", Result(5, 3));
		Assert.Equal("LoseView", Result(3, 5));
		Assert.Equal("DrawView", Result(4, 4));

		// The AI's level is the asset's own here (10): one win of the AI, two games it did not win.
		JsonData level = JsonMapper.ToObject(PlayerPrefs.GetString("ai_record"))[9];
		Assert.Equal(10, (int)level["aiLevel"]);
		Assert.Equal(1, (int)level["winCount"]);
		Assert.Equal(2, (int)level["failCount"]);
	}

	static string Result(int player, int ai)
	{
		(Resources.Load("Configs/PlayerGoalSetting") as GoalSetting).currentScore = player;
		(Resources.Load("Configs/aiGoalSetting") as GoalSetting).currentScore = ai;
		GameObject view = WindowUtil.ShowPopUpWindow("PVPScoreView");
		Player.Step();
		Assert.Equal("<color=#00C1EA>" + player + "</color>", Text("Result_Ours"));
		Assert.Equal("<color=#ff7f44>" + ai + "</color>", Text("Result_Theirs"));
		string shown = ShownResult();
		WindowUtil.CloseWindow(view);
		Player.Step();
		return shown;
	}

	[Fact]
	public void TheAILevelIsFixedOrPickedFromTheRemoteRangeOrFollowsTheScoreGap()
	{
		GameRun.Launch(this, nameof(FixedLevel));
		GameRun.Launch(this, nameof(RandomLevel));
		GameRun.Launch(this, nameof(DynamicLevel));
	}

	void FixedLevel()
	{
		AIMode ai = StartPvP(new RemoteConfig.AISettings { level = 7 });
		Assert.Equal(7, ai.AIChallengeLevel);
		Assert.Equal(228f, ai.IdleHeightOffset);
		Score(30, 0);
		Player.Run(6);
		Assert.Equal(7, ai.AIChallengeLevel);
	}

	void RandomLevel()
	{
		AIMode ai = StartPvP(new RemoteConfig.AISettings { is_random_level = true, random_range = new[] { 3, 8 }, is_dynamic_level = true });
		Assert.Contains(ai.AIChallengeLevel, new[] { 3, 8 });
		Assert.Equal(ai.AIChallengeLevel == 3 ? 0.99 : 0.66, ai.AISmartProb, 2);
		int level = ai.AIChallengeLevel;
		Score(30, 0);
		Player.Run(6);
		Assert.Equal(level, ai.AIChallengeLevel);
	}

	void DynamicLevel()
	{
		AIMode ai = StartPvP(new RemoteConfig.AISettings { is_dynamic_level = true, dynamic_start_level = 5, level = 2 });
		Assert.Equal(5, ai.AIChallengeLevel);

		// Every 5 seconds the level moves by a third of the player's lead, within 1 to 10.
		Score(30, 0);
		Player.Run(5.5f);
		Assert.Equal(10, ai.AIChallengeLevel);
		Assert.Equal(0.99, ai.AISmartProb, 2);
		Score(0, 60);
		Player.Run(5);
		Assert.Equal(1, ai.AIChallengeLevel);
		Assert.Equal(0.33, ai.AISmartProb, 2);
	}

	[Fact]
	public void TimeAwayFromTheAppIsTakenOffTheClockAndTheAIScoresMeanwhile()
	{
		if (GameRun.Isolate(this)) return;
		StartPvP(null, 60);
		Player.Run(5);
		int left = Seconds(Text("TextTime"));
		int ai = int.Parse(Text("AINum"));

		GameRun.Away(10.5f);
		Assert.Equal(left - 10, Seconds(Text("TextTime")));
		Assert.InRange(int.Parse(Text("AINum")) - ai, 5, 20);
		Player.Run(2);
		Assert.Equal(left - 12, Seconds(Text("TextTime")));

		// Away for longer than the time left: the game is over on return.
		GameRun.Away(60);
		Player.Run(0.5f);
		Assert.NotNull(Player.Find("PVPScoreView(Clone)"));

		// Away again on the result: nothing more is charged, OK goes back to the menu, one match is saved.
		GameRun.Away(2);
		Player.Run(0.5f);
		Player.Click("PVPScoreView(Clone)/ResultContent/OkBtn");
		Player.Run(1.5f);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Null(Player.Find("PVPScoreView(Clone)"));
		Assert.Single(JsonMapper.ToObject<List<PvPGameRecord>>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "pvp", "pvp_record.json"))));
	}

	/// <summary>
	/// A start with the guide seen and PvP unlocked, the remote AI setting given, then PvP from the
	/// menu until its view opens (during the search, the level is not set yet).
	/// </summary>
	static AIMode StartPvP(RemoteConfig.AISettings setting, int seconds = 60)
	{
		GameRun.Start();
		Player.Run(0.5f);
		CommonDataManager.Instance.HadShowGuide = true;
		CommonDataManager.Instance.SoloPlayCount = 8;
		CommonDataManager.Instance.PVPTime = seconds;
		if (setting != null)
		{
			UserDataManager.Instance.UserConfig.AISetting = setting;
		}
		BSKSceneManager.LoadMenuScene();
		Player.Run(2);
		Player.Click("StartView(Clone)/PvPBtn");
		while (Player.Find("PvPView(Clone)") == null)
		{
			Player.Step();
		}
		Player.Step();
		return Resources.Load("Configs/AISetting") as AIMode;
	}

	static void Score(int player, int ai)
	{
		(Resources.Load("Configs/PlayerGoalSetting") as GoalSetting).currentScore = player;
		(Resources.Load("Configs/aiGoalSetting") as GoalSetting).currentScore = ai;
	}

	static string ShownResult()
	{
		string shown = null;
		foreach (string name in new[] { "WinView", "LoseView", "DrawView" })
		{
			if (Player.Find("PVPScoreView(Clone)/ResultContent/" + name) != null)
			{
				Assert.Null(shown);
				shown = name;
			}
		}
		return shown;
	}

	static int Seconds(string mmss)
	{
		string[] parts = mmss.Split(':');
		return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}
}
