using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	/// <summary>
	/// Keeps one display model per static leaderboard that is running or has run, fed from the
	/// leaderboard standings, pages and goals the server sends.
	/// </summary>
	public static class MainEventManager
	{
		private static readonly Dictionary<int, MainEventDisplayModel> _events = new Dictionary<int, MainEventDisplayModel>();
		private static bool _initialized;

		/// <summary>
		/// Raised when the events or the player's standings on them are refreshed.
		/// </summary>
		public static event Action MainEventsChanged;

		public static void Initialize()
		{
			if (!_initialized)
			{
				_initialized = true;
				var model = RemoteDataModel.Instance;
				model.LeaderboardInfoListChanged += OnLeaderboardsChanged;
				model.LeaderboardPageChanged += OnLeaderboardPageChanged;
				model.PlayerGoalListChanged += OnPlayerGoalListChanged;
			}
			// Each login (a data reload too) starts from new display models, on the static data
			// loaded now; the views of the models before were built by the screens before.
			_events.Clear();
			Refresh();
		}

		/// <summary>
		/// Events that started (running or ended), sorted with running ones first, then by
		/// start date, newest first.
		/// </summary>
		public static List<IMainEventDisplayModel> GetEvents()
		{
			if (!_initialized)
			{
				Refresh();
			}
			return _events.Values
				.OrderBy(e => e.State == MainEventState.Active ? 0 : 1)
				.ThenByDescending(e => e.StaticLeaderboard.GetStartDate(null).UnixTime)
				.Cast<IMainEventDisplayModel>()
				.ToList();
		}

		private static void Refresh()
		{
			var infos = RemoteDataModel.Instance.LeaderboardInfoList;
			var staticLeaderboards = StaticDataModel.Instance.GetWhere<IStaticLeaderboard>(x => true, null);
			var keep = new HashSet<int>();
			foreach (var staticLeaderboard in staticLeaderboards)
			{
				LeaderboardInfo info = infos != null && infos.Leaderboards != null
					? infos.Leaderboards.FirstOrDefault(x => x.StaticLeaderboardId == staticLeaderboard.Id)
					: null;
				// An event shows while it runs; after it ends only while the player has a standing
				// on it.
				if (!staticLeaderboard.IsActive(null) && info == null)
				{
					continue;
				}
				keep.Add(staticLeaderboard.Id);
				MainEventDisplayModel displayModel;
				if (!_events.TryGetValue(staticLeaderboard.Id, out displayModel))
				{
					displayModel = new MainEventDisplayModel(staticLeaderboard);
					_events[staticLeaderboard.Id] = displayModel;
				}
				displayModel.UpdateRemoteInfo(info);
				UpdatePage(displayModel);
			}
			foreach (var id in _events.Keys.Where(id => !keep.Contains(id)).ToList())
			{
				_events.Remove(id);
			}
			if (MainEventsChanged != null)
			{
				MainEventsChanged();
			}
		}

		private static void OnLeaderboardsChanged(object sender, PropertyChangedEventArgs e)
		{
			Refresh();
		}

		private static void OnLeaderboardPageChanged(object sender, PropertyChangedEventArgs e)
		{
			foreach (var displayModel in _events.Values)
			{
				UpdatePage(displayModel);
			}
		}

		/// <summary>
		/// Shows the page fetched last for the event's leaderboard, if it is a newer one.
		/// </summary>
		private static void UpdatePage(MainEventDisplayModel displayModel)
		{
			var pages = RemoteDataModel.Instance.LeaderboardPages;
			LeaderboardPage page;
			if (pages != null && displayModel.RemoteInfo != null && displayModel.RemoteInfo.LbName != null
				&& pages.TryGetValue(displayModel.RemoteInfo.LbName, out page) && page != displayModel.Page)
			{
				displayModel.UpdatePage(page);
			}
		}

		private static void OnPlayerGoalListChanged(object sender, PropertyChangedEventArgs e)
		{
			foreach (var displayModel in _events.Values)
			{
				displayModel.UpdateGoals();
			}
		}
	}
}
