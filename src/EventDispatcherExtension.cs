/*
 * Lets any MonoBehaviour register for or post events through the EventDispatcher singleton, as
 * this.PostEvent(...). The receiver is only the extension target and is not passed on.
 */
using UnityEngine;
using System;

public static class EventDispatcherExtension
{
	public static void RegisterListener(this MonoBehaviour listener, EventID eventID, Action<object> callback)
	{
		EventDispatcher.Instance.RegisterListener(eventID, callback);
	}
	public static void PostEvent(this MonoBehaviour listener, EventID eventID, object param)
	{
		EventDispatcher.Instance.PostEvent(eventID, param);
	}
	public static void PostEvent(this MonoBehaviour sender, EventID eventID)
	{
		// This overload posts a null param, so callbacks for such events must accept null.
		EventDispatcher.Instance.PostEvent(eventID, null);
	}
}
