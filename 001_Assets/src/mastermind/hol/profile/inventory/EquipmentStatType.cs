/*
 * Enumerates equipment stat kinds; values follow declaration order from zero.
 */
namespace mastermind.hol.profile.inventory
{
	public enum EquipmentStatType
	{
		Power,
		Level,
		Damage,
		Healing,
		Health,
		Rarity,
		SkillLevel,
		NumAffixesUnlocked
	}
}
