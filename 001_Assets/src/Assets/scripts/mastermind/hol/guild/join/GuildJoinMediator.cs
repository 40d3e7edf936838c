/*
 * Drives the guild join list. It fills the view from the remote guild info list whenever that list
 * changes or the join view is activated, and handles the search and create buttons. An exactly
 * empty search box dispatches GetGuildInfoSignal, while any other text dispatches a search.
 * Creating a guild first passes the player-name check and then opens the create popup. Every
 * listener added on register is removed on remove.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models.guild;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.guild;
using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using System.ComponentModel;

namespace Assets.scripts.mastermind.hol.guild.join
{
    public class GuildJoinMediator : Mediator
    {
        [Inject]
        public GuildJoinView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public GetGuildInfoSignal GetGuildInfoSignal { get; set; }

        [Inject]
        public SearchGuildJoinListSignal SearchGuildJoinListSignal { get; set; }

        [Inject]
        public CheckPlayerNameAndExecuteSignal CheckPlayerNameAndExecuteSignal { get; set; }

        [Inject]
        public ActivateGuildJoinViewSignal ActivateGuildJoinViewSignal { get; set; }

        [Inject]
        public DeactivateGuildJoinViewSignal DeactivateGuildJoinViewSignal { get; set; }

        public override void OnRegister()
        {
            EventDelegate.Add(View.CreateGuildButton.onClick, OnCreateGuildClick);
            EventDelegate.Add(View.SearchButton.onClick, OnSearchClick);
            // Subscribed for the mediator's whole registration, not only while the join state is
            // shown.
            RemoteDataModel.Instance.GuildInfoListChanged += OnGuildInfoListChanged;
            ActivateGuildJoinViewSignal.AddListener(OnJoinViewActivated);
            DeactivateGuildJoinViewSignal.AddListener(OnJoinViewDeactivated);
        }

        public override void OnRemove()
        {
            EventDelegate.Remove(View.CreateGuildButton.onClick, OnCreateGuildClick);
            EventDelegate.Remove(View.SearchButton.onClick, OnSearchClick);
            RemoteDataModel.Instance.GuildInfoListChanged -= OnGuildInfoListChanged;

            ActivateGuildJoinViewSignal.RemoveListener(OnJoinViewActivated);
            DeactivateGuildJoinViewSignal.RemoveListener(OnJoinViewDeactivated);
        }

        private void OnJoinViewActivated()
        {
            // Activation redraws from the list already held in the model, because
            // GetGuildInfoCommand may skip the fresh request.
            OnGuildInfoListChanged();
        }

        private void OnJoinViewDeactivated()
        {
        }

        private void OnSearchClick()
        {
            // Only an exactly empty string counts; whitespace-only text is sent as a search term.
            if (View.SearchInput.value == string.Empty)
            {
                // GetGuildInfoCommand sends the join-list request here, unless it sent one within
                // the last five seconds with unchanged membership.
                GetGuildInfoSignal.Dispatch();
            }
            else
            {
                SearchGuildJoinListSignal.Dispatch(View.SearchInput.value);
            }
        }

        private void OnCreateGuildClick()
        {
            CheckPlayerNameAndExecuteSignal.Dispatch(
                delegate(bool success)
                {
                    // The create popup opens only if the player-name check reports success.
                    if (success) PopupManager.LoadPopup(Popups.GuildCreate);
                }
            );
        }

        private void OnGuildInfoListChanged(object sender, PropertyChangedEventArgs e)
        {
            OnGuildInfoListChanged();
        }

        private void OnGuildInfoListChanged()
        {
            // The list stays null until the first one arrives; until then the view is left as it
            // is.
            if (RemoteDataModel.Instance.GuildInfoList != null)
            {
                View.Populate(RemoteDataModel.Instance.GuildInfoList.GuildInfos);
            }
        }
    }
}
