/*
 * Display data for one how-to-get entry: its static model together with a settable dungeon, in-app
 * purchase, item and leaderboard that relate to it.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard;

namespace Assets.scripts.mastermind.hol.popups.howtoget
{
    public interface IHowToGetDisplayModel : IHolModel
    {
        IStaticDungeon Dungeon { get; set; }
        IStaticIap Iap { get; set; }
        IStaticItem Item { get; set; }
        IStaticLeaderboard Leaderboard { get; set; }
        IStaticHowToGet StaticModel { get; set; }
    }
}
