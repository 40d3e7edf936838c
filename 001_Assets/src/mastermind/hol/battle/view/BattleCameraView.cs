/*
 * Drives the battle camera rig: it follows a selected leader, handles manual panning and zoom, and
 * plays a decaying shake triggered by visual effects. Signals and a BattleProxy event feed arena
 * bounds, leader selection and effect starts into the view, while the pan and zoom methods are
 * called from outside. Update either lerps the rig toward the followed character or counts the
 * time since the last pan, resuming the follow once the timeout passes. It then applies any active
 * shake as a random offset on the offset node. Pan positions come from casting screen rays onto a
 * horizontal plane through world origin and are clamped to square arena bounds.
 */
using Assets.scripts.mastermind.hol.settings.model;
using mastermind.core.util;
using mastermind.hol.battlesim.commands;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.property;
using strange.extensions.mediation.impl;
using UnityEngine;
using Random = UnityEngine.Random;

namespace mastermind.hol.battle.view
{
    [RequireComponent(typeof(Camera))]
    public class BattleCameraView : View
    {
        [SerializeField] private Transform _rigRoot;
        [SerializeField] private Transform _offsetNode;
        /// <summary>
        /// Seconds without pan input before following resumes.
        /// </summary>
        [SerializeField] private float _panningTimeoutLimit = 5f;
        /// <summary>
        /// Seconds for the follow lerp factor to climb from 0 to 1.
        /// </summary>
        [SerializeField] private float _followLerpDuration = 3f;

        private Camera _camera;
        private Plane _collisionPlane;
        private Vector3 _offsetOriginPosition;

        private float _panningTimeoutTimer;

        private bool _isFollowing;
        private float _followLerpTimer;
        private Transform _followingTransform;
        
        private Vector3 _panGroundOrigin;
        private float _cameraMaxZoom;

        private GameObject _arenaBoundsObj;
        /// <summary>
        /// -1 means no bounds have been set yet; only then does Start fall back to
        /// DefaultArenaBounds.
        /// </summary>
        private float _arenaBounds = -1f;

        /// <summary>
        /// Shake state: _shakeTimer runs from 0 to 1 over _shakeDuration via _shakeTimeScale and is
        /// -1 when idle; _shakeCurrentRadius is this frame's decayed radius.
        /// </summary>
        private Vector3 _shakeOffset;

        private float _shakeRadius;
        private float _shakeCurrentRadius;

        private float _shakeDuration;
        private float _shakeTimer;
        private float _shakeTimeScale;

        private const float DefaultArenaBounds = 15f;

        [Inject]
        public SetArenaBoundsSignal SetArenaBoundsSignal { get; set; }

        [Inject]
        public LeaderSelectedSignal LeaderSelectedSignal { get; set; }

        public Camera BattleCamera { get { return _camera; } }

        /// <summary>
        /// Subscribes to the two signals and to the BattleProxy singleton event; OnRemove must undo
        /// each one, since the singleton's event keeps a reference to this view until it is
        /// removed.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            SetArenaBoundsSignal.AddListener(SetArenaBounds);
            LeaderSelectedSignal.AddListener(OnLeaderSelected);
            BattleProxy.Instance.OnVisualFxStarted += OnVisualFxStarted;
        }

        public void OnRemove()
        {
            SetArenaBoundsSignal.RemoveListener(SetArenaBounds);
            LeaderSelectedSignal.RemoveListener(OnLeaderSelected);
            BattleProxy.Instance.OnVisualFxStarted -= OnVisualFxStarted;
        }

        #region MonoBehaviour Events
        protected override void Start()
        {
            base.Start();

            _camera = GetComponent<Camera>();

            _collisionPlane = new Plane();
            _collisionPlane.SetNormalAndPosition(Vector3.up, Vector3.zero);

            // Bounds that arrived through the signal before Start are kept; otherwise a 15 by 15
            // arena is assumed.
            if (MathUtil.NearlyEqualf(_arenaBounds, -1f))
            {
                SetArenaBounds(DefaultArenaBounds, DefaultArenaBounds);
            }

            // The maximum zoom depends on whether the follow debug flag is set, and the camera
            // starts fully zoomed out at that size.
            if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.EnableCameraFollow))
            {
                _cameraMaxZoom = StaticGameProp.DefaultFollowBattleCamZoom;
            }
            else
            {
                _cameraMaxZoom = StaticGameProp.DefaultStaticBattleCamZoom;   
            }
            
            _camera.orthographicSize = _cameraMaxZoom;

            // Rest position of the offset node; each shake offset is added to it, and it is
            // restored when the shake ends.
            _offsetOriginPosition = _offsetNode.localPosition;

            _shakeTimer = -1f;
        }

        protected override void Update()
        {
            // While following, the lerp factor grows by deltaTime / _followLerpDuration, for
            // example 1/180 per frame at 60 fps with 3 s, so the rig closes in faster and faster
            // until it snaps onto the target after about 3 s. The target keeps y at 0. Nothing
            // moves unless the debug flag is set and a transform has been picked.
            if (_isFollowing)
            {
                if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.EnableCameraFollow) && _followingTransform != null)
                {
                    var targetPosition = new Vector3(_followingTransform.position.x, 0f, _followingTransform.position.z);

                    if (_followLerpTimer < 1f)
                    {
                        _followLerpTimer += Time.deltaTime / _followLerpDuration;
                        _rigRoot.position = Vector3.Lerp(_rigRoot.position, targetPosition, _followLerpTimer);
                    }
                    else
                    {
                        _rigRoot.position = targetPosition;
                    }
                }
            }
            else if (_panningTimeoutTimer >= _panningTimeoutLimit)
            {
                _isFollowing = true;
                _followLerpTimer = 0;
            }
            else
            {
                _panningTimeoutTimer += Time.deltaTime;
            }

            //_shakeTimer is set to -1f when complete.
            if (_shakeTimer < 1f && _shakeTimer != -1f)
            {
                _shakeTimer += Time.deltaTime * _shakeTimeScale;
                _shakeCurrentRadius = Mathf.Lerp(_shakeRadius, 0f, _shakeTimer);

                _shakeOffset = new Vector3(Random.Range(-_shakeCurrentRadius, _shakeCurrentRadius),
                                           Random.Range(-_shakeCurrentRadius, _shakeCurrentRadius),
                                           Random.Range(-_shakeCurrentRadius, _shakeCurrentRadius));

                _offsetNode.localPosition = _offsetOriginPosition + _shakeOffset;
            }
            else
            {
                _offsetNode.localPosition = _offsetOriginPosition;
                _shakeTimer = -1f;
                _shakeCurrentRadius = 0f;
                _shakeRadius = 0f;
                _shakeDuration = 0f;
            }
        }
        #endregion

        #region Private Methods
        private Vector3 ScreenToGroundPosition(Vector2 screenPosition)
        {
            Ray ray = _camera.ScreenPointToRay(screenPosition);
            float hitDist;

            // Check to see if the ray hits our ground collision plane
            if (_collisionPlane.Raycast(ray, out hitDist))
            {
                return ray.GetPoint(hitDist);
            }

            return Vector3.zero;
        }
        #endregion

        #region Pan Methods
        /// <summary>
        /// Records the ground point under the touch and stops following; the timeout restarts, so
        /// following returns only after the limit passes with no pan calls.
        /// </summary>
        public void StartPanCamera(Vector2 screenPosition)
        {
            _panningTimeoutTimer = 0f;
            _isFollowing = false;
            _panGroundOrigin = ScreenToGroundPosition(screenPosition);
        }

        public void UpdatePanCamera(Vector2 screenPosition)
        {
            _panningTimeoutTimer = 0f;
            // The rig moves by the gap between the starting ground point and the one now under the
            // finger, clamped per axis to half the arena bounds, for example ±7.5 for the default
            // 15.
            var groundFactor = _panGroundOrigin - ScreenToGroundPosition(screenPosition);
            _rigRoot.position = new Vector3(Mathf.Clamp(_rigRoot.position.x + groundFactor.x, -_arenaBounds * 0.5f, _arenaBounds * 0.5f),
                                            0f,
                                            Mathf.Clamp(_rigRoot.position.z + groundFactor.z, -_arenaBounds * 0.5f, _arenaBounds * 0.5f));
        }

        public void EndPanCamera(Vector2 screenPosition)
        {
            _panningTimeoutTimer = 0f;
        }
        #endregion

        public void UpdateZoomCamera(float delta)
        {
            // A negative delta zooms out by one orthographic unit per call, anything else zooms in
            // by one; the size stays between 1 and _cameraMaxZoom.
            if (delta < 0)
            {
                _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize + 1f, 1f, _cameraMaxZoom);
            }
            else
            {
                _camera.orthographicSize = Mathf.Clamp(_camera.orthographicSize - 1f, 1f, _cameraMaxZoom);
            }
        }

        #region Signal Events
        private void OnLeaderSelected(IBattleCharacter selectedCharacter)
        {
            if (selectedCharacter != null)
            {
                // The cast throws if the character is not a HolBattleCharacter; a null selection
                // leaves the current follow target unchanged.
                var holBattleChar = (HolBattleCharacter) selectedCharacter;
                _followingTransform = holBattleChar.gameObject.transform;
                _isFollowing = true;
                _followLerpTimer = 0f;
            }
        }
        #endregion

        #region BattleProxy Events
        private void OnVisualFxStarted(System.Collections.Generic.List<IStaticVisualFx> staticVisualFxList)
        {
            foreach (var staticVisualFx in staticVisualFxList)
            {
                // Each effect with both a positive radius and a positive duration requests a
                // shake; ShakeCamera merges several requests made in one call.
                if (staticVisualFx.CameraShakeRadius > 0 && staticVisualFx.CameraShakeDurationSeconds > 0)
                {
                    ShakeCamera(staticVisualFx.CameraShakeRadius, staticVisualFx.CameraShakeDurationSeconds);
                }
            }
        }
        #endregion

        /// <summary>
        /// Shakes the camera
        /// </summary>
        /// <param name="shakeRadius">in yards</param>
        /// <param name="shakeDurationSeconds">in seconds</param>
        private void ShakeCamera(float shakeRadius, double shakeDurationSeconds)
        {
            //if it lasts longer then we should restart the shake.
            if (shakeDurationSeconds > (1f - _shakeTimer) * _shakeDuration)
            {
                // Reached when the new shake outlasts the time left on the current one, (1 -
                // timer) × duration. For example, a 2 s shake at timer 0.75 has 0.5 s left, so a 1
                // s shake restarts it. When idle the duration is 0, so any positive duration
                // starts a shake.
                _shakeDuration = (float)shakeDurationSeconds;
                _shakeTimer = 0f;
                _shakeTimeScale = 1f / _shakeDuration;
            }

            //if its a larger shake the overwrite it.
            if (shakeRadius > _shakeCurrentRadius)
            {
                // The radius is compared with the already decayed current radius, so a weaker new
                // shake can still replace a strong one that has mostly faded.
                _shakeRadius = shakeRadius;
            }
        }

        public void SetArenaBounds(float arenaWidth, float arenaHeight)
        {
            // The larger side is used for both axes, so panning is clamped to a square; for
            // example, 20 by 12 clamps both x and z to ±10.
            _arenaBounds = Mathf.Max(arenaWidth, arenaHeight);
            
            if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.ShowArenaBounds))
            {
                RenderArenaBounds(arenaWidth, arenaHeight);
            }
        }

        private void RenderArenaBounds(float arenaWidth, float arenaHeight)
        {
            // The debug outline object and its line renderer are built once under the battle
            // container and reused; later calls only rewrite the corner positions.
            if (_arenaBoundsObj == null)
            {
                var arenaColor = Color.red;
                _arenaBoundsObj = new GameObject();
                _arenaBoundsObj.name = "BattleDebug_ArenaBounds";
                var lineRenderer = _arenaBoundsObj.AddComponent<LineRenderer>();
                lineRenderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
                lineRenderer.SetColors(arenaColor, arenaColor);

                lineRenderer.SetWidth(0.05f, 0.05f);

                lineRenderer.useWorldSpace = false;

                //Assumes Y as the up axis
                lineRenderer.SetVertexCount(5);

                _arenaBoundsObj.transform.parent = BattleContext.BattleContainer;
                _arenaBoundsObj.transform.localPosition = Vector3.zero;
            }

            var arenaLineRenderer = _arenaBoundsObj.GetComponent<LineRenderer>();
            // Five points trace the rectangle's corners in local space and return to the first one
            // to close the loop, slightly above the y = 0 ground.
            var yHeight = 0.1f;
            arenaLineRenderer.SetPosition(0, new Vector3(-arenaWidth / 2, yHeight, arenaHeight / 2));
            arenaLineRenderer.SetPosition(1, new Vector3(arenaWidth / 2, yHeight, arenaHeight / 2));
            arenaLineRenderer.SetPosition(2, new Vector3(arenaWidth / 2, yHeight, -arenaHeight / 2));
            arenaLineRenderer.SetPosition(3, new Vector3(-arenaWidth / 2, yHeight, -arenaHeight / 2));
            arenaLineRenderer.SetPosition(4, new Vector3(-arenaWidth / 2, yHeight, arenaHeight / 2));
        }

    }
}
