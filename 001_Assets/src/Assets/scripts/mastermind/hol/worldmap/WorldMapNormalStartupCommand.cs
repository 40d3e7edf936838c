/*
 * Runs at world map startup. It sets the camera position, requests every act of the Act dungeon
 * type with the PvE world bounds and zoom limits from static game properties, and, if the start
 * parameters name a dungeon, also loads that dungeon's act. The three signals are dispatched in
 * that order, so the camera position goes out before any act is requested.
 */
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using mastermind.hol.worldmap;
using Assets.scripts.mastermind.hol.nav.topbar;
using Assets.scripts.mastermind.hol.worldmap.commands;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap {
	public class WorldMapNormalStartupCommand : Command {

		[Inject]
		public WorldMapLoadActsSignal WorldMapLoadActsSignal { get; set; }

		[Inject]
		public WorldMapLoadActSignal WorldMapLoadActSignal { get; set; }

		[Inject]
		public StartSignalParams StartSignalParams { get; set; }


        [Inject]
        public WorldMapSetCameraPositionSignal WorldMapSetCameraPositionSignal { get; set; }

		public override void Execute()
		{
            // The cast requires the start parameters to be a LoadWorldMapSignalParams, and any
            // other StartSignalParams type throws InvalidCastException here.
            var signalWorldmapParams = (LoadWorldMapSignalParams) StartSignalParams;

            // The snap position comes straight from the parameters that LoadWorldMapCommand handed
            // to the scene load.
            WorldMapSetCameraPositionSignal.Dispatch(signalWorldmapParams.CameraSnapToPosition);

			// dispatch loadacts
			var worldmapActsParams = new WorldMapCameraParams {
                WorldBottomLeftX = StaticGameProp.PveWorldBottomLeftX,
                WorldBottomLeftZ = StaticGameProp.PveWorldBottomLeftZ,
                WorldTopRightX = StaticGameProp.PveWorldTopRightX,
                WorldTopRightZ = StaticGameProp.PveWorldTopRightZ,
				WorldMapCameraZoomMin = StaticGameProp.WorldMapCameraZoomMin,
				WorldMapCameraZoomMax = StaticGameProp.WorldMapCameraZoomMax,
				WorldMapCameraZoomMinActs = StaticGameProp.WorldMapCameraZoomMinActs,
				WorldMapCameraZoomMaxActs = StaticGameProp.WorldMapCameraZoomMaxActs,
				ZoomToPosition = StaticGameProp.WorldMapCameraZoomActsDefaultEnd,
				NavTopBarState = NavTopBarState.WorldMap
			};
            // Acts are requested with the world rectangle given by its bottom-left and top-right
            // X/Z corners, the general and act-specific zoom ranges, the default act zoom as the
            // target, and the world map top bar state.
            WorldMapLoadActsSignal.Dispatch(DungeonType.Act,
                                                    worldmapActsParams); // @note: hardcoded ACT. depending on preferences we could load a different type


			var staticDungeon = signalWorldmapParams.StaticDungeon;
            // The single act is loaded only when a dungeon was passed in. Its act is resolved
            // through StaticAct.ActForDungeon, and the dungeon is carried along in the same
            // params.
            if (staticDungeon != null)
            {
                WorldMapLoadActSignal.Dispatch(new WorldMapLoadActParams()
                                                        {
                                                            StaticAct = StaticAct.ActForDungeon(staticDungeon),
                                                            StaticDungeon = staticDungeon
                                                        });
            }
		}
	}
}
