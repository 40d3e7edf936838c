/*
 * Sets up the heroes content context. On top of the base bindings, it routes the start,
 * hero-profile and equipment-detail signals to their commands. It binds several signals as single
 * shared instances, so mediators and commands injected with them receive the same object. It also
 * pairs each heroes view with its mediator.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.profile;
using mastermind.hol.common;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.main;
using mastermind.hol.profile.heroeslist;
using mastermind.hol.profile.heroprofile;
using strange.extensions.command.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.heroes
{
	/// <summary>
	/// A signal carrying a PlayerItem. It is bound below as a singleton, so every injection point
	/// in this context shares one instance.
	/// </summary>
	public class ViewMaterialDetailsSignal : Signal<PlayerItem> { }
    public class HeroesContext : ContentContext
    {
        public HeroesContext(MonoBehaviour contextView)
            : base(contextView)
        {
        }

		protected override void mapBindings()
		{
			base.mapBindings();
			// StartSignal runs HeroesStartupCommand, which can in turn dispatch the two load
			// signals bound on the next two lines.
			commandBinder.Bind<StartSignal>().To<HeroesStartupCommand>();
			commandBinder.Bind<LoadHeroProfileSignal>().To<LoadHeroProfileCommand>();
			commandBinder.Bind<LoadHeroEquipmentDetailsSignal>().To<LoadHeroEquipmentDetailsCommand>();

		    injectionBinder.Bind<ViewMaterialDetailsSignal>().ToSingleton();

            injectionBinder.Bind<HeroesShowHeroesSignal>().ToSingleton();
            injectionBinder.Bind<HeroesShowHeroEquipmentSignal>().ToSingleton();
            injectionBinder.Bind<HeroesSelectTabSignal>().ToSingleton();

			mediationBinder.Bind<HeroesView>().To<HeroesMediator>();
			mediationBinder.Bind<HeroProfileView>().To<HeroProfileMediator>();
            mediationBinder.Bind<HeroProfileDetailsView>().To<HeroProfileDetailsMediator>();
            mediationBinder.Bind<EquipmentView>().To<EquipmentMediator>();
            mediationBinder.Bind<MaterialView>().To<MaterialMediator>();
		}
    }
}
