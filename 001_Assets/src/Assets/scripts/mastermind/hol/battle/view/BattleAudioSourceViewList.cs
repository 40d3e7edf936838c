/*
 * Groups battle audio source views in one list, with a Stopped flag for the whole group.
 */
namespace Assets.scripts.mastermind.hol.battle.view
{
    using global::mastermind.hol.battle.view;
    using System.Collections.Generic;

    internal class BattleAudioSourceViewList
    {
        public readonly List<BattleAudioSourceView> AudioSources = new List<BattleAudioSourceView>();
        public bool Stopped;
    }
}
