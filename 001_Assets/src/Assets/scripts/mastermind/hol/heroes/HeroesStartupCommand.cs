/*
 * Runs when the heroes content starts. It shows the hero list, then rebuilds the start parameters.
 * Depending on what they carry, it opens a hero profile, an equipment details panel, both or
 * neither.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.main;
using strange.extensions.command.impl;

namespace Assets.scripts.mastermind.hol.heroes
{
	public class HeroesStartupCommand : Command
	{
        [Inject] public HeroesShowHeroesSignal HeroesShowHeroesSignal { get; set; }
        [Inject] public StartSignalParams StartSignalParams { get; set; }
		[Inject] public LoadHeroProfileSignal LoadHeroProfileSignal { get; set; }
        [Inject] public LoadHeroEquipmentDetailsSignal LoadHeroEquipmentDetailsSignal { get; set; }
        [Inject] public IRemoteDataModel RemoteDataModel { get; set; }

		public override void Execute()
		{
            // An explicit cast, so it throws InvalidCastException if the start params are not
            // LoadHeroesSignalParams.
            var loadParams = (LoadHeroesSignalParams) StartSignalParams;

            HeroesShowHeroesSignal.Dispatch();

			// A fresh params object is built so equipment is forwarded only when it resolves
			// against the remote equipment list. Unresolved equipment leaves PlayerEquipment null,
			// and the equipment dispatch below is skipped.
			var internalParams = new LoadHeroesSignalParams();
			internalParams.PlayerHeroStaticId = loadParams.PlayerHeroStaticId;
            if (loadParams.PlayerEquipment != null)
            {
                var loadEq = RemoteDataModel.PlayerEquipmentList.GetEquipment(loadParams.PlayerEquipment);
                if (loadEq != null)
                {
                    internalParams.PlayerEquipment = loadEq;
                }
            }

	        // A static id of zero or less means no hero was requested, so no profile load is
	        // dispatched.
	        if (internalParams.PlayerHeroStaticId > 0)
				LoadHeroProfileSignal.Dispatch(internalParams);
            if (internalParams.PlayerEquipment != null)
		        LoadHeroEquipmentDetailsSignal.Dispatch(internalParams);
		}
	}
}
