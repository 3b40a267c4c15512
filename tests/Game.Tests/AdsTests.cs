using System;
using System.Collections.Generic;
using System.IO;
using com.localplatform.plugin;
using LitJson;
using ChartboostSDK;
using GoogleMobileAds.Api;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
	const string MoPubUnit = "YOUR_MOPUB_REWARDED_AD_UNIT_ID";

	[Fact]
	public void TheSaveMeVideoLogsItsRequestItsResultAndTheEventsOfTheGamePlayed()
	{
		if (GameRun.Isolate(this)) return;
		List<string> log = Log();
		GameRun.StartOnMenu();
		Player.Click("StartView(Clone)/BtnTap");
		Player.Run(2);
		Player.Tap(360, 640);
		Player.Run(12);
		Player.Click("SaveMeDialog(Clone)/BtnWatchAds");
		Player.Run(1.5f);
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Assert.True(GameController.Instance.IsPlaying);

		// Each event once, in the order played: the start, the game, the dialog, the ad's request and its result.
		string[] played =
		{
			"GA event open_game action open",
			"GA event play_game_mode action solo",
			"GA event save_me solo display",
			"GA event save_me solo ClickWatch",
			"GA event play_video_platform platform saveme_MopubMediation_" + MoPubUnit,
			"MoPub ShowRewardedVideo " + MoPubUnit,
			"GA event play_video_platform_result PLATFORM Show_MopubMediation_" + MoPubUnit,
			"GA event watch_video action time_out-MopubMediation",
		};
		int last = -1;
		foreach (string line in played)
		{
			Assert.Single(log, line);
			Assert.True(log.IndexOf(line) > last, line);
			last = log.IndexOf(line);
		}
		Assert.Single(log, "Umeng event watch_video action=time_out-MopubMediation");
	}

	[Fact]
	public void AFailedSaveMeVideoGivesNoLifeAndTheEmptyBarEndsTheGame()
	{
		if (GameRun.Isolate(this)) return;
		MoPubAndroid.VideoFails = true;
		List<string> log = Log();
		GameRun.StartOnMenu();
		PlayToTheSaveMe();

		Player.Click("SaveMeDialog(Clone)/BtnWatchAds");
		Player.Run(1);
		Assert.NotNull(Player.Find("SaveMeDialog(Clone)"));
		Assert.False(GameController.Instance.IsPlaying);
		Assert.DoesNotContain(log, line => line.StartsWith("GA event watch_video action"));
		Player.Run(4);
		Assert.Null(Player.Find("SaveMeDialog(Clone)"));
		Assert.Equal("0", Text("ClassicScoreView(Clone)/TxtScore"));
	}

	[Fact]
	public void TheResultPlaysTheFirstReadyVideoOfRewardAdsManagerAndGoesOnWhenNoneIsReady()
	{
		GameRun.Launch(this, nameof(ResultVideo), false);
		GameRun.Launch(this, nameof(ResultVideo), true);
	}

	void ResultVideo(bool noneFills)
	{
		// AdMob, the first network, finds no ad; the others find one unless none does.
		RewardBasedVideoAd.NoFill = true;
		AppLovin.NoFill = Chartboost.NoFill = AudienceNetwork.RewardedVideoAd.NoFill = IronSource.NoFill = noneFills;
		List<string> log = Log();
		// Offline the sign-up fails, and that is where the game starts its rewarded video networks.
		GameRun.StartOnMenu(offline: true);
		PlayToTheSaveMe();
		Player.Click("SaveMeDialog(Clone)/BtnContinue");
		Player.Run(3);

		if (noneFills)
		{
			Assert.DoesNotContain(log, line => line.StartsWith("GA event watch_video action solo_end"));
		}
		else
		{
			Assert.Single(log, "GA event play_video_platform platform scoreview_APPLOVIN_YOUR_APPLOVIN_SDK_KEY");
			Assert.Single(log, "GA event watch_video action solo_end-APPLOVIN");
		}
		// The result goes on either way: offline, it asks for the network.
		Assert.NotNull(Player.Find("ReconnectView(Clone)"));
	}

	[Fact]
	public void AResultVideoClosedBeforeItsEndIsNotCountedAsWatchedAndTheResultGoesOn()
	{
		GameRun.Launch(this, nameof(ResultVideoClosedEarly), AdmobAds.Name);
		GameRun.Launch(this, nameof(ResultVideoClosedEarly), FacebookAds.Name);
		GameRun.Launch(this, nameof(ResultVideoClosedEarly), IronSourceAds.Name);
	}

	void ResultVideoClosedEarly(string network)
	{
		// Only this network finds an ad, and the viewer closes its video before the end.
		OnlyFills(network);
		RewardBasedVideoAd.ClosedEarly = AudienceNetwork.RewardedVideoAd.ClosedEarly = IronSource.ClosedEarly = true;
		List<string> log = Log();
		GameRun.StartOnMenu(offline: true);
		PlayToTheSaveMe();
		Player.Click("SaveMeDialog(Clone)/BtnContinue");
		Player.Run(3);

		Assert.Single(log, line => line.StartsWith("GA event play_video_platform platform scoreview_" + network + "_"));
		Assert.DoesNotContain(log, line => line.StartsWith("GA event watch_video action solo_end"));
		// The close is told as a cancel, so the result goes on.
		Assert.NotNull(Player.Find("ReconnectView(Clone)"));
	}

	[Fact]
	public void AResultVideoNetworkKeepsLoadingThroughTheShowsAndAFailedLoadOfASession()
	{
		GameRun.Launch(this, nameof(ResultVideosOfASession), AdmobAds.Name);
		GameRun.Launch(this, nameof(ResultVideosOfASession), FacebookAds.Name);
	}

	void ResultVideosOfASession(string network)
	{
		// Only this network finds an ad; the load asked as the second video closes finds none.
		OnlyFills(network);
		List<string> log = Log();
		GameRun.StartOnMenu(offline: true);
		for (int i = 1; i <= 4; i++)
		{
			PlayToTheSaveMe();
			if (i == 2)
			{
				RewardBasedVideoAd.NoFill = AudienceNetwork.RewardedVideoAd.NoFill = true;
			}
			Player.Click("SaveMeDialog(Clone)/BtnContinue");
			Player.Run(3);
			OnlyFills(network);
			Player.Run(31);
			Assert.Equal(i, log.FindAll(line => line == "GA event watch_video action solo_end-" + network).Count);
		}
	}

	[Fact]
	public void TheSignUpsNativeAdConfigShowsTheInGameNativeAdAtTheStartAndOnContinue()
	{
		if (GameRun.Isolate(this)) return;
		List<string> log = Log();
		// The sign-up's remote config gives an Audience Network id for each placement.
		GameRun.StartOnMenu();
		GameRun.PlayClassic();
		Assert.NotNull(Player.Find("ClassicView(Clone)/NativeSoAds/Icon").GetComponent<Image>().sprite);
		Assert.Single(log, "GA event native_ad_register adinfo Facebook-IN_GAME_ID-so_in_game");
		Assert.Single(log, "GA event native_ad_impression idinfo Facebook-IN_GAME_ID-good");

		// A video watched: the panel shows the next ad, loaded meanwhile.
		GameController.Instance.ChangeStateToComplete();
		Player.Run(1);
		Player.Click("SaveMeDialog(Clone)/BtnWatchAds");
		Player.Run(1);
		Assert.Equal(2, log.FindAll(line => line == "GA event native_ad_register adinfo Facebook-IN_GAME_ID-so_in_game").Count);
		Assert.Equal(2, log.FindAll(line => line == "GA event native_ad_impression idinfo Facebook-IN_GAME_ID-good").Count);
		// The panel's container shows with the ad.
		Assert.NotNull(Player.Find("ClassicView(Clone)/NativeSoAds/Container"));
	}

	[Fact]
	public void ADisabledNativeAdConfigLeavesTheInGamePanelEmpty()
	{
		if (GameRun.Isolate(this)) return;
		List<string> log = Log();
		// The platform answers the sign-up here, with the shipped answer's native ads disabled.
		PlatformPlugin.SignUpFrames = int.MaxValue;
		GameRun.Start();
		Player.Run(0.1f);
		JsonData answer = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AndroidPlugin", "signup_config.json")));
		answer["user"]["user_id"] = "u1";
		answer["native_ad_config"]["fb"]["enable"] = false;
		GameObject.Find("Platform_oc").SendMessage("signUpCallback", answer.ToJson());
		CommonDataManager.Instance.HadShowGuide = true;
		Player.Run(2);
		GameRun.PlayClassic();
		Assert.Null(Player.Find("ClassicView(Clone)/NativeSoAds/Icon").GetComponent<Image>().sprite);
		Assert.DoesNotContain(log, line => line.StartsWith("GA event native_ad_register"));
		Assert.Null(Player.Find("ClassicView(Clone)/NativeSoAds/Container"));
	}

	[Fact]
	public void PlayCountsAreLoggedUpToFiftyThenByTensUpToAHundredAndDailyUpToFifty()
	{
		if (GameRun.Isolate(this)) return;
		List<string> log = Log();
		GameRun.StartOnMenu();
		// This game makes the solo counts 60 (lifetime) and 51 (today), and today's games 50.
		CommonDataManager.Instance.SoloPlayCount = 59;
		CommonDataManager.Instance.DailySoloPlayCount = 50;
		CommonDataManager.Instance.DailyTotalPlayCount = 49;
		GameRun.PlayClassic();

		Assert.Single(log, "GA event lifetime_play_solo action 60");
		Assert.DoesNotContain(log, line => line.StartsWith("GA event daily_play_solo"));
		Assert.Single(log, "GA event daily_play_games action 50");

		// Past a hundred, no lifetime count is logged.
		CommonDataManager.Instance.SoloPlayCount = 109;
		GameRun.PlayClassic();
		Assert.DoesNotContain(log, line => line.StartsWith("GA event lifetime_play_solo action 110"));
		Assert.Single(log, "GA event lifetime_play_solo action 60");

		// Adventure level 1, won with four taps: its counts and first play under adventure names,
		// and a pause on its result.
		AdventureManager.Instance.Init();
		AdventureManager.Instance.CurrentLevel = AdventureManager.Instance.AllAdventureLevel()[0];
		UserDataManager.Instance.CurrentPattern = BSKGameModel.Adventure;
		BSKSceneManager.LoadMainScene();
		Player.Run(2);
		foreach (float wait in new[] { 3, 0.05f, 0.383f, 1 })
		{
			Player.Tap(360, 640);
			Player.Run(wait);
		}
		Player.Pause(true);
		Player.Pause(false);
		Assert.Equal("CHALLENGE\nCOMPLETED", Text("AdventureScoreView(Clone)/ResultText"));
		Assert.Single(log, "GA event lifetime_play_adventure action 1");
		Assert.Single(log, "GA event daily_play_adventure action 1");
		Assert.Single(log, "GA event play_adventure action 1");
		Assert.Single(log, "GA event pause_game action adventure_score");
	}

	/// <summary> Of the result's rewarded video networks, only this one finds an ad. </summary>
	static void OnlyFills(string network)
	{
		RewardBasedVideoAd.NoFill = network != AdmobAds.Name;
		AudienceNetwork.RewardedVideoAd.NoFill = network != FacebookAds.Name;
		IronSource.NoFill = network != IronSourceAds.Name;
		AppLovin.NoFill = Chartboost.NoFill = true;
	}

	/// <summary> A classic game whose clock runs out: the save-me dialog. </summary>
	static void PlayToTheSaveMe()
	{
		GameRun.PlayClassic();
		GameController.Instance.ChangeStateToComplete();
		Player.Run(1);
	}

	static List<string> Log()
	{
		List<string> log = new List<string>();
		Application.logMessageReceived += (text, stackTrace, type) => log.Add(text);
		return log;
	}

	static string Text(string path)
	{
		return Player.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void TheFirstStartSendsItsLaunchToTheAdEventStreamOnce()
	{
		string data = GameRun.NewDataDir();
		Assert.Single(AdEventsOfAStart(data), record => record.Contains("first_launch"));
		Assert.Empty(AdEventsOfAStart(data));
	}

	List<string> AdEventsOfAStart(string data)
	{
		List<string> events = null;
		GameRun.Launch(this, nameof(StartWithServer), data, new System.Action<List<string>>(received => events = received));
		return events;
	}

	void StartWithServer(string data, System.Action<List<string>> received)
	{
		using (GameServer server = GameServer.Start("http://127.0.0.1:" + GameServer.FreePort()))
		{
			INIParser.Overrides["app_config/server_address"] = server.Address;
			GameRun.Start(data);
			Player.Run(2);
			Player.Quit();
			received(server.AdEvents);
		}
	}
}
