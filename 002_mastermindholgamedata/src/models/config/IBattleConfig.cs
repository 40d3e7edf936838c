using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.config
{
    /// <summary>
    /// One fight's setup as the battle code reads it.
    /// </summary>
    public interface IBattleConfig
    {
        List<BattleHeroConfig> GetPlayerHeroConfigs();
        List<BattleHeroConfig> GetNonPlayerHeroConfigs();
        int GetTimeEntered();
        string DisplayName { get; }
        string MapDisplayName { get; }
        int ArenaWidth { get; }
        int ArenaHeight { get; }
        int DamageCap { get; }
        int TimeLimit { get; }
    }
}
