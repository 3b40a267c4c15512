using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

public class ClassicTests
{
	[Fact]
	public void ClassicGameScoresSavesMeAndShowsTheNewBestOnTheMenu()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(PlayClassic), data);
		GameRun.Launch(this, nameof(MenuAfterRestart), data);
	}

	void PlayClassic(string data)
	{
		GameRun.StartOnMenu(data);
		Player.Click("StartView(Clone)/BtnTap");
		Player.Run(2);

		// The first throw from where the ball rests goes in; a ball dropped beside the ring does not.
		Player.Tap(360, 640);
		Player.Run(1.5f);
		Assert.Equal("2", Text("ClassicView(Clone)/SelfScore"));
		Assert.Equal("COMBO  x1", Text("ClassicView(Clone)/SelfCombo"));
		PlayerBall().transform.position = new Vector3(-3, 2, 0);
		PlayerBall().GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
		Player.Run(1.5f);
		Assert.Equal("2", Text("ClassicView(Clone)/SelfScore"));

		// Time out: the ball sinks and the save-me dialog offers a video, which continues the game.
		Player.Run(10);
		Assert.Equal("2", Text("SaveMeDialog(Clone)/TxtScore"));
		Player.Click("SaveMeDialog(Clone)/BtnWatchAds");
		Player.Run(1.5f);
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Assert.True(GameController.Instance.IsPlaying);
		DropIntoRing();
		Assert.Equal("4", Text("ClassicView(Clone)/SelfScore"));

		// The next time out, given up: the result, then the menu.
		Player.Run(11);
		Player.Click("SaveMeDialog(Clone)/BtnContinue");
		Player.Run(1);
		Assert.Equal("4", Text("ClassicScoreView(Clone)/TxtScore"));
		Player.Click("ClassicScoreView(Clone)/BtnClose");
		Player.Run(1.5f);
		Assert.Equal("4", Text("StartView(Clone)/Record/MaxScore"));
		Player.Quit();
	}

	void MenuAfterRestart(string data)
	{
		GameRun.Start(data);
		Player.Run(2);
		Assert.Equal("4", Text("StartView(Clone)/Record/MaxScore"));
		Assert.Equal("1 of 8", Text("StartView(Clone)/PvPBtn/PvPLockText"));
		Assert.Equal(4, GameRecordManager.Instance.TopClassicGameRecord().PlayScore);
	}

	[Fact]
	public void GoalsScoreCleanComboFireBuzzerAndDowntown()
	{
		if (GameRun.Isolate(this)) return;
		StartClassic();

		Assert.Equal(("+ 2", "CLEAN", "2"), DropIntoRing());
		Assert.Equal(("+ 2", "CLEAN", "4"), DropIntoRing());
		Assert.Equal(("+ 4", "COMBO", "8"), DropIntoRing());
		Assert.Equal("COMBO  x3", Text("ClassicView(Clone)/SelfCombo"));
		// The ball is on fire after three clean goals: +4 while it burns.
		Assert.Equal(("+ 8", "COMBO", "16"), DropIntoRing());
		// Off the rim three times: no clean, the combo ends, the fire goes out after this goal.
		Assert.Equal(("+ 5", "GOOD", "21"), DropIntoRing(collisions: 3));
		Assert.Null(Player.Find("ClassicView(Clone)/SelfCombo"));
		// 20 points in one game unlock a skin, announced in play.
		Assert.Equal(BallSkinManager.Instance.BallSkinSpriteDic["meteor"], Player.Find("UnlockIconBg/UnlockIcon").GetComponent<Image>().sprite);

		// A basket after the clock ran out is a buzzer beater, and the game goes on.
		GameController.Instance.ChangeStateToComplete();
		Assert.Equal(("+ 7", "BUZZER", "28"), DropIntoRing());
		Assert.True(GameController.Instance.IsPlaying);

		Assert.Equal(("+ 4", "FROM DOWNTOWN", "32"), DropIntoRing(height: 4));
		// The next goal, from under the ring, is scored by its own height.
		Assert.Equal(("+ 4", "COMBO", "36"), DropIntoRing());
		Assert.Equal(36, CommonDataManager.Instance.BestScore);
	}

	[Fact]
	public void TheTimeBarShrinksPerBallAndAnEmptySaveMeBarEndsTheGameOffline()
	{
		if (GameRun.Isolate(this)) return;
		StartClassic();

		// Ball 2 has 280 units, drained at 30 a second: 9.3 s; ball 3 has 270: 9 s.
		DropIntoRing();
		Assert.Equal(30 / 280f, BarDrainedIn(1), 3);
		DropIntoRing();
		Assert.Equal(30 / 270f, BarDrainedIn(1), 3);
		Player.Run(6.9f);
		Assert.True(GameController.Instance.IsPlaying);
		Player.Run(0.5f);
		Assert.True(GameController.Instance.IsComplete());

		// Nobody answers the save-me dialog: after its five seconds the result opens, and offline
		// the result asks for the network before it goes on to the menu.
		Player.Offline = true;
		Player.Run(3);
		Assert.NotNull(Player.Find("SaveMeDialog(Clone)"));
		Player.Run(5);
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Assert.Equal("4", Text("ClassicScoreView(Clone)/TxtScore"));
		Player.Run(3);
		Assert.True(Player.Click("ReconnectView(Clone)/ContentView/BtnOK"));
		Player.Run(1);
		Assert.NotNull(Player.Find("StartView(Clone)"));
	}

	[Fact]
	public void PauseStopsTheGameUntilResumeAndHomeReturnsToTheMenu()
	{
		if (GameRun.Isolate(this)) return;
		StartClassic();
		Player.Tap(360, 640);

		Player.Click("ClassicView(Clone)/ButtonPause");
		Vector3 held = PlayerBall().transform.position;
		Player.Run(1);
		Assert.Equal(held, PlayerBall().transform.position);
		Player.Click("PauseView(Clone)/ButtonResume");
		Player.Run(0.2f);
		Assert.NotEqual(held, PlayerBall().transform.position);
		Assert.Null(Player.Find("PauseView(Clone)"));

		Player.Click("ClassicView(Clone)/ButtonPause");
		Player.Click("PauseView(Clone)/ButtonHome");
		Player.Run(1);
		Assert.Null(Player.Find("ClassicView(Clone)"));
		Assert.NotNull(Player.Find("StartView(Clone)/BtnTap"));
	}

	[Fact]
	public void ANewBestIsSentAndTheServersHighestIsTheWorldBest()
	{
		if (GameRun.Isolate(this)) return;
		using (GameRun.StartServer())
		{
			StartClassic();
			for (int i = 0; i < 4; i++)
			{
				DropIntoRing();
			}
			Player.Run(11);
			Player.Click("SaveMeDialog(Clone)/BtnContinue");
			Player.Run(1);
			Player.Click("ClassicScoreView(Clone)/BtnClose");
			Player.Run(1.5f);

			// Past the own best and 90, the bar runs to the highest score the server has: the one sent.
			GameRun.PlayClassic();
			string score = "0";
			while (int.Parse(score) <= 90)
			{
				score = DropIntoRing().Item3;
			}
			Assert.Equal(score + "/16", Text("ClassicView(Clone)/ScoreProcess/Rate_World"));
		}
	}

	static void StartClassic()
	{
		GameRun.StartOnMenu();
		GameRun.PlayClassic();
	}

	static float BarDrainedIn(float seconds)
	{
		Image bar = Player.Find("TimeSlider/ImgFill").GetComponent<Image>();
		float before = bar.fillAmount;
		Player.Run(seconds);
		return before - bar.fillAmount;
	}

	static GameObject PlayerBall()
	{
		return Player.Find("ShootView/ball_2D");
	}

	/// <summary> Drops the ball into the ring in play from above it; returns the "+ n" texts and the score. </summary>
	static (string, string, string) DropIntoRing(int collisions = 0, float height = 1)
	{
		GameObject board = Player.Find("ShootView/backboard_left") ?? Player.Find("ShootView/backboard_right");
		PlayerBall().transform.position = board.transform.Find("triggerRing").position + new Vector3(0, height, 0);
		PlayerBall().GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
		PlayerBall().GetComponent<Ball>().collideCount = collisions;
		Player.Run(1);
		return (Text("TextPlus/TextPlusScore"), Text("TextPlus/TextPlusBall"), Text("ClassicView(Clone)/SelfScore"));
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}
}
