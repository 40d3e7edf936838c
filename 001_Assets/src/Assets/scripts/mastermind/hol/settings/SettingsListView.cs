/*
 * Builds a single-choice list as a one-column table of SettingsBoolView rows, optionally headed by
 * a label row whose toggle is hidden. The first option starts selected. Tapping another option
 * moves it to the front of the shared list and dispatches ToggledListSignal with the key and that
 * list. Populate needs Awake to have found or added the UITable first.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.util;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.settings
{
    public class SettingsListView : MonoBehaviour
    {
        /// <summary>
        /// This is shared by all instances, and each Populate increments it, so each populated list
        /// gets its own toggle group number.
        /// </summary>
        private static int toggleId = 2;

        private UITable _table;
        private string _key;
        private List<string> _list;

        public int ListWidth { get; set; }

        internal Signal<string, List<string>> ToggledListSignal = new Signal<string, List<string>>();
        
        protected void Awake()
        {
            var table = gameObject.GetComponent<UITable>();
	        if (table != null)
	        {
		        _table = table;
	        }
	        else
	        {
		        _table = gameObject.AddComponent<UITable>();
		        _table.columns = 1;
		        _table.pivot = UIWidget.Pivot.Top;
		        _table.cellAlignment = UIWidget.Pivot.Top;
	        }
        }

        public void Populate(string key, List<string> list)
        {
            _key = key;
            _list = list;

            // The rows must be added to a cleared table, or old rows would stay next to the new
            // ones.
            toggleId++;
			
            _table.gameObject.ClearChildren();

			var settingsBoolViewPrefab = Resources.Load<GameObject>("scenes/settings/SettingsBoolView");
			if ( !string.IsNullOrEmpty(key) )
			{
				var go = NGUITools.AddChild(_table.gameObject, settingsBoolViewPrefab);
				var settingsBoolView = go.GetComponent<SettingsBoolView>();
				settingsBoolView.Label.text = key;
				settingsBoolView.Toggle.gameObject.SetActive(false);
			}

			for (int i = 0; i < list.Count; i++)
            {
                // Index 0 starts selected, which matches OnButtonTapped always moving the chosen
                // option to the front.
                var initSelection = i==0;
                var option = list[i];

                var addedGo = NGUITools.AddChild(_table.gameObject, settingsBoolViewPrefab);
                var settingsBoolView = addedGo.GetComponent<SettingsBoolView>();

                if (ListWidth > 0)
				{
					settingsBoolView.GetComponent<UIWidget>().width = ListWidth;
				}

                settingsBoolView.Toggle.group =toggleId;
                settingsBoolView.ToggledSignal.AddListener(OnButtonTapped);
                settingsBoolView.Populate(option, initSelection);
            }
            
            _table.Reposition();
        }
        
        private void OnButtonTapped(SettingsBoolView settingsBoolView)
        {
            // Acts only on the toggle that is now on; a toggle switching off in the group is
            // ignored.
            if (!settingsBoolView.Toggle.value) return;
            
            // Mutates the caller's list in place. For example, tapping c in [a, b, c] gives [c, a,
            // b].
            _list.Remove(settingsBoolView.Key);
            _list.Insert(0, settingsBoolView.Key);
            ToggledListSignal.Dispatch(_key, _list);
        }
    }
}
