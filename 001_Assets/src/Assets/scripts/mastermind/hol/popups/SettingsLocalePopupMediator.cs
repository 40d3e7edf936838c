/*
 * Lets the player pick a display language. On register the mediator lists the available cultures
 * with the current one first; each toggle only records the chosen name, and the choice is applied
 * on close, where a changed culture is written to LocalizationModel and GameDataUpdatedSignal
 * tells the rest of the game to refresh.
 */
using System;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.localization;
using System.Globalization;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.settings;
using mastermind.hol.common;
using mastermind.hol.main;

namespace Assets.scripts.mastermind.hol.popups
{
    public class SettingsLocalePopupMediator : Mediator
    {
        [Inject]
        public SettingsLocalePopupView View { get; set; }

        [Inject]
        public IPopupManager PopupManager { get; set; }

        private string _selectedLocale;

		public override void OnRegister ()
		{
			base.OnRegister();
			View.CloseTapped.AddListener(OnClose);
            View.SettingsListView.ToggledListSignal.AddListener(OnSettingsToggled);
            RefreshCultureInfos();
		}

		public override void OnRemove()
		{
			View.CloseTapped.RemoveListener(OnClose);
            View.SettingsListView.ToggledListSignal.RemoveListener(OnSettingsToggled);
            base.OnRemove();
		}

		private void OnClose()
		{
            bool localeChanged = false;

            if (_selectedLocale != null)
            {
                var cultureInfos = StaticTranslation.CultureInfos();
                CultureInfo selectedCulture = null;

                foreach (var culture in cultureInfos)
                {
                    // Cultures are matched by the same text the view shows, the native name before
                    // its first '(', so "English (United States)" matches "English "; the first
                    // culture sharing that text wins.
                    if (culture.NativeName.Split('(')[0] == _selectedLocale)
                    {
                        selectedCulture = culture;
                        break;
                    }
                }

                if (selectedCulture != null)
                {
                    var currentCulture = LocalizationModel.Instance.CultureInfo;
                    if (!currentCulture.Equals(selectedCulture))
                    {
                        LocalizationModel.Instance.CultureInfo = selectedCulture;
                        localeChanged = true;
                    }
                }
            }
                        
            // With no toggle, no match, or the same culture as before, nothing is dispatched.
            if (localeChanged)
            {
                var context = Context.firstContext as SignalContext;
                if (context != null)
                    context.injectionBinder.GetInstance<GameDataUpdatedSignal>().Dispatch();
            }
		}

        private void RefreshCultureInfos()
        {
            var infos = StaticTranslation.CultureInfos();

            var mine = new CultureInfo(LocalizationSettings.Instance.Settings.CultureInfoName);
            // Removing the equal entry before inserting at 0 keeps the list free of a duplicate of
            // the current culture.
            infos.Remove(mine);
            infos.Insert(0, mine);

            View.Populate(infos);
        }

        void OnSettingsToggled(string key, List<string> values)
        {
            // Only the first toggled value is kept as the selection.
            _selectedLocale = values.First();
        }
    }
}
