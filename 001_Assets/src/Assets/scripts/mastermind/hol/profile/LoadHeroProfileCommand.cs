/*
 * Opens the profile of one player hero. It registers a back-button entry that reruns the heroes
 * load, selects and shows the hero by static id in both the town and the heroes view, and hides
 * the background gradient.
 */
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.heroes;
using Assets.scripts.mastermind.hol.nav;
using Assets.scripts.mastermind.hol.widgets;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.main;
using mastermind.hol.nav;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.profile
{
    public class LoadHeroProfileCommand : Command
    {
        [Inject]
        public LoadHeroesSignalParams LoadHeroesSignalParams { get; set; }

        [Inject]
        public LoadHeroesSignal LoadHeroesSignal { get; set; }

        [Inject]
        public BackButtonNavSignal BackButtonNavSignal { get; set; }

        [Inject]
        public TownSelectPlayerHeroSignal TownSelectPlayerHeroSignal { get; set; }

        [Inject]
        public HeroesShowHeroSignal HeroesShowHeroSignal { get; set; }

        [Inject]
        public IBgGradientManager BgGradientManager { get; set; }

        public override void Execute()
        {
            // The lambda reads the injected parameters property when it runs, so going back
            // dispatches LoadHeroesSignal with whatever that object holds at that moment.
            BackButtonNavSignal.Dispatch(new BackButtonNav {Name = "LoadHeroProfileSignal", Action = () => LoadHeroesSignal.Dispatch(LoadHeroesSignalParams)});

            // Both signals receive the same static id, so the town selection and the heroes view
            // point at one hero.
            TownSelectPlayerHeroSignal.Dispatch(LoadHeroesSignalParams.PlayerHeroStaticId);
            HeroesShowHeroSignal.Dispatch(LoadHeroesSignalParams.PlayerHeroStaticId);

            BgGradientManager.SetVisible(false);
        }
    }
}
