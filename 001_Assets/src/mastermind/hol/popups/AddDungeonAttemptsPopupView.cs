/*
 * Popup view that sets a dungeon's attempt-reset cost once and rebuilds its description every
 * frame, so the countdown stays current.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.popups
{
    using Assets.scripts.mastermind.UI;
    using UnityEngine;
	
    public class AddDungeonAttemptsPopupView : PopupView
    {
        [SerializeField]
        public UILabel DescriptionLabel;
        [SerializeField]
        public UILabel CostLabel;
        [SerializeField]
        public UIButton BuyAttemptsButton;
		
        internal IStaticDungeon StaticDungeon;
        private string _clientString;
        private DungeonCooldownInfo _dungeonCooldownInfo;

        /// <summary>
        /// Populate must run before the first Update, which reads the dungeon and cooldown info
        /// stored here; clientString is a localization key.
        /// </summary>
        public void Populate(IStaticDungeon dungeon, DungeonCooldownInfo dungeonCooldownInfo, string clientString = "ADD_ATTEMPTS_MSG")
        {
            StaticDungeon = dungeon;
            _clientString = clientString;
            _dungeonCooldownInfo = dungeonCooldownInfo;
            CostLabel.text = dungeon.ResetAttemptsCost.Amount.ToString();
        }


        protected override void Update()
        {
            base.Update();
            
            // Placeholders: {0} is attempts per recurrence, {1} is resets left and {2} is the time
            // until the Harvest Dungeons event starts. Example: 3 resets allowed with 1 used gives
            // 2.
            DescriptionLabel.text = string.Format(LocalizationModel.Instance.Get(_clientString), StaticDungeon.MaxNumAttemptsPerRecurrence, StaticDungeon.GetMaxNumResetsPerRecurrence(RemoteDataModel.Instance.Player) - _dungeonCooldownInfo.GetCurrentRecurrenceNumResets(), StaticEventDataModel.Instance.GetTimeTillStart("Harvest Dungeons"));
        }
    }
}
