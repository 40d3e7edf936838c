/*
 * Holds the guild creation form's name input, auto-join toggle and create button for its mediator
 * to read.
 */
using UnityEngine;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildCreatePopupView: PopupView
    {
        [SerializeField]
        public UIInput NameInputField;

        [SerializeField]
        public UIToggle AutoJoinToggle;

        [SerializeField]
        public UIButton CreateButton;

    }
}
