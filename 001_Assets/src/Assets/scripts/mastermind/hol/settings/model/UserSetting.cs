using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Preferences = mastermind.hol.persistence.Preferences;

namespace Assets.scripts.mastermind.hol.settings.model
{
    /// <summary>
    /// Stored user preferences; only members marked JsonProperty carry the attribute, and each
    /// DisplayName names the localization key of its settings row.
    /// </summary>
    public class UserSetting
    {
        /// <summary>
        /// copy of the default user setting, should build for all new setting
        /// </summary>
        public UserSetting()
        {
            SfxEnabled = true;
            BgmEnabled = true;
            ShowDamageHealNumbers = false;
	        ShowCritResistMissText = true;
	        ShowAllyCritResistMissText = false;
	        ShowSkillButtonText = true;
            // Dictionaries start empty rather than null so callers can index or add without a null
            // check.
            LimitedDungeonLocations = new Dictionary<string, int>();
            HarvesterMineLocations = new Dictionary<string, int>();
            BattleMineLocations = new Dictionary<string, int>();
            SceneIntroSessionCount = new Dictionary<string, int>();
            HomeNewsPopupShownCount = new Dictionary<int, int>();
        }
		
        [JsonProperty]
        [DisplayName("SETTINGS_SFX")]
        public bool SfxEnabled { get; set; }
        
		[JsonProperty]
		[DisplayName("SETTINGS_BGM")]
        public bool BgmEnabled { get; set; }

		[JsonProperty]
		[DisplayName("SETTINGS_SHOWDAMAGE")]
        public bool ShowDamageHealNumbers { get; set; }

		[JsonProperty]
		[DisplayName("SETTINGS_SHOWCRIT")]
	    public bool ShowCritResistMissText { get; set; }

	    [JsonProperty]
	    [DisplayName("SETTINGS_SHOWCRIT_ALLY")]
	    public bool ShowAllyCritResistMissText { get; set; }

		[JsonProperty]
	    [DisplayName("SETTINGS_SHOWSKILL")]
	    public bool ShowSkillButtonText { get; set; }

	    /// <summary>
        ///  The store of the limited dungeon locations <dungeonId, timeToDisplay>
        /// </summary>
        public Dictionary<string, int> LimitedDungeonLocations { get; set; }

        /// <summary>
        ///  The store of the harvester mine locations <mineId, timeToDisplay>
        /// </summary>
        public Dictionary<string, int> HarvesterMineLocations { get; set; }

        /// <summary>
        ///  The store of the battle mine locations <mineId, timeToDisplay>
        /// </summary>
        public Dictionary<string, int> BattleMineLocations { get; set; }

	    /// <summary>
	    /// Fixed to true with no setter, so it cannot be changed or stored as a preference.
	    /// </summary>
	    public bool ShowCombatSkillText
	    {
		    get { return true; }
	    }

        public Dictionary<string, int> SceneIntroSessionCount { get; set; }

        public Dictionary<int, int> HomeNewsPopupShownCount { get; set; }

        public bool GooglePlayExplicitSignout { get; set; }
    }
}
