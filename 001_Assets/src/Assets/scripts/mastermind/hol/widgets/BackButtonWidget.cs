/*
 * Holds the back button that its mediator wires to back navigation.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.widgets
{
    public class BackButtonWidget : View
    {
        [SerializeField]
        public UIButton Button;
    }
}
