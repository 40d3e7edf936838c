using System.Linq;
using mastermind.hol.gamedata.models.localization;

/// <summary>
/// Localized text for labels: the key and every string argument are looked up in the current
/// locale, then the arguments are formatted into the key's text.
/// </summary>
public static class UILabelExtensions
{
	public static void SetKey(this UILabel label, string key, params object[] args)
	{
		object[] localizedArgs = args.Select(arg => arg is string ? LocalizationModel.Instance.Get((string)arg) : arg).ToArray();
		string text = LocalizationModel.Instance.Get(key);
		label.text = localizedArgs.Length > 0 ? string.Format(text, localizedArgs) : text;
	}
}
