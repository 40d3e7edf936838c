/*
 * Popup view exposing the single button that its mediator wires to the update link.
 */
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class ClientUpdatedPopupView : PopupView
    {
        [SerializeField]
        public UIButton Button;
    }
}
