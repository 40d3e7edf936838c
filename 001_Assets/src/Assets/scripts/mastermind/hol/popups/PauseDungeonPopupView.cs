/*
 * Pause popup holding the continue and quit buttons that PauseDungeonPopupMediator subscribes to.
 */
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups
{
    public class PauseDungeonPopupView : PopupView
    {
        [SerializeField] public UIButton ContinueButton;
        [SerializeField] public UIButton QuitButton;
    }
}
