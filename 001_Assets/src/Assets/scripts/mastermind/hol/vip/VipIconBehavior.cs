/*
 * Passes the player and the icon size to VipUtil.LoadVipIcon, which fills the Icon sprite; call
 * Populate again whenever the player changes, as VipHomeButtonMediator does.
 */
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.player;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.vip
{
    /// <summary>
    /// Shows a player's VIP badge.
    /// </summary>
    public class VipIconBehavior : MonoBehaviour
    {
        [SerializeField]
        public MMAsyncSprite Icon;

        public void Populate(Player player, VipIconSize size)
        {
            VipUtil.LoadVipIcon(Icon, player, size);
        }
    }
}
