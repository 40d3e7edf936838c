/*
 * Handles the plus button on a dungeon attempts widget by choosing a popup from the dungeon's
 * limits and the player's cooldown info. Subclasses provide the view, the message for the
 * add-attempts popup and the error code shown when no reset is offered.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.popups;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.widgets
{
    public abstract class DungeonAttemptsWidgetMediator : Mediator
    {
        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        protected abstract DungeonAttemptsWidget BaseView { get; }

        protected abstract string AddAttemptsMsg { get; }

        protected abstract string ResetTimerErrorCode { get; }

        public override void OnRegister()
        {
            base.OnRegister();

            EventDelegate.Add(BaseView.PlusButton.onClick, OnPlusClick);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            EventDelegate.Remove(BaseView.PlusButton.onClick, OnPlusClick);
        }

        private void OnPlusClick()
        {
            IStaticDungeon dungeon = BaseView.Dungeon;
            DungeonCooldownInfo cooldownInfo = BaseView.DungeonCooldownInfo;

            // Without cooldown info the reset-timer error is shown, as in the case where attempts
            // remain.
            if (cooldownInfo != null)
            {
                // The reset limit is checked first, so once the player's resets for this
                // recurrence are used up, this error shows even when attempts are also exhausted.
                if (cooldownInfo.GetCurrentRecurrenceNumResets() >= dungeon.GetMaxNumResetsPerRecurrence(RemoteDataModel.Player))
                {
                    ErrorPopupView errorPopupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                    errorPopupView.Populate(null, null, "OUT_OF_ATTEMPT_RESETS", true);
                    return;
                }

                // The add-attempts popup is offered only when the attempt limit is positive and
                // has been reached, such as 5 of 5 used; otherwise attempts remain and the
                // subclass's error code is shown.
                if (dungeon.MaxNumAttemptsPerRecurrence > 0 && cooldownInfo.GetCurrentRecurrenceNumAttempted() >= dungeon.MaxNumAttemptsPerRecurrence)
                {
                    AddDungeonAttemptsPopupView addDungeonAttemptsPopupView =
                        PopupManager.LoadPopup<AddDungeonAttemptsPopupView>(Popups.AddDungeonAttempts);
                    addDungeonAttemptsPopupView.Populate(dungeon, cooldownInfo, AddAttemptsMsg);
                }
                else
                {
                    ErrorPopupView errorPopupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                    errorPopupView.Populate(null, null, ResetTimerErrorCode, false);
                }
            }
            else
            {
                ErrorPopupView errorPopupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                errorPopupView.Populate(null, null, ResetTimerErrorCode, false);
            }
        }
    }
}
