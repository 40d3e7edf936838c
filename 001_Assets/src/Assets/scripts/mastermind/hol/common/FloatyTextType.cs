/*
 * Kinds of floating text: Battle_ values belong to fights, and UI_ values to interface events such
 * as rewards and upgrades.
 */
namespace Assets.scripts.mastermind.hol.common
{
	public enum FloatyTextType
	{
		Battle,
		Battle_CastSkillText,
		Battle_Crit,
		Battle_DamageHealNumbers,
		Battle_Miss,
		Battle_Resist,
		Battle_SkillText,
		UI_EnhanceEquipment,
		UI_EvolveEquipment,
		UI_Salvage,
		UI_Currency,
		UI_Experience,
		UI_ItemRewards,
		UI_VipActivated
	}
}
