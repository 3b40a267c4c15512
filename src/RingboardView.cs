using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One backboard with its ring, net and goal triggers: it slides in from its side of the court
/// and out again, colours its ring and net by the ball's state after a goal, and explodes at the
/// end of the guide.
/// </summary>
public class RingboardView
{
	public enum RingBoardState
	{
		Enter,
		Exit
	}

	/// <summary> How far off its side a board waits, in the court's local units. </summary>
	private const float OUT_DISTANCE = 600f;
	private const float MOVE_DURATION = 0.2f;

	public GameObject ringboard;

	private Controller.RingBoardSide side;
	private Vector3 homePosition;

	public RingboardView(GameObject board, Controller.RingBoardSide side)
	{
		ringboard = board;
		this.side = side;
		homePosition = board.transform.localPosition;
	}

	/// <summary> Shows the board at its place; animated, it slides in from its side. </summary>
	public void Enter(bool animated)
	{
		ringboard.SetActive(true);
		if (animated)
		{
			ringboard.transform.localPosition = OutPosition();
			ringboard.transform.DOLocalMoveX(homePosition.x, MOVE_DURATION);
		}
		else
		{
			ringboard.transform.localPosition = homePosition;
		}
	}

	/// <summary> Slides the board off its side, then hides it. </summary>
	public void Exit()
	{
		ringboard.transform.DOLocalMoveX(OutPosition().x, MOVE_DURATION).OnComplete(() => ringboard.SetActive(false));
	}

	/// <summary> Scores the goal, then shows on the ring and the net whether the ball is on fire. </summary>
	public void OnGoal(Ball ball, GoalSetting goalSetting)
	{
		goalSetting.OnGoal(ball);
		EnvironmentConfig config = goalSetting.environmentConfig;
		SetColor("ring", goalSetting.isOnFire ? config.ringSpeacialColor : config.ringNormalColor);
		SetColor("UpperNet", goalSetting.isOnFire ? config.netSpeacialColor : config.netNormalColor);
	}

	/// <summary> The net stretches and springs back without end, for the modes whose nets move. </summary>
	public void AddNetTransitionAnimation()
	{
		Transform net = ringboard.transform.Find("ring/UpperNet");
		net.DOScale(new Vector3(1, 0.6f, 1), 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	/// <summary> The net's cloth also reacts to this ball, beside those it already reacts to. </summary>
	public void AddClothCollider(SphereCollider collider)
	{
		Cloth net = ringboard.transform.Find("ring/UpperNet").GetComponent<Cloth>();
		List<ClothSphereColliderPair> pairs = new List<ClothSphereColliderPair>(net.sphereColliders);
		pairs.Add(new ClothSphereColliderPair { first = collider });
		net.sphereColliders = pairs.ToArray();
	}

	/// <summary> Hides the board and plays the explosion effects placed at it. </summary>
	public void BeginExplode(GameObject ringEffect, GameObject ringboardEffect)
	{
		ringboard.SetActive(false);
		ringEffect.GetComponent<ParticleSystem>().Play();
		ringboardEffect.GetComponent<ParticleSystem>().Play();
	}

	private Vector3 OutPosition()
	{
		float offset = side == Controller.RingBoardSide.Left ? -OUT_DISTANCE : OUT_DISTANCE;
		return new Vector3(homePosition.x + offset, homePosition.y, homePosition.z);
	}

	private void SetColor(string childName, Color color)
	{
		Image image = DorneTra.GameUIUtils.CollectAllGameObjects(ringboard)[childName].GetComponent<Image>();
		image.color = color;
	}
}
