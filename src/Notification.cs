using UnityEngine;

/// <summary>
/// What NotificationController hands to its listeners: who sent it and the values sent with it.
/// </summary>
public class Notification
{
	public GameObject sender;
	public object[] param;
}
