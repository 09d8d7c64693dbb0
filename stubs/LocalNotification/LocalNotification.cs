// Stand-in for the LocalNotification plugin (the device's notification service): keeps the pending
// notifications by id and prints each change; nothing is ever delivered.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

public static class LocalNotification
{
    public class Notification
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
    }

    private static readonly Dictionary<int, Notification> _pending = new Dictionary<int, Notification>();

    // Test/host read accessor: a copy of the pending notifications by id.
    public static IReadOnlyDictionary<int, Notification> Pending
    {
        get { return new ReadOnlyDictionary<int, Notification>(new Dictionary<int, Notification>(_pending)); }
    }

    public static void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        bool replaced = _pending.ContainsKey(id);
        _pending[id] = new Notification { Id = id, Delay = delay, Title = title, Message = message };
        Console.WriteLine("[LocalNotification] " + (replaced ? "replaced" : "scheduled") + " #" + id + " in "
            + (int)delay.TotalSeconds + " s: \"" + title + "\" \"" + message + "\"");
    }

    public static void CancelNotification(int id)
    {
        if (_pending.Remove(id))
        {
            Console.WriteLine("[LocalNotification] cancelled #" + id);
        }
    }
}
