using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.goal
{
	/// <summary>
	/// The player's progress on one static goal (daily reward, daily quest, event goal or
	/// achievement) and whether its reward was already claimed.
	/// </summary>
	public class PlayerGoal : RemoteModel
	{
		public int StaticGoalId { get; set; }

		/// <summary>
		/// Progress towards the goal's RequirementQuantity.
		/// </summary>
		public int TargetQuantity { get; set; }

		public bool RewardClaimed { get; set; }

		/// <summary>
		/// Unix seconds at which the reward was claimed.
		/// </summary>
		public long TimeClaimed { get; set; }

		[JsonIgnore]
		public IStaticGoal StaticGoal
		{
			get { return StaticDataModel.Instance.Get<IStaticGoal>(StaticGoalId); }
		}

		public bool IsComplete()
		{
			var staticGoal = StaticGoal;
			return staticGoal != null && TargetQuantity >= staticGoal.RequirementQuantity;
		}

		public bool IsClaimable()
		{
			return !RewardClaimed && IsComplete();
		}
	}
}
