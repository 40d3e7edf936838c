/*
 * Game mode for Koh and castle PvP fights on the shared PvP flow. It picks the server source type
 * from the Koh record's type, sends the castle, Koh and optional affix ids on entry, reports
 * defender heroes and damage when the fight ends, and then returns to the world-map castle view.
 * The affix record is optional throughout, and a missing one yields id 0 and no defender affixes.
 */
using System;
using System.Collections.Generic;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.common;
using mastermind.hol.main;
using strange.extensions.context.impl;
using mastermind.hol.battlesim;
using mastermind.hol.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.battle.gamemodes
{
    public class KohCastleGameMode : PvpBattleGameMode
    {
        public const string PARAM_CASTLE_ID = "castle_id";
        public const string PARAM_KOH_ID = "koh_id";
        public const string PARAM_KOH_AFFIX_ID = "koh_affix_id";
        public const string PARAM_DEFENDER_HEROES = "defender_heroes";
        public const string PARAM_DAMAGE = "damage";

        private readonly IStaticKohCastle _staticKohCastle;
        private readonly IStaticKoh _staticKoh;
        private readonly IStaticKohAffix _staticKohAffix;

        /// <summary>
        /// The base call reads staticKoh.Type before any field is set, so staticKoh must not be
        /// null. Castle maps to PVP_CASTLE and every other type maps to PVP_KOH.
        /// </summary>
        public KohCastleGameMode(IStaticKoh staticKoh, IStaticKohCastle staticCastle, IStaticKohAffix staticKohAffix)
            : base(staticKoh.Type == CastleType.Castle ? SourceType.PVP_CASTLE : SourceType.PVP_KOH) 
        {
            _staticKoh = staticKoh;
            _staticKohCastle = staticCastle;
            _staticKohAffix = staticKohAffix;
        }

        public override void DungeonCompleteLoadFrontend()
        {
            // Navigation happens only when the first context is a SignalContext; otherwise nothing
            // is dispatched and the world map is not loaded.
            SignalContext sc = Context.firstContext as SignalContext;

            if(sc != null)
            {
                LoadWorldMapCastleSignal signal = sc.injectionBinder.GetInstance<LoadWorldMapCastleSignal>();
                signal.Dispatch(new LoadWorldMapSignalParams{ StaticKohCastle = _staticKohCastle });
            }
        }

        /// <summary>
        /// The base CreateBattleConfigs passes this into the battle configs as the fight's time
        /// limit, in place of the default 0.
        /// </summary>
        protected override int TimeLimit
        {
            get { return _staticKoh.BattleDurationSeconds; }
        }

        /// <summary>
        /// Returns the defender affix groups from the affix record, or null when the fight has no
        /// affix.
        /// </summary>
        public override List<StaticAffixGroup> AdditionalNonPlayerHeroAffixes
        {
            get { return _staticKohAffix != null ? _staticKohAffix.DefenderAffixes : null; }
        }

        protected override System.Collections.Generic.Dictionary<string, object> GetEnterDungeonBattleParams()
        {
            // A missing affix record is sent as affix id 0, so the enter request always carries
            // all three keys.
            return new System.Collections.Generic.Dictionary<string, object>{
                    { PARAM_CASTLE_ID, _staticKohCastle.Id },
                    { PARAM_KOH_ID, _staticKoh.Id },
                    { PARAM_KOH_AFFIX_ID, _staticKohAffix != null ? _staticKohAffix.Id : 0}
                };
        }

        protected override System.Collections.Generic.Dictionary<string, object> GetFinishDungeonBattleParams(BattleRunner battleRunner)
        {
            // The base QuitDungeon also calls this when a BattleRunner is present, so quitting
            // mid-fight reports the same defender heroes and damage as finishing.
            return new System.Collections.Generic.Dictionary<string, object>{
                    { PARAM_DEFENDER_HEROES, battleRunner.GetDefenderHeroes() },
                    {PARAM_DAMAGE, battleRunner.GetPvpDamage() }
                };
        }
    }
}
