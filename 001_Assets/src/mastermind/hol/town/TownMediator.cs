/*
 * Connects the town scene view to the game's signals and turns touch input into camera moves, hero
 * interactions and screen loads. OnRegister subscribes each handler and OnRemove unsubscribes the
 * same set; Start builds the gesture table and enters the Home state. Each frame Update reads
 * single-finger touches unless a camera transition has set _blockInput. In the Home, Default and
 * RaidBoss states a touch becomes a camera pan or a tap that raycasts into the scene and
 * dispatches a load signal. In the Heroes state a tap opens a hero's profile, or, once a hero is
 * selected, dragging rotates it. Hero models are spawned asynchronously from player hero data and
 * registered with the view, which owns them from then on.
 */
using System;
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.bg;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.tutorial;
using mastermind.core.util;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.main;
using UnityEngine;
using Assets.scripts.mastermind.hol.battle.view;

namespace mastermind.hol.town
{
    public class TownMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Maps each gesture state to the finger ids taking part in it. Start fills it with one
        /// empty list per enum value, and only the Dragging list is read. Its first entry is the
        /// finger that owns the pan; indexing before Start has run would throw
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<GestureState, List<int>> _gestureTouchDict = new Dictionary<GestureState, List<int>>();
        /// <summary>
        /// Starting at None makes the first state change snap the camera instead of lerping it.
        /// </summary>
        private TownSceneState _currentSceneState = TownSceneState.None;
        /// <summary>
        /// Null means no hero is chosen. In the Heroes state this decides whether a touch is read
        /// as a profile tap or as a rotation drag.
        /// </summary>
        private PlayerHero _selectedPlayerHero;
        
        public enum MouseButton { Left, Right, Middle, None }
        /// <summary>
        /// These properties are filled by StrangeIoC injection before OnRegister runs, so none of
        /// them may be used in a constructor.
        /// </summary>
        [Inject] public TownView View { get; set; }
        [Inject] public IQualitySettingsManager QualitySettingsManager { get; set; }
        [Inject] public TownObjectSelectedSignal TownObjectSelectedSignal { get; set; }
        [Inject] public TownPopulatePlayerHeroesSignal TownPopulatePlayerHeroesSignal { get; set; }
        [Inject] public TownShowSelectedHeroSignal TownShowSelectedHeroSignal { get; set; }
        [Inject] public TownRefreshHeroSignal TownRefreshHeroSignal { get; set; }
        [Inject] public TownReleaseHeroInstancesSignal TownReleaseHeroInstancesSignal { get; set; }
        [Inject] public TownSelectPlayerHeroSignal TownSelectPlayerHeroSignal { get; set; }
        [Inject] public TownPlayHeroAnimationSignal TownPlayHeroAnimationSignal { get; set; }
        [Inject] public TownPlayHeroVfxSignal TownPlayHeroVfxSignal { get; set; }
        [Inject] public TownHomeViewSelectedSignal TownHomeViewSelectedSignal { get; set; }
        [Inject] public TownHeroesViewSelectedSignal TownHeroesViewSelectedSignal { get; set; }
        [Inject] public TownDefaultViewSelectedSignal TownDefaultViewSelectedSignal { get; set; }
        [Inject] public TownRaidBossViewSelectedSignal TownRaidBossViewSelectedSignal { get; set; }
        [Inject] public TownGetPlayerHeroSceneTransformSignal TownGetPlayerHeroSceneTransformSignal { get; set; }
        [Inject] public TownGetCameraSignal TownGetCameraSignal { get; set; }
        [Inject] public TownGetInteractablesLocations TownGetInteractablesLocations { get; set; }
        [Inject] public LoadFightSignal LoadFightSignal { get; set; }
        [Inject] public LoadWorldMapLimitedSignal LoadWorldMapLimitedSignal { get; set; }
        [Inject] public LoadHeroProfileSignal LoadHeroProfileSignal { get; set; }
        [Inject] public LoadHeroesSignal LoadHeroesSignal { get; set; }
        [Inject] public LoadGuildSignal LoadGuildSignal { get; set; }
        [Inject] public LoadWorldmapRaidbossSignal LoadWorldmapRaidbossSignal { get; set; }
        [Inject] public LoadWorldMapHarvesterSignal LoadWorldMapHarvesterSignal { get; set; }
        [Inject] public LoadWorldMapCastleSignal LoadWorldMapCastleSignal { get; set; }
        [Inject] public LoadWorldMapPersonalbossSignal LoadWorldMapPersonalbossSignal { get; set; }
        [Inject] public LoadWorldMapSignal LoadWorldMapSignal { get; set; }
        [Inject] public TownInteractablesLocationSignal TownInteractablesLocationSignal { get; set; }
        [Inject] public TownHeroSelectedSignal TownHeroSelectedSignal { get; set; }
        [Inject] public IBgGradientManager BgGradientManager { get; set; }
        [Inject] public ITutorialController TutorialController { get; set; }
        [Inject] public PlayerLevelUpSignal PlayerLevelUpSignal { get; set; }

        /// <summary>
        /// Dragging is a bit flag, so it is set with |= and cleared with &amp;= ~ rather than
        /// assigned.
        /// </summary>
        [Flags]
        public enum GestureState
        {
            None = 0,
            Dragging = 1 << 0
        }

        /// <summary>
        /// Each value except None is passed to the view's SetCameraTo or LerpCameraTo to choose a
        /// camera pose; None only marks that no state has been entered yet.
        /// </summary>
        public enum TownSceneState
        {
            None = 0,
            Home = 1,
            Heroes = 2,
            Default = 3,
            RaidBoss = 4
        }

        /// <summary>
        /// Every AddListener here has a matching RemoveListener in OnRemove; a handler added in one
        /// must be removed in the other, or it would keep firing after this mediator is removed.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            TownPopulatePlayerHeroesSignal.AddListener(PopulatePlayerHeroes);
            TownShowSelectedHeroSignal.AddListener(ShowSelectedHero);
            TownRefreshHeroSignal.AddListener(RefreshHero);
            TownReleaseHeroInstancesSignal.AddListener(ReleaseHeroInstances);
            TownSelectPlayerHeroSignal.AddListener(SetSelectedPlayerHero);
            TownPlayHeroAnimationSignal.AddListener(PlayHeroAnimation);
            TownPlayHeroVfxSignal.AddListener(PlayHeroVfx);
            TownHomeViewSelectedSignal.AddListener(OnTownHomeViewSelected);
            TownHeroesViewSelectedSignal.AddListener(OnTownHeroesViewSelected);
            TownDefaultViewSelectedSignal.AddListener(OnTownDefaultViewSelected);
            TownRaidBossViewSelectedSignal.AddListener(OnTownRaidBossViewSelected);
            TownGetPlayerHeroSceneTransformSignal.AddListener(GetPlayerSceneTransform);
            TownGetCameraSignal.AddListener(OnGetTownCamera);
            TownGetInteractablesLocations.AddListener(OnGetTownInteractablesLocations);
            // The level-up signal goes straight to the view. Removing it works because a method
            // group on the same View instance produces an equal delegate.
            PlayerLevelUpSignal.AddListener(View.ToggleTownObjects);
        }

        /// <summary>
        /// Mirrors OnRegister listener for listener.
        /// </summary>
        public override void OnRemove()
        {
            base.OnRemove();
            TownPopulatePlayerHeroesSignal.RemoveListener(PopulatePlayerHeroes);
            TownShowSelectedHeroSignal.RemoveListener(ShowSelectedHero);
            TownRefreshHeroSignal.RemoveListener(RefreshHero);
            TownReleaseHeroInstancesSignal.RemoveListener(ReleaseHeroInstances);
            TownSelectPlayerHeroSignal.RemoveListener(SetSelectedPlayerHero);
            TownPlayHeroAnimationSignal.RemoveListener(PlayHeroAnimation);
            TownPlayHeroVfxSignal.RemoveListener(PlayHeroVfx);
            TownHomeViewSelectedSignal.RemoveListener(OnTownHomeViewSelected);
            TownHeroesViewSelectedSignal.RemoveListener(OnTownHeroesViewSelected);
            TownDefaultViewSelectedSignal.RemoveListener(OnTownDefaultViewSelected);
            TownRaidBossViewSelectedSignal.RemoveListener(OnTownRaidBossViewSelected);
            TownGetPlayerHeroSceneTransformSignal.RemoveListener(GetPlayerSceneTransform);
            TownGetCameraSignal.RemoveListener(OnGetTownCamera);
            TownGetInteractablesLocations.RemoveListener(OnGetTownInteractablesLocations);
            PlayerLevelUpSignal.RemoveListener(View.ToggleTownObjects);
        }

        /// <summary>
        /// Unity calls Start before the first Update, so the gesture table exists before any input
        /// is parsed.
        /// </summary>
        private void Start()
        {
            // GetValues yields None and Dragging. Dictionary.Add throws on a duplicate key, so
            // this may run only once.
            Array gestureStates = Enum.GetValues(typeof(GestureState));
            foreach (GestureState state in gestureStates)
            {
                _gestureTouchDict.Add(state, new List<int>());
            }
            
            // Coming from None, Home takes the snap branch of OnTownSceneStateChanged, so the town
            // starts with input unblocked and no transition.
            OnTownHomeViewSelected();
        }

        /// <summary>
        /// Seconds a touch has been held before it turned into a drag. Its threshold decides both
        /// drag detection and whether a release still counts as a tap. It is reset on every tap
        /// attempt and at the end of each drag.
        /// </summary>
        private float _touchTimer;
        /// <summary>
        /// Screen position of the last Began touch that was not over UI; drag distance is measured
        /// from it.
        /// </summary>
        private Vector3 _dragStartPosition;
        private GestureState _currentGestureState;
        /// <summary>
        /// True while a camera lerp is running; Update ignores all input until the lerp's
        /// completion callback clears it.
        /// </summary>
        private bool _blockInput;
        
        /// <summary>
        /// Answers a location request by dispatching the view's interactable list on a separate
        /// signal.
        /// </summary>
        private void OnGetTownInteractablesLocations()
        {
            TownInteractablesLocationSignal.Dispatch(View.InteractableObjects);
        }

        /// <summary>
        /// Hides the hero models, since only the Home and Heroes scenes show them.
        /// </summary>
        private void OnTownDefaultViewSelected()
        {
            ShowPlayerHeroes(false);
            OnTownSceneStateChanged(TownSceneState.Default);
        }

        /// <summary>
        /// Disables the collider of the hero group object so it no longer catches raycasts.
        /// OnTownSceneStateChanged turns it back on when the scene leaves Heroes.
        /// </summary>
        private void OnTownHeroesViewSelected()
        {
            TownInteractableObject heroGroup =
                View.InteractableObjects.Find(x => x.InteractableType == TownInteractable.Heroes);
            if (heroGroup != null)
            {
                heroGroup.ColliderComponent.enabled = false;
            }
            
            // The state must be set before ResetHeroes, which lerps the camera to
            // _currentSceneState. When the scene is already Heroes, the state change returns
            // early, so ResetHeroes alone clears the selection and moves the camera back.
            OnTownSceneStateChanged(TownSceneState.Heroes);
            ResetHeroes();
        }

        private void OnTownHomeViewSelected()
        {
            ShowPlayerHeroes(true);
            OnTownSceneStateChanged(TownSceneState.Home);
        }

        private void OnTownRaidBossViewSelected()
        {
            ShowPlayerHeroes(false);
            OnTownSceneStateChanged(TownSceneState.RaidBoss);
        }

        /// <summary>
        /// Does nothing for a repeat of the current state. The first real state snaps the camera at
        /// once; every later change lerps it and keeps input blocked until the lerp finishes.
        /// </summary>
        private void OnTownSceneStateChanged(TownSceneState sceneState)
        {
            if (_currentSceneState == sceneState)
            {
                return;
            }
            
            // Blocks input for the transition. The first-state branch clears it again immediately
            // because a snap needs no wait.
            _blockInput = true;
            
            if (_currentSceneState == TownSceneState.None)
            {
                _currentSceneState = sceneState;
                View.SetCameraTo(sceneState);
                _blockInput = false;
                View.OrientHeroesToSceneCamera(_currentSceneState);
            }
            else
            {
                // Leaving Heroes restores the hero group collider that OnTownHeroesViewSelected
                // disabled.
                if (_currentSceneState == TownSceneState.Heroes)
                {
                    TownInteractableObject heroGroup =
                        View.InteractableObjects.Find(x => x.InteractableType == TownInteractable.Heroes);
                    if (heroGroup != null)
                    {
                        heroGroup.ColliderComponent.enabled = true;
                    }
                }
                
                _currentSceneState = sceneState;
                // Every scene-to-scene lerp here uses the Home transition length, whatever the
                // target state. Only the completion callback re-enables input.
                View.LerpCameraTo(sceneState, (float)StaticGameProp.HomeCamTransitionLengthSeconds,
                    () => { _blockInput = false; });
                // Heroes are turned toward the new state's camera straight away, not after the
                // lerp ends.
                View.OrientHeroesToSceneCamera(_currentSceneState);
            }
        }

        /// <summary>
        /// Heroes has its own parser. Home, Default and RaidBoss, as well as None, all use the
        /// default tap-and-pan parser.
        /// </summary>
        protected void Update()
        {
            if (_blockInput)
            {
                return;
            }
            
            switch (_currentSceneState)
            {
                case TownSceneState.Heroes:
                    ParseHeroesSceneInput();
                    break;
                    
                default:
                    ParseDefaultStateInput();
                    break;
            }
        }

        /// <summary>
        /// Besides answering, each call locks or unlocks the camera according to whether a tutorial
        /// is active. The result is true when the NGUI UICamera raycast finds a UI element at that
        /// screen point.
        /// </summary>
        private bool IsUIBlockingInput(Vector3 inputPosition)
        {
            View.SetCameraLock(TutorialController.HasActiveTutorial);
            
            if (UICamera.Raycast(inputPosition))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A touch that starts on UI leaves the previous drag start position in place.
        /// </summary>
        private void InitSingleTouch(Vector3 inputPosition)
        {
            if (IsUIBlockingInput(inputPosition))
            {
                return;
            }
            
            _dragStartPosition = inputPosition;
        }
        
        /// <summary>
        /// Runs for Moved and Stationary touches while no gesture is active. The timer grows by
        /// Time.deltaTime, so holding still long enough also counts as a drag.
        /// </summary>
        private void UpdateSingleTouch(Vector3 inputPosition, float deltaTime, int fingerId = 0)
        {
            if (IsUIBlockingInput(inputPosition))
            {
                return;
            }
            
            //  Only increment the timer here when we are not dragging.
            _touchTimer += Time.deltaTime;
            // Once a drag is detected the flag is set, this finger is recorded as the pan owner
            // and the camera pan begins. From then on ParseDefaultSingleTouch routes the touch to
            // UpdateDragGesture.
            if (DetectDragGesture(inputPosition, deltaTime))
            {
                _currentGestureState |= GestureState.Dragging;
                _gestureTouchDict[GestureState.Dragging].Add(fingerId);
                View.StartPanCamera(inputPosition);
            }
        }
        
        /// <summary>
        /// Either condition is enough: held longer than TapThresholdSeconds, or moved at least
        /// DragThresholdDelta screen units. For example, a start at (100,100) and a touch at
        /// (100,130) give a distance of 30, which is a drag if the threshold is 30 or less.
        /// </summary>
        private bool DetectDragGesture(Vector3 inputPosition, float deltaTime)
        {
            float dragDistance = Vector3.Distance(_dragStartPosition, inputPosition);
            if (_touchTimer > StaticGameProp.TapThresholdSeconds
                || dragDistance >= StaticGameProp.DragThresholdDelta)
            {
                return true;
            }

            return false;
        }
        
        /// <summary>
        /// Only the first recorded finger drives the pan; other finger ids are ignored. The list
        /// must not be empty, which ParseDefaultSingleTouch checks before calling. Stationary
        /// frames change nothing.
        /// </summary>
        private void UpdateDragGesture(Vector3 inputPosition, TouchPhase touchPhase, int fingerId = 0)
        {
            if (fingerId == _gestureTouchDict[GestureState.Dragging][0])
            {
                if (touchPhase == TouchPhase.Moved)
                {
                    View.UpdatePanCamera(inputPosition);
                }
                else if (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)
                {
                    // Ending the drag resets the timer, empties the finger list and clears the
                    // flag, so the next touch starts over as a possible tap.
                    _touchTimer = 0.0f;
                    _gestureTouchDict[GestureState.Dragging].Clear();
                    _currentGestureState &= ~GestureState.Dragging;
                    View.EndPanCamera(inputPosition);
                }
            }
        }

        /// <summary>
        /// A release counts as a tap only off UI and before the tap threshold. The timer is reset
        /// either way, so a rejected long press does not carry into the next touch.
        /// </summary>
        private void TryTownTapInput(Vector3 inputPosition)
        {
            if (!IsUIBlockingInput(inputPosition)
                && _touchTimer < StaticGameProp.TapThresholdSeconds)
            {
                OnTownTapInput(inputPosition);
            }
                
            _touchTimer = 0.0f;
        }
        
        /// <summary>
        /// Raycasts from the town camera up to 5000 units and hands the first collider's GameObject
        /// to OnTappedTownObject. The Vector3 argument converts implicitly, dropping z.
        /// </summary>
        private void OnTownTapInput(Vector2 touchPosition)
        {
            if (IsUIBlockingInput(touchPosition))
            {
                return;
            }
            
            Ray ray = View.TownCamera.ScreenPointToRay(touchPosition);
            if (Physics.Raycast(ray, out var hit, 5000.0f))
            {
                OnTappedTownObject(hit.collider.gameObject);
            }
        }
        
        /// <summary>
        /// Input is read only when exactly one finger is down. With two or more touches nothing
        /// runs, so an active drag is neither updated nor ended in those frames.
        /// </summary>
        private void ParseDefaultStateInput()
        {
            int touchCount = Input.touchCount;
            //  Can't just check for == 0 because there might be times where we want to intentionally
            //  block input. Checking for == 1 will work with that because there will be zero touches registered
            //  which will make it skip anything within the case.
            switch (touchCount)
            {
                case 1:
                    ParseDefaultSingleTouch(Input.GetTouch(0));
                    break;
            }
        }

        /// <summary>
        /// An active drag takes priority over everything else. The empty-list branch ends the pan
        /// and clears the flag when the flag is set but no finger owns the drag.
        /// </summary>
        private void ParseDefaultSingleTouch(Touch touch)
        {
            if (_currentGestureState.Has(GestureState.Dragging))
            {
                if (_gestureTouchDict[GestureState.Dragging].Count <= 0)
                {
                    _gestureTouchDict[GestureState.Dragging].Clear();
                    _currentGestureState &= ~GestureState.Dragging;
                    View.EndPanCamera(touch.position);
                    return;
                }
                
                UpdateDragGesture(touch.position, touch.phase, touch.fingerId);
                return;
            }
            
            // With no gesture active, Began records the start, Moved and Stationary feed drag
            // detection, Ended may become a tap and Canceled is ignored.
            if (_currentGestureState == GestureState.None)
            {
                switch (touch.phase)
                {
                    case TouchPhase.Ended:
                        // A quick second tap reports tapCount 2 and is not handled as a town tap.
                        if (touch.tapCount == 1)
                        {
                            TryTownTapInput(touch.position);
                        }
                        break;
                    
                    case TouchPhase.Began:
                        InitSingleTouch(touch.position);
                        break;
                    
                    case TouchPhase.Canceled:
                        break;
                    
                    default:
                        UpdateSingleTouch(touch.position, Time.deltaTime, touch.fingerId);
                        break;
                }
            }
        }

        /// <summary>
        /// The hit GameObject must be exactly an interactable's SceneObject, so a hit on an
        /// unregistered child collider does nothing. A match always dispatches the selection signal
        /// and plays the tap sound. A type not listed in the switch gets nothing more.
        /// </summary>
        private void OnTappedTownObject(GameObject gameObject)
        {
            TownInteractableObject interactable = View.InteractableObjects.Find(x => x.SceneObject == gameObject);
            if (interactable != null)
            {
                TownObjectSelectedSignal.Dispatch(gameObject);
                SfxManager.Play(StaticGameProp.TownObjectTapSfx, false);
                switch (interactable.InteractableType)
                {
                    case TownInteractable.Guild:
                        LoadGuildSignal.Dispatch();
                        break;
                    
                    case TownInteractable.Harvester:
                        LoadWorldMapHarvesterSignal.Dispatch(new LoadWorldMapSignalParams { TryShowIntroPopup = true });
                        break;
                    
                    case TownInteractable.Heroes:
                        LoadHeroesSignal.Dispatch(new LoadHeroesSignalParams { });
                        break;
                    
                    case TownInteractable.Limited:
                        LoadWorldMapLimitedSignal.Dispatch(new LoadWorldMapSignalParams { TryShowIntroPopup = true });
                        break;
                    
                    case TownInteractable.Pve:
                        // Snaps the world map camera to the centre of the PvE world rectangle, at
                        // height 0. For example, a bottom-left x of 0 and a top-right x of 100
                        // give x = 50, and z is found the same way.
                        LoadWorldMapSignal.Dispatch(new LoadWorldMapSignalParams { CameraSnapToPosition = new Vector3((StaticGameProp.PveWorldBottomLeftX + StaticGameProp.PveWorldTopRightX) / 2.0f, 0.0f, (StaticGameProp.PveWorldBottomLeftZ + StaticGameProp.PveWorldTopRightZ) / 2.0f) });
                        break;
                    
                    case TownInteractable.Pvp:
                        LoadFightSignal.Dispatch();
                        break;
                    
                    case TownInteractable.RaidBoss:
                        LoadWorldmapRaidbossSignal.Dispatch(new LoadWorldMapSignalParams { TryShowIntroPopup = true });
                        break;

                    case TownInteractable.Castle:
                        // Same midpoint calculation as PvE, over the castle world bounds, and this
                        // target also asks for the intro popup.
                        float x = (StaticGameProp.CastleWorldBottomLeftX + StaticGameProp.CastleWorldTopRightX) / 2.0f;
                        float z = (StaticGameProp.CastleWorldBottomLeftZ + StaticGameProp.CastleWorldTopRightZ) / 2.0f;
                        
                        LoadWorldMapCastleSignal.Dispatch(new LoadWorldMapSignalParams
                        {
                            TryShowIntroPopup = true,
                            CameraSnapToPosition = new Vector3(x, 0f, z)
                        });
                        break;
                    
                    case TownInteractable.PersonalBoss:
                        // Empty params leave every option at its default, so no intro popup and no
                        // camera snap are requested.
                        LoadWorldMapPersonalbossSignal.Dispatch(new LoadWorldMapSignalParams {  });
                        break;
                }
            }
        }
        
        /// <summary>
        /// Uses a 500-unit raycast. GetPlayerHeroIdForGameObject yielding 0 or less is treated as
        /// "not a hero", so only hero models open a profile, which is keyed by the hero's static
        /// id.
        /// </summary>
        private void TryHeroesTapInput(Vector3 inputPosition)
        {
            if (IsUIBlockingInput(inputPosition))
            {
                return;
            }
            
            Ray ray = View.TownCamera.ScreenPointToRay(inputPosition);
            if (Physics.Raycast(ray, out var hit, 500.0f))
            {
                int playerHeroId = View.GetPlayerHeroIdForGameObject(hit.collider.gameObject);
                if (playerHeroId > 0)
                {
                    TownHeroSelectedSignal.Dispatch(hit.collider.gameObject);
                    SfxManager.Play(StaticGameProp.ButtonTapSfx, false);
                    LoadHeroProfileSignal.Dispatch(new LoadHeroesSignalParams { PlayerHeroStaticId = playerHeroId });
                }
            }
        }

        /// <summary>
        /// Rotation starts only when the touch begins on an object that maps to a positive hero id.
        /// That position becomes the baseline for the first RotateHero delta.
        /// </summary>
        private void TryStartRotatingHero(Vector3 inputPosition)
        {
            if (IsUIBlockingInput(inputPosition))
            {
                return;
            }
            
            Ray ray = View.TownCamera.ScreenPointToRay(inputPosition);
            if (Physics.Raycast(ray, out var hit, 500.0f))
            {
                int playerHeroId = View.GetPlayerHeroIdForGameObject(hit.collider.gameObject);
                if (playerHeroId > 0)
                {
                    _isRotating = true;
                    _previousMousePosition = inputPosition;
                }
            }
        }
        
        /// <summary>
        /// With no hero selected, any single touch that ends is a profile tap, with no drag timer
        /// as in the default scene. With a hero selected, input is read only while rotation is
        /// enabled: Began may start a rotation, and while rotating, Moved turns the hero and Ended
        /// stops.
        /// </summary>
        private void ParseHeroesSceneInput()
        {
            if (_selectedPlayerHero == null)
            {
                int touchCount = Input.touchCount;
                switch (touchCount)
                {
                    case 1:
                        Touch touch = Input.GetTouch(0);
                        if (touch.phase == TouchPhase.Ended)
                        {
                            TryHeroesTapInput(touch.position);
                        }
                        break;
                }
                
                return;
            }
            
            if (_rotationEnabled)
            {
                int touchCount = Input.touchCount;
                switch (touchCount)
                {
                    case 1:
                        Touch touch = Input.GetTouch(0);
                        if (touch.phase == TouchPhase.Began)
                        {
                            TryStartRotatingHero(touch.position);
                        }
                        else if (_isRotating)
                        {
                            if (touch.phase == TouchPhase.Moved)
                            {
                                RotateHero(touch.position);
                            }
                            else if (touch.phase == TouchPhase.Ended)
                            {
                                _isRotating = false;
                            }
                        }
                        break;
                }
            }
        }
        
        /// <summary>
        /// Does nothing without a selection. The background gradient is shown exactly when the hero
        /// is hidden, and hidden when the hero is shown.
        /// </summary>
        public void ShowSelectedHero(bool showHero)
        {
            if (_selectedPlayerHero != null)
            {
                BgGradientManager.SetVisible(!showHero);
                View.ShowPlayerHero(_selectedPlayerHero, showHero);
            }
        }

        /// <summary>
        /// All creation callbacks share the captured counter, and the one that brings it to zero
        /// orients the heroes and invokes the callback. For example, three heroes count 3→2→1→0, in
        /// whatever order they finish. An empty list never enters the loop, so the callback is
        /// never invoked.
        /// </summary>
        public void PopulatePlayerHeroes(List<PlayerHero> heroes, Action callback)
        {
            int heroesToLoad = heroes.Count;
            
            for (int i = 0; i < heroes.Count; i++)
            {
                CreateHeroCharacter(heroes[i], () =>
                {
                    heroesToLoad -= 1;
                    if (heroesToLoad <= 0)
                    {
                        View.OrientHeroesToSceneCamera(_currentSceneState);
                        callback.Invoke();
                    }
                });
            }
        }

        /// <summary>
        /// The config is built from the player hero at the current Unix time. The factory parents
        /// the new instance under the view's GameObject and reports back asynchronously.
        /// </summary>
        private void CreateHeroCharacter(PlayerHero playerHero, Action callback)
        {
            //  We don't need a dungeon or affixes for this.
            BattleHeroConfig heroConfig =
                BattleHeroConfig.CreateFromPlayerHero(playerHero, MmDateTime.Now.UnixTime, null, null);
            BattleCharacterProvider.Instance.Factory.CreateCharacterGameObject(heroConfig, View.gameObject, true,
                (config, holHero, success) =>
                {
                    BattleCharacterView view = holHero.GetComponent<BattleCharacterView>();
                    if (view != null)
                    {
                        view.HolBattleCharacter = new HolBattleCharacter();
                        view.HolBattleCharacter.BattleHeroConfig = heroConfig;
                        view.HolBattleCharacter.gameObject = holHero;
                        view.HolBattleCharacter.Character = AnimationDataModel.Instance.CharacterByName(heroConfig.Character);
                    }
                    
                    BattleCharacterMediator battleCharacterMediator = holHero.GetComponent<BattleCharacterMediator>();
                    if (battleCharacterMediator != null)
                    {
                        Destroy(battleCharacterMediator);
                    }
                    
                    BattleCharacterFxMediator characterFxMediator = holHero.GetComponent<BattleCharacterFxMediator>();
                    if (characterFxMediator != null)
                    {
                        Destroy(characterFxMediator);
                    }
                    
                    // The instance is renamed to its character key and starts its idle animation,
                    // which is looked up by converting the enum name with TitleCaseToKey.
                    holHero.name = heroConfig.Character;
                    ICharacterAnimation idleAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                        heroConfig.Character,
                        CharacterAnimationType.Idle.ToString().TitleCaseToKey());
                    
                    AnimationManager animationManager = holHero.GetComponent<AnimationManager>();
                    if (animationManager != null)
                    {
                        animationManager.PlayAnimation(idleAnimation, -1, null, 0, false, null);
                    }
                        
                    // The model is registered even when the view or the AnimationManager component
                    // is missing. The callback comes after registration, so PopulatePlayerHeroes
                    // finishes only once every hero is known to the view.
                    View.AddHeroModel(playerHero, holHero, view, animationManager);
                    callback.Invoke();
                });
        }

        /// <summary>
        /// Returns the Heroes scene to its overview. Rotation is disabled and the selection
        /// cleared, and every hero in the remote list is shown again in idle. The camera lerps over
        /// the Heroes transition length, and its completion is what unblocks input.
        /// </summary>
        private void ResetHeroes()
        {
            _rotationEnabled = false;
            foreach (PlayerHero playerHero in RemoteDataModel.Instance.PlayerHeroList.Heroes)
            {
                View.ShowPlayerHero(playerHero, true);
                ICharacterAnimation idleAnimation = AnimationDataModel.Instance.CharacterAnimationForType(
                    playerHero.StaticHero.Character,
                    CharacterAnimationType.Idle.ToString().TitleCaseToKey());
                
                View.SetHeroAnimation(playerHero, idleAnimation);
            }

            _selectedPlayerHero = null;
            View.OrientHeroesToSceneCamera(_currentSceneState);
            View.LerpCameraTo(_currentSceneState, (float)StaticGameProp.HeroesCamTransitionLengthSeconds,
                () => { _blockInput = false; });
        }

        /// <summary>
        /// Works from the remote player hero list, not from whatever list was passed to
        /// PopulatePlayerHeroes.
        /// </summary>
        private void ShowPlayerHeroes(bool show)
        {
            foreach (PlayerHero playerHero in RemoteDataModel.Instance.PlayerHeroList.Heroes)
            {
                View.ShowPlayerHero(playerHero, show);
            }
        }

        /// <summary>
        /// Spawns a fresh instance for the hero. When a hero is selected at completion, this hero
        /// becomes the selection; when none is, the selection stays null.
        /// </summary>
        private void RefreshHero(PlayerHero playerHero)
        {
            CreateHeroCharacter(playerHero, () =>
            {
                if (_selectedPlayerHero != null)
                {
                    _selectedPlayerHero = playerHero;
                }
            });
        }

        /// <summary>
        /// Answers synchronously through the caller's callback.
        /// </summary>
        private void GetPlayerSceneTransform(PlayerHero hero, Action<Transform> callback)
        {
            callback.Invoke(View.GetPlayerSceneTransform(hero));
        }

        /// <summary>
        /// Asks the view to release the instance of every hero in the remote list.
        /// </summary>
        private void ReleaseHeroInstances()
        {
            foreach (PlayerHero playerHero in RemoteDataModel.Instance.PlayerHeroList.Heroes)
            {
                View.ReleasePlayerHeroCharacterInstance(playerHero);
            }
        }

        /// <summary>
        /// Hides every hero except the chosen one, matched by StaticId, and then enables rotation.
        /// If the lookup returns null, the StaticId comparison throws as soon as the list holds a
        /// hero. This lerp has no completion callback, so it leaves _blockInput as it is.
        /// </summary>
        private void SetSelectedPlayerHero(int playerHeroStaticId)
        {
            PlayerHero hero = RemoteDataModel.Instance.GetPlayerHero(playerHeroStaticId);
            _selectedPlayerHero = hero;
            foreach (PlayerHero playerHero in RemoteDataModel.Instance.PlayerHeroList.Heroes)
            {
                if(playerHero.StaticId != _selectedPlayerHero.StaticId)
                {
                    View.ShowPlayerHero(playerHero, false);
                }
            }
            
            View.OrientedSelectedHero(_selectedPlayerHero);
            _rotationEnabled = true;
            View.LerpCameraTo(_selectedPlayerHero, (float)StaticGameProp.HeroSelectCamTransitionLengthSeconds);
        }

        /// <summary>
        /// An unknown id yields null from the static data lookup, and the request is then ignored.
        /// </summary>
        private void PlayHeroVfx(PlayerHero playerHero, int staticVfxId)
        {
            IStaticVisualFx visualFx = StaticDataModel.Instance.Get<IStaticVisualFx>(staticVfxId);
            if (visualFx == null)
            {
                return;
            }

            View.PlayHeroVfx(playerHero, visualFx);
        }
        
        /// <summary>
        /// A null or empty name is ignored. Any other name is passed to the lookup as given,
        /// without the TitleCaseToKey conversion used for idle.
        /// </summary>
        private void PlayHeroAnimation(PlayerHero playerHero, string animName)
        {
            if (string.IsNullOrEmpty(animName))
            {
                return;
            }
            
            ICharacterAnimation holAnim = AnimationDataModel.Instance.CharacterAnimationForType(playerHero.StaticHero.Character, animName);
            View.SetHeroAnimation(playerHero, holAnim);
        }

        private void OnGetTownCamera(Action<Camera> callback)
        {
            callback.Invoke(View.TownCamera);
        }

        /// <summary>
        /// True only between SetSelectedPlayerHero and the next ResetHeroes.
        /// </summary>
        private bool _rotationEnabled;
        private bool _isRotating;
        /// <summary>
        /// Last touch position used for rotation; only its x is read.
        /// </summary>
        private Vector2 _previousMousePosition;
        /// <summary>
        /// Yaws the hero by the negative horizontal finger movement, one degree per screen unit,
        /// then moves the baseline so each frame applies only its own delta. For example, a
        /// previous x of 200 and a new x of 230 give Rotate(0, -30, 0).
        /// </summary>
        private void RotateHero(Vector3 screenPosition)
        {
            Transform heroTransform = View.GetPlayerSceneTransform(_selectedPlayerHero);
            heroTransform.Rotate(0, -(screenPosition.x - _previousMousePosition.x), 0);
            _previousMousePosition = screenPosition;
        }
    }
}
