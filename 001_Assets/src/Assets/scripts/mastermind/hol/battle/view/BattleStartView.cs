/*
 * Presents the battle-start overlay, with a title, a header and a subheader prompt that fade in
 * one after another, plus buttons for click-anywhere, retreat, autobattle, header info and the
 * replay camera. The public Show works out its arguments from the game mode, the battle runner and
 * the debug settings. The private Show then hides the object, sets up every widget at zero alpha
 * and reactivates it before starting the tweens. AutoBattleUiEnabled records whether the overlay
 * is in autobattle state; Show, Hide and ShowAutobattleUi set it, and BattleStartMediator reads
 * it. Hide keeps the subheader visible while autobattling and otherwise fades it out and
 * deactivates the object.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.replaykit;
using Assets.scripts.mastermind.hol.settings.model;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.model;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.tutorial;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace Assets.scripts.mastermind.hol.battle.view
{
    public class BattleStartView : View
    {
        /// <summary>
        /// Assigned in the Unity inspector; BattleStartMediator subscribes to the onClick lists of
        /// the buttons.
        /// </summary>
        [SerializeField] public UILabel TitleLabel;
        [SerializeField] public UILabel HeaderLabel;
        [SerializeField] public UIButton HeaderInfoButton;
        [SerializeField] public UIWidget TitleContainer;
        [SerializeField] public UIWidget HeaderContainer;
        [SerializeField] public UIWidget SubheaderContainer;
        [SerializeField] public UILabel SubHeaderLabel;
        [SerializeField] public UIButton ClickAnywhere;
        [SerializeField] public UIButton RetreatButton;
        [SerializeField] public UIButton AutoBattleButton;
        [SerializeField] public UIButton CameraButton;
        [SerializeField] public UISprite CameraButtonSlash;

        /// <summary>
        /// Set by Show, Hide and ShowAutobattleUi; the mediator checks it on leader selection to
        /// decide whether to hide the overlay.
        /// </summary>
        internal bool AutoBattleUiEnabled;

        public void Show(BattleRunner battleRunner, IDungeonModel dungeonModel, int battleSpeed, bool clickAnywhere = false, bool retreatAvailable = false)
        {
            // The autobattle button appears when the game mode allows autobattle or the speedup
            // debug flag is set; header info appears only when an opponent player id exists.
            Show(dungeonModel.GameMode.GetBattleTitle(battleRunner), dungeonModel.GameMode.GetBattleStartHeader(battleRunner), dungeonModel.GameMode.CanAutoBattle || BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowSpeedupUi), battleRunner.BattleModel.IsAutobattling, clickAnywhere, retreatAvailable, (dungeonModel.GameMode.OpponentPlayerId != null), battleSpeed);
        }

        private void Show(string title, string header, bool canAutoBattle, bool isAutoBattling, bool clickAnywhere, bool retreatAvailable, bool headerInfoAvailable, int battleSpeed)
        {
            // The object stays inactive while labels and buttons are configured and is reactivated
            // only after everything is set.
            gameObject.SetActive(false);

            AutoBattleUiEnabled = isAutoBattling;

            ClickAnywhere.gameObject.SetActive(clickAnywhere);
            RetreatButton.gameObject.SetActive(retreatAvailable);
            AutoBattleButton.gameObject.SetActive(canAutoBattle);
            HeaderInfoButton.gameObject.SetActive(headerInfoAvailable);
            // Needs both the static replay property and ReplayKit availability.
            CameraButton.gameObject.SetActive(StaticGameProp.EnableBattleReplays && MMReplayKitBridge.Instance.IsReplayKitAvailable());
            UpdateCameraButton();

            // The containers start fully transparent so the tweens below fade them in from zero.
            TitleContainer.alpha = 0.0f;
            HeaderContainer.alpha = 0.0f;
            SubheaderContainer.alpha = 0.0f;

            const float delay = 0.5f;
            // Prompt priority goes click-anywhere first, then autobattle, then hero selection. For
            // example, with clickAnywhere and isAutoBattling both true, the click-anywhere key is
            // shown and the autobattle button keeps the state set from canAutoBattle.
            if (clickAnywhere)
                SubHeaderLabel.SetKey("BATTLE_CLICKANYWHERE");
            else if (isAutoBattling)
            {
                SubHeaderLabel.SetKey("BATTLE_AUTO_BATTLE_ACTIVE");
                // While autobattling, the autobattle button is hidden even when canAutoBattle
                // activated it above.
                AutoBattleButton.gameObject.SetActive(false);
            }
            else
                SubHeaderLabel.SetKey("BATTLE_SELECT_HERO");

            TitleLabel.supportEncoding = false; //Disabling encoding due to [ùõô] getting encoded weirdly. Probably a NGUI bug.
            TitleLabel.text = title;
            HeaderLabel.text = header;

            gameObject.SetActive(true);
            // The third argument is 0.5 divided by battleSpeed, so each fade is 0.25 at speed 2.
            // The fourth argument steps 0.5, 0.65 and 0.8, so the title, the header and the
            // subheader appear in that order.
            TweenUtil.TweenAlpha(TitleContainer.gameObject, 1.0f, 0.5f / battleSpeed, delay);
            TweenUtil.TweenAlpha(HeaderContainer.gameObject, 1.0f, 0.5f / battleSpeed, delay + 0.15f);
            TweenUtil.TweenAlpha(SubheaderContainer.gameObject, 1.0f, 0.5f / battleSpeed, delay + 0.3f);
        }

        public void UpdateCameraButton()
        {
            // The slash is shown when replay recording is off; the value is read from the
            // DungeonModel singleton.
            CameraButtonSlash.gameObject.SetActive(!DungeonModel.Instance.RecordBattleReplay);
        }

        public void Hide(bool isAutoBattling)
        {
            // The flag is updated even when the object is already inactive, before the early
            // return.
            AutoBattleUiEnabled = isAutoBattling;
            if (!gameObject.activeSelf)
                return;

            // The interactive buttons are switched off at once so they can't be clicked during the
            // fade.
            RetreatButton.gameObject.SetActive(false);
            ClickAnywhere.gameObject.SetActive(false);
            AutoBattleButton.gameObject.SetActive(false);
            CameraButton.gameObject.SetActive(false);

            TweenUtil.TweenAlpha(TitleContainer.gameObject, 0.0f, 0.01f, 0.01f);
            TweenUtil.TweenAlpha(HeaderContainer.gameObject, 0.0f, 0.01f, 0.01f);

            // While autobattling, the subheader stays on screen with the autobattle text and the
            // object stays active. Otherwise the subheader fades and its completion callback
            // deactivates the whole overlay.
            if (isAutoBattling)
                SubHeaderLabel.SetKey("BATTLE_AUTO_BATTLE_ACTIVE");
            else
            {
                TweenUtil.TweenAlpha(SubheaderContainer.gameObject, 0.0f, 0.02f, 0.01f, () => gameObject.SetActive(false));
            }
        }

        public void ShowAutobattleUi()
        {
            // Only the subheader is faded in here; the title and header keep whatever alpha they
            // already had.
            AutoBattleUiEnabled = true;
            SubHeaderLabel.SetKey("BATTLE_AUTO_BATTLE_ACTIVE");
            gameObject.SetActive(true);
            TweenUtil.TweenAlpha(SubheaderContainer.gameObject, 1, 0.5f, 1.3f);
        }
    }
}
