/*
 * Runs tutorials: startup, pause, resume, hide, and completing the final step, by default
 * informing the server.
 */
namespace Assets.scripts.mastermind.hol.tutorial
{
	public interface ITutorialController
	{
		void CompleteFinalTutorialStep(bool informServer = true);
		bool HasActiveTutorial { get; }
		void Hide();
		void Pause();
		void Resume();
		bool ShouldResumeTutorialStep { get; }
		void Startup();
	}
}
