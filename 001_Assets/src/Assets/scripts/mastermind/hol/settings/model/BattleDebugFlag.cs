/*
 * Bit flags for battle debug displays; each is a separate power of two, so any mix fits one value,
 * e.g. ShowItemNames | ShowArenaBounds = 24, and None is 0.
 */
namespace Assets.scripts.mastermind.hol.settings.model
{
    [System.Flags]
    public enum BattleDebugFlag
    {
        None = 0,
        HideBattleUi = 1,
        EnableCameraFollow = 2,
        ShowSpeedupUi = 4,
        ShowItemNames = 8,
        ShowArenaBounds = 16,
        ShowCharacterInfoSimple = 32,
        ShowCharacterInfoAll = 64,
        ShowCharacterSkills = 128,
        ShowCharacterCylinder = 256,
        ShowCharacterAutoAttackRange = 512,
        ShowCharacterAggroRange = 1024,
        ShowAutoAttackTarget = 2048,
        ShowOnCooldownText = 4096,
        ShowInsufficientManaText = 8192
    }
}
