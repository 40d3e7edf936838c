/*
 * Turns a tap on the buy-attempts button into a reset of attempts for the dungeon shown in the
 * popup. The handler is attached in OnActivate and detached in OnDeactivate, so it is live only
 * while the mediator is active. The dungeon's type picks the route: two types go through injected
 * signals, and the personal raid type sends a server command directly.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.net;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.popups
{
    public class AddDungeonAttemptsPopupMediator: Mediator
    {      
        [Inject]
        public AddDungeonAttemptsPopupView View { get; set; }

        [Inject]
        public ResetDungeonAttemptsSignal ResetDungeonAttemptsSignal { get; set; }

        [Inject]
        public ResetHarvesterBattleAttemptsSignal ResetHarvesterBattleAttemptsSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }
		
        protected override void OnActivate()
        {
            EventDelegate.Add( View.BuyAttemptsButton.onClick, ResetAttempts );
        }
        protected override void OnDeactivate()
        {
            EventDelegate.Remove( View.BuyAttemptsButton.onClick, ResetAttempts );
        }
        
        private void ResetAttempts()
        {
            // Only the personal raid branch closes the popup here; the signal branches leave it
            // open.
            if (View.StaticDungeon.Type == DungeonType.PersonalBossAttempts)
            {
                ResetHarvesterBattleAttemptsSignal.Dispatch(View.StaticDungeon.GroupId);
            }
            else if (View.StaticDungeon.Type == DungeonType.PersonalRaidAttempts) 
            {
                // New personal raid boss attempts reset
                ClosePopup();
                // Sent with a null callback, so this code receives no result; the popup has
                // already been dismissed.
                new DungeonPersonalRaidResetAttemptsServerCommand(null, View.StaticDungeon.GroupId).StartRequest();
            }
            else
            {
                ResetDungeonAttemptsSignal.Dispatch(View.StaticDungeon.GroupId);
            }
            
        }
        
        private void ClosePopup()
        {
            PopupManager.DismissPopup<AddDungeonAttemptsPopupView>();
        }
    }
}
