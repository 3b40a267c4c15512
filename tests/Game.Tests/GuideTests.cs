/*
 * Checks the guide's scripted throws and the ring's goal rule, each test in a fresh load of the
 * game with a listener counting goal notifications. The first test plays the guide to its third
 * goal and checks that the menu opens. The second drops the ball through the ring both ways.
 */
using System.Collections.Generic;
using BSKCore;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

public class GuideTests
{
	/// <summary>
	/// Goal notifications counted since CountGoals; a fresh test instance starts at zero.
	/// </summary>
	int goals;

	void CountGoals()
	{
		NotificationController.Instance.AddNotificationListener(NotificationConst.GOAL, n => goals++);
	}

	[Fact]
	public void ThreeGoalsEndTheGuideAndOpenTheMenu()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(3);
		CountGoals();

		// The scripted throws: into the left ring, to the point in the air, into the right ring.
		Player.Tap(360, 640);
		Player.Run(3);
		Assert.Equal(1, goals);
		Player.Tap(360, 640);
		Player.Run(1);
		Assert.Equal(1, goals);
		// The third tap throws once: one throw's sound.
		List<string> log = new List<string>();
		Application.logMessageReceived += (text, stackTrace, type) => log.Add(text);
		Player.Tap(360, 640);
		Assert.Single(log, line => line == "AudioSource PlayerAudio plays woof_ball");
		Player.Run(3);
		Assert.Equal(2, goals);
		// Two goals are not enough: the flag turns true only after the third, checked below.
		Assert.False(CommonDataManager.Instance.HadShowGuide);

		// Then free throws from the floor, each tap as the ball falls low, until the third goal.
		Rigidbody2D ball = Player.Find("ball_2D").GetComponent<Rigidbody2D>();
		// The 1200-frame cap keeps missed shots from hanging the test; a tap comes only while the
		// ball falls below 0.5.
		for (int frame = 0; frame < 1200 && goals < 3; frame++)
		{
			if (ball.velocity.y <= 0 && ball.transform.position.y < 0.5f) Player.Tap(360, 640);
			else Player.Step();
		}
		Player.Run(2);

		Assert.Equal(3, goals);
		Assert.True(CommonDataManager.Instance.HadShowGuide);
		Assert.True(Player.Find("GuideView(Clone)") == null);
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Transform court = Player.Find("ThreeDWindow").transform;
		Assert.Equal(1, court.childCount);
		Assert.Equal("ShootView", court.GetChild(0).name);
	}

	[Fact]
	public void ABallRisingThroughTheRingIsNoGoalButOneFallingIs()
	{
		if (GameRun.Isolate(this)) return;
		GameRun.Start();
		Player.Run(3);
		CountGoals();
		GameObject ball = Player.Find("ball_2D");
		Vector3 ring = Player.Find("backboard_left/triggerRing").transform.position;

		ball.transform.position = ring + new Vector3(0, -1.5f, 0);
		ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 16);
		// By now the ball has passed upward through the ring, which must not count.
		Player.Run(0.28f);
		Assert.True(ball.transform.position.y > ring.y + 0.5f);
		Assert.Equal(0, goals);

		// Falling back through the ring, the ball scores once.
		Player.Run(0.5f);
		Assert.Equal(1, goals);
	}
}
