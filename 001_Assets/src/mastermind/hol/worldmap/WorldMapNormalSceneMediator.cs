/*
 * Mediates WorldMapNormalSceneView from two act signals. A single act shows only that act's
 * continent, and an act list shows all continents.
 */
using System.Linq;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using strange.extensions.mediation.impl;

namespace mastermind.hol.worldmap
{
    public class WorldMapNormalSceneMediator : Mediator
    {
        [Inject]
        public WorldMapNormalSceneView View { get; set; }

        [Inject]
        public WorldMapShowActSignal WorldMapShowActSignal { get; set; }

        [Inject]
        public WorldMapShowActsSignal WorldMapShowActsSignal { get; set; }

        [Inject]
        public IStaticDataModel StaticDataModel { get; set; }

        public override void OnRegister()
        {
            base.OnRegister();

            WorldMapShowActSignal.AddListener(OnWorldMapShowAct);
            WorldMapShowActsSignal.AddListener(OnWorldMapShowActs);
        }

        public override void OnRemove()
        {
            base.OnRemove();

            WorldMapShowActSignal.RemoveListener(OnWorldMapShowAct);
            WorldMapShowActsSignal.RemoveListener(OnWorldMapShowActs);
        }

        private void OnWorldMapShowAct(IStaticAct act)
        {
            // Act ids of 0 or less leave the continents unchanged.
            if (act.Id > 0)
            {
                // Converts the global act id into a 1-based position among acts of the same
                // dungeon type. Example: if that type's lowest id is 11, firstOffset is 10, so act
                // 12 maps to 2, which the view turns into list index 1.
                int firstOffset = StaticDataModel.GetWhere<IStaticAct>(a => a.DungeonType == act.DungeonType).OrderBy(a => a.Id).First().Id - 1;
                int actOffset = (act.Id - firstOffset);
                View.ShowOnlyContinentByActId(actOffset);
            }
        }

        private void OnWorldMapShowActs(System.Collections.Generic.List<IStaticAct> acts)
        {
            View.ShowAllContinents();
        }
    }
}
