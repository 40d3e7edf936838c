/*
 * Handles the fight button of a revenge harvester cell. It finds the static harvester revenge
 * dungeon and its cooldown info. If the dungeon has a positive attempt cap per recurrence and the
 * current recurrence has reached it, it shows an add-attempts popup. Otherwise it dismisses every
 * popup and dispatches the enter-dungeon signal with a harvester game mode built from the cell's
 * two ids.
 */
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.main;
using mastermind.hol.popups;
using strange.extensions.mediation.impl;
using System.Linq;

namespace mastermind.hol.worldmap_harvester.views
{
    public class HarvesterRevengeCellMediator : Mediator
    {
        [Inject]
        public HarvesterRevengeCellView View { get; set; }

        [Inject]
        public EnterDungeonSignal EnterDungeonSignal { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        [Inject]
        public IRemoteDataModel RemoteDataModel { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }


        protected override void OnActivate()
        {
            // The handler is bound on activation and removed on deactivation, so an inactive cell
            // does not react to taps.
            EventDelegate.Add(View.FightButton.onClick, OnFightButtonTapped);
        }

        protected override void OnDeactivate()
        {
            EventDelegate.Remove(View.FightButton.onClick, OnFightButtonTapped);
        }

        private void OnFightButtonTapped()
        {
            // First throws if no static dungeon has the revenge type; with several, the first one
            // returned is used.
            IStaticDungeon dungeon = StaticDataModel.GetWhere<IStaticDungeon>(dungeonValue => dungeonValue.Type == (int)DungeonType.HarvesterRevengeDungeon).First();
            DungeonCooldownInfo dungeonCooldownInfo = PlayerPvpBattle.GetCooldownInfo(dungeon);
            // A cap of 0 or less, or missing cooldown info, lets the fight go ahead. For example,
            // with a cap of 3, three attempts this recurrence open the popup and two enter the
            // dungeon.
            if (dungeonCooldownInfo != null && dungeon.MaxNumAttemptsPerRecurrence > 0 && dungeonCooldownInfo.GetCurrentRecurrenceNumAttempted() >= dungeon.MaxNumAttemptsPerRecurrence)
            {
                var addDungeonAttemptsPopupView = PopupManager.LoadPopup<AddDungeonAttemptsPopupView>(Popups.AddDungeonAttempts);
                // The popup gets the dungeon, its cooldown info and a message key.
                addDungeonAttemptsPopupView.Populate(dungeon, dungeonCooldownInfo, "ADD_HARVESTER_ATTEMPTS_MSG");
            }
            else
            {
                // Every popup is closed before entering the dungeon so none stay on screen over
                // it.
                PopupManager.DismissAllPopups();
                EnterDungeonSignal.Dispatch(new HarvesterGameMode(View.GetHarvesterUniqueId(), View.GetRevengeUniqueId()));
            }
        }
    }
}
