/*
 * StrangeIoC signal whose dispatch passes one Unity GameObject to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace mastermind.hol.main
{
    public class TownObjectSelectedSignal : Signal<GameObject>
    {
    }
}
