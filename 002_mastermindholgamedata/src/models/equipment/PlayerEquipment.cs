using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.mastermind.gamedata.models.guild;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.equipment
{
	/// <summary>
	/// One piece of equipment the player owns: which static equipment it is, its enhance state
	/// (experience, level, stat boost), its evolve state (how many affixes are unlocked) and the
	/// affixes it rolled. Stats and power are worked out from these and the static row.
	/// </summary>
	public class PlayerEquipment : RemoteModel, IAffixProvider
	{
		/// <summary>
		/// One rolled affix as the server sends it; it counts once NumAffixesUnlocked reaches
		/// NumAffixesUnlockedReq.
		/// </summary>
		public class AffixRef
		{
			public int StaticAffixId { get; set; }
			public int Level { get; set; }
			public int NumAffixesUnlockedReq { get; set; }
		}

		public int UniqueId { get; set; }

		public int StaticId { get; set; }

		public int Xp { get; set; }

		public int Level { get; set; }

		/// <summary>
		/// Extra fraction added to every stat by enhancing, at most StaticEquipment.MaxStatBoost.
		/// </summary>
		public float StatBoost { get; set; }

		public int NumAffixesUnlocked { get; set; }

		public List<AffixRef> Affixes { get; set; }

		/// <summary>
		/// Set on another player's equipment that belongs to their PvP defence team.
		/// </summary>
		public bool PvpDefence { get; set; }

		public DateTime TimeCreated { get; set; }

		[JsonIgnore]
		public IStaticEquipment StaticEquipment
		{
			get { return StaticDataModel.Instance.Get<IStaticEquipment>(StaticId); }
		}

		/// <summary>
		/// Asset keys of the model and texture that dress the hero in this equipment.
		/// </summary>
		[JsonIgnore]
		public string ModelKey
		{
			get { return StaticEquipment != null ? StaticEquipment.ModelKey : null; }
		}

		[JsonIgnore]
		public string TextureKey
		{
			get { return StaticEquipment != null ? StaticEquipment.TextureKey : null; }
		}

		[JsonIgnore]
		public override string MenuId
		{
			get { return UniqueId.ToString(); }
		}

		/// <summary>
		/// Every rolled affix, in the order the server sent them, locked ones included.
		/// </summary>
		[JsonIgnore]
		public List<LeveledAffix> AffixesAll
		{
			get
			{
				if (Affixes == null)
				{
					return new List<LeveledAffix>();
				}
				return Affixes.Select(a => new LeveledAffix(a.StaticAffixId, a.Level) { NumAffixesUnlockedReq = a.NumAffixesUnlockedReq }).ToList();
			}
		}

		[JsonIgnore]
		public List<LeveledAffix> AffixesUnlocked
		{
			get { return AffixesAll.Where(a => a.NumAffixesUnlockedReq <= NumAffixesUnlocked).ToList(); }
		}

		[JsonIgnore]
		public List<LeveledAffix> AffixesLocked
		{
			get { return AffixesAll.Where(a => a.NumAffixesUnlockedReq > NumAffixesUnlocked).ToList(); }
		}

		/// <summary>
		/// The static equipment's skills at their static levels.
		/// </summary>
		[JsonIgnore]
		public List<LeveledSkill> Skills
		{
			get
			{
				var staticEquipment = StaticEquipment;
				if (staticEquipment == null || staticEquipment.Skills == null)
				{
					return new List<LeveledSkill>();
				}
				return staticEquipment.Skills.Select(s => new LeveledSkill(s.StaticSkillId, s.Level)).ToList();
			}
		}

		/// <summary>
		/// Stats grow linearly with the enhance level, from the static base at level 1 to twice
		/// the base at the static max level, and are then raised by StatBoost; e.g. base 100 at
		/// level 6 of 11 with a boost of 0.1 gives 100 * 1.5 * 1.1 = 165.
		/// </summary>
		[JsonIgnore]
		public float AttackStat
		{
			get { return ScaledStat(StaticEquipment.AttackStat); }
		}

		[JsonIgnore]
		public float HealthStat
		{
			get { return ScaledStat(StaticEquipment.HealthStat); }
		}

		[JsonIgnore]
		public float HealingStat
		{
			get { return ScaledStat(StaticEquipment.HealingStat); }
		}

		/// <summary>
		/// One number to compare equipment by: attack and healing count fully, health a tenth,
		/// plus the static skill power of an activatable skill.
		/// </summary>
		[JsonIgnore]
		public int PowerScore
		{
			get
			{
				float power = AttackStat + HealingStat + HealthStat / 10f;
				if (GetActivatableSkill() != null)
				{
					power += StaticEquipment.SkillPower;
				}
				return (int)Math.Floor(power);
			}
		}

		private float ScaledStat(float baseStat)
		{
			int maxLevel = Math.Max(1, StaticEquipment.MaxLevel);
			float levelScalar = maxLevel > 1 ? 1f + (Math.Max(1, Level) - 1) / (float)(maxLevel - 1) : 1f;
			return baseStat * levelScalar * (1f + StatBoost);
		}

		/// <summary>
		/// The skill the player can trigger in battle, or null if the equipment has none.
		/// </summary>
		public LeveledSkill GetActivatableSkill()
		{
			return Skills.FirstOrDefault(s => s.StaticSkill != null && s.StaticSkill.IsActivatable);
		}

		public bool IsEquipped()
		{
			var heroList = RemoteDataModel.Instance.PlayerHeroList;
			return heroList != null && heroList.Heroes != null && heroList.Heroes.Any(h => h.IsEquippedOnHero(this));
		}

		public bool IsEquippedOnPlayerHero(PlayerHero playerHero)
		{
			return playerHero != null && playerHero.IsEquippedOnHero(this);
		}

		public bool IsPvpDefenceEquipment()
		{
			return PvpDefence;
		}

		/// <summary>
		/// Sets the experience and moves the level to the highest level whose experience
		/// threshold it reaches, capped at the static max level.
		/// </summary>
		public void UpdateXp(int xp)
		{
			Xp = xp;
			var staticEquipment = StaticEquipment;
			int level = 1;
			while (level < staticEquipment.MaxLevel && StaticEquipmentLevel.GetXpByLevel(staticEquipment.XpCurve, level + 1) <= xp)
			{
				level++;
			}
			Level = level;
		}

		/// <summary>
		/// Unlocked affixes count for battle and descriptions; guild ranks only matter for items.
		/// </summary>
		public List<LeveledAffix> GetAffixes(List<GuildItemRank> itemRanks)
		{
			return AffixesUnlocked;
		}

		/// <summary>
		/// A fresh level 1 piece of the equipment a loot row grants, for previews.
		/// </summary>
		public static PlayerEquipment CreateFromStaticLoot(IStaticLoot staticLoot)
		{
			return new PlayerEquipment
			{
				StaticId = staticLoot.RewardId,
				Level = 1,
				Xp = 0,
				Affixes = new List<AffixRef>(),
				TimeCreated = DateTime.UtcNow,
			};
		}

		/// <summary>
		/// The piece this one turns into when evolved: the next equipment in the evolve chain,
		/// keeping experience, level, boost and affixes, with one more affix unlocked.
		/// </summary>
		public static PlayerEquipment EvolveEquipment(PlayerEquipment playerEquipment)
		{
			return new PlayerEquipment
			{
				UniqueId = playerEquipment.UniqueId,
				StaticId = playerEquipment.StaticEquipment.EvolveEquipmentId,
				Xp = playerEquipment.Xp,
				Level = playerEquipment.Level,
				StatBoost = playerEquipment.StatBoost,
				NumAffixesUnlocked = playerEquipment.NumAffixesUnlocked + 1,
				Affixes = playerEquipment.Affixes,
				PvpDefence = playerEquipment.PvpDefence,
				TimeCreated = playerEquipment.TimeCreated,
			};
		}
	}
}
