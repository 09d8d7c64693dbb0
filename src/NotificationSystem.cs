using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// Event bus: a listener gets each published event through its public HandleEvent whose parameter
/// is the event's type. Listeners are called in the order they subscribed; destroyed ones are
/// dropped.
/// </summary>
public static class NotificationSystem
{
    private static List<object> _listeners = new List<object>();
    private static Dictionary<Type, Dictionary<Type, MethodInfo>> _handlers = new Dictionary<Type, Dictionary<Type, MethodInfo>>();

    public static void Subscribe(object p_listener)
    {
        if (p_listener != null && !_listeners.Contains(p_listener))
        {
            _listeners.Add(p_listener);
        }
    }

    public static void Publish(object p_event)
    {
        // A copy, so a handler may publish or subscribe while the event is delivered.
        object[] listeners = _listeners.ToArray();
        for (int i = 0; i < listeners.Length; i++)
        {
            object listener = listeners[i];
            UnityEngine.Object unityObject = listener as UnityEngine.Object;
            if (unityObject is UnityEngine.Object && unityObject == null)
            {
                _listeners.Remove(listener);
                continue;
            }

            MethodInfo handler = GetHandler(listener.GetType(), p_event.GetType());
            if (handler != null)
            {
                try
                {
                    handler.Invoke(listener, new object[] { p_event });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    private static MethodInfo GetHandler(Type p_listenerType, Type p_eventType)
    {
        Dictionary<Type, MethodInfo> handlers;
        if (!_handlers.TryGetValue(p_listenerType, out handlers))
        {
            handlers = new Dictionary<Type, MethodInfo>();
            _handlers[p_listenerType] = handlers;
        }

        MethodInfo handler;
        if (!handlers.TryGetValue(p_eventType, out handler))
        {
            handler = p_listenerType.GetMethod("HandleEvent", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { p_eventType }, null);
            handlers[p_eventType] = handler;
        }
        return handler;
    }
}
