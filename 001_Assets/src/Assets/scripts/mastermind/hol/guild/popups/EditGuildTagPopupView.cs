/*
 * Guild tag input popup that shows a localized hint when there is no tag and clears the hint once
 * the player selects the field.
 */
using UnityEngine;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.localization;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class EditGuildTagPopupView : PopupView
    {
        [SerializeField]
        public UIInput GuildTagInput;
        [SerializeField]
        public UIButton EditButton;

        /// <summary>
        /// A non-empty tag is shown as is in the normal style; otherwise the hint text appears in
        /// the instruction style.
        /// </summary>
        public void Populate(string existingGuildTag) {
            string newStyle = "input_label";
            if (string.IsNullOrEmpty(existingGuildTag)) {
                newStyle = "input_instruction_label";
                GuildTagInput.value = LocalizationModel.Instance.Get("EDIT_GUILD_TAG_INPUT");
            }
            else {
                GuildTagInput.value = existingGuildTag;
            }

            GuildTagInput.label.GetComponent<MMStyledComponent>().LabelStyle = newStyle;
        }

        protected override void Update()
        {
            base.Update();

            // Runs every frame. Selecting the field while it still holds the hint empties it and
            // restores the normal style, so the player types into an empty field.
            if (GuildTagInput.isSelected && GuildTagInput.value == LocalizationModel.Instance.Get("EDIT_GUILD_TAG_INPUT"))
            {
                GuildTagInput.label.GetComponent<MMStyledComponent>().LabelStyle = "input_label";
                GuildTagInput.value = string.Empty;
            }
        }
    }
}
