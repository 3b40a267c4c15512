/*
 * Tests the menu by driving the headless game with clicks, keys and timed runs, then reading UI
 * text and scene state. The first test spans two starts of the game on one data folder: GuideDone
 * saves the guide flag, a best score and a play count and quits, and Menu boots again on that
 * folder and finds them on the menu. The second test runs alone through GameRun.Isolate and calls
 * the PvP unlock rule directly, first with no remote config, then with a remote rule by best
 * score.
 */
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuShowsTheRecordsOpensClassicKeepsPvPLockedAndQuitsOnTwoEscapes()
	{
		// Each Launch runs in a fresh load of the assemblies, so all that reaches Menu from
		// GuideDone is what the game wrote to this folder.
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(GuideDone), data);
		GameRun.Launch(this, nameof(Menu), data);
	}

	void GuideDone(string data)
	{
		GameRun.StartOnMenu(data);
		// Read back on the next start as the record "57" and the lock text "3 of 8".
		CommonDataManager.Instance.BestScore = 57;
		CommonDataManager.Instance.SoloPlayCount = 3;
		Player.Quit();
	}

	void Menu(string data)
	{
		// A plain Start, not StartOnMenu: the guide flag saved by GuideDone is what makes this
		// start open on the menu.
		GameRun.Start(data);
		Player.Run(2);

		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.NotNull(Player.Find("ThreeDWindow/ShootView/backboard_left/ring"));
		Assert.Equal("57", Text("StartView(Clone)/Record/MaxScore"));
		Assert.Equal("200", Text("StartView(Clone)/CoinView/CoinText"));
		Assert.Equal("3 of 8", Text("StartView(Clone)/PvPBtn/PvPLockText"));

		// Locked: the toast pulses in place of the count, then the count comes back; nothing opens.
		Player.Click("StartView(Clone)/PvPBtn");
		Assert.Equal("Play 8 classic modes to unlock", Text("StartView(Clone)/PvPBtn/PvPLockText"));
		Player.Run(2);
		Assert.Equal("3 of 8", Text("StartView(Clone)/PvPBtn/PvPLockText"));
		// The locked click opened no pop-up and left the normal window with the one child it had.
		Assert.Equal(0, Player.Find("PopUpWindow").transform.childCount);
		Assert.Equal(1, Player.Find("NomalWindow").transform.childCount);

		// A pop-up queued behind the shop and closed before its turn: the shop stays the one
		// shown, and the pop-up queued next waits for the shop to close.
		Player.Click("StartView(Clone)/CoinView");
		Player.Run(1);
		// Closed while still waiting behind the shop; the second pop-up stays queued, so it is
		// absent until the shop closes and shows only then.
		GameObject early = DorneTra.WindowUtil.ShowPopUpWindow("SkinUnlockView");
		DorneTra.WindowUtil.ShowPopUpWindow("SkinUnlockView_2");
		DorneTra.WindowUtil.CloseWindow(early);
		Player.Run(1);
		Assert.NotNull(Player.Find("BuyCoinsView(Clone)"));
		Assert.Null(Player.Find("SkinUnlockView_2(Clone)"));
		Player.Click("BuyCoinsView(Clone)/bg/BtnClose");
		Player.Run(1);
		Player.Click("SkinUnlockView_2(Clone)/ContentView/BtnClose");
		Player.Run(1);
		Assert.Equal(0, Player.Find("PopUpWindow").transform.childCount);

		Player.Click("StartView(Clone)/BtnTap");
		Player.Run(1);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(BSKGameModel.Classic, UserDataManager.Instance.CurrentPattern);
		Assert.Null(Player.Find("StartView(Clone)"));

		// Back on the menu, the skins unlocked meanwhile pop up one after the other.
		Assert.Equal(new[] { "Log in 2 days in a row", "Score 20 points in one game" }, GameRun.BackOnTheMenuWithTwoSkinsUnlocked());
		// The helper closed every unlock dialog, which leaves the list of new unlocks empty.
		Assert.Empty(BallSkinManager.Instance.NewUnlockedSkins);

		Player.Key(KeyCode.Escape);
		Player.Run(1);
		// The first Escape on the menu does not quit; the second one requests it at once, with no
		// frame run in between.
		Assert.False(Player.QuitRequested);
		Player.Key(KeyCode.Escape);
		Assert.True(Player.QuitRequested);
	}

	[Fact]
	public void PvPUnlocksAfterEightClassicGamesOrByTheRemoteRule()
	{
		// In the runner this reruns the test in a fresh load and returns; inside that load it
		// returns false and the body goes on.
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(0.5f);
		CommonDataManager data = CommonDataManager.Instance;

		// No remote rule: 8 classic games.
		UserDataManager.Instance.UserConfig = null;
		data.SoloPlayCount = 7;
		UnlockResult result = UnlockUtils.SatisfyCondition(UnlockUtils.PvPModeUnlockCondition());
		Assert.False(result.Unlocked);
		Assert.Equal(7, result.CurrentValue);
		data.SoloPlayCount = 8;
		Assert.True(UnlockUtils.SatisfyCondition(UnlockUtils.PvPModeUnlockCondition()).Unlocked);
		// Checked right after the satisfied check: the unlock flag and the first-choice flag are
		// both set.
		Assert.True(data.PvPUnLocked);
		Assert.True(data.FirstChooseAfterUnlock);

		// A remote rule by best score.
		data.PvPUnLocked = false;
		UserDataManager.Instance.UserConfig = RemoteConfig.fromJson(
			"{\"mode_unlocks\":[{\"active\":true,\"target\":\"pvp\",\"condition\":\"score\",\"limit\":30,\"desc\":\"{0} of 30\",\"toast\":\"Score 30 to unlock\"}]}");
		// The rule's limit is 30 by best score: 29 stays locked and 30 unlocks, so reaching the
		// limit exactly is enough.
		data.BestScore = 29;
		RemoteConfig.UnlockCondition rule = UnlockUtils.PvPModeUnlockCondition();
		Assert.Equal("score", rule.condition);
		Assert.False(UnlockUtils.SatisfyCondition(rule).Unlocked);
		data.BestScore = 30;
		Assert.True(UnlockUtils.SatisfyCondition(rule).Unlocked);
	}

	/// <summary>
	/// Throws if the path is not found, since Find then gives null.
	/// </summary>
	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}
}
