/*
 * Shows a PvP league result. The promoted flag chooses between the "promoted to" object and the
 * "placed in" object. The league's display name is set as a localization key. The icon's atlas is
 * loaded asynchronously, and the icon is skipped when no LeagueIcon is assigned.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.pvp;
using UnityEngine;

namespace mastermind.hol.popups
{
    public class PvpLeaguePromotionView : PopupView
    {
        [SerializeField] public UnityEngine.GameObject PromotedToLabel;
        [SerializeField] public UnityEngine.GameObject PlacedInLabel;
        [SerializeField] public UILabel LeagueLabel;
        [SerializeField] public UISprite LeagueIcon;

        public void ShowLeaguePromotion(IStaticPvpLeague league, bool promoted)
        {
            PromotedToLabel.SetActive(promoted);
            PlacedInLabel.SetActive(!promoted);
            this.LeagueLabel.SetKey(league.DisplayName);

            if (LeagueIcon != null)
            {
                // The atlas is assigned before the sprite name inside the load callback, so the
                // sprite is looked up in the newly loaded atlas.
                AtlasLoader.Instance.LoadAtlasForSprite(league.Icon, atlas =>
                {
                    LeagueIcon.atlas = atlas;
                    LeagueIcon.spriteName = league.Icon;
                });
            }
        }
    }
}
