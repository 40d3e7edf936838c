/*
 * Plain PvP battle mode. It enters under the PVP_BATTLE source with no extra parameters and, when
 * the fight ends, deep-links to the dungeon resolved from the stored PvP battle.
 */
using Assets.scripts.mastermind.hol.battle.gamemodes;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.battle.model
{
    public class PvpGameMode : PvpBattleGameMode
    {
        public PvpGameMode() : base(SourceType.PVP_BATTLE) 
        {
        }

        protected override System.Collections.Generic.Dictionary<string, object> GetEnterDungeonBattleParams()
        {
            return new System.Collections.Generic.Dictionary<string, object>();
        }

        public override void DungeonCompleteLoadFrontend()
        {
            SignalContext sc = Context.firstContext as SignalContext;

            // Without a SignalContext nothing is dispatched.
            if(sc != null)
            {
                DeepLinkDungeonSignal signal = sc.injectionBinder.GetInstance<DeepLinkDungeonSignal>();
                signal.Dispatch(new LoadWorldMapSignalParams{ StaticDungeon = StaticDungeon });
            }
        }
    }
}
