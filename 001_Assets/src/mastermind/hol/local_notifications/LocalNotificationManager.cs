/*
 * Schedules device notifications from static notification data and keeps a saved count of those
 * already shown today. ScheduleNotifications cancels all pending ones and builds delays in seconds
 * from now over consecutive 24-hour windows. It passes each delay to the bridge and saves the
 * absolute trigger times. CancelNotifications cancels the pending ones and adds the saved times
 * that have already passed today to the day's count. The next schedule lowers the first window's
 * cap by that count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.player;
using mastermind.core.util;
using mastermind.hol.util;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.local_notifications;
using mastermind.hol.gamedata.models.local_notifications;
using mastermind.gamedata.models.harvester;

namespace mastermind.hol.local_notifications
{
  public class LocalNotificationManager
  {
    public static void RequestLocalNotificationSettings()
    {
      MMBridge.RequestLocalNotificationSettings();
    }

    /// <summary>
    /// While GameMetadata is null nothing happens, not even a cancel; otherwise the cancel is done
    /// inside TrackNotificationsReceivedToday.
    /// </summary>
    public static void CancelNotifications()
    {
      if (RemoteDataModel.Instance.GameMetadata != null)
      {
        TrackNotificationsReceivedToday();
      }
    }

    public static void ScheduleNotifications()
    {
      // Clearing first makes a repeat call replace the schedule rather than add to it. The reload
      // gives GetNotificationsToSchedule the saved received count.
      CancelAllNotifications();

      LocalNotificationSettings.Instance.LoadPersistentSettingsJson();
      List<int> scheduledNotificationTimestamps = new List<int>();

      List<Tuple<int, IStaticLocalNotification>> notifications = GetNotificationsToSchedule();
      for (int i = 0; i < notifications.Count; ++i)
      {
        Tuple<int, IStaticLocalNotification> scheduleNotification = notifications[i];

        // Item1 is a delay from now, and the absolute time is kept for the next count of fired
        // notifications. For example, now 1,000,000 plus a delay of 3,600 gives 1,003,600.
        int triggerTimestamp = (int) (MmDateTime.Now.SecondsSinceEpoch() + scheduleNotification.Item1);
        scheduledNotificationTimestamps.Add(triggerTimestamp);

        // The ids passed are i + 1, so they run 1, 2, 3 in trigger order.
        MMBridge.ScheduleNotification(scheduleNotification.Item1,
                                      scheduleNotification.Item2.Description,
                                      string.Empty,
                                      i + 1,
                                      string.Empty,
                                      string.Empty);
      }

      // TrackNotificationsReceivedToday compares this save time's date with today's date to decide
      // whether the saved count carries over.
      LocalNotificationSettings.Instance.Settings.Timestamp = (int) MmDateTime.Now.SecondsSinceEpoch();
      LocalNotificationSettings.Instance.Settings.ScheduledNotificationTimestamps = scheduledNotificationTimestamps;

      // If the app is closed now we'll be OK because the notifications have been scheduled.
      LocalNotificationSettings.Instance.Flush();
    }

    private static void CancelAllNotifications()
    {
      MMBridge.CancelAllNotifications();
    }

    /// <summary>
    /// A saved Timestamp of 0 is treated as now, which is today. If the last save was today, the
    /// count is the saved count plus the stored times already passed today. Otherwise only the
    /// passed times count, so the count resets on a new date. For example, a count of 2 saved this
    /// morning, stored times of 10:00 and 20:00, and a current time of 15:00 give 3.
    /// </summary>
    private static void TrackNotificationsReceivedToday()
    {
      CancelAllNotifications();

      LocalNotificationSettings.Instance.LoadPersistentSettingsJson();

      int notificationsReceivedToday;
      int settingsTimestamp = LocalNotificationSettings.Instance.Settings.Timestamp;

      MmDateTime lastNotificationTime = settingsTimestamp != 0 ? new MmDateTime(LocalNotificationSettings.Instance.Settings.Timestamp) : MmDateTime.Now;

      if (lastNotificationTime.DateTime.Date == MmDateTime.Now.DateTime.Date)
      {
        notificationsReceivedToday = LocalNotificationSettings.Instance.Settings.NotificationsReceivedToday + GetNumNotificationsReceivedForDay(MmDateTime.Now);
      }
      else
      {
        notificationsReceivedToday = GetNumNotificationsReceivedForDay(MmDateTime.Now);
      }

      // The stored times are read by the line above, before they are cleared here to match the
      // cancel at the start.
      LocalNotificationSettings.Instance.Settings.Timestamp = (int) MmDateTime.Now.SecondsSinceEpoch();
      LocalNotificationSettings.Instance.Settings.ScheduledNotificationTimestamps = new List<int>();
      LocalNotificationSettings.Instance.Settings.NotificationsReceivedToday = notificationsReceivedToday;

      LocalNotificationSettings.Instance.Flush();
    }

    /// <summary>
    /// Counts the stored times that fall on mmdt's calendar date and are strictly earlier than
    /// mmdt. A null list counts 0.
    /// </summary>
    private static int GetNumNotificationsReceivedForDay(MmDateTime mmdt)
    {
      List<int> scheduledNotificationTimestamps = LocalNotificationSettings.Instance.Settings.ScheduledNotificationTimestamps;

      return scheduledNotificationTimestamps != null ? scheduledNotificationTimestamps.Count(x =>
      {
        MmDateTime scheduledTime = new MmDateTime(x);

        return scheduledTime.DateTime.Date == mmdt.DateTime.Date && scheduledTime < mmdt;
      }) : 0;
    }

    /// <summary>
    /// Sorting by ascending Priority lets the lowest values fill each window's cap first. The
    /// per-window lists are then merged and sorted by delay. When there is no static data, the
    /// method logs a warning and returns an empty list.
    /// </summary>
    private static List<Tuple<int, IStaticLocalNotification>> GetNotificationsToSchedule()
    {
      List<IStaticLocalNotification> staticNotifications = StaticDataModel.Instance.GetWhere<IStaticLocalNotification>(x => true);

      if (!staticNotifications.Any())
      {
        Logger.Warn("no static local notifications found, is the data loaded");
        return new List<Tuple<int, IStaticLocalNotification>>();
      }

      staticNotifications = staticNotifications.OrderBy(x => x.Priority).ToList();

      // startTime holds now plus one day and is passed as the end of the first window. That
      // window's cap is reduced by the notifications already shown today.
      MmDateTime startTime = new MmDateTime(MmDateTime.Now.DateTime.AddDays(1));


      var notifications = GetNotificationsInRange(staticNotifications, StaticGameProp.LocalNotificationsPerDay-LocalNotificationSettings.Instance.Settings.NotificationsReceivedToday, MmDateTime.Now, startTime);

      // Each later window gets the full cap. With LocalNotificationsScheduleOutDays set to 3, the
      // windows are days 0-1, 1-2 and 2-3 from now. With 1 or less, only the first window is used.
      for (int i = 1; i < StaticGameProp.LocalNotificationsScheduleOutDays; ++i)
      {
        MmDateTime start = new MmDateTime(MmDateTime.Now.DateTime.AddDays(i));
        MmDateTime end = new MmDateTime(MmDateTime.Now.DateTime.AddDays(i + 1));

        notifications.AddRange(GetNotificationsInRange(staticNotifications,StaticGameProp.LocalNotificationsPerDay, start, end));
      }

      notifications = notifications.OrderBy(x => x.Item1).ToList();

      return notifications;
    }

    /// <summary>
    /// Walks the notifications in the given order and collects (delay in seconds, notification)
    /// pairs. It stops once numToSchedule pairs exist, so later notifications may get none. Each
    /// notification uses one rule: a custom resource refill, an event start, or the end of an
    /// existing event. Its OffsetMinutes are added to every delay.
    /// </summary>
    private static List<Tuple<int, IStaticLocalNotification>> GetNotificationsInRange(List<IStaticLocalNotification> staticNotifications, int numToSchedule, MmDateTime startTime, MmDateTime endTime)
    {
      List<Tuple<int, IStaticLocalNotification>> notifications = new List<Tuple<int, IStaticLocalNotification>>();

      foreach (IStaticLocalNotification notification in staticNotifications)
      {
        List<TimeSpan> timeSpans = new List<TimeSpan>();

        if (notification.CustomType != LocalNotificationType.NONE)
        {
          List<CustomLocalNotificationParams> paramsList = GetParamsForCustomType(RemoteDataModel.Instance.Player, notification.CustomType);
          paramsList.ForEach(customParams =>
          {
            if (customParams.CurrentAmount < customParams.TotalAmount)
            {
              // Rate is seconds per unit, so the missing amount times Rate over 60 gives the
              // minutes until full. The harvester params use Rate 60, a minute per unit.
              double totalMinutes = (customParams.TotalAmount - customParams.CurrentAmount) * (double) customParams.Rate / 60;
              // For example, 10 of 40 at Rate 30 gives 30 * 30 / 60 = 15 minutes.
              TimeSpan totalSpan = TimeSpan.FromMinutes(totalMinutes);

              MmDateTime totalSpanTime = MmDateTime.Now + totalSpan;

              // The window test uses the refill time itself and ignores the offset. A resource
              // that is already full adds nothing.
              if (totalSpanTime > startTime && totalSpanTime <= endTime)
              {
                timeSpans.Add(totalSpan + new TimeSpan(0, (int) notification.OffsetMinutes, 0));
              }
            }
          });
        }
        else if (notification.EventTiming == EventTiming.START)
        {
          List<TimeSpan> tillStart = notification.GetTimeSpanTillStartTimesInRange(startTime, endTime);
          foreach (TimeSpan timeSpan in tillStart)
          {
            timeSpans.Add(timeSpan + new TimeSpan(0,(int) notification.OffsetMinutes,0) );
          }
        }
        else if (notification.EventTiming == EventTiming.EXISTING)
        {
          // The first step adds the current event's remaining time plus offset, when positive.
          // This applies only if the event is active now and now lies strictly inside the window,
          // and windows starting a day or more ahead never qualify.
          if (notification.IsActive(MmDateTime.Now) &&
              (MmDateTime.Now > startTime && MmDateTime.Now < endTime))
          {
            TimeSpan timeRemainingExisting = notification.GetTimeSpanRemaining(MmDateTime.Now) + new TimeSpan(0, (int) notification.OffsetMinutes, 0);
            if (timeRemainingExisting.TotalSeconds > 0)
            {
              timeSpans.Add(timeRemainingExisting);
            }
          }

          TimeSpan timeTillStart = notification.GetTimeSpanTillStart(MmDateTime.Now);
          // MaxValue means there is no upcoming start. The continue skips the adding loop, so this
          // notification adds nothing at all, including a delay collected above.
          if (timeTillStart == TimeSpan.MaxValue)
          {
            continue;
          }
          MmDateTime newStart = MmDateTime.Now + timeTillStart;

          TimeSpan timeRemaining = notification.GetTimeSpanRemaining(newStart);

          // Shifting the window back by the remaining time finds starts whose ends land in the
          // original window. For example, 2 h remaining and a window of [+1 d, +2 d] search starts
          // in [+1 d - 2 h, +2 d - 2 h]. Each delay is then the time until start, plus 2 h, plus
          // the offset.
          MmDateTime newStartTime = startTime - timeRemaining;
          MmDateTime newEndTime = endTime - timeRemaining;

          List<TimeSpan> tillStart = notification.GetTimeSpanTillStartTimesInRange(newStartTime, newEndTime);

          foreach (TimeSpan timeSpan in tillStart)
          {
            TimeSpan t = timeSpan + timeRemaining + new TimeSpan(0, (int) notification.OffsetMinutes, 0);
            if (t.TotalSeconds > 0)
            {
              timeSpans.Add(t);
            }
          }
        }

        foreach (TimeSpan timeSpan in timeSpans)
        {
          // Delays are stored as whole seconds, and the cast drops any fraction.
          notifications.Add(new Tuple<int, IStaticLocalNotification>((int)timeSpan.TotalSeconds, notification));

          // The inner break stops this notification's times at the cap, and the outer break below
          // skips the remaining notifications.
          if (notifications.Count >= numToSchedule)
          {
            break;
          }
        }

        if (notifications.Count >= numToSchedule)
        {
          break;
        }
      }

      return notifications;
    }



    /// <summary>
    /// One refilling resource: CurrentAmount rising toward TotalAmount at Rate seconds per unit.
    /// </summary>
    public class CustomLocalNotificationParams
    {
      public int CurrentAmount;
      public int TotalAmount;
      public float Rate;
     
      public CustomLocalNotificationParams(int currentAmount, int totalAmount, float rate)
      {
        CurrentAmount = currentAmount;
        TotalAmount = totalAmount;
        Rate = rate;
      }
    }


    /// <summary>
    /// A null player or an unhandled type yields an empty list. Each resource type yields one
    /// entry, and each active harvester with time left yields one entry.
    /// </summary>
    private static List<CustomLocalNotificationParams> GetParamsForCustomType(Player player, LocalNotificationType customType)
    {
      List<CustomLocalNotificationParams> paramsList = new List<CustomLocalNotificationParams>();

      if (player == null)
      {
        Logger.Warn("trying to get local notifications before player is set.");
        return paramsList;
      }

      CustomLocalNotificationParams customParams = null;

      switch(customType)
      {
        case LocalNotificationType.ENERGY:
          // Rate is 60 divided by the regen per minute. For example, EnergyRegenPerMinute of 2
          // gives 30 seconds per unit.
          customParams = new CustomLocalNotificationParams(player.Energy, player.TotalEnergy, 60/StaticGameProp.EnergyRegenPerMinute);
          paramsList.Add(customParams);
          break;
        case LocalNotificationType.STAMINA:
          customParams = new CustomLocalNotificationParams(player.Stamina, player.TotalStamina, 60/StaticGameProp.StaminaRegenPerMinute);
          paramsList.Add(customParams);
          break;
        case LocalNotificationType.SPIRIT:
          customParams = new CustomLocalNotificationParams(player.Spirit, player.TotalSpirit, 60/StaticGameProp.SpiritRegenPerMinute);
          paramsList.Add(customParams);
          break;
        case LocalNotificationType.RAIDBOSS_ENERGY:
          customParams = new CustomLocalNotificationParams(player.RaidBossEnergy, player.TotalRaidbossEnergy, 60/StaticGameProp.RaidBossEnergyRegenPerMinute);
          paramsList.Add(customParams);
          break;
        case LocalNotificationType.HARVESTER_COMPLETE:
          if (RemoteDataModel.Instance.PlayerHarvesterList != null)
          {
            var harvesters = RemoteDataModel.Instance.PlayerHarvesterList.Harvesters;
            if (harvesters != null)
            {
              harvesters = harvesters.Where(harvester => harvester.State == HarvesterState.Active).ToList();

              harvesters.ForEach(playerHarvester =>
              {
                // The int cast drops partial minutes, so 90.7 minutes becomes 90. Less than one
                // minute gives 0, and that harvester is skipped.
                int minutesLeft = (int) playerHarvester.GetTimeRemaining(MmDateTime.Now).TotalMinutes;
                if (minutesLeft > 0)
                {
                  // A harvester is modelled as 0 out of minutesLeft at rate 60, so the reminder
                  // fires when the job ends.
                  customParams = new CustomLocalNotificationParams(0, minutesLeft, 60f);
                  paramsList.Add(customParams);
                }
              });
            }
          }
          break;
      }

      return paramsList;
    }
  }
}
