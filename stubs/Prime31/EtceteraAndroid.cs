// Stand-in for Prime31's Etcetera (Android share sheet, mail composer, notifications): logs and keeps each request.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class AndroidNotificationConfiguration
    {
        public long secondsFromNow;
        public string title, largeIcon, smallIcon;
        public bool vibrate;

        /// <summary>
        /// The subtitle and ticker text are dropped here, while Prime31's class keeps them.
        /// </summary>
        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
        {
            this.secondsFromNow = secondsFromNow;
            this.title = title;
        }
    }

    public static class EtceteraAndroid
    {
        public static readonly List<(string body, string subject, string chooserTitle, string imagePath)> Shares = new();
        public static readonly List<(string to, string subject, string body, bool isHTML)> Emails = new();
        public static readonly Dictionary<int, AndroidNotificationConfiguration> Notifications = new();
        static int lastId;

        static EtceteraAndroid()
        {
            Host.OnReset += () => { Shares.Clear(); Emails.Clear(); Notifications.Clear(); lastId = 0; };
        }

        public static void shareWithNativeShareIntent(string body, string subject, string chooserTitle, string imagePath)
        {
            Debug.Log("EtceteraAndroid share: " + subject + " | " + body + " | " + imagePath);
            Shares.Add((body, subject, chooserTitle, imagePath));
        }

        public static void showEmailComposer(string to, string subject, string body, bool isHTML)
        {
            Debug.Log("EtceteraAndroid email to " + to + ": " + subject);
            Emails.Add((to, subject, body, isHTML));
        }

        public static int scheduleNotification(AndroidNotificationConfiguration config)
        {
            Notifications[++lastId] = config;
            Debug.Log("EtceteraAndroid notification " + lastId + " in " + config.secondsFromNow + " s: " + config.title);
            return lastId;
        }

        public static void cancelNotification(int id)
        {
            Debug.Log("EtceteraAndroid cancel notification " + id);
            Notifications.Remove(id);
        }

        public static void cancelAllNotifications()
        {
            Debug.Log("EtceteraAndroid cancel all notifications");
            Notifications.Clear();
        }
    }
}
