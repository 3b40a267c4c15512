using System.Collections.Generic;
using UnityEngine;

namespace BSKCore
{
	/// <summary>
	/// Message bus keyed by the ids of NotificationConst. The listener table is static, so the
	/// PRIROLIOCore twin and every Singleton name of it share the same listeners.
	/// </summary>
	public class NotificationController : Singleton<NotificationController>
	{
		public delegate void NotificationDelegate(Notification notific);

		static Dictionary<uint, NotificationDelegate> listeners = new Dictionary<uint, NotificationDelegate>();

		public void AddNotificationListener(uint id, NotificationDelegate listener)
		{
			NotificationDelegate current;
			listeners.TryGetValue(id, out current);
			listeners[id] = current + listener;
		}

		public void RemoveEventListener(uint id, NotificationDelegate listener)
		{
			NotificationDelegate current;
			if (listeners.TryGetValue(id, out current))
			{
				listeners[id] = current - listener;
			}
		}

		public void RemoveEventListener(uint id)
		{
			listeners.Remove(id);
		}

		public void SendNotification(uint id, GameObject sender, params object[] param)
		{
			NotificationDelegate current;
			if (listeners.TryGetValue(id, out current) && current != null)
			{
				current(new Notification { sender = sender, param = param });
			}
		}

		public void SendNotification(uint id, params object[] param)
		{
			SendNotification(id, (GameObject)null, param);
		}
	}
}
