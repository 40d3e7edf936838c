using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// An affix at a level, with the values its description formulae read: "level" and
    /// "stat_value" (the affix's stat at that level), plus any extra values given.
    /// </summary>
    public class LeveledAffix
    {
        private readonly StaticAffixGroup _group;
        private readonly Dictionary<string, double> _extraTokens;
        private List<LeveledEffect> _effects;

        public LeveledAffix(int staticAffixId, int level, StaticAffixGroup group = null, Dictionary<string, double> extraTokens = null)
        {
            StaticAffixId = staticAffixId;
            Level = level;
            _group = group;
            _extraTokens = extraTokens;
        }

        public int StaticAffixId { get; private set; }

        public int Level { get; private set; }

        public IStaticAffix StaticAffix
        {
            get { return StaticDataModel.Instance.Get<IStaticAffix>(StaticAffixId); }
        }

        /// <summary>
        /// Unlocked affixes of its equipment needed before this affix counts: as set, else the
        /// group's, else 0.
        /// </summary>
        public int NumAffixesUnlockedReq
        {
            get { return _numAffixesUnlockedReq ?? (_group != null ? _group.NumAffixesUnlockedReq : 0); }
            set { _numAffixesUnlockedReq = value; }
        }
        private int? _numAffixesUnlockedReq;

        public float StatValue
        {
            get { return StaticAffix != null ? StaticAffix.StatValueAtLevel(Level) : 0f; }
        }

        /// <summary>
        /// How long the affix lasts; double.MaxValue for one that lasts the whole battle.
        /// </summary>
        public double DurationSeconds
        {
            get { return StaticAffix != null && StaticAffix.DurationSeconds > 0 ? StaticAffix.DurationSeconds : double.MaxValue; }
        }

        public List<LeveledEffect> Effects
        {
            get { return _effects ?? (_effects = LeveledEffect.Leveled(StaticAffix == null ? null : StaticAffix.Effects, Level)); }
        }

        public Dictionary<string, double> DescriptionTokenMap
        {
            get
            {
                var tokens = new Dictionary<string, double>();
                tokens["level"] = Level;
                tokens["stat_value"] = StatValue;
                if (_extraTokens != null)
                {
                    foreach (KeyValuePair<string, double> token in _extraTokens)
                    {
                        tokens[token.Key] = token.Value;
                    }
                }
                return tokens;
            }
        }

        /// <summary>
        /// The affix description in the player's language with its formulae worked out, able to
        /// name the values of an earlier version of the affix (previous) prefixed "previous_".
        /// </summary>
        public string GetDisplayDescription(LeveledAffix previous = null)
        {
            IStaticAffix staticAffix = StaticAffix;
            if (staticAffix == null)
            {
                return string.Empty;
            }
            Dictionary<string, double> tokens = DescriptionTokenMap;
            if (previous != null)
            {
                foreach (KeyValuePair<string, double> token in previous.DescriptionTokenMap)
                {
                    tokens["previous_" + token.Key] = token.Value;
                }
            }
            return ExpressionUtil.EvaluateDescription(LocalizationModel.Instance.Get(staticAffix.Description), staticAffix.DescriptionFormulae, tokens);
        }
    }
}
