/*
 * Popup view that fills one label with a player's name and level through a localized key;
 * CanDismiss always reports false.
 */
using Assets.scripts.mastermind.UI;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.gamedata.models.player;

namespace Assets.scripts.mastermind.hol.gamecenter.view
{
	public class LinkGameCenterPopupView : PopupView
	{
		[SerializeField]
		public UILabel PlayerLabel;

		[SerializeField]
		public UIButton CancelButton;

		[SerializeField]
		public UIButton LinkButton;

        public override bool CanDismiss { get { return false; } }

		public void Populate(PlayerInfo p)
		{
			// Encoding is off so markup-like characters in the name print as text instead of being
			// parsed as label formatting.
			PlayerLabel.supportEncoding = false;
			PlayerLabel.SetKey("LINKPLAYER_PLAYERINFO", p.DisplayPlayerName, ((long)p.Level).Format());
		}
    }
}
