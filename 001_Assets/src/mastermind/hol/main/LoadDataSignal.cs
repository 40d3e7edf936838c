/*
 * Declares three payload-free signals, each an empty subclass of Signal.
 */
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
	public class LoadDataSignal : Signal
	{
	}

	public class LoadDataAndLoginSignal : Signal
	{
	}

	public class UpdateManifestSignal : Signal
	{
	}
}
