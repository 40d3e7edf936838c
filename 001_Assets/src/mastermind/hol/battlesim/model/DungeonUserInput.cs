using System.Collections.Generic;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Everything the player did in a dungeon, by battle and step, with the seed the battles ran
	/// on. Replaying it through the deterministic simulation gives the same battles again, which
	/// is how an unfinished dungeon is resumed and how a result is checked.
	/// </summary>
	public class DungeonUserInput
	{
		public DungeonUserInput()
		{
			Actions = new List<RecordedUserAction>();
			Inputs = new List<RecordedUserInput>();
		}

		public int Seed { get; set; }

		/// <summary>
		/// Steps run in each battle so far, by battle index.
		/// </summary>
		public List<int> BattleTimerRecord { get; set; }

		/// <summary>
		/// Total steps run over the dungeon.
		/// </summary>
		public int TickMax { get; set; }

		public List<RecordedUserAction> Actions { get; set; }

		public List<RecordedUserInput> Inputs { get; set; }

		public void RecordTick(int battleIndex, int tick)
		{
			if (BattleTimerRecord == null)
			{
				BattleTimerRecord = new List<int>();
			}
			while (BattleTimerRecord.Count <= battleIndex)
			{
				BattleTimerRecord.Add(0);
			}
			BattleTimerRecord[battleIndex] = tick;
			int total = 0;
			foreach (int ticks in BattleTimerRecord)
			{
				total += ticks;
			}
			TickMax = total;
		}

		public List<UserActionCommandModel> ActionsAt(int battleIndex, int tick)
		{
			var list = new List<UserActionCommandModel>();
			foreach (RecordedUserAction action in Actions)
			{
				if (action.BattleIndex == battleIndex && action.Tick == tick)
				{
					list.Add(action.Command);
				}
			}
			return list;
		}

		public List<UserInputCommandModel> InputsAt(int battleIndex, int tick)
		{
			var list = new List<UserInputCommandModel>();
			foreach (RecordedUserInput input in Inputs)
			{
				if (input.BattleIndex == battleIndex && input.Tick == tick)
				{
					list.Add(input.Command);
				}
			}
			return list;
		}
	}

	public class RecordedUserAction
	{
		public int BattleIndex { get; set; }
		public int Tick { get; set; }
		public UserActionCommandModel Command { get; set; }
	}

	public class RecordedUserInput
	{
		public int BattleIndex { get; set; }
		public int Tick { get; set; }
		public UserInputCommandModel Command { get; set; }
	}
}
