/*
 * One selectable rank row in the change-rank popup. It shows the rank's name and description,
 * checks itself when the member already holds that rank, and reports toggle changes through
 * OnChange.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using mastermind.hol.gamedata.models.guild;

namespace Assets.scripts.mastermind.hol.guild.popups
{
    public class GuildChangeRankCellView : UnityEngine.MonoBehaviour
    {
        [SerializeField]
        public UILabel Name;
        [SerializeField]
        public UILabel Description;
        [SerializeField]
        public UIToggle Toggle;
        [SerializeField]
        public UnityEngine.GameObject Line;
        [SerializeField]
        public UISprite CheckboxBg;

        internal IStaticGuildRank Rank;

        internal Signal<IStaticGuildRank, bool> OnChange = new Signal<IStaticGuildRank, bool>();

        public void Populate(IStaticGuildRank rank, GuildMember guildMember, GuildMember player)
        {
            this.Rank = rank;
            this.Name.SetKey(rank.DisplayName);
            this.Description.SetKey(rank.Description);
            this.Description.ProcessText();

            Toggle.value = rank.Rank == guildMember.RankId;
            Toggle.Set(Toggle.value);

            // The row is editable only when the viewer's RankId is a smaller number than this
            // rank, or the viewer's RankId is 1. Other rows get a grey checkbox, a disabled toggle
            // and no change listener.
            if (player.RankId < rank.Rank || player.RankId == 1) {
                Name.color = new UnityEngine.Color(160/255f, 130/255f, 70/255f);
                Toggle.enabled = true;
                EventDelegate.Add(Toggle.onChange, OnToggleChanged);
            } else {
                CheckboxBg.color = new UnityEngine.Color(140/255f, 140/255f, 140/255f);
                Toggle.enabled = false;
            }
        }

        private void OnToggleChanged()
        {
            // Fires for both checking and unchecking, passing the new toggle state along.
            OnChange.Dispatch(Rank, Toggle.value);
        }
    }
}
