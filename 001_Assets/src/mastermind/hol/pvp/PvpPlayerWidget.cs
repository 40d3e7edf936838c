/*
 * Shows a PvP player's name, power and league, and hides the whole widget when there is no player.
 * The league comes from static data by the player's league id. Its icon is applied once the atlas
 * holding that sprite has loaded.
 */
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using UnityEngine;

namespace mastermind.hol.pvp
{
	public class PvpPlayerWidget : MonoBehaviour
	{
		#region Prefab Bound Variables

		[SerializeField] public UILabel PlayerNameLabel;
		[SerializeField] public UILabel PlayerPowerLabel;
		[SerializeField] public UILabel PlayerLeagueLabel;
		[SerializeField] public UISprite PlayerLeagueIcon;

		#endregion

		#region Populate Methods

		public void PopulatePlayer(Player player)
		{
			gameObject.SetActive(player != null);
			if (player != null)
			{
				// Encoding is turned off so the display name is shown as typed, not parsed for
				// markup.
				PlayerNameLabel.supportEncoding = false;
				PlayerNameLabel.text = player.DisplayPlayerName;
				// Power is read from RemoteDataModel, not from the player passed in.
				PlayerPowerLabel.text = NumberFormatter.Format(RemoteDataModel.Instance.GetPlayerPower());
				var pvpLeague = StaticDataModel.Instance.Get<IStaticPvpLeague>(player.StaticLeagueId, null);
				PlayerLeagueLabel.SetKey(pvpLeague.DisplayName);

				if (pvpLeague.Icon != null)
				{
					AtlasLoader.Instance.LoadAtlasForSprite(pvpLeague.Icon, atlas =>
					{
						PlayerLeagueIcon.atlas = atlas;
						PlayerLeagueIcon.spriteName = pvpLeague.Icon;
					});
				}
			}
		}

		#endregion
	}
}
