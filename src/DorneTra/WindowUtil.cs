/*
 * Manages three tagged UI roots (normal, pop-up, 3D) and shows queued pop-ups one at a time.
 * ShowPopUpWindow adds a prefab under the pop-up root and blocks input on the normal root. The
 * view is then either queued hidden or made current directly, and NotifyPopUpWindow shows the next
 * queued view whenever none is current. CloseWindow removes a closing pop-up from the queue,
 * restores input, and decides whether to promote the next one; both paths send the pop-up-changed
 * notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorneTra
{
	public class WindowUtil
	{
		private const string ROOT_VIEW = "RootView";
		private const string NORMAL_WINDOW = "NomalWindow";
		private const string POP_UP_WINDOW = "PopUpWindow";
		private const string THREE_D_WINDOW = "ThreeDWindow";
		private const uint POP_WINDOW_CHANGED_NOTIFICATION = 47u;

		/// <summary>
		/// Pop-ups waiting to be shown, in show order; each is already instantiated but inactive
		/// until dequeued. The 5 is only an initial capacity.
		/// </summary>
		static Queue<GameObject> PopupWindowQueue = new Queue<GameObject>(5);
		/// <summary>
		/// The pop-up shown from the queue or with ignoreQueue; null lets NotifyPopUpWindow promote
		/// the next queued view.
		/// </summary>
		static GameObject CurrentPopupWindow = null;

		/// <summary>
		/// 显示弹出式窗口，出现时下面的窗口不能点击
		/// </summary>
		public static GameObject ShowPopUpWindow(string prefabName, int sibIdx = -1, bool ignoreQueue = false)
		{
			GameObject prefabView = ResourceUtils.GetPrefabView(prefabName);

			// Input is blocked whether or not the view is queued; CloseWindow unblocks it.
			GameObject normalWindow = GetUIRootByType(WindowType.Normal);
			if (normalWindow != null)
			{
				normalWindow.GetComponent<CanvasGroup>().blocksRaycasts = false;
				normalWindow.GetComponent<CanvasGroup>().interactable = false;
			}

			GameObject _view = GameUIUtils.AddViewByPrefab(prefabView, GetUIRootByType(WindowType.PopUp), sibIdx);

			// The view starts hidden; if nothing is current, NotifyPopUpWindow shows it at once,
			// otherwise it waits behind the current one.
			if (!ignoreQueue)
			{
				_view.SetActive(false);
				PopupWindowQueue.Enqueue(_view);
				NotifyPopUpWindow();
			}
			else
			{
				CurrentPopupWindow = _view;
			}

            PRIROLIOCore.Singleton<PRIROLIOCore.NotificationController>.Instance.SendNotification(POP_WINDOW_CHANGED_NOTIFICATION, new object[0]);

			return _view;
		}

		private static void NotifyPopUpWindow()
		{
			if (CurrentPopupWindow == null &&  PopupWindowQueue.Count > 0)
			{
				GameObject next = PopupWindowQueue.Dequeue();
				// Unity's bool check is false for a destroyed object, so such an entry is dropped
				// and nothing is shown on this call.
				if (next)
				{
					next.SetActive(true);
					CurrentPopupWindow = next;
				}
			}
		}

		/// <summary>
		/// 显示正常窗口
		/// </summary>
		public static GameObject ShowNormalWindow(string prefabName, int sibIdx = -1)
		{
			GameObject prefabView = ResourceUtils.GetPrefabView(prefabName);
			return GameUIUtils.AddViewByPrefab(prefabView, GetUIRootByType(WindowType.Normal), sibIdx);
		}


		/// <summary>
		/// 加载3D场景物体在2D平面，2D平面可以点击
		/// </summary>
		public static GameObject ShowThreeDWindow(string prefabName, int sibIdx = -1)
		{
			GameObject prefabView = ResourceUtils.GetPrefabView(prefabName);
			return GameUIUtils.AddViewByPrefab(prefabView, GetUIRootByType(WindowType.ThreeD), sibIdx);
		}


		public static void CloseWindow(Object obj)
		{
			if (obj == null) { return; }

			if (Application.isPlaying)
			{
				if (obj is GameObject)
				{
					GameObject go = obj as GameObject;
					go.SetActive(false);
					//说明关闭的是弹出窗口
					if (go.transform.parent.gameObject.CompareTag(POP_UP_WINDOW))
					{
						// A queued pop-up that showed itself leaves the queue as it closes, so the
						// queue never shows it again.
						int queuedCount = PopupWindowQueue.Count;
						// Cycles through the queue exactly once, re-enqueueing every entry except
						// go, so the remaining order is kept.
						for (int i = queuedCount; i > 0; i--)
						{
							GameObject queued = PopupWindowQueue.Dequeue();
							if (queued != go) { PopupWindowQueue.Enqueue(queued); }
						}
						GameObject normalWindow = GetUIRootByType(WindowType.Normal);
						GameObject popUpWindow = GetUIRootByType(WindowType.PopUp);

						// Object.Destroy is deferred to the end of the frame, so go still counts
						// as a child here. With exactly one child left, input returns to the
						// normal root and the next queued view, if any, is shown.
						if (normalWindow != null && popUpWindow != null && popUpWindow.transform.childCount == 1)
						{
							normalWindow.GetComponent<CanvasGroup>().blocksRaycasts = true;
							normalWindow.GetComponent<CanvasGroup>().interactable = true;
							//有一个背景图
							CurrentPopupWindow = null;
							NotifyPopUpWindow();
						}
						else if (CurrentPopupWindow && PopupWindowQueue.Count < queuedCount)
						{
							// Closed while still in the queue: the current one stays shown and current.
						}
						else if (popUpWindow && ActiveChild(popUpWindow.transform) > 1)
						{
							// go was deactivated above, so only other pop-ups count; current is
							// cleared but nothing new is shown.
							CurrentPopupWindow = null;
						}
						else
						{
							CurrentPopupWindow = null;
							NotifyPopUpWindow();
						}
					}
				}
				// Objects that are not GameObjects skip the pop-up handling and are only
				// destroyed.
				Object.Destroy(obj);
			}
			else
			{
				// Outside play mode the object is destroyed at once, and the queue and input state
				// are left untouched.
				Object.DestroyImmediate(obj);
			}

            PRIROLIOCore.Singleton<PRIROLIOCore.NotificationController>.Instance.SendNotification(POP_WINDOW_CHANGED_NOTIFICATION, new object[0]);
        }

		private static int ActiveChild(Transform transform)
		{
			int length = transform.childCount;
			int count = 0;
			for (int i = 0; i < length; i++)
			{
				Transform child = transform.GetChild(i);
				if (child.gameObject.activeInHierarchy)
				{
					count++;
				}
			}
			return count;
			
		}
				
		
		public static void CloseAllWindow()
		{
			GameObject[] rootViews = GameObject.FindGameObjectsWithTag(ROOT_VIEW);
			foreach (GameObject item in rootViews)
			{
				WindowUtil.CloseWindow(item);
			}
		}

		public static GameObject GetUIRootByType(WindowType type)
		{
			GameObject uiRoot;
			switch (type)
			{
				case WindowType.Normal:
					uiRoot = GameObject.FindGameObjectWithTag(NORMAL_WINDOW);
					break;
				case WindowType.PopUp:
					uiRoot = GameObject.FindGameObjectWithTag(POP_UP_WINDOW);
					break;
				case WindowType.ThreeD:
					uiRoot = GameObject.FindGameObjectWithTag(THREE_D_WINDOW);
					break;
				default:
					// Unknown types fall back to the normal root. FindGameObjectWithTag returns
					// null when no active object has the tag, so callers can get null.
					uiRoot = GameObject.FindGameObjectWithTag(NORMAL_WINDOW);
					break;
			}

			return uiRoot;
		}
	}
}
