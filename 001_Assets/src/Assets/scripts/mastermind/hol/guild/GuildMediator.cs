/*
 * Switches the guild screen between a join state and a member state, based on whether the player
 * is a guild member. On activation it builds a table that maps each state to its activate signal,
 * its deactivate signal and its subview, subscribes to player changes, and applies the current
 * state at once. Each real change marks guild nav notifications seen (except on the first change
 * after None), fires the old state's deactivate signal, shows only the new subview, fires the new
 * state's activate signal and requests guild info. The None entry uses fresh signals with no
 * listeners and no game object, so firing them has no effect.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.notifications;
using mastermind.hol.main;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.nav.topbar;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using mastermind.core.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.guild
{
    internal class GuildMediator : Mediator
    {
        [Inject]
        public GuildView View { get; set; }
        [Inject]
        public GetGuildInfoSignal GetGuildInfoSignal { get; set; }
        [Inject]
        public ActivateGuildJoinViewSignal ActivateGuildJoinViewSignal { get; set; }
        [Inject]
        public DeactivateGuildJoinViewSignal DeactivateGuildJoinViewSignal { get; set; }
        [Inject]
        public ActivateGuildMemberViewSignal ActivateGuildMemberViewSignal { get; set; }
        [Inject]
        public DeactivateGuildMemberViewSignal DeactivateGuildMemberViewSignal { get; set; }
        [Inject]
        public NavTopBarStateSignal NavTopBarStateSignal { get; set; }

        /// <summary>
        /// None is the state before the first membership check and after deactivation; it has no
        /// subview.
        /// </summary>
        private enum GuildStates
        {
            None,
            Join,
            Member
        }

        /// <summary>
        /// Starts at None, the enum's default, so the first OnPlayerChanged always counts as a
        /// change.
        /// </summary>
        private GuildStates _guildState;

        /// <summary>
        /// Groups what one state needs: the signals fired when entering and leaving it, and the
        /// subview shown only while it is current.
        /// </summary>
        private class GuildTransition
        {
            public Signal OnActivateSignal;
            public Signal OnDeactivateSignal;
            public GameObject GameObject;

            public GuildTransition(Signal onActivateSignal, Signal onDeactivateSignal, GameObject gameObject)
            {
                OnActivateSignal = onActivateSignal;
                OnDeactivateSignal = onDeactivateSignal;
                GameObject = gameObject;
            }
        }

        /// <summary>
        /// Rebuilt on every activation from the injected signals and the view's subviews.
        /// </summary>
        private Dictionary<GuildStates, GuildTransition> GuildStateTransitions;

        protected override void OnActivate()
        {
            GuildStateTransitions = new Dictionary<GuildStates, GuildTransition>
            {
                { GuildStates.None, new GuildTransition(new Signal(), new Signal(), null) },
                { GuildStates.Join, new GuildTransition(ActivateGuildJoinViewSignal, DeactivateGuildJoinViewSignal, View.GuildJoinView.gameObject)},
                { GuildStates.Member, new GuildTransition(ActivateGuildMemberViewSignal, DeactivateGuildMemberViewSignal, View.GuildMemberView.gameObject)},
            };

            RemoteDataModel.Instance.PlayerChanged += OnPlayerChanged;

            // Called directly so the current membership is applied at once rather than on the
            // first change event.
            OnPlayerChanged();

            // When the state was just switched, OnPlayerChanged already sent this request;
            // GetGuildInfoCommand skips the repeat because membership is unchanged and fewer than
            // five seconds have passed.
            GetGuildInfoSignal.Dispatch();

            NavTopBarStateSignal.Dispatch(NavTopBarState.Guild);
        }

        protected override void OnDeactivate()
        {
            RemoteDataModel.Instance.PlayerChanged -= OnPlayerChanged;
            // The shown state's view lets go of the guild model, as on a switch of state.
            GuildStateTransitions[_guildState].OnDeactivateSignal.Dispatch();
            // Resetting to None makes the next activation re-apply the state, even if membership
            // has not changed meanwhile.
            _guildState = GuildStates.None;
        }

        private void OnPlayerChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPlayerChanged();
        }

        private void OnPlayerChanged()
        {
			// Example: in Join, when IsGuildMember turns true, notifications are marked seen,
			// Join's deactivate signal fires, the member subview is shown and the join subview
			// hidden, Member's activate signal fires, then info is requested.
			GuildStates newGuildState = RemoteDataModel.Instance.Player.IsGuildMember ? GuildStates.Member : GuildStates.Join;

            // Repeated PlayerChanged events with the same membership do nothing.
            if (newGuildState != _guildState)
            {
                Logger.Log("ON PLAYER CHANGED {0} - {1}", View.GuildJoinView, RemoteDataModel.Instance.Player);

                if (_guildState != GuildStates.None)
                {
                    // we're not in the initial state
                    foreach (IInAppNotification n in InAppNotificationManager.GuildNav)
                    {
                        // Only notifications that support being seen are marked; any others in the
                        // guild nav list are left untouched.
                        if (n is IInAppNotificationSeeable)
                        {
                            ((IInAppNotificationSeeable)n).MarkAsSeen();
                        }
                    }
                }

                // deactivate old state
                GuildStateTransitions[_guildState].OnDeactivateSignal.Dispatch();

                _guildState = newGuildState;

                // The None entry is skipped because its game object is null; every other subview
                // is shown only if it belongs to the new state.
                foreach (var kv in GuildStateTransitions.Where(kv => kv.Value.GameObject != null))
                {
                    kv.Value.GameObject.SetActive(kv.Key == newGuildState);
                }

                // activate new state
                GuildStateTransitions[_guildState].OnActivateSignal.Dispatch();

                // Sent after the activate signal, so membership is already stored when
                // GetGuildInfoCommand chooses which request to send.
                GetGuildInfoSignal.Dispatch();
            }
        }
    }
}
