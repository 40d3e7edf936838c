/*
 * Plays pooled visual effects for battle input under one root object kept on the ground plane
 * below a followed target. StartVfx stops the current set, then gets each emitter from the
 * resource pool and parents it under the root. The callback adds it to the live list. Each frame
 * Update moves the root under the target and stops every effect once none is alive. StopVfx hands
 * effects back to the battle container and empties the list, so the next start begins clean.
 */
using System.Collections.Generic;

using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.loot;

using strange.extensions.mediation.impl;
using UnityEngine;

namespace mastermind.hol.battle.view
{
	public class BattleInputVfxView : View 
	{
		/// <summary>
		/// Created once in Init under the battle container and reused by every effect set.
		/// </summary>
		private GameObject _vfxRootGameObject;
		/// <summary>
		/// Filled from the pool callbacks and emptied by StopVfx.
		/// </summary>
		private List<BattleVisualFxView> _currentVfxList;

        private Transform _targetTransform;

        public BattleInputVfxView(){}

        public IStaticVisualFx CurrentStaticVisualFx { get; set; } 
		
        public Transform TargetTranform
        {
            get { return _targetTransform; }
            set
            {
                _targetTransform = value;
                 
                // With effects running the root jumps to the new target at once; otherwise Update
                // follows it from the next frame.
                if (_currentVfxList.Count > 0)
                {
                    // Y is forced to 0 so effects sit on the ground plane whatever the target's
                    // height.
                    _vfxRootGameObject.transform.position = new Vector3(value.position.x, 0, value.position.z);
                }       
            }
        }

        protected override void Start()
        {
 	        base.Start();
            Init();
        }

        protected void OnDisable()
        {
            // Keeps the root and the running effects; Update or the next StartVfx stops them.
            _targetTransform = null;
        }

        private void Init()
        {
            _vfxRootGameObject = new GameObject();
            _vfxRootGameObject.name = "BattleInputViewRoot";
            _vfxRootGameObject.transform.parent = BattleContext.BattleContainer;
            _currentVfxList = new List<BattleVisualFxView>();
        }

        protected override void Update()
        {
            if (_targetTransform != null)
            {
                _vfxRootGameObject.transform.position = new Vector3(_targetTransform.position.x, 0, _targetTransform.position.z);
            }

            // endVfxs turns true at the first live effect and the loop stops there; only when all
            // effects report dead is the whole set stopped.
            if (_currentVfxList.Count > 0)
            {
                var endVfxs = false;
                foreach (var fxView in _currentVfxList)
                {
                    endVfxs = fxView.IsAlive();
                    if (endVfxs)
                    {
                        break;
                    }
                }
                if (!endVfxs)
                {
                    StopVfx();
                }
            }
        }

        public void StartVfx(IStaticVisualFx staticVisualFx, Vector3 vfxPosition = default(Vector3), float radius = 1.0f)
        {
            // Stopping first means only one effect set plays at a time.
            StopVfx();
            CurrentStaticVisualFx = staticVisualFx;
            if (_vfxRootGameObject == null)
            {
                Init();
            }
            if (staticVisualFx.Emitters != null)
            {
                _vfxRootGameObject.transform.position = new Vector3(vfxPosition.x, 0, vfxPosition.z);
                foreach (var vfxName in staticVisualFx.Emitters)
                {
                    // An effect joins the list only when its callback runs with a non-null object.
                    HolResourcePool.Instance.Acquire(vfxName, vfxGameObject =>
                    {
                        if (vfxGameObject != null)
                        {
                            vfxGameObject.SetActive(true);
                            vfxGameObject.transform.parent = _vfxRootGameObject.transform;
                            vfxGameObject.transform.localPosition = Vector3.zero;
                            var battleVfxView = vfxGameObject.GetComponent<BattleVisualFxView>();
                            // Init, then Radius, then Refresh, so the refresh sees both the effect
                            // data and the radius.
                            battleVfxView.Init(staticVisualFx);
                            battleVfxView.Radius = radius;
                            battleVfxView.Refresh();
                            
                            _currentVfxList.Add(vfxGameObject.GetComponent<BattleVisualFxView>());
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Clears CurrentStaticVisualFx every time, but the list and the target only when effects
        /// exist.
        /// </summary>
        public void StopVfx()
        {
            CurrentStaticVisualFx = null;
            if (_currentVfxList.Count > 0)
            {
                foreach (var fxView in _currentVfxList)
                {
                    fxView.Stop();
                    // Moved back to the battle container so stopped effects no longer follow the
                    // root.
                    fxView.transform.parent = BattleContext.BattleContainer;
                }
                _currentVfxList.Clear();
                _targetTransform = null;
            }
        }
	}
}
