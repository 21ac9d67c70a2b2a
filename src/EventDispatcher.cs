using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide event hub: every listener registered for an id gets the param posted with it.
/// Instance is set in Awake, so listeners register from Start or later.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    public static EventDispatcher Instance;

    Dictionary<EventID, Action<object>> _listeners = new Dictionary<EventID, Action<object>>();

    void Awake()
    {
        Instance = this;
    }

    public void RegisterListener(EventID eventID, Action<object> callback)
    {
        if (_listeners.ContainsKey(eventID))
        {
            _listeners[eventID] += callback;
        }
        else
        {
            _listeners.Add(eventID, callback);
        }
    }

    public void PostEvent(EventID eventID, object param)
    {
        Action<object> callbacks;
        if (_listeners.TryGetValue(eventID, out callbacks))
        {
            callbacks(param);
        }
    }
}
