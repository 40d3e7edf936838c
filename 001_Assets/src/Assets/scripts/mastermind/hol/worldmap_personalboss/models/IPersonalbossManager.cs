/*
 * Exposes the personal boss list model, an Activate call and a settable change signal.
 */
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	public interface IPersonalbossManager
	{
		void Activate();
		IPersonalbossListDisplayModel Model { get; }
		Signal OnChangedSignal { get; set; }
	}
}
