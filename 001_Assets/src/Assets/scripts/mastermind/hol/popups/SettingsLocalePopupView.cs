/*
 * Shows the given cultures in one list, labelled by each native name up to its first '(', with an
 * empty key for the list.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.scripts.mastermind.hol.settings;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.popups
{
    public class SettingsLocalePopupView : PopupView
    {
        [UnityEngine.SerializeField] public SettingsListView SettingsListView;

        public void Populate(List<CultureInfo> cultureInfos)
        {
          SettingsListView.Populate(string.Empty,  cultureInfos.Select(x => x.NativeName.Split('(')[0]).ToList());
        }
    }
}
