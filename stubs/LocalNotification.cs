// Stand-in for the Android local-notification plug-in (class LocalNotification, global namespace).
// Nothing reaches a phone: scheduled notifications are kept in the public static list `scheduled` (tests read it
// back), CancelNotification removes them by id, ClearNotifications removes the ones already due (shown).
// Cleared on EngineHost.onReset.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public class Action
    {
        public Action(string identifier, string title, MonoBehaviour handler) { }
    }

    public class Scheduled
    {
        public int id;
        public TimeSpan delay;
        public DateTime due;
        public string title, message;
        public override string ToString() { return id + " in " + delay + ": " + title + " / " + message; }
    }

    public static readonly List<Scheduled> scheduled = new List<Scheduled>();

    static LocalNotification() { EngineHost.onReset += () => scheduled.Clear(); }

    public static int SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor, bool sound = true,
        bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default", params Action[] actions)
    {
        scheduled.RemoveAll(n => n.id == id);
        scheduled.Add(new Scheduled { id = id, delay = delay, due = DateTime.Now + delay, title = title, message = message });
        Debug.Log("LocalNotification.SendNotification " + id + " in " + delay);
        return id;
    }

    public static void CancelNotification(int id) { scheduled.RemoveAll(n => n.id == id); }

    public static void ClearNotifications() { scheduled.RemoveAll(n => n.due <= DateTime.Now); }
}
