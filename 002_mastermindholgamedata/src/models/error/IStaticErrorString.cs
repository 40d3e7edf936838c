/*
 * Read-only view of an error_string row: an error Code with title, body and button text, a
 * ButtonFunction plus an integer target, a Dismissable flag and an icon.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.error
{
    /// <summary>
    /// A row of the error_string table.
    /// </summary>
    public interface IStaticErrorString : IStaticModel
    {
        string Code { get; }
        string TitleText { get; }
        string BodyText { get; }
        string ButtonText { get; }
        ButtonFunction ButtonFunction { get; }
        int ButtonFunctionTarget { get; }
        bool Dismissable { get; }
        string Icon { get; }
    }
}
