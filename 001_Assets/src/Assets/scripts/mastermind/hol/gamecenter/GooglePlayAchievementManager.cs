/*
 * Keeps platform achievements in step with the player's goal list. Initialize subscribes to
 * goal-list changes and runs one pass at once, and the flag makes repeat calls do nothing. Each
 * pass unlocks every completed achievement-type goal that has a Google achievement id. It then
 * reveals each chain's goals up to its lowest incomplete step.
 */
using System.ComponentModel;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models;
using System.Linq;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public class GooglePlayAchievementManager
	{
		private bool _initialized = false;

		private static GooglePlayAchievementManager _instance = null;

		public GooglePlayAchievementManager()
		{
		}

		public static GooglePlayAchievementManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GooglePlayAchievementManager();
				}
				return _instance;
			}
		}

		public void Initialize()
		{
			if (_initialized)
				return;

			RemoteDataModel.Instance.PlayerGoalListChanged += new PropertyChangedEventHandler(OnPlayerGoalListChanged);
			// Running the handler directly syncs goals that were loaded before any change event
			// fires. The handler ignores its arguments, so nulls are fine.
			OnPlayerGoalListChanged(null, null);
			_initialized = true;
		}

		private void OnPlayerGoalListChanged(object sender, PropertyChangedEventArgs e)
		{
			List<PlayerGoal> achievementGoals = RemoteDataModel.Instance.PlayerGoalList.Goals.Where((PlayerGoal x) => x.StaticGoal.ClientDisplayType == ClientDisplayType.Achievement).ToList<PlayerGoal>();
			foreach (PlayerGoal playerGoal in achievementGoals)
			{
				if (playerGoal.IsComplete())
				{
					string googleAchievementId = playerGoal.StaticGoal.GoogleAchievementId;
					if (!string.IsNullOrEmpty(googleAchievementId))
					{
						MMThirdPartyLoginBridge.Instance.UnlockAchievement(googleAchievementId);
					}
				}
			}
			foreach (IGrouping<int, PlayerGoal> grouping in from x in achievementGoals
			                                                             group x by x.StaticGoal.ChainId)
			{
				List<PlayerGoal> openGoals = grouping.Where((PlayerGoal x) => !x.IsComplete()).ToList<PlayerGoal>();
				// Fully completed chains reveal nothing here; their goals were unlocked above.
				if (openGoals.Count > 0)
				{
					// Example: chain steps 1, 2 and 3, with only 1 complete, give a lowest open
					// step of 2. Steps 1 and 2 are revealed and step 3 stays hidden.
					int lowestOpenStep = openGoals.Min((PlayerGoal x) => x.StaticGoal.ChainStep);
					foreach (PlayerGoal chainGoal in grouping)
					{
						if (chainGoal.StaticGoal.ChainStep <= lowestOpenStep)
						{
							string chainAchievementId = chainGoal.StaticGoal.GoogleAchievementId;
							if (!string.IsNullOrEmpty(chainAchievementId))
							{
								MMThirdPartyLoginBridge.Instance.RevealAchievement(chainAchievementId);
							}
						}
					}
				}
			}
		}
	}
}
