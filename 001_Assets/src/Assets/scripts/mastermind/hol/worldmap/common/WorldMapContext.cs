/*
 * Configures the Strange IoC bindings for the world map context, on top of the base ContentContext
 * bindings. It injects the first enabled camera carrying a WorldMapCameraView and the PopupManager
 * found under the context view, both under WorldMapElement names. It registers the map's signals
 * as singletons, maps five views to their mediators, and ties three signals to commands.
 */
using UnityEngine;
using Assets.scripts.mastermind.hol.common;
using strange.extensions.context.api;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.worldmap.commands;
using Assets.scripts.mastermind.hol.worldmap.ui;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.dungeon;
using Assets.scripts.mastermind.hol.common.commands;
using mastermind.hol.main;
using strange.extensions.injector.api;
using mastermind.hol.worldmap;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    public class WorldMapContext : ContentContext
    {
        /// <summary>
        /// Names that tell apart the instances bound by value below; None is not bound here.
        /// </summary>
        public enum WorldMapElement
        {
            None,
            WorldMapCameraView,
            WorldMapPopupManager,
        }

        public WorldMapContext(MonoBehaviour contextView) : base(contextView) { }

        protected override void mapBindings()
        {
        	base.mapBindings();

        	// Camera.allCameras lists only enabled cameras, so the map camera must be enabled when
        	// bindings are mapped; the first match wins, and with no match no WorldMapCameraView
        	// binding is made.
        	for( int i = 0; i < Camera.allCameras.Length; ++i )
        	{
        		WorldMapCameraView cam = Camera.allCameras[i].GetComponent< WorldMapCameraView >();
        		if( cam != null )
    			{
        			injectionBinder.Bind< WorldMapCameraView >().ToValue( cam ).ToName( WorldMapElement.WorldMapCameraView );
        			break;
        		}
        	}

            // GetComponentInChildren searches the context view itself and its active descendants.
            IPopupManager holderPopupManager = ((GameObject)contextView).GetComponentInChildren<PopupManager>();
            injectionBinder.Bind<IPopupManager>().ToValue(holderPopupManager).ToName(WorldMapElement.WorldMapPopupManager);

        	// Singleton bindings make every injection point share one instance, so dispatchers and
        	// listeners meet on the same signal.
        	injectionBinder.Bind< SetCameraPanBoundsSignal >().ToSingleton();
        	injectionBinder.Bind< SetCameraRigPositionSignal >().ToSingleton();
        	injectionBinder.Bind< CameraPanToSignal >().ToSingleton();
        	injectionBinder.Bind< CameraZoomToSignal >().ToSingleton();
        	injectionBinder.Bind< SetCameraZoomBoundsSignal >().ToSingleton();
        	injectionBinder.Bind< SetCameraZoomValueSignal >().ToSingleton();
        	
        	injectionBinder.Bind< FinishDungeonCooldownRequestSignal >().ToSingleton();
        	injectionBinder.Bind< FinishDungeonCooldownSuccessSignal >().ToSingleton();

        	injectionBinder.Bind< WorldMapShowDungeonViewSignal>().ToSingleton();
        	injectionBinder.Bind< WorldMapShowActSignal >().ToSingleton();
        	injectionBinder.Bind< WorldMapShowActsSignal >().ToSingleton();

        	//Mediators
        	mediationBinder.Bind< WorldMapCameraView >().To< WorldMapCameraMediator >();
        	mediationBinder.Bind< WorldMapDungeonView >().To< WorldMapDungeonMediator >();
        	mediationBinder.Bind< WorldMapNormalView >().To< WorldMapNormalMediator >();
        	mediationBinder.Bind< WorldMapActNodeView >().To< WorldMapActNodeMediator >();
            mediationBinder.Bind<WorldMapNormalSceneView>().To<WorldMapNormalSceneMediator>();
        	
        	//Commands
        	commandBinder.Bind< FinishDungeonCooldownRequestSignal >().To< FinishDungeonCooldownCommand >();
        	commandBinder.Bind< WorldMapLoadDungeonViewSignal >().To< WorldMapLoadDungeonViewCommand >();
        	commandBinder.Bind< WorldMapLoadActsSignal >().To< WorldMapLoadActsCommand >();
        }
    }
}
