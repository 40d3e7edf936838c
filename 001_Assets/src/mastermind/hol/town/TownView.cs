/*
 * Controls the town scene's camera and the player hero models placed in it. The camera either
 * jumps or glides between marker pairs (a camera node and an aim node) chosen by scene state or
 * hero, or is dragged through an inertia helper whose bounds are set in Start; in the Home state
 * the aim point then follows the camera across the landscape. Hero models are parented under
 * per-hero markers and tracked in two maps, one keyed by hero id and one by game object, which
 * AddHeroModel and ReleasePlayerHeroCharacterInstance keep in step. Hero effects come from a pool
 * and go back once Update finds them finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.scripts.mastermind.hol.battle.visualfx;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.main;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.util;

namespace mastermind.hol.town
{
	public class TownView : View
	{
        /// <summary>
        /// Per-hero slot: _playerHeroMarkers is indexed by hero StaticId minus one, so the list
        /// order must follow the ids starting at 1.
        /// </summary>
        [Serializable]
        public class PlayerHeroSceneObject
        {
            public Transform HeroTransformMarker;
            public CameraToTargetPair CameraPair;

            [HideInInspector]
            public BattleCharacterView BattleCharacterView;
            [HideInInspector]
            public AnimationManager AnimationManager;
        }

        [Serializable]
        public class CameraToTargetPair
        {
            public Transform CameraNode;
            public Transform AimTargetNode;
        }

        [Serializable]
        public class SceneCameraMarker
        {
            public TownMediator.TownSceneState SceneState;
            public CameraToTargetPair CameraMarkerPair;
        }

        [SerializeField]
        public List<PlayerHeroSceneObject> _playerHeroMarkers;
        [SerializeField]
        public List<SceneCameraMarker> SceneCameraMarkers;
        [SerializeField]
        public Camera _townCamera;

        private Transform _townCameraTransform;
        [SerializeField]
        public Transform _aimTarget;
        private bool _rotationEnabled = false;
        /// <summary>
        /// When set, drag input is ignored; glides through LerpCameraTo still move the camera.
        /// </summary>
        private bool _lockCamera = false;
        /// <summary>
        /// Distance between the left and right camera bounds after each is pushed outward by the
        /// rubber-band amount; Update divides by it to get how far across the landscape the camera
        /// is.
        /// </summary>
        private float _totalPanDistance;
        private Vector3 _townCamRubberLeftBound;
        private Vector3 _aimTargetRubberLeftBound;
        private Vector3 _aimTargetRubberRightBound;

        [SerializeField]
        public List<TownInteractableObject> InteractableObjects;

        [SerializeField]
        public CameraToTargetPair LandscapeCameraLeftBound;
        [SerializeField]
        public CameraToTargetPair LandscapeCameraRightBound;
        private TownMediator.TownSceneState _sceneState;
        private bool _isLerping;
        /// <summary>
        /// Callback of the glide now running, kept so a glide started over it can carry the
        /// callback forward.
        /// </summary>
        private Action _lerpCallback;

        /// <summary>
        /// Both maps are filled and emptied together so a hero id and its model's game object stay
        /// paired.
        /// </summary>
        private Dictionary<int, PlayerHeroSceneObject> _playerHeroToObjectMap = new Dictionary<int, PlayerHeroSceneObject>();
        private Dictionary<GameObject, int> _gameObjectToPlayerHeroId = new Dictionary<GameObject, int>();

        private List<BattleVisualFxView> _battleVisualFxViews = new List<BattleVisualFxView>();

        private InertiaUtil _cameraInertiaUtil = new InertiaUtil(
            StaticGameProp.TownCameraInertiaLength,
            StaticGameProp.TownCameraInertiaVelocityMultiplier,
            StaticGameProp.TownCameraInertiaHistoryDuration,
            StaticGameProp.TownCameraDragThreshold,
            StaticGameProp.TownCameraInertiaGraceFrames,
            StaticGameProp.TownCameraRubberbandDurationSeconds,
            true);

        public Camera TownCamera
        {
            get { return _townCamera; }
        }

        /// <summary>
        /// Caches the camera's Transform on first use; returns null while no camera is assigned.
        /// </summary>
        private Transform TownCameraTransform
        {
            get
            {
                if (_townCameraTransform == null && _townCamera != null)
                {
                    _townCameraTransform = _townCamera.transform;
                }

                return _townCameraTransform;
            }
        }

        /// <summary>
        /// An unknown object gives 0, since TryGetValue leaves the out value at its default.
        /// </summary>
        public int GetPlayerHeroIdForGameObject(GameObject heroGameObject)
        {
            int heroId;
            _gameObjectToPlayerHeroId.TryGetValue(heroGameObject, out heroId);
            return heroId;
        }

        /// <summary>
        /// Returns the first marker with that state, or null when none has it.
        /// </summary>
        public SceneCameraMarker GetSceneCameraMarker(TownMediator.TownSceneState sceneStateKey)
        {
            if (SceneCameraMarkers.Exists(x => x.SceneState == sceneStateKey))
            {
                return SceneCameraMarkers.Find(x => x.SceneState == sceneStateKey);
            }

            return null;
        }

        /// <summary>
        /// Jumps without easing. The state is stored before the marker lookup, so Update's Home
        /// behaviour follows the new state even when no marker exists.
        /// </summary>
        public void SetCameraTo(TownMediator.TownSceneState stateKey)
        {
            _sceneState = stateKey;
            SceneCameraMarker marker = GetSceneCameraMarker(stateKey);
            if (marker == null)
            {
                return;
            }

            CameraToTargetPair destination = marker.CameraMarkerPair;
            if (destination == null)
            {
                return;
            }

            Vector3 camPos = destination.CameraNode.position;
            Vector3 aimPos = destination.AimTargetNode.position;

            TownCameraTransform.position = camPos;
            _aimTarget.position = aimPos;
            TownCameraTransform.LookAt(_aimTarget);
        }

        /// <summary>
        /// Hero StaticId 1 uses the first marker; an id of 0 or past the list end throws.
        /// </summary>
        public void LerpCameraTo(PlayerHero hero, float lengthSecs)
        {
            PlayerHeroSceneObject playerData = _playerHeroMarkers[hero.StaticId - 1]; //adjust for zero base
            LerpCameraTo(playerData.CameraPair, lengthSecs);
        }

        /// <summary>
        /// With no marker for the state, the callback runs at once instead of after a glide.
        /// </summary>
        public void LerpCameraTo(TownMediator.TownSceneState stateKey, float lengthSecs, Action callback = null)
        {
            _sceneState = stateKey;
            SceneCameraMarker marker = GetSceneCameraMarker(stateKey);
            if (marker != null)
            {
                LerpCameraTo(marker.CameraMarkerPair, lengthSecs, callback);
            }
            else if (callback != null)
            {
                callback();
            }
        }

        public void LerpCameraTo(CameraToTargetPair destination, float lengthSecs, System.Action callback = null)
        {
            // Stopping every coroutine cancels a glide in progress before the new one starts, so
            // two glides never move the camera at once; the inertia is stopped so a flick does not
            // fight the glide.
            StopAllCoroutines();
            _cameraInertiaUtil.Stop();
            // A glide cut short hands its callback on, to run when this one ends.
            callback = _lerpCallback + callback;
            // Combining with a null delegate yields the other one unchanged; clearing the field
            // keeps the cut-short callback from being handed on twice.
            _lerpCallback = null;
            StartCoroutine(_LerpCameraTo(destination, lengthSecs, callback));
        }

		IEnumerator _LerpCameraTo(CameraToTargetPair destination, float lengthSecs, System.Action callback = null)
        {
            _isLerping = true;
			if (destination == null)
			{
				yield break;
			}

			_lerpCallback = callback;

			//Let a frame complete so the pan can catch up with the screen size
			yield return new WaitForEndOfFrame();

            // Rotation is off for the glide and restored afterwards to whatever it was before.
            bool _rotationState = _rotationEnabled;
			_rotationEnabled = false;

			// Progress goes from 0 to 1 over lengthSecs * 4 seconds of frame time; e.g. lengthSecs
			// 0.5 gives timeScale 0.5, so progress reaches 1 after about 2 seconds.
			float timeScale = 1f / (lengthSecs * 4);
			float elapsedTime = 0;
			Vector3 camOriginPos = TownCameraTransform.position;
			Vector3 aimOriginPos = _aimTarget.position;
			Vector3 camDestPos = destination.CameraNode.position;
            Vector3 aimDestPos = destination.AimTargetNode.position;
			while (elapsedTime < 1)
			{
				// Clamping to 1 makes the last frame land exactly on the destination.
				elapsedTime = Math.Min(1, elapsedTime + Time.deltaTime * timeScale);
				
				// QuartEaseOut with start 0, change 1 and duration 1 maps progress to an eased
				// fraction that moves fast at first and slows near the end.
				float pct = (float)TweenFunctions.QuartEaseOut(elapsedTime, 0, 1, 1);

				TownCameraTransform.position = Vector3.Lerp(camOriginPos, camDestPos, pct);
                _aimTarget.position = Vector3.Lerp(aimOriginPos, aimDestPos, pct);
				TownCameraTransform.LookAt(_aimTarget);

				yield return new WaitForEndOfFrame();
			}

			_rotationEnabled = _rotationState;
			// Cleared before the callback runs so a glide started from inside the callback does
			// not pick this callback up again.
			_lerpCallback = null;
			if (callback != null)
			{
				callback();
			}

            _isLerping = false;
        }

        /// <summary>
        /// Places a hero model in its slot: the model is parented to the slot's marker at zero
        /// local position and rotation, then recorded in both maps.
        /// </summary>
        public void AddHeroModel(PlayerHero playerHero, GameObject heroObject, BattleCharacterView heroView, AnimationManager animManager)
        {
            var playerData = _playerHeroMarkers[playerHero.StaticId - 1]; //adjust for zero base
            
            // Make sure we don't allocate a memory leak by overwriting old heroes
            if (playerData.BattleCharacterView != null && playerData.BattleCharacterView.gameObject != null)
            {
                // Removing the old entries first keeps the Add calls below from throwing on a key
                // that is already present.
                _gameObjectToPlayerHeroId.Remove(playerData.BattleCharacterView.gameObject);
                _playerHeroToObjectMap.Remove(playerHero.StaticId);
                Destroy(playerData.BattleCharacterView.gameObject);
            }

            heroObject.transform.parent = playerData.HeroTransformMarker;
            heroObject.transform.localPosition = Vector3.zero;
            heroObject.transform.localRotation = Quaternion.identity;

            _gameObjectToPlayerHeroId.Add(heroObject, playerHero.StaticId);
            _playerHeroToObjectMap.Add(playerHero.StaticId, playerData);
            playerData.BattleCharacterView = heroView;
            playerData.AnimationManager = animManager;
        }

        public void ShowPlayerHero(PlayerHero playerHero, bool showHero)
        {
            PlayerHeroSceneObject objectToHide;
            if (_playerHeroToObjectMap.TryGetValue(playerHero.StaticId, out objectToHide))
            {
            	// Toggles the marker object, which hides or shows the model parented beneath it.
            	objectToHide.HeroTransformMarker.gameObject.SetActive(showHero);
            }
        }
        
        protected override void Start()
        {
	        base.Start();

            // The pan length spans both bounds plus the rubber-band margin on each side; the left
            // camera bound and both aim bounds get the same outward shift for the interpolation in
            // Update.
            _totalPanDistance = Vector3.Distance(LandscapeCameraLeftBound.CameraNode.position - new Vector3(StaticGameProp.TownCameraRubberbandUnits, 0, 0),
                                                  LandscapeCameraRightBound.CameraNode.position + new Vector3(StaticGameProp.TownCameraRubberbandUnits, 0, 0));
            _townCamRubberLeftBound = LandscapeCameraLeftBound.CameraNode.position - new Vector3(StaticGameProp.TownCameraRubberbandUnits, 0, 0);
            _aimTargetRubberLeftBound = LandscapeCameraLeftBound.AimTargetNode.position - new Vector3(StaticGameProp.TownCameraRubberbandUnits, 0, 0);
            _aimTargetRubberRightBound = LandscapeCameraRightBound.AimTargetNode.position + new Vector3(StaticGameProp.TownCameraRubberbandUnits, 0, 0);
            // The inertia helper gets the unshifted bounds on the x/z plane, with the margin
            // passed as a separate argument.
            _cameraInertiaUtil.SetCameraPanBounds(new MMVector2(LandscapeCameraLeftBound.CameraNode.position.x, LandscapeCameraLeftBound.CameraNode.position.z),
                                                  new MMVector2(LandscapeCameraRightBound.CameraNode.position.x, LandscapeCameraRightBound.CameraNode.position.z),
                                                  StaticGameProp.TownCameraRubberbandUnits);

            ToggleTownObjects();
	    }

	    public void ToggleTownObjects()
        {
            // Shown when the feature is on and either hiding is off or the player has reached the
            // minimum level; e.g. with hiding on, minimum 10 and player level 8, the castle is
            // hidden.
            bool showKohCastle = StaticGameProp.EnableKoh && ( !StaticGameProp.HideKohIfBelowMinLevel || !(StaticGameProp.KohCastleMinLevel > RemoteDataModel.Instance.Player.Level) );
            // First throws if no object of that type is in the list, so InteractableObjects must
            // hold a Castle and a PersonalBoss entry.
            InteractableObjects.First(x => x.InteractableType == TownInteractable.Castle).SetActive(showKohCastle);

            bool showPersonalBoss = StaticGameProp.EnablePersonalRaidBoss && ( !StaticGameProp.HidePersonalBossIfBelowMinLevel || !(StaticGameProp.PersonalRaidBossMinLevel > RemoteDataModel.Instance.Player.Level) );
            InteractableObjects.First(x => x.InteractableType == TownInteractable.PersonalBoss).SetActive(showPersonalBoss);
        }

        /// <summary>
        /// Start, update and end of a drag are forwarded to the inertia helper; each returns early
        /// while the camera is locked.
        /// </summary>
        public void StartPanCamera(Vector2 screenPosition)
        {
            if (_lockCamera)
            {
                return;
            }

            _cameraInertiaUtil.StartPanCamera(screenPosition, _townCamera);
        }

		public void UpdatePanCamera(Vector2 screenPosition)
        {
            if (_lockCamera)
            {
                return;
            }

            _cameraInertiaUtil.UpdatePanCamera(screenPosition, TownCameraTransform, _townCamera);
        }

        public void EndPanCamera(Vector2 screenPosition)
        {
            if (_lockCamera)
            {
                return;
            }

            _cameraInertiaUtil.EndPanCamera(screenPosition, TownCameraTransform);
        }

        public void SetCameraLock(bool locked)
        {
            _lockCamera = locked;
        }

        /// <summary>
        /// Turns the hero's marker to face its own camera node, with y zeroed so the turn is only
        /// about the vertical axis.
        /// </summary>
        public void OrientedSelectedHero(PlayerHero playerHero)
        {
            PlayerHeroSceneObject sceneObject;
            if (_playerHeroToObjectMap.TryGetValue(playerHero.StaticId, out sceneObject))
            {
                var lookTarget = sceneObject.CameraPair.CameraNode.position - sceneObject.HeroTransformMarker.position;
                lookTarget.y = 0;
                sceneObject.HeroTransformMarker.rotation = Quaternion.LookRotation(lookTarget);
            }
        }

        public void OrientHeroesToSceneCamera(TownMediator.TownSceneState stateKey)
        {
            SceneCameraMarker marker = GetSceneCameraMarker(stateKey);
            if (marker != null)
            {
                OrientHeroesToTransform(marker.CameraMarkerPair.CameraNode);
            }
        }

        private void OrientHeroesToTransform(Transform aimTarget)
        {
            // Only heroes currently in the map are turned; empty slots are skipped.
            foreach (var sceneObject in _playerHeroToObjectMap)
            {
                var lookTarget = aimTarget.position - sceneObject.Value.HeroTransformMarker.position;
                lookTarget.y = 0;
                sceneObject.Value.HeroTransformMarker.rotation = Quaternion.LookRotation(lookTarget);
            }
        }

        public void SetHeroAnimation(PlayerHero playerHero, ICharacterAnimation characterAnimation)
        {
            // Heroes without a model or animation manager are ignored.
            PlayerHeroSceneObject sceneObject;
            if (_playerHeroToObjectMap.TryGetValue(playerHero.StaticId, out sceneObject))
            {
                if (sceneObject.AnimationManager != null)
                {
                    sceneObject.AnimationManager.PlayAnimation(characterAnimation, -1);
                }
            }
        }

        public Transform GetPlayerSceneTransform(PlayerHero playerHero)
        {
            PlayerHeroSceneObject sceneObject;
            if (_playerHeroToObjectMap.TryGetValue(playerHero.StaticId, out sceneObject))
            {
                return sceneObject.HeroTransformMarker;
            }

            return null;
        }

        /// <summary>
        /// Hands the model back to the character factory rather than destroying it, and empties the
        /// slot so AddHeroModel starts fresh.
        /// </summary>
        public void ReleasePlayerHeroCharacterInstance(PlayerHero hero)
        {
            PlayerHeroSceneObject playerData = _playerHeroMarkers[hero.StaticId - 1]; //adjust for zero base
            if (playerData == null)
            {
                return;
            }

            if (playerData.BattleCharacterView != null)
            {
                playerData.BattleCharacterView.UnregisterFromContext();
                BattleCharacterProvider.Instance.Factory.ReleaseCharacterGameObject(playerData.BattleCharacterView.HolBattleCharacter);
                _gameObjectToPlayerHeroId.Remove(playerData.BattleCharacterView.gameObject);
            }

            // The id entry is removed even with no model so the maps stay in step with the slot.
            _playerHeroToObjectMap.Remove(hero.StaticId);
            playerData.BattleCharacterView = null;
            playerData.AnimationManager = null;
        }

        public void PlayHeroVfx(PlayerHero playerHero, IStaticVisualFx staticVisualFx)
        {
            PlayerHeroSceneObject playerData;
            if (_playerHeroToObjectMap.TryGetValue(playerHero.StaticId, out playerData))
            {
                // The effect position is worked out once from the hero's bones and offset, then
                // shared by every emitter.
                MMVector3 targetPosition = HolVisualFxBattleCommand.GetVfxPosition(staticVisualFx.Location, staticVisualFx.BoneList, playerData.BattleCharacterView.HolBattleCharacter,
                                                                                    new CharacterCommandTarget(playerData.BattleCharacterView.HolBattleCharacter), staticVisualFx.Offset, null);

                foreach (string vfxPrefab in staticVisualFx.Emitters)
                {
                    // Acquire delivers the instance through a callback; a null instance is
                    // skipped.
                    HolResourcePool.Instance.Acquire(vfxPrefab, vfxInstance =>
                        {
                            if (vfxInstance != null)
                            {
                                BattleVisualFxView battleVisualFxView = vfxInstance.GetComponent<BattleVisualFxView>();

                                //if there isn't a BattleVisualFxView, create one
                                if (battleVisualFxView == null)
                                {
                                    battleVisualFxView = vfxInstance.AddComponent<BattleVisualFxView>();
                                }

                                //setup the vfx instance
                                vfxInstance.transform.position = MMVector3.ToVector3(targetPosition);
                                vfxInstance.transform.parent = MainContext.AppPoolContainer;

                                //add this instance to a list so we can track its ative lifecycle
                                _battleVisualFxViews.Add(battleVisualFxView);
                                vfxInstance.SetActive(true);

                                battleVisualFxView.Init(staticVisualFx);
                                battleVisualFxView.Refresh();
                            }
                        });
                }
            }
        }

        protected override void Update()
		{
			base.Update();

            // Pan inertia
            _cameraInertiaUtil.Update(TownCameraTransform);

            // In Home, while no glide runs, the aim target slides between its rubber-band bounds
            // in proportion to how far the camera is from its left rubber bound; e.g. a camera
            // halfway along the pan puts the aim target halfway between its bounds. The measure is
            // a straight-line distance, so any offset off the pan line also counts.
            if (_sceneState == TownMediator.TownSceneState.Home && !_isLerping)
            {
                float newPanDistance = Vector3.Distance(_townCamRubberLeftBound, TownCameraTransform.position);
                float panningPercent = newPanDistance / _totalPanDistance;
                _aimTarget.position = _aimTargetRubberLeftBound + (panningPercent * (_aimTargetRubberRightBound - _aimTargetRubberLeftBound));
                TownCameraTransform.LookAt(_aimTarget);
            }

            //is the vfx we started still on?
            if (_battleVisualFxViews.Count > 0)
            {
                // Finished effects are stopped and returned to the pool, and their indices are
                // collected during the pass.
                var indexesToRemove = new List<int>();
                for (int i = 0; i < _battleVisualFxViews.Count; ++i)
                {
                    if (!_battleVisualFxViews[i].IsAlive())
                    {
                        _battleVisualFxViews[i].Stop(true);
                        HolResourcePool.Instance.Release(_battleVisualFxViews[i].gameObject);
                        indexesToRemove.Add(i);
                    }
                }

                // Removing from the highest index down keeps the lower collected indices valid;
                // e.g. with 1 and 3 collected, removing 3 first leaves 1 pointing at the same
                // view.
                for (int i = indexesToRemove.Count-1; i >= 0; --i)
                {
                    _battleVisualFxViews.RemoveAt(indexesToRemove[i]);
                }
            }
		}
	}
}
