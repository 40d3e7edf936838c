/*
 * Fills one raiders list cell from a castle: the player's name, a health bar and a name colour. It
 * also keeps the castle in Castle, which the cell's mediator reads to open that player's info when
 * the cell is tapped.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.hol.gamedata.models.castles;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using Assets.scripts.mastermind.UI;
using Assets.scripts.mastermind.hol.common.view;

namespace Assets.scripts.mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleRaidersCellView : View
    {
        [SerializeField] public UILabel PlayerNameLabel;
        [SerializeField] public HolProgressBar HealthProgressBar;
        [SerializeField] public UIButton Button;

        internal KohCastle Castle = null;

        public void Populate(KohCastle castle)
        {
            Castle = castle;
            PlayerNameLabel.text = castle.DisplayPlayerName;

            var guildId = castle.GuildId;
            // Blue means the castle belongs to the local player's guild. When the player has no
            // guild, the first check fails, so every castle counts as not a member and is shown
            // red.
            var isMember = RemoteDataModel.Instance.Guild != null && guildId == RemoteDataModel.Instance.Guild.Id;
            var stylable = PlayerNameLabel.GetComponent<MMStyledComponent>();
            stylable.LabelStyle = isMember ? "content_header_label_blue" : "content_header_label_red";

            HealthProgressBar.SetPercent(castle.GetHealthPercent(), false);
        }
    }
}
