/*
 * Sets up the main injection context. After the base bindings, it takes the SceneManager
 * components of the ContentContainer and WorldContainer children and binds them as cross-context
 * ISceneManager values named ContentSceneManager and WorldSceneManager. It binds the
 * TutorialController child as ITutorialController in the same way. It then stores the scene's
 * AppPoolContainer transform in a static field and maps StartupCompleteSignal to the startup
 * commands.
 */
using System.Linq;
using Assets.scripts.mastermind.hol.nav.commands;
using Assets.scripts.mastermind.hol.gamecenter.controller;
using Assets.scripts.mastermind.hol.events;
using Assets.scripts.mastermind.hol.home;
using Assets.scripts.mastermind.hol.popups;
using Assets.scripts.mastermind.hol.popups.commands;
using Assets.scripts.mastermind.hol.tutorial;
using global::mastermind.hol.main;
using global::mastermind.hol.nav;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main.controller;
using global::mastermind.hol.town;
using strange.extensions.injector.api;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.main
{
  public class MainContext : BaseContext
  {

    public static Transform AppPoolContainer;
    public MainContext(MonoBehaviour contextView) : base( contextView ) {}


    protected override void mapBindings()
    {

      base.mapBindings();

      //create scene managers to organize unity heirarchy

      // 4. add the scenemanager to the strange injector
      // A. get the scene manager from the ui
      ISceneManager sceneManager = ((GameObject) contextView).transform.Find( "ContentContainer" ).GetComponent<SceneManager>();

      // B. bind it with the injector
      injectionBinder.Bind<ISceneManager>().ToValue(sceneManager).ToName("ContentSceneManager").CrossContext();

      // 5. repeat 4.* for additional scenemanagers.
      // A.
      sceneManager = ((GameObject) contextView).transform.Find( "WorldContainer" ).GetComponent<SceneManager>();
      // B.
      injectionBinder.Bind<ISceneManager>().ToValue(sceneManager).ToName("WorldSceneManager").CrossContext();

      // Each of these children must exist under the context view. Transform.Find returns null for
      // a missing child, and the GetComponent call on that null then throws.
      ITutorialController tutorialController = ((GameObject) contextView).transform.Find( "TutorialController" ).GetComponent<TutorialController>();
      injectionBinder.Bind<ITutorialController>().ToValue(tutorialController).CrossContext();

      // GameObject.Find searches active objects anywhere in the scene. When nothing is found, the
      // static field keeps its earlier value.
      GameObject appPoolObject = GameObject.Find("AppPoolContainer");
      Transform appPoolContainer = appPoolObject != null ? appPoolObject.transform : null;
      if (appPoolContainer != null)
      {
        AppPoolContainer = appPoolContainer;
      }
      // InParallel starts each command without waiting for a retained earlier command to finish,
      // so no command may count on another's result.
      commandBinder.Bind<StartupCompleteSignal>().
        To<LoadNavCommand>().
        To<LoadHomeCommand>().
        To<LoadTownCommand>().
        To<PlayUIMusicCommand>().
        To<TryLinkExistingPlayerCommand>().
        To<TutorialStartupCommand>().
        To<CheckForDungeonInProgressCommand>().
        To<ShowStartupPopupsCommand>().
        To<QualityProfilerCommand>().
        InParallel();
    }
  }
}
