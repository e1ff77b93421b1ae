/*
 * Schedules and cancels Android local notifications through Unity's Java bridge. Each notification
 * becomes a one-shot broadcast PendingIntent aimed at the receiver class and is registered with
 * the alarm service for its fire time. The intent's data URI carries the notification id, which
 * keeps intents with different ids distinct. CancelAll can then rebuild an intent for each id to
 * find and cancel it. A static counter hands out ids from 0 up to maxNotifications; Schedule
 * advances it and CancelAll resets it.
 */
using UnityEngine;
using System;

namespace ElneRex
{
  /// <summary>
  /// Simple representation of a UILocalNotification
  /// </summary>
  public class LocalNotification
  {
    public string alertAction;
    /// <summary>
    /// Sent as the notification text extra; the title extra is always Application.productName.
    /// </summary>
    public string alertBody;
    public string alertLaunchImage;
    public int applicationIconBadgeNumber;
    /// <summary>
    /// Read as local time and turned into epoch milliseconds by convertFireDate.
    /// </summary>
    public System.DateTime fireDate;
    public string soundName;
  }

  /// <summary>
  /// Provides access to platform-specific local notification management.
  /// </summary>
  public sealed class LocalNotificationAgent
  {
    // Scheduling notifications

    static readonly int FLAG_CANCEL_CURRENT = 268435456;
    /// <summary>
    /// Used when cancelling, so looking up an id that was never scheduled returns null instead of
    /// creating a new pending intent.
    /// </summary>
    static readonly int FLAG_NO_CREATE = 536870912;
    static readonly int FLAG_ONE_SHOT = 1073741824;

    /// <summary>
    /// Ids run 0 to 255; Schedule throws once the counter reaches this, until CancelAll resets it.
    /// </summary>
    static readonly int maxNotifications = 256;  
    /// <summary>
    /// Next id to hand out; advanced only after a successful schedule and reset to 0 by CancelAll.
    /// </summary>
    static int nextNotificationId = 0;

    static readonly AndroidJavaClass systemClass = new AndroidJavaClass("java.lang.System");
    static readonly AndroidJavaClass pendingIntentClass = new AndroidJavaClass("android.app.PendingIntent");
    static readonly AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

    static readonly AndroidJavaClass receiverClass = FatApp_AndroidJava.NewAndroidJavaClass("com.elnerex.notifications.Receiver");
    /// <summary>
    /// Extra key names are read from the receiver's static fields, so both sides use the same keys.
    /// </summary>
    static string ID_EXTRA = receiverClass.GetStatic<string>("ID_EXTRA");
    static string TITLE_EXTRA = receiverClass.GetStatic<string>("TITLE_EXTRA");
    static string TEXT_EXTRA = receiverClass.GetStatic<string>("TEXT_EXTRA");
    
    // Cancel all Notifications  
    public static void CancelAll()
    {
      AndroidJavaObject context = FatApp_AndroidJava.GetCurrentActivity();

      AndroidJavaObject alarmManager, notificationManager;
      getServices(context, out alarmManager, out notificationManager);     

      if (alarmManager != null)
      {
        // One intent is reused and only its data URI changes per id, which is what makes each
        // lookup match a different pending intent.
        AndroidJavaObject intent = makeModelIntent(context);
        for (int notificationId = 0; notificationId < maxNotifications; ++notificationId)
        {

          setIntentUri(intent, notificationId);
          // Returns null for ids with no pending intent, so those ids are skipped.
          AndroidJavaObject pending = getBroadcast(context, intent, true);
          if (pending != null)
          {
            alarmManager.Call("cancel", pending);
          }
        }
      }

      if (notificationManager != null)
      {
        notificationManager.Call("cancelAll");
      }

      nextNotificationId = 0;
    }

    public static void Schedule(LocalNotification notification)
    {
      AndroidJavaObject context = FatApp_AndroidJava.GetCurrentActivity();

      AndroidJavaObject alarmManager, notificationManager;
      getServices(context, out alarmManager, out notificationManager);

      // With 256 notifications already scheduled, the next call throws before touching any
      // service.
      if (nextNotificationId == maxNotifications)
      {
        throw new Exception("More local notifications set up than anticipated");
      }

      // If either service is missing, nothing is scheduled and the counter does not advance.
      if (alarmManager != null && notificationManager != null)
      {
        AndroidJavaObject intent = makeModelIntent(context);        

        setIntentUri(intent, nextNotificationId);
        
        intent.Call<AndroidJavaObject>("putExtra", ID_EXTRA, nextNotificationId);
        intent.Call<AndroidJavaObject>("putExtra", TITLE_EXTRA, Application.productName);
        intent.Call<AndroidJavaObject>("putExtra", TEXT_EXTRA, notification.alertBody);

        long fireTime = convertFireDate(notification.fireDate);
         
        // Cancel-current replaces any pending intent that already exists for this id.
        AndroidJavaObject pending = getBroadcast(context, intent, false);
        alarmManager.Call("set", 1, fireTime, pending);

        ++nextNotificationId;
      }
    }

    private static void getServices(AndroidJavaObject context, out AndroidJavaObject alarmManager, out AndroidJavaObject notificationManager)
    {
      alarmManager = context.Call<AndroidJavaObject>("getSystemService", "alarm");
      notificationManager = context.Call<AndroidJavaObject>("getSystemService", "notification");
    }

    private static AndroidJavaObject makeModelIntent(AndroidJavaObject context)
    {
      return new AndroidJavaObject("android.content.Intent", context, receiverClass);
    }

    private static void setIntentUri(AndroidJavaObject intent, int notificationId)
    {
      // Builds a URI such as "notify:5" for id 5.
      AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("fromParts", "notify", notificationId.ToString(), null);
      intent.Call<AndroidJavaObject>("setData", uri);
    }

    private static AndroidJavaObject getBroadcast(AndroidJavaObject context, AndroidJavaObject intent, bool cancelling)
    {
      int flags = FLAG_ONE_SHOT
      | (cancelling ? FLAG_NO_CREATE : FLAG_CANCEL_CURRENT);

      AndroidJavaObject pending = null;
      try
      {
        pending = pendingIntentClass.CallStatic<AndroidJavaObject>(
               "getBroadcast", context, 0, intent, flags);
      }
      catch (Exception ex)
      {
        // Android Java exceptions are rethrown; any other exception is swallowed and null is
        // returned.
        if (ex is AndroidJavaException)
        {
          throw;
        }
      }
      return pending;
    }

    private static long convertFireDate(DateTime fireDate)
    {
      // Measures the time from local now to fireDate and adds it to Java's epoch clock. A date 90
      // seconds ahead gives currentTimeMillis + 90000; a past date gives a time before now.
      System.TimeSpan delta = fireDate - DateTime.Now.ToLocalTime();

      long currentTime = systemClass.CallStatic<long>("currentTimeMillis");
      long delay = (long)delta.TotalMilliseconds;
      return (currentTime + delay);
    }
  }
}
