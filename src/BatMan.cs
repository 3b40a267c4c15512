/*
 * Shows the child object named "Path_birth" briefly after each goal. On a goal notification, if
 * this object is active in the hierarchy, a coroutine turns that child on after 0.1 seconds and
 * off one second later. The listener is added in Start and removed in OnDestroy.
 */
using BSKCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BatMan : MonoBehaviour {
	private Dictionary<string, GameObject> allObjects;

	private GameObject _Batman;
	// Use this for initialization
	private void Start ()
	{
		allObjects = DorneTra.GameUIUtils.CollectAllGameObjects (this.gameObject);
		// The indexer throws KeyNotFoundException if no child with this name was collected.
		_Batman = allObjects ["Path_birth"];

		NotificationController.Instance.AddNotificationListener (BSKNotification.NOTIFICATION_GOAL, Goal);
	}
	
	private void Goal(Notification notification)
	{
		// An inactive object cannot start coroutines, so goals that arrive while hidden are
		// ignored.
		if (this.gameObject.activeInHierarchy)
		{
			StartCoroutine(OnGoal());
		}
	}
 
	IEnumerator OnGoal()
	{
		yield return new WaitForSeconds (0.1f);
		_Batman.SetActive (true);
		yield return new WaitForSeconds (1f);
		_Batman.SetActive (false);
	}

	void OnDestroy(){
		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_GOAL, Goal);
		// Stops a pending OnGoal so it cannot touch the child after destruction.
		base.StopAllCoroutines ();
	}
}
