/*
 * Builds the app-settings picker shown before login. On enable it adds one SettingsListView row
 * per AppSettings option whose type is a list of server configs or a list of strings, and each
 * toggle writes straight back to AppSettings. Tapping OK reports the login stage to the loading
 * progress signal and raises OkTappedSignal.
 */
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.main;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.signal.impl;
using Assets.scripts.mastermind.hol.settings;
using Assets.scripts.mastermind.UI;

namespace Assets.scripts.mastermind.hol.popups
{
	public class ServerPickerPopupView : PopupView
    {
		[SerializeField] public UITable AppSettingsTable;
		
		internal Signal OkTappedSignal = new Signal();

        protected override void OnEnable()
        {
            base.OnEnable();

			// The progress signal is dispatched only when the first context is a SignalContext;
			// otherwise this step is skipped.
			var context = Context.firstContext as SignalContext;
			if (context != null)
				context.injectionBinder.GetInstance<LoadingProgressSignal>().Dispatch(LoadingSequence.ShowAppSettings);

            foreach ( var option in AppSettings.Instance.All() )
            {
                if ( option.PropertyType == typeof(List<ServerConfig>) )
                {
                    var go = NGUITools.AddChild( AppSettingsTable.gameObject );
                    var settingsList = go.AddComponent<SettingsListView>();
                    // Server config rows show only the config names; the chosen name comes back
                    // through OnAppSettingsServerConfigChange.
                    settingsList.Populate( option.Name, AppSettings.Instance.Get<List<ServerConfig>>( option.Name ).Select( x => x.Name ).ToList() );
                    settingsList.ToggledListSignal.AddListener( OnAppSettingsServerConfigChange );
                }
                else if (option.PropertyType == typeof(List<string>))
                {
                    var go = NGUITools.AddChild(AppSettingsTable.gameObject);
                    var settingsList = go.AddComponent<SettingsListView>();
                    // String lists get a fixed width of 550; server rows keep the view's default.
                    settingsList.ListWidth = 550;
                    settingsList.Populate( option.Name, AppSettings.Instance.Get<List<string>>( option.Name ) );
                    settingsList.ToggledListSignal.AddListener( OnAppSettingsListChange );
                }
            }
        }

        void OnAppSettingsListChange(string key, List<string> list)
        {
            AppSettings.Instance.Set( key, list );
        }

        /// <summary>
        /// Selection is stored by order: the config whose name matches the first toggled entry is
        /// moved to index 0, for example picking B in [A, B, C] saves [B, A, C].
        /// </summary>
        void OnAppSettingsServerConfigChange( string key, List<string> list )
        {
            var serverConfigList = AppSettings.Instance.Get<List<ServerConfig>>(key);
            var currentServerConfig = serverConfigList.FirstOrDefault( x => x.Name == list[0] );
            serverConfigList.Remove( currentServerConfig );
            serverConfigList.Insert(0, currentServerConfig);
            AppSettings.Instance.Set( key, serverConfigList );
        }

		public void OnOkTapped()
		{
			var context = Context.firstContext as SignalContext;
			if (context != null)
				context.injectionBinder.GetInstance<LoadingProgressSignal>().Dispatch(LoadingSequence.Login);
			OkTappedSignal.Dispatch();
		}
	}
}
