using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
    /// <summary>
    /// No members; the mediator builds and owns all skill buttons under this view.
    /// </summary>
    public class BattleSkillsView : View
    {
        // purely a data vessel for the mediator, don't put anything in here
    }
}
