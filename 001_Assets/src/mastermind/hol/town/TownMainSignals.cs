/*
 * Declares town signals: one carries a list of interactable objects, the other no payload.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace mastermind.hol.town
{
	public class TownInteractablesLocationSignal : Signal<List<TownInteractableObject>> {}
	public class TownGetInteractablesLocations : Signal {}
}
