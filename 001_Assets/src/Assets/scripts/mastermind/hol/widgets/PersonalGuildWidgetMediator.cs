/*
 * Wires the personal guild widget's plus button so that a click loads the error popup and fills it
 * with the "PERSONAL_GUILD_WIDGET" key. The handler is attached after base registration and
 * detached after base removal.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class PersonalGuildWidgetMediator : Mediator
    {
        [Inject]
        public PersonalGuildWidget View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(View.PlusButton.onClick, OnPlusClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            EventDelegate.Remove(View.PlusButton.onClick, OnPlusClick);
        }

        private void OnPlusClick()
        {
            var popup = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
            // Only the key and the final true flag carry values here, while the first two
            // arguments are passed as null.
            popup.Populate(null, null, "PERSONAL_GUILD_WIDGET", true);
        }
    }
}
