/*
 * Picks the sprite name for a VIP level's badge and loads it into an async sprite. The Player
 * overloads just pass on the player's StaticVipLevel.
 */
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models.player;

namespace Assets.scripts.mastermind.hol.vip
{
    public static class VipUtil
    {
        public static string VipSpriteName(VipIconSize size, Player player)
        {
            return VipSpriteName(size, player.StaticVipLevel);
        }   
        
        public static string VipSpriteName(VipIconSize size, IStaticVipLevel vipLevel)
        {
            // A non-empty Icon wins; otherwise the name is built from the level, so level 3 gives
            // "vip_badge_3".
            if (!string.IsNullOrEmpty(vipLevel.Icon))
            {
                return vipLevel.Icon;
            } 
            
            return string.Format("vip_badge_{0}", vipLevel.Level);
        }

        public static void LoadVipIcon(UI.MMAsyncSprite sprite, Player player, VipIconSize size)
        {
            LoadVipIcon(sprite, player.StaticVipLevel, size);
        }

        public static void LoadVipIcon(UI.MMAsyncSprite sprite, IStaticVipLevel vipLevel, VipIconSize size)
        {
            sprite.PopulateAsyncSprite(VipSpriteName(size, vipLevel));
        }
    }
}
