// Stand-ins for Firebase Analytics (Firebase.Analytics: prints each event), NativeShare (prints what is
// shared) and Android local notifications (Notification, NotificationManager: keeps what is scheduled by
// id, the same id replacing, and prints it). No device or server is reached.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>
        /// This only prints, so events keep printing after false, whereas Firebase stops collecting
        /// them once collection is disabled.
        /// </summary>
        public static void SetAnalyticsCollectionEnabled(bool enabled) => Debug.Log("[analytics] collection " + enabled);
        public static void LogEvent(string name) => Debug.Log("[analytics] " + name);
        public static void LogEvent(string name, string parameterName, string parameterValue) => Debug.Log("[analytics] " + name + " " + parameterName + "=" + parameterValue);
    }
}

public class NativeShare
{
    string subject = "", text = "";
    readonly List<string> files = new List<string>();

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public void Share()
    {
        Debug.Log("[share] " + subject + ": " + text + (files.Count > 0 ? " " + string.Join(", ", files) : ""));
    }
}

public class Notification
{
    public readonly string smallIcon, title, content;
    public string contentInfo;
    public bool sound, sticky;
    public int number;
    public long[] vibrate;
    public Texture2D largeIcon;

    public Notification(string smallIcon, string title, string content)
    {
        this.smallIcon = smallIcon;
        this.title = title;
        this.content = content;
    }

    public void SetContentInfo(string info) => contentInfo = info;
    public void EnableSound(bool enable) => sound = enable;
    public void SetVibrate(long[] pattern) => vibrate = pattern;
    public void SetLights(Color32 color, int onMs, int offMs) { }
    public void SetLargeIcon(Texture2D icon) => largeIcon = icon;
    public void SetNumber(int n) => number = n;
    public void SetSticky(bool isSticky) => sticky = isSticky;
}

public static class NotificationManager
{
    public static readonly Dictionary<int, (Notification notification, long delay, long interval)> scheduled = new Dictionary<int, (Notification, long, long)>();

    static NotificationManager()
    {
        PlayerLoop.Cleared += scheduled.Clear;
    }

    public static void ShowNotification(int id, Notification notification, long delayMs, long intervalMs)
    {
        scheduled[id] = (notification, delayMs, intervalMs);
        Debug.Log("[notification] " + id + " in " + delayMs + " ms" + (intervalMs > 0 ? " every " + intervalMs + " ms" : "") + ": " + notification.title + " - " + notification.content);
    }

    public static void CancelAll()
    {
        scheduled.Clear();
    }
}
