/*
 * A read-only contract for one home news row on IStaticLimitedModel: title, description, image,
 * display order, a button's text, function and target, and a shown count.
 */
using mastermind.hol.gamedata.models.error;

namespace mastermind.hol.gamedata.models.news
{
    /// <summary>
    /// A row of the home_news table.
    /// </summary>
    public interface IStaticHomeNews : IStaticLimitedModel
    {
        string Title { get; }
        string Description { get; }
        string Image { get; }
        int DisplayOrder { get; }
        string ButtonText { get; }
        ButtonFunction ButtonFunction { get; }
        int ButtonFunctionTarget { get; }
        int NumTimesShown { get; }
    }
}
