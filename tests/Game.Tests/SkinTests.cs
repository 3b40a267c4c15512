/*
 * Tests the ball skins through the shop's UI and through the skin manager's unlock checks. Several
 * tests chain starts of the game on one data folder: GuideDone plays one classic game so the coins
 * are kept, and each later start sees only what earlier ones saved. PaidPurchases makes purchases
 * answer paid before its boot; the other starts leave them unpaid, as Shop checks. The count test
 * sets the stored counters directly and runs the unlock check per type, one short of each target
 * and then at it.
 */
using com.localplatform.plugin;
using LitJson;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SkinTests
{
	/// <summary>
	/// Each grid item is a child named by its skin, so Skins + "gold" reaches the gold item.
	/// </summary>
	const string Skins = "SkinView(Clone)/SkinScrollRect/Grid/";

	[Fact]
	public void TheSkinShopListsTheSkinsSellsThemForCoinsAndKeepsTheChoice()
	{
		string data = GameRun.NewDataDir();
		// Three starts on one folder: ShopAgain sees only what Shop saved, the paid skin, the
		// choice and the coins left.
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(Shop), data);
		GameRun.Launch(this, nameof(ShopAgain), data);
	}

	void GuideDone(string data)
	{
		GameRun.StartOnMenu(data);
		// A game played: the coins are kept from now on.
		GameRun.PlayClassic();
		Player.Quit();
	}

	void Shop(string data)
	{
		GameRun.Start(data);
		Player.Run(3);
		Player.Click("StartView(Clone)/BtnSkins");
		Player.Run(1);

		// One item per skin; the skin in use is marked, the locked ones masked.
		Assert.Equal(11, Player.Find("SkinView(Clone)/SkinScrollRect/Grid").transform.childCount);
		Assert.NotNull(Player.Find(Skins + "normal/ImgHook"));
		Assert.Null(Player.Find(Skins + "normal/SkinMask"));
		Assert.NotNull(Player.Find(Skins + "love/SkinMask"));

		// An achievement skin: its condition and the progress; 300 coins are more than the 200.
		Player.Click(Skins + "love/Button");
		Player.Run(1);
		// One login day of the two needed: the text shows 1/2 and the slider 1 / 2 = 0.5.
		Assert.Equal("Log in 2 days in a row", Text("SkinDialog(Clone)/ContentView/UnlockConditionText"));
		Assert.Equal("<color=#00C1EAFF>1</color>/2", Text("SkinDialog(Clone)/ContentView/UnlockProgressText"));
		Assert.Equal(0.5f, Player.Find("SkinDialog(Clone)/ContentView/UnlockProgress").GetComponent<Slider>().value);
		Assert.Equal("300", Text("SkinDialog(Clone)/ContentView/TryButton/CoinCount"));
		// 300 coins asked against 200 held: the dialog stays open, the skin stays masked and the
		// coins stay at 200.
		Player.Click("SkinDialog(Clone)/ContentView/TryButton");
		Player.Run(1);
		Assert.NotNull(Player.Find("SkinDialog(Clone)"));
		Player.Click("SkinDialog(Clone)/ContentView/BtnClose");
		Player.Run(1);
		Assert.Null(Player.Find("SkinDialog(Clone)"));
		Assert.NotNull(Player.Find(Skins + "love/SkinMask"));
		Assert.Equal("200", Text("StartView(Clone)/CoinView/CoinText"));

		// A coin skin within the coins: paid and unlocked.
		Player.Click(Skins + "gold/Button");
		Player.Run(1);
		// Gold costs the whole balance: 200 - 200 = 0 coins left, and its mask is gone.
		Assert.Equal("200", Text("SkinCoinUnlockDialog(Clone)/ContentView/TryButton/CoinCount"));
		Player.Click("SkinCoinUnlockDialog(Clone)/ContentView/TryButton");
		Player.Run(1);
		Assert.Null(Player.Find("SkinCoinUnlockDialog(Clone)"));
		Assert.Null(Player.Find(Skins + "gold/SkinMask"));
		Assert.Equal("0", Text("StartView(Clone)/CoinView/CoinText"));

		// The purchases answer unpaid: nothing changes.
		Player.Click("SkinView(Clone)/IAPLabel/BtnBuy");
		Player.Run(1);
		Assert.NotNull(Player.Find("SkinView(Clone)/IAPLabel"));
		Assert.NotNull(Player.Find(Skins + "love/SkinMask"));
		Assert.False(CommonDataManager.Instance.IsAllSkinBought);

		// Chosen and kept with OK.
		Player.Click(Skins + "gold/Button");
		// A click on an unlocked item moves the hook to it at once, with no frame run; OK then
		// closes the view.
		Assert.NotNull(Player.Find(Skins + "gold/ImgHook"));
		Assert.Null(Player.Find(Skins + "normal/ImgHook"));
		Player.Click("SkinView(Clone)/BtnOK");
		Player.Run(1);
		Assert.Null(Player.Find("SkinView(Clone)"));

		Player.Click("StartView(Clone)/CoinView");
		Player.Run(1);
		// The coin pack, asked while purchases answer unpaid: its view stays open and the coins
		// stay at 0.
		Assert.Equal("$0.99", Text("BuyCoinsView(Clone)/bg/BtnBuy/Price"));
		Player.Click("BuyCoinsView(Clone)/bg/BtnBuy");
		Player.Run(1);
		Assert.NotNull(Player.Find("BuyCoinsView(Clone)/bg"));
		Assert.Equal("0", Text("StartView(Clone)/CoinView/CoinText"));
		Player.Click("BuyCoinsView(Clone)/bg/BtnClose");
		Player.Run(1);
		Assert.Null(Player.Find("BuyCoinsView(Clone)"));
		Player.Quit();
	}

	void ShopAgain(string data)
	{
		GameRun.Start(data);
		Player.Run(3);
		// The purchase and the choice were kept on disk: 0 coins and gold hooked and unmasked.
		Assert.Equal("0", Text("StartView(Clone)/CoinView/CoinText"));
		Player.Click("StartView(Clone)/BtnSkins");
		Player.Run(1);
		Assert.NotNull(Player.Find(Skins + "gold/ImgHook"));
		Assert.Null(Player.Find(Skins + "gold/SkinMask"));

		// Escape leaves the page; the ball in play wears the skin.
		Player.Key(KeyCode.Escape);
		Player.Run(1);
		Assert.Null(Player.Find("SkinView(Clone)"));
		Assert.False(Player.QuitRequested);
		Player.Click("StartView(Clone)/BtnTap");
		Player.Run(2);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		// The same sprite object as the one stored for gold, not just an equal one.
		Assert.Same(BallSkinManager.Instance.BallSkinSpriteDic["gold"], Object.FindObjectOfType<Ball>().BallFigureImage.sprite);
	}

	[Fact]
	public void PaidPurchasesUnlockEverySkinAndAddTheCoins()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(PaidPurchases), data);
	}

	void PaidPurchases(string data)
	{
		// Set in this load's static before the boot; a later Launch starts from a fresh load with
		// the default again.
		PlatformPlugin.PurchasesPay = true;
		GameRun.Start(data);
		Player.Run(3);
		Player.Click("StartView(Clone)/BtnSkins");
		Player.Run(1);
		Player.Click("SkinView(Clone)/IAPLabel/BtnBuy");
		Player.Run(1);

		// The all-skins purchase removes its own offer, unlocks every skin and marks the no-ad
		// purchase too.
		Assert.Null(Player.Find("SkinView(Clone)/IAPLabel"));
		Assert.Null(Player.Find(Skins + "rainbow/SkinMask"));
		Assert.True(BallSkinManager.Instance.IsAllSkinUnlock());
		Assert.True(CommonDataManager.Instance.IsAllSkinBought);
		Assert.True(CommonDataManager.Instance.IsNoAdBought);
		Player.Click("SkinView(Clone)/ButtonReturn");
		Player.Run(1);

		// The coins land with their animation, which closes the shop.
		Player.Click("StartView(Clone)/CoinView");
		Player.Run(1);
		Player.Click("BuyCoinsView(Clone)/bg/BtnBuy");
		Player.Run(0.1f);
		// 1000 coins land on the 200 held: 200 + 1000 = 1200 once the animation has closed the
		// shop.
		Assert.Equal("x1000", Text("BuyCoinsView(Clone)/CoinsAnimationView(Clone)/IncreasedCoins"));
		Player.Run(2);
		Assert.Null(Player.Find("BuyCoinsView(Clone)"));
		Assert.Equal("1200", Text("StartView(Clone)/CoinView/CoinText"));
		Assert.Equal(1200, CoinManager.Instance.CoinCount);
	}

	[Fact]
	public void EachUnlockTypeUnlocksItsSkinWhenTheCountReachesTheTarget()
	{
		// In the runner this reruns the test alone; inside the fresh load the body goes on.
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(3);
		CommonDataManager data = CommonDataManager.Instance;
		BallSkinManager skins = BallSkinManager.Instance;

		// 1 login days (love, 2), 3 games (spinner, 5), 5 goals (batman, 50), 6 balls used (poke_ball, 3), 8 tries (ice, 3).
		data.ContinuousGameDays = JsonMapper.ToJson(new LoginTimeModel { ContinuousDay = 1 });
		// Each counter sits one short of its skin's target: 1 login day of 2, 4 sessions of 5, 49
		// goals of 50, 2 skins used of 3, 2 tries of 3.
		data.PlaySessions = 4;
		data.GoalsNum = 49;
		data.UseDifferentSkinNames = "[\"normal\",\"love\"]";
		data.TrySkinTimes = 2;
		Check(SkinUnlockType.ContinuousGameDays, SkinUnlockType.GameSessions, SkinUnlockType.GoalNum, SkinUnlockType.UseSkinNum, SkinUnlockType.TrySkinTimes);
		// Nothing unlocked yet but normal, the skin a fresh save starts with.
		Assert.Equal(new[] { "normal" }, skins.UnlockedSkinNameList);

		data.ContinuousGameDays = JsonMapper.ToJson(new LoginTimeModel { ContinuousDay = 2 });
		data.PlaySessions = 5;
		data.GoalsNum = 50;
		data.UseDifferentSkinNames = "[\"normal\",\"love\",\"meteor\"]";
		data.TrySkinTimes = 3;
		Check(SkinUnlockType.ContinuousGameDays, SkinUnlockType.GameSessions, SkinUnlockType.GoalNum, SkinUnlockType.UseSkinNum, SkinUnlockType.TrySkinTimes);
		// At each target one skin is added, appended after those already unlocked in the order the
		// types were checked.
		Assert.Equal(new[] { "normal", "love", "spinner", "batman", "poke_ball", "ice" }, skins.UnlockedSkinNameList);
		// All five also wait in the list of new unlocks to be announced.
		Assert.Equal(5, skins.NewUnlockedSkins.Count);

		// 7 different balls tried (fire, 2): counted as each lent ball starts a game.
		skins.OnceSkinName = "gold";
		// The lent skin counts as one more ball tried: gold alone leaves fire locked, rainbow
		// brings it to its target of 2.
		skins.CheckDiffSkins();
		Assert.DoesNotContain("fire", skins.UnlockedSkinNameList);
		skins.OnceSkinName = "rainbow";
		skins.CheckDiffSkins();
		Assert.Contains("fire", skins.UnlockedSkinNameList);

		// 2 score and 4 clean shots in the game in play (meteor 20, ninja 3).
		GoalSetting game = GameController.Instance.playerGoalSetting;
		// These two counts are read from the goal setting of the game in play, not from the saved
		// data: 19 of 20 points and 2 of 3 clean shots stay locked.
		game.currentScore = 19;
		game.CleanCount = 2;
		Check(SkinUnlockType.Score, SkinUnlockType.ComboInOneGame);
		Assert.DoesNotContain("meteor", skins.UnlockedSkinNameList);
		Assert.DoesNotContain("ninja", skins.UnlockedSkinNameList);
		game.currentScore = 20;
		game.CleanCount = 3;
		Check(SkinUnlockType.Score, SkinUnlockType.ComboInOneGame);
		Assert.Contains("meteor", skins.UnlockedSkinNameList);
		Assert.Contains("ninja", skins.UnlockedSkinNameList);

		// Coin skins never unlock by a count.
		Assert.DoesNotContain("gold", skins.UnlockedSkinNameList);
		Assert.DoesNotContain("rainbow", skins.UnlockedSkinNameList);
	}

	/// <summary>
	/// Runs the unlock check once per type, in the order given, each with false as its second
	/// argument.
	/// </summary>
	static void Check(params SkinUnlockType[] types)
	{
		foreach (SkinUnlockType type in types)
		{
			BallSkinManager.Instance.CheckHadUnlockBall(type, false);
		}
	}

	[Fact]
	public void AfterAGameTheFreeBallOfferUnlocksTheSpecialSkinsForAVideo()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		// GuideDone plays a game first so the coins are kept; FreeBall then starts on that data.
		GameRun.Launch(this, nameof(FreeBall), data);
	}

	void FreeBall(string data)
	{
		GameRun.Start(data);
		Player.Run(3);
		// Cleared before the game, and the free-ball offer is expected after it.
		CommonDataManager.Instance.IsGoodUser = false;
		Player.Click("StartView(Clone)/BtnTap");
		Player.Run(2);
		Player.Tap(360, 640);
		// One throw, then the game runs on with no more taps until the offer dialog is up.
		Player.Run(40);

		Assert.NotNull(Player.Find("SpecialSkinUnlockDialog(Clone)"));
		// Watching the video unlocks the three special skins at once and records that the offer
		// was accepted.
		Player.Click("SpecialSkinUnlockDialog(Clone)/ContentView/BtnWatch");
		Player.Run(1);
		Assert.Null(Player.Find("SpecialSkinUnlockDialog(Clone)"));
		Assert.Contains("poke_ball", BallSkinManager.Instance.UnlockedSkinNameList);
		Assert.Contains("fire", BallSkinManager.Instance.UnlockedSkinNameList);
		Assert.Contains("rainbow", BallSkinManager.Instance.UnlockedSkinNameList);
		Assert.True(CommonDataManager.Instance.MoneyUserFreeBallConfirm);

		// The new skins are announced one by one, then the menu comes back; the offer is not made again.
		for (int i = 0; i < 3; i++)
		{
			Assert.NotNull(Player.Find("SkinUnlockView_2(Clone)"));
			Player.Click("SkinUnlockView_2(Clone)/ContentView/BtnClose");
			Player.Run(1);
		}
		Player.Run(1);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		// Once accepted, the offer is not made again: asking for its view gives null.
		Assert.Null(FreeBallManager.Instance.TryShowFreeBallView());
	}

	/// <summary>
	/// Throws if the path is not found, since Find then gives null.
	/// </summary>
	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}
}
