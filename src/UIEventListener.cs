using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click hook on a UI object: Get adds it once, and onClick (assigned with "=") gets the clicked
/// object when the pointer clicks it.
/// </summary>
public class UIEventListener : MonoBehaviour, IPointerClickHandler
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
