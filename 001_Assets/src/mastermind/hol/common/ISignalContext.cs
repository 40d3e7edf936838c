namespace mastermind.hol.common
{
	/// <summary>
	/// A context that is started by dispatching its StartSignal. SceneManager launches each scene's
	/// context through this when the scene is activated.
	/// </summary>
	public interface ISignalContext
	{
		void Launch(StartSignalParams startSignalParams);
	}
}
