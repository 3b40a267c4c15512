using System;
using System.IO;
using com.localplatform.plugin;
using LitJson;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests
{
	[Fact]
	public void FirstStartPlaysTheGuideAndALaterStartKeepsWhatWasSaved()
	{
		string data = GameRun.NewDataDir();
		GameRun.Launch(this, nameof(FirstStart), data);
		GameRun.Launch(this, nameof(SecondStart), data);
	}

	void FirstStart(string data)
	{
		// The sign-up answers on the next frame, before the first start's wipe of PlayerPrefs.
		PlatformPlugin.SignUpFrames = 1;
		GameRun.Start(data);
		Player.Run(3);

		Assert.Equal("Main", SceneManager.GetActiveScene().name);
		Assert.Equal(BSKGameModel.Guide, UserDataManager.Instance.CurrentPattern);
		Assert.Equal(200, CoinManager.Instance.CoinCount);

		// A player who has played a game keeps the coins; one who has not starts again with 200.
		CoinManager.Instance.CoinCount = 150;
		CommonDataManager.Instance.HadShowGuide = true;
		GameRun.PlayClassic();
		Assert.Equal(1, CommonDataManager.Instance.TotalPlayCount);
		CommonDataManager.Instance.FirstEnterTime = 1700000000123L;
		TeamManager.Instance.CurrentTeamName = "Eagles";
		Player.Quit();
	}

	void SecondStart(string data)
	{
		GameRun.Start(data);
		Player.Run(3);

		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.False(string.IsNullOrEmpty(CommonDataManager.Instance.UserId));
		Assert.Equal("Player", CommonDataManager.Instance.UserName);
		Assert.Equal(150, CoinManager.Instance.CoinCount);
		Assert.Equal(1700000000123L, CommonDataManager.Instance.FirstEnterTime);
		// The saved team's logo, asked for before its name.
		Assert.Equal("Eagles", TeamManager.Instance.CurrentTeamSprite.name);
	}

	[Fact]
	public void TheStartGoesOnPastASignUpReplyWithoutItsUserAndWithRenamedAudioObjects()
	{
		GameRun.Launch(this, nameof(SignUpReplyWithoutUser), GameRun.NewDataDir());
		GameRun.Launch(this, nameof(AudioObjectsRenamed), GameRun.NewDataDir());
	}

	void SignUpReplyWithoutUser(string data)
	{
		// The platform answers with no user: the start goes on as after a failed sign-up.
		PlatformPlugin.SignUpFrames = 100000;
		GameRun.Start(data);
		Player.Run(0.5f);
		Player.Find("Platform_oc").SendMessage("signUpCallback", "{}");
		Player.Run(3);
		Assert.Equal(-1, CommonDataManager.Instance.RemoteCallbackState);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	void AudioObjectsRenamed(string data)
	{
		// The scene's player audio renamed, and the setting's name for it with it.
		GameRun.Start(data);
		Player.Find("PlayerAudio").name = "PlayerVoice";
		GameController.Instance.GameSetting.PlayerAudioName = "PlayerVoice";
		Player.Run(3);
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LoginStreakGrowsOnlyTheDayAfterTheLastLogin()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(3);
		Assert.DoesNotContain("love", BallSkinManager.Instance.UnlockedSkinNameList);

		// The skin for two days in a row unlocks with the streak and waits to be shown.
		Assert.Equal(4, StreakAfterFocus(DateTime.Now.AddDays(-1), 3));
		Assert.Contains("love", BallSkinManager.Instance.UnlockedSkinNameList);
		Assert.Contains(BallSkinManager.Instance.NewUnlockedSkins, skin => skin.Name == "love");
		Assert.Equal(1, StreakAfterFocus(DateTime.Now.AddDays(-2), 3));
		Assert.Equal(1, StreakAfterFocus(DateTime.Now, 3));
	}

	static int StreakAfterFocus(DateTime lastLogin, int days)
	{
		LoginTimeModel last = new LoginTimeModel { Year = lastLogin.Year, Month = lastLogin.Month, Day = lastLogin.DayOfYear, ContinuousDay = days };
		CommonDataManager.Instance.ContinuousGameDays = JsonMapper.ToJson(last);
		Player.Focus(true);
		return JsonMapper.ToObject<LoginTimeModel>(CommonDataManager.Instance.ContinuousGameDays).ContinuousDay;
	}

	[Fact]
	public void CsvTablesMatchCellsToTheirHeaders()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		string root = GameRun.NewDataDir();
		Directory.CreateDirectory(Path.Combine(root, "CSVTable"));
		File.WriteAllText(Path.Combine(root, "CSVTable", "Sample.csv"), "\uFEFFID,name,description\r\n1,love,\"Score 50, twice\"\r\n2,\"say \"\"hi\"\"\"\r\n\r\n");
		Player.ResourcesRoot = root;

		CSVTable table = new CSVLoader().LoadCSV("CSVTable/Sample");

		Assert.Equal(new[] { "ID", "name", "description" }, table.Headers);
		Assert.Equal(2, table.Records.Count);
		Assert.Equal("Score 50, twice", table.Records[0].GetField("description"));
		Assert.Equal("say \"hi\"", table.Records[1].GetField("name"));
		Assert.Equal("", table.Records[1].GetField("description"));
	}
}
