using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// A skill at the level a character has it, with its effects at that level.
    /// </summary>
    public class LeveledSkill
    {
        private List<LeveledEffect> _effects;

        public LeveledSkill(int staticSkillId, int level)
        {
            StaticId = staticSkillId;
            Level = level;
        }

        public int StaticId { get; private set; }

        public int Level { get; private set; }

        public string DisplayName
        {
            get { return StaticSkill != null ? StaticSkill.DisplayName : null; }
        }

        public IStaticSkill StaticSkill
        {
            get { return StaticDataModel.Instance.Get<IStaticSkill>(StaticId); }
        }

        /// <summary>
        /// How far Level lies between the skill's MinLevel (0) and MaxLevel (1).
        /// </summary>
        private double LevelFraction
        {
            get
            {
                IStaticSkill skill = StaticSkill;
                if (skill == null || skill.MaxLevel <= skill.MinLevel)
                {
                    return 0;
                }
                return Math.Max(0, Math.Min(1, (Level - skill.MinLevel) / (double)(skill.MaxLevel - skill.MinLevel)));
            }
        }

        private double AtLevel(double min, double max)
        {
            return min + (max - min) * LevelFraction;
        }

        public double BaseCastTimeSeconds
        {
            get { return StaticSkill == null ? 0 : AtLevel(StaticSkill.MinLevelCastTimeSeconds, StaticSkill.MaxLevelCastTimeSeconds); }
        }

        public double BaseCooldownSeconds
        {
            get { return StaticSkill == null ? 0 : AtLevel(StaticSkill.MinLevelCooldownSeconds, StaticSkill.MaxLevelCooldownSeconds); }
        }

        public double BaseManaCost
        {
            get { return StaticSkill == null ? 0 : AtLevel(StaticSkill.MinLevelManaCost, StaticSkill.MaxLevelManaCost); }
        }

        /// <summary>
        /// The values the description formulae read: "level", "cast_time", "cooldown" and
        /// "mana_cost", and with a previous skill the same prefixed "previous_".
        /// </summary>
        private Dictionary<string, double> DescriptionTokenMap(LeveledSkill previous)
        {
            var tokens = new Dictionary<string, double>();
            tokens["level"] = Level;
            tokens["cast_time"] = BaseCastTimeSeconds;
            tokens["cooldown"] = BaseCooldownSeconds;
            tokens["mana_cost"] = BaseManaCost;
            if (previous != null)
            {
                foreach (KeyValuePair<string, double> token in previous.DescriptionTokenMap(null))
                {
                    tokens["previous_" + token.Key] = token.Value;
                }
            }
            return tokens;
        }

        /// <summary>
        /// The skill description in the player's language with its formulae worked out, able to
        /// name the values of the level before (previous).
        /// </summary>
        public string GetDisplayDescription(LeveledSkill previous = null)
        {
            IStaticSkill skill = StaticSkill;
            if (skill == null)
            {
                return string.Empty;
            }
            return ExpressionUtil.EvaluateDescription(LocalizationModel.Instance.Get(skill.Description), skill.DescriptionFormulae, DescriptionTokenMap(previous));
        }

        public List<LeveledEffect> Effects
        {
            get { return _effects ?? (_effects = LeveledEffect.Leveled(StaticSkill == null ? null : StaticSkill.Effects, Level)); }
        }
    }
}
