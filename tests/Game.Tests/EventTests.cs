using System.Collections.Generic;
using Controller;
using Jalsarix.Network;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EventTests
{
	const string Activity = "EventActivityView(Clone)";

	/// <summary> A start whose guide was done: it opens on the menu. </summary>
	static void StartOnMenu()
	{
		GameRun.StartOnMenu();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}

	/// <summary> The ball falls through the ring of the board in play. </summary>
	static void Goal()
	{
		string side = Player.Find("ShootView").GetComponent<BaseShootController>().currentSide == RingBoardSide.Left ? "left" : "right";
		GameObject ball = Player.Find("ShootView/ball_2D");
		ball.transform.position = Player.Find("ShootView/backboard_" + side + "/triggerRing").transform.position + new Vector3(0, 0.6f, 0);
		ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4);
		Player.Run(1);
	}

	/// <summary> A player's score in the running event, sent as the game sends it. </summary>
	static void PostScore(string userId, int score)
	{
		NetworkManager.Instance.PostEventData(userId, EventManager.Instance.CurrentEvent.event_id, score, new GoalTimeModel(), null);
		Player.Step();
	}

	/// <summary> Runs until the time out has opened the save-me dialog or the score view; the dialog is given up. </summary>
	static void RunToScoreView()
	{
		for (int frame = 0; frame < 60 * 15 && Player.Find("EventScoreView(Clone)") == null; frame++)
		{
			if (Player.Find("SaveMeDialog(Clone)") != null) Player.Click("SaveMeDialog(Clone)/BtnContinue");
			else Player.Step();
		}
		Player.Step();
	}

	static void OpenGuideAndEventScreen()
	{
		Assert.Equal("Crazy Hoops", Text("EventGuideView(Clone)/EventBanner/EventName"));
		Player.Click("EventGuideView(Clone)/EventBanner/EventEnterBtn");
		Player.Run(0.5f);
		Assert.Null(Player.Find("EventGuideView(Clone)"));
	}

	/// <summary> The dialog that pops up on later arrivals on the menu; none again while the event screen fetches the event. </summary>
	static void OpenDialogAndEventScreen()
	{
		Assert.Equal("Crazy Hoops", Text("EventDialog(Clone)/ContentView/Title"));
		Player.Click("EventDialog(Clone)/ContentView/BtnConfirm");
		Player.Run(1);
		Assert.Null(Player.Find("EventDialog(Clone)"));
		Assert.NotNull(Player.Find(Activity));
	}

	[Fact]
	public void TheGuideLeadsToTheEventWhoseGameSendsItsScoreToTheLeaderboard()
	{
		if (GameRun.Isolate(this)) return;
		using (GameRun.StartServer())
		{
			StartOnMenu();
			Assert.False(CommonDataManager.Instance.FirstShowEvent);
			NetworkManager.Instance.UploadUserName("rival-0000000001", "Rival", null);
			PostScore("rival-0000000001", 1);
			OpenGuideAndEventScreen();
			Assert.Equal("The hoops move up and down. Score all you can before the clock runs out.", Text(Activity + "/EventRoot/EventDesc"));
			Assert.StartsWith("Ends in ", Text(Activity + "/TopBar/TimeCountDown"));
			Assert.Equal("0", Text(Activity + "/EventRoot/Local/LocalRecord"));
			Assert.Equal("1", Text(Activity + "/EventRoot/World/WorldRecord"));

			Player.Click(Activity + "/EventRoot/EventStartBtn");
			Player.Run(1);
			Assert.Equal(BSKGameModel.Event, UserDataManager.Instance.CurrentPattern);
			Assert.NotNull(Player.Find("ShootView/backboard_left/ring").GetComponent<RingCtrl>());
			Player.Tap(360, 640);
			Goal();
			// Ahead of the other player: the rank notice.
			Assert.Equal("NEW RANK", Text("EventView(Clone)/RankNotify/RankText"));
			Goal();
			int score = EventManager.Instance.CurrentGameRecord.PlayScore;
			Assert.True(score > 1);
			Assert.Equal(string.Format("<color=#00C1EA>{0}</color>", score), Text("EventView(Clone)/SelfScore"));

			RunToScoreView();
			Assert.Equal(score.ToString(), Text("EventScoreView(Clone)/TxtScore"));
			Assert.Equal(score.ToString(), Text("EventScoreView(Clone)/Best/TxtBest"));
			Player.Run(3);
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
			Assert.Null(Player.Find("EventGuideView(Clone)"));

			// The event's dialog closes to the menu as it was; the next arrival brings it back, and
			// the skins unlocked meanwhile pop up beside it one after the other.
			Player.Click("EventDialog(Clone)/ContentView/BtnClose");
			Player.Run(1);
			Assert.Equal(0, Player.Find("PopUpWindow").transform.childCount);
			Assert.True(Player.Find("NomalWindow").GetComponent<CanvasGroup>().interactable);
			Assert.Equal(new[] { "Log in 2 days in a row", "Score 20 points in one game" }, GameRun.BackOnTheMenuWithTwoSkinsUnlocked());

			// Back on the menu the event's dialog leads to the event screen, which ranks the score first.
			OpenDialogAndEventScreen();
			Assert.Equal(score.ToString(), Text(Activity + "/EventRoot/Local/LocalRecord"));
			Assert.Equal(score.ToString(), Text(Activity + "/EventRoot/World/WorldRecord"));
			Player.Click(Activity + "/Tabs/LeaderboardTab");
			Player.Run(0.5f);
			Transform grid = Player.Find(Activity + "/LeaderboardRoot/ScrollRect/Content/Grid").transform;
			Assert.Equal(2, grid.childCount);
			Assert.Equal("1 Player " + score, Row(grid.GetChild(0)));
			Assert.Equal("2 Rival 1", Row(grid.GetChild(1)));
			Assert.Equal("1 Player " + score, Row(Player.Find(Activity + "/LeaderboardRoot/Nearby/Nearby1").transform));
		}
	}

	static string Row(Transform row)
	{
		return row.Find("Rank").GetComponent<Text>().text + " " + row.Find("Name").GetComponent<Text>().text + " " + row.Find("Score").GetComponent<Text>().text;
	}

	[Fact]
	public void ANameOfOneToTwentyCharactersIsSavedAndSentToTheLeaderboard()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideShown), data);
		GameRun.Launch(this, nameof(ChangeName), data);
	}

	void GuideShown(string data)
	{
		using (GameRun.StartServer())
		{
			GameRun.StartOnMenu(data);
			Assert.NotNull(Player.Find("EventGuideView(Clone)"));
			Player.Quit();
		}
	}

	void ChangeName(string data)
	{
		using (GameRun.StartServer())
		{
			GameRun.StartOnMenu(data);
			Assert.Null(Player.Find("EventGuideView(Clone)"));
			PostScore(CommonDataManager.Instance.UserId, 7);
			OpenDialogAndEventScreen();
			// The ranking tab and straight back: the details slide back in place and stay.
			Player.Click(Activity + "/Tabs/LeaderboardTab");
			Player.Run(0.1f);
			Player.Click(Activity + "/Tabs/AdvTab");
			Player.Run(0.5f);
			Assert.Equal(0, Player.Find(Activity + "/EventRoot/EventDesc").transform.parent.localPosition.x);
			Assert.Null(Player.Find(Activity + "/LeaderboardRoot"));
			Player.Click(Activity + "/Tabs/LeaderboardTab");
			Player.Run(0.5f);

			Player.Click(Activity + "/LeaderboardRoot/Nearby/Nearby1/NameEditor");
			Player.Run(0.5f);
			Button confirm = Player.Find("NameChangeView(Clone)/BtnConfirm").GetComponent<Button>();
			Assert.Equal("Player", Player.Find("NameChangeView(Clone)/NameInput").GetComponent<InputField>().text);
			Player.Type("NameChangeView(Clone)/NameInput", "");
			Assert.False(confirm.interactable);
			Player.Type("NameChangeView(Clone)/NameInput", "abcdefghijklmnopqrstu");
			Assert.False(confirm.interactable);
			Player.Type("NameChangeView(Clone)/NameInput", "Ann");
			Assert.True(confirm.interactable);
			Player.Click("NameChangeView(Clone)/BtnConfirm");
			Player.Run(1);

			Assert.Null(Player.Find("NameChangeView(Clone)"));
			Assert.Equal("Ann", CommonDataManager.Instance.UserName);
			Assert.Equal("Ann", Text(Activity + "/LeaderboardRoot/Nearby/Nearby1/Name"));
			// The server keeps the name: the leaderboard it sends on a refresh names the player so.
			Player.Run(2.5f);
			Player.Click(Activity + "/ActionGroup/RefreshLeaderboard");
			Player.Run(0.5f);
			Assert.Equal("Ann", EventManager.Instance.CurrentLeaderboard.top_list[0].user_name);
		}
	}

	[Fact]
	public void WithTheServerStoppedTheScreensKeepWhatTheyHave()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(NoServerNoEvent), data);
		GameRun.Launch(this, nameof(ServerStopsOnTheEventScreen), data);
	}

	void NoServerNoEvent(string data)
	{
		GameRun.StartOnMenu(data);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Null(EventManager.Instance.CurrentEvent);
		Assert.Null(Player.Find("EventGuideView(Clone)"));
		Assert.True(CommonDataManager.Instance.FirstShowEvent);
		Player.Quit();
	}

	void ServerStopsOnTheEventScreen(string data)
	{
		GameServer server = GameRun.StartServer();
		GameRun.Start(data);
		Player.Run(1.5f);
		OpenGuideAndEventScreen();
		server.Dispose();

		// A refresh that fails leaves the button loading and the list as it was.
		Player.Click(Activity + "/Tabs/LeaderboardTab");
		Player.Run(0.5f);
		Player.Click(Activity + "/ActionGroup/RefreshLeaderboard");
		Player.Run(2.5f);
		Assert.Null(Player.Find(Activity + "/ActionGroup/RefreshSuccess"));
		Assert.Equal("RefreshLoading", Player.Find(Activity + "/ActionGroup/RefreshLeaderboard").GetComponent<Image>().sprite.name);
		Assert.Equal(0, Player.Find(Activity + "/LeaderboardRoot/ScrollRect/Content/Grid").transform.childCount);

		// The game goes on; its score, not sent, is still the best here.
		Player.Click(Activity + "/Tabs/AdvTab");
		Player.Run(0.5f);
		Player.Click(Activity + "/EventRoot/EventStartBtn");
		Player.Run(1);
		Goal();
		int score = EventManager.Instance.CurrentGameRecord.PlayScore;
		RunToScoreView();
		Assert.Equal(score.ToString(), Text("EventScoreView(Clone)/Best/TxtBest"));
		Assert.Equal(score, CommonDataManager.Instance.getMaxEventScore(EventManager.Instance.CurrentEvent.event_id));
	}

	[Fact]
	public void EventInfoAndLeaderboardsAreReadAsTheServerSendsThem()
	{
		if (GameRun.Isolate(this)) return;
		Assert.Null(NetworkParser.ParseEventInfo("{\"events\":[]}"));

		EventInfoModel info = NetworkParser.ParseEventInfo(
			"{\"current_event\":{\"event_id\":\"e1\",\"title\":\"T\",\"config\":{\"rule\":{\"type\":2,\"message\":\"M\"}},"
			+ "\"start_timestamp\":1700000000000,\"deadline_timestamp\":1700600000000}}");
		Assert.Equal("e1", info.event_id);
		Assert.Equal(EventType.StarEater, info.config.eventType);
		Assert.Equal("M", info.config.eventMsg);
		Assert.Equal(1700600000000L, info.deadline_timestamp);
		// No rule: no config. A value of the wrong kind stops the reading there.
		info = NetworkParser.ParseEventInfo("{\"current_event\":{\"event_id\":\"e2\",\"config\":{},\"status\":5,\"deadline_timestamp\":1700600000000}}");
		Assert.Equal("e2", info.event_id);
		Assert.Null(info.config);
		Assert.Equal(0L, info.deadline_timestamp);

		EventLeaderboard board = NetworkParser.ParseLeaderboardData(
			"{\"top_list\":[{\"user_id\":\"abcdefghijkl\",\"rank\":1,\"score_number_part\":\"12.9\"},{\"user_id\":\"u2\",\"user_name\":\"Bo\",\"rank\":2,\"score_number_part\":\"3\"}],"
			+ "\"nearby_list\":{},\"total_player_count\":2,\"last_update_timestamp\":1700000000000}");
		Assert.Equal("User_defghijkl", board.top_list[0].user_name);
		Assert.Equal(12, board.top_list[0].score);
		Assert.Equal("Bo", board.top_list[1].user_name);
		Assert.Equal(2, board.top_list[1].rank);
		Assert.Empty(board.nearby_list);
		Assert.Equal(2L, board.totalPlayCount);
		Assert.Equal(1700000000000L, board.lastUpdateTime);

		// Timestamps in seconds fit an int; a score's fraction is read with a dot whatever the locale.
		info = NetworkParser.ParseEventInfo("{\"current_event\":{\"event_id\":\"e3\",\"start_timestamp\":1700000000,\"deadline_timestamp\":1700600000}}");
		Assert.Equal(1700000000L, info.start_timestamp);
		Assert.Equal(1700600000L, info.deadline_timestamp);
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			board = NetworkParser.ParseLeaderboardData("{\"top_list\":[{\"user_id\":\"u1\",\"rank\":1,\"score_number_part\":\"12.9\"}]}");
			Assert.Equal(12, board.top_list[0].score);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheEventScreenCountsDownToTheDeadlineInSummerTime()
	{
		if (GameRun.Isolate(this)) return;
		// One of these zones keeps summer time at any date; neither did in January 1970.
		string zone = System.TimeZoneInfo.FindSystemTimeZoneById("Europe/Berlin").IsDaylightSavingTime(System.DateTime.UtcNow) ? "Europe/Berlin" : "Australia/Sydney";
		string tz = System.Environment.GetEnvironmentVariable("TZ");
		System.Environment.SetEnvironmentVariable("TZ", zone);
		System.TimeZoneInfo.ClearCachedData();
		try
		{
			using (GameRun.StartServer())
			{
				StartOnMenu();
				OpenGuideAndEventScreen();
				string[] left = Text(Activity + "/TopBar/TimeCountDown").Substring("Ends in ".Length).Split(':');
				long shown = long.Parse(left[0]) * 3600 + long.Parse(left[1]) * 60 + long.Parse(left[2]);
				long toDeadline = (EventManager.Instance.CurrentEvent.deadline_timestamp - System.DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) / 1000;
				Assert.InRange(shown, toDeadline - 60, toDeadline + 1);
			}
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("TZ", tz);
			System.TimeZoneInfo.ClearCachedData();
		}
	}

	[Fact]
	public void AFailedRequestTellsWhyToItsCaller()
	{
		if (GameRun.Isolate(this)) return;
		GameServer server = GameRun.StartServer();
		GameRun.Start();
		Player.Run(1);
		List<string> fails = new List<string>();
		OnFail onFail = (state, msg) => fails.Add(state + " " + msg);
		string userId = CommonDataManager.Instance.UserId;

		// The server's own code for a request it cannot take: an event that is not running.
		NetworkManager.Instance.Leaderboard(userId, "no_such_event", response => fails.Add("answered"), onFail);
		Player.Step();
		Assert.Equal("RequestParamError game event request param error!" + server.Address + "/tbc/game_event/leader_board/" + userId + "?event_id=no_such_event", fails[0]);

		// The same call again before the first has answered: the first is aborted.
		NetworkManager.Instance.GameEvent(userId, response => fails.Add("answered"), onFail);
		NetworkManager.Instance.GameEvent(userId, response => fails.Add("answered"), onFail);
		Player.Step();
		Assert.Equal(new[] { "Aborted Request Aborted!" + server.Address + "/tbc/game_event/event_feeds/" + userId, "answered" }, fails.GetRange(1, 2));

		// Nothing listens: the transport's error.
		server.Dispose();
		NetworkManager.Instance.GameEvent(userId, response => fails.Add("answered"), onFail);
		Player.Step();
		Assert.StartsWith("Error Request Finished with Error! ", fails[3]);
		Assert.EndsWith(server.Address + "/tbc/game_event/event_feeds/" + userId, fails[3]);
	}
}
