using UnityEngine;
using UnityEngine.EventSystems;
using UnityHost;

/// What a scene file would hold, built in code: fresh player, objects with components, clicks.
public static class Make
{
	/// A fresh player: no objects, scenes, assets, preferences or logs left from another test.
	public static void Fresh()
	{
		Host.Reset();
		Host.echo = false;
	}

	/// A new object named name (under parent) carrying T; UI types get a RectTransform.
	public static T Add<T>(string name = null, Transform parent = null) where T : Component
	{
		var go = new GameObject(name ?? typeof(T).Name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	/// A tap on the object, as the event system delivers it.
	public static void Click(Component target)
	{
		ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
	}
}
