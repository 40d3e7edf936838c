/*
 * Links the revenge popup view to the mediation framework, which injects the view; it adds no
 * behaviour of its own.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.net;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.goal;
using UnityEngine;
using Assets.scripts.mastermind.UI;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.worldmap_castle.popups
{
    class CastleRevengePopupMediator : Mediator
    {

        /// <summary>
        /// This is injected when the mediator is created for the view; nothing here reads it yet.
        /// </summary>
        [Inject]
        public CastleRevengePopupView View { get; set; }
    }
}
