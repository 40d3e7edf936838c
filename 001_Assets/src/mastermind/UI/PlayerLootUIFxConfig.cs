/*
 * Fx config that also carries the loot it animates, so a completion callback can tell which loot
 * arrived.
 */
using mastermind.hol.gamedata.models.loot;

namespace mastermind.UI
{
    public class PlayerLootUIFxConfig : UIFxConfig
    {
        public PlayerLoot PlayerLoot;

        public PlayerLootUIFxConfig(PlayerLoot playerLoot)
        {
            PlayerLoot = playerLoot;
        }
    }
}
