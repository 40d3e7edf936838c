using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.common;
using mastermind.hol.worldmap;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.worldmap.commands;
using mastermind.hol.gamedata.models.property;
using Assets.scripts.mastermind.hol.nav.topbar;
using mastermind.gamedata.models.common;
using mastermind.gamedata.models.castles;
using Assets.scripts.mastermind.hol.common.commands;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.worldmap_castle.models;
using strange.extensions.command.impl;
using UnityEngine;
using mastermind.gamedata.util;

namespace mastermind.hol.worldmap_castle.commands
{
	/// <summary>
	/// Decides what happens when the castle world map starts. The branches are checked in order,
	/// and the first match wins: an error popup if the event is inactive, an error popup for a
	/// guild-type event when the player has no guild, a deep link to an active given castle, or an
	/// intro popup when one is requested. If none match, the acts load directly. After either error
	/// popup or the intro popup, loading the acts waits for the popup to be dismissed, through a
	/// dismiss callback.
	/// </summary>
	public class WorldMapCastleStartupCommand : Command
	{
		/// <summary>
		/// These are the intro popup codes; the guild code is used when the event type is Guild.
		/// </summary>
		private const string IntroCode = "WORLD_MAP_CASTLE_INTRO";
		private const string GuildIntroCode = "WORLD_MAP_CASTLE_GUILD_INTRO";
		[Inject]
		public StartSignalParams StartSignalParams { get; set; }
		[Inject]
		public IPopupManager PopupManager { get; set; }
		[Inject]
		public WorldMapLoadActsSignal WorldMapLoadActsSignal { get; set; }
		[Inject]
		public DeepLinkCastleSignal DeepLinkCastleSignal { get; set; }
		[Inject]
		public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }
		[Inject]
		public IRemoteCastleModel RemoteCastleModel { get; set; }
		
		public override void Execute()
		{
			// The cast requires the start params to be LoadWorldMapSignalParams; any other type
			// throws InvalidCastException.
			var startParams = (LoadWorldMapSignalParams)StartSignalParams;
			var staticCastle = startParams.StaticKohCastle;

			var kohCastleType = RemoteCastleModel.GetKohType();

			if(!RemoteCastleModel.IsActive())
            {
                var popupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                popupView.Populate(null, null, "KOH_CASTLE_NOT_ACTIVE", true);
                // The acts still load after an error popup is dismissed, because the same dismiss
                // handler is reused here.
                PopupManager.AddDismissCallback(OnDismissIntroPopup);

            }else if(RemoteCastleModel.GetKohType() == CastleType.Guild && !RemoteDataModel.Instance.Player.IsGuildMember)
            {
                var popupView = PopupManager.LoadPopup<ErrorPopupView>(Popups.Error);
                popupView.Populate(null, null, "CANNOT_ATTACK_NOT_IN_GUILD", true);
                PopupManager.AddDismissCallback(OnDismissIntroPopup);

            }else if( staticCastle != null && RemoteCastleModel.IsActive() && RemoteCastleModel.IsCastleActive(staticCastle))
			{
				// This branch only dispatches the deep link; this command loads no acts for it.
				DeepLinkCastleSignal.Dispatch(staticCastle);
			}
			else if(RemoteCastleModel.IsActive() && ((LoadWorldMapSignalParams) StartSignalParams).TryShowIntroPopup)
			{
				var code = kohCastleType == CastleType.Guild ? GuildIntroCode : IntroCode;
				// LoadIntroPopup reports whether the popup was actually shown, based on the
				// session limits passed in. If it was not shown, the acts load at once instead of
				// waiting for a dismiss.
				var canShowIntro = PopupManager.LoadIntroPopup(
					code,
					StaticGameProp.WorldMapCastleIntroNumSessions,
					StaticGameProp.WorldMapCastleIntroPerSession);

				if (canShowIntro)
				{
					PopupManager.AddDismissCallback(OnDismissIntroPopup);
				}
				else
				{
					LoadTheActs();
				}
			}
			else
			{
				LoadTheActs();
			}
		}

		private void OnDismissIntroPopup()
		{
			// The handler removes itself first, so one registration leads to one act load.
			PopupManager.RemoveDismissCallback(OnDismissIntroPopup);
			LoadTheActs();
		}

		private void LoadTheActs()
		{
			var cameraParams = new WorldMapCameraParams()
			{
				WorldBottomLeftX = StaticGameProp.CastleWorldBottomLeftX,
				WorldBottomLeftZ = StaticGameProp.CastleWorldBottomLeftZ,
				WorldTopRightX = StaticGameProp.CastleWorldTopRightX,
				WorldTopRightZ = StaticGameProp.CastleWorldTopRightZ,
				
				WorldMapCameraZoomMin = StaticGameProp.CastleWorldMinZoom,
				WorldMapCameraZoomMax = StaticGameProp.CastleWorldMaxZoom,
				WorldMapCameraZoomMinActs = StaticGameProp.CastleWorldMinZoomActs,
				WorldMapCameraZoomMaxActs = StaticGameProp.CastleWorldMaxZoomActs,

				ZoomToPosition = StaticGameProp.CastleWorldCameraZoomDefaultEnd,
				NavTopBarState = NavTopBarState.Koh
			};

			var startParams = (LoadWorldMapSignalParams)StartSignalParams;
			// The camera snap position is dispatched before the acts load signal.
			WorldMapSetCameraPositionSignal.Dispatch(startParams.CameraSnapToPosition);
			WorldMapLoadActsSignal.Dispatch(DungeonType.Castle, cameraParams);
		}
	}
}
