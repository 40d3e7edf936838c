/*
 * Holds the saved notification state: the count shown today, the seconds-since-epoch save time and
 * the trigger times still scheduled.
 */
using System.Collections.Generic;
using mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.local_notifications;

namespace Assets.scripts.mastermind.hol.local_notifications
{
  public class LocalNotificationSetting
  {
    public int NotificationsReceivedToday { get; set; }
    public int Timestamp { get; set; }
    public List<int> ScheduledNotificationTimestamps { get;set; }
  }
}
