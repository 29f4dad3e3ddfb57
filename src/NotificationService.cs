/*
 * Manages a scheduled Android local notification through EtceteraAndroid. Start can cancel the
 * earlier notification and schedule a new one after DefaultNumSec seconds. The id of each
 * scheduled notification is stored in PlayerPrefs so a later run can cancel it.
 */
using UnityEngine;
using Prime31;

public class NotificationService : MonoBehaviour
{

    public bool CancelExistingOnStart = true;
    public bool SetOnStart;
    public int DefaultNumSec;
    private static string NotificationIdKey = "NotificationIdKey";
    public static NotificationService Instance;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        if (CancelExistingOnStart)
        {
            CancelNotifications();
        }

        if (SetOnStart)
        {
            StartScheduleNotification(DefaultNumSec);
        }
  
    }

    public void CancelNotifications()
    {
        Debug.Log("CancelNotifications");
        // With a saved id, only that notification is cancelled; with no saved id, all
        // notifications are cancelled.
        if (PlayerPrefs.HasKey(NotificationIdKey))
        {
            EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(NotificationIdKey));
        }
        else
        {
            EtceteraAndroid.cancelAllNotifications();
        }
   }
    public void StartScheduleNotification(int numSec)
    {
        Debug.Log("ScheduleNotification " + numSec);
        string text = "Come back and play! we miss you in the Dog Sim!";
        int notificationId = EtceteraAndroid.scheduleNotification(new AndroidNotificationConfiguration(numSec, text, text, text)
        {
            largeIcon = "icon",
            smallIcon = "ic_stat_notification_icon",
            vibrate = false
        });
        PlayerPrefs.SetInt(NotificationIdKey, notificationId);
    }
}
