/*
 * Pressing the guild restock widget's plus button opens an error popup with the
 * GUILD_RESTOCK_WIDGET code. The click hookup is made on registration and dropped on removal.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    internal class GuildRestockWidgetMediator : Mediator
    {
        [Inject]
        public GuildRestockWidget View { get; set; }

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
            ErrorPopupView errorPopupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
            errorPopupView.Populate(null, null, "GUILD_RESTOCK_WIDGET", true);
        }
    }
}
