/*
 * Polls the keyboard every frame. Escape always dispatches a navigate-back signal. Outside
 * production, several Left Alt combos also run debug actions: cycling the UI culture, printing
 * missing localization keys, re-dispatching the game-data-updated signal, or starting third-party
 * login.
 */
using System;
using System.Text;
using UnityEngine;
using mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.main;
using mastermind.hol.common;
using Assets.scripts.mastermind.hol.gamecenter;
using mastermind.hol.gamedata.models.localization;

namespace Assets.scripts.mastermind.hol.util
{
    public class MMKeyboardInputHandler : MonoBehaviour
    {
        /// <summary>
        /// int.MinValue is a sentinel meaning the culture index has not yet been read from the
        /// current culture.
        /// </summary>
        int _currentIndex = int.MinValue;

        protected void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape)) {
                // The signal is dispatched only if the first context is a SignalContext; otherwise
                // Escape does nothing.
                var context = strange.extensions.context.impl.Context.firstContext as SignalContext;
                if (context != null) {
                    context.injectionBinder.GetInstance<NavigateBackSignal>().Dispatch();
                }
            }

            if (!AppSettings.Instance.IsProdEnv()) {
                // Each combo needs Left Alt and its second key to go down in the same frame,
                // because GetKeyDown is true only in the frame a key is pressed.
                CheckDebugKeyboardInput();
            }
        }

        /// <summary>
        /// The debug key combinations, checked each frame outside production.
        /// </summary>
        void CheckDebugKeyboardInput ()
        {
            // check cheat for language selection; left alt + space
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Space)) {
                var cultures = StaticTranslation.CultureInfos();
                if (_currentIndex == int.MinValue) {
                    // Only the first press reads the current culture. Later presses continue from
                    // the stored index, even if the culture was changed some other way. If the
                    // culture isn't in the list, IndexOf gives -1, so the first press selects
                    // index 0.
                    _currentIndex = cultures.IndexOf(LocalizationModel.Instance.CultureInfo);
                }
                // Wraps around: with 3 cultures, index 2 becomes Mod(3, 3) = 0.
                _currentIndex = MathUtil.Mod(_currentIndex + 1, cultures.Count);
                var nextCultureInfo = cultures[_currentIndex];
                LocalizationModel.Instance.CultureInfo = nextCultureInfo;
            }

            // check cheat for logging missing localizations; left alt + m
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.M)) {
                var sb = new StringBuilder();
                foreach (var missing in LocalizationModel.Instance.LocalizationMisses) {
                    sb.AppendFormat("{0}\n", missing);
                }
                Debug.Log(sb);
            }

            // check cheat for game data update; left alt + d
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.D)) {
                var context = strange.extensions.context.impl.Context.firstContext as SignalContext;
                if (context != null) {
                    context.injectionBinder.GetInstance<GameDataUpdatedSignal>().Dispatch();
                }
            }

            // check cheat for autheticating with game center or google play; left alt + a
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.A))
            {
                Debug.Log("MMThirdPartyLoginBridge Authenticate");
                MMThirdPartyLoginBridge.Instance.Authenticate (false);
            }
		}
    }
}
