using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// Counts ids the game marked as new (e.g. newly unlocked dungeons) until each is seen; the
	/// ids are kept under key in PersistentIanData.
	/// </summary>
	public class InAppNotificationNewIds : InAppNotification, IInAppNotificationSeeable
	{
		private readonly string _key;

		public InAppNotificationNewIds(string key)
		{
			_key = key;
		}

		private List<int> Ids
		{
			get { return PersistentIanData.Instance.GetNewIds(_key); }
		}

		protected override int ComputeCount()
		{
			return Ids.Count;
		}

		public bool IsNew(int id)
		{
			return Ids.Contains(id);
		}

		public void MarkAsNew(int id)
		{
			if (!Ids.Contains(id))
			{
				Ids.Add(id);
				PersistentIanData.Instance.MarkChanged();
				UpdateCount();
			}
		}

		public void MarkAsSeen(int id)
		{
			if (Ids.Remove(id))
			{
				PersistentIanData.Instance.MarkChanged();
				UpdateCount();
			}
		}

		public void MarkAsSeen()
		{
			if (Ids.Count > 0)
			{
				Ids.Clear();
				PersistentIanData.Instance.MarkChanged();
				UpdateCount();
			}
		}
	}
}
