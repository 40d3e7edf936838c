/*
 * Holds persisted tutorial progress: the ids of completed steps, a reset step id, the completion
 * flag and a version, which starts at -1 until it is set.
 */
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.tutorial
{
	public class TutorialSettings
	{
		public TutorialSettings()
		{
			this.CompletedTutorialStepIds = new List<int>();
			this.HasCompletedTutorial = false;

			this.TutorialVersion = -1;
		}

		public List<int> CompletedTutorialStepIds { get; set; }

		public int ResetTutorialStepId { get; set; }

		public bool HasCompletedTutorial { get; set; }

		public int TutorialVersion { get; set; }
	}
}
