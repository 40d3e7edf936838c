/*
 * Passes a personal boss list model to the shared node container, with its battles cast to the
 * generic boss battle type. A null model gives null battles.
 */
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using System.Linq;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.views
{
	public class WorldmapPersonalbossNodeContainerView : WorldmapBossNodeContainerViewBase
	{
		public void Populate(IPersonalbossListDisplayModel model)
		{
            base.Populate(model, model == null ? null : model.Battles.Cast<IBossBattleDisplayModel>());
		}
	}
}
