/*
 * Pairs an effect id with a level and expands that effect's tree lazily. StaticEffect is looked up
 * from StaticDataModel on every read, while Effects, CriticalHitEffects and Affixes are built on
 * first read and then kept. Each child inherits the parent's Level unchanged, so a whole tree
 * shares one level. Only one layer is built per access, so constructing an object never walks the
 * tree.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// An effect at the level of the skill or affix that carries it, with its child effects,
    /// critical-hit effects and applied affixes at the same level.
    /// </summary>
    public class LeveledEffect
    {
        /// <summary>
        /// Each of these stays null until the matching property is first read. After that, the same
        /// list instance is returned for the object's life, so later static-data changes are not
        /// seen and caller edits to the list persist.
        /// </summary>
        private List<LeveledEffect> _effects;
        private List<LeveledEffect> _criticalHitEffects;
        private List<LeveledAffix> _affixes;

        public LeveledEffect(int staticEffectId, int level)
        {
            StaticEffectId = staticEffectId;
            Level = level;
        }

        public int StaticEffectId { get; private set; }

        public int Level { get; private set; }

        public IStaticEffect StaticEffect
        {
            get { return StaticDataModel.Instance.Get<IStaticEffect>(StaticEffectId); }
        }

        public List<LeveledEffect> Effects
        {
            // Example: level 5 with child refs to ids 12 and 7 gives two new objects, (12, 5) and
            // (7, 5). A null static effect or null ref list yields an empty list, which is cached
            // as well.
            get { return _effects ?? (_effects = Leveled(StaticEffect == null ? null : StaticEffect.Effects, Level)); }
        }

        public List<LeveledEffect> CriticalHitEffects
        {
            get { return _criticalHitEffects ?? (_criticalHitEffects = Leveled(StaticEffect == null ? null : StaticEffect.CriticalHitEffects, Level)); }
        }

        public List<LeveledAffix> Affixes
        {
            get
            {
                if (_affixes == null)
                {
                    _affixes = new List<LeveledAffix>();
                    if (StaticEffect != null && StaticEffect.AffixIds != null)
                    {
                        foreach (int affixId in StaticEffect.AffixIds)
                        {
                            _affixes.Add(new LeveledAffix(affixId, Level));
                        }
                    }
                }
                return _affixes;
            }
        }

        /// <summary>
        /// The referenced effects at a level; no references give an empty list.
        /// </summary>
        public static List<LeveledEffect> Leveled(List<StaticEffectRef> refs, int level)
        {
            var effects = new List<LeveledEffect>();
            if (refs != null)
            {
                foreach (StaticEffectRef effectRef in refs)
                {
                    effects.Add(new LeveledEffect(effectRef.StaticEffectId, level));
                }
            }
            return effects;
        }
    }
}
