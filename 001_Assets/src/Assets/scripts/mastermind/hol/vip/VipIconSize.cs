/*
 * Which size of VIP badge to load: the home screen's or the popups'.
 */
namespace Assets.scripts.mastermind.hol.vip
{
    public enum VipIconSize
    {
        Home,
        Popups
    }
}
