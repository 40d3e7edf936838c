using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// Icons for the experience and loot-chest rewards a dungeon shows: the display icons of the
    /// items whose ids the game props "player_xp_item_id" and "loot_chest_id" name.
    /// </summary>
    public static class StaticLootDataModel
    {
        public static string Player_XpItemId
        {
            get { return IconOfItem("player_xp_item_id"); }
        }

        public static string LootChestId
        {
            get { return IconOfItem("loot_chest_id"); }
        }

        private static string IconOfItem(string gamePropKey)
        {
            IStaticItem item = StaticDataModel.Instance.Get<IStaticItem>(StaticGameProp.IntEntry(gamePropKey));
            return item != null && item.DisplayIcon != null ? item.DisplayIcon : string.Empty;
        }
    }
}
