/*
 * Adds moving visuals to a projectile effect whose travel is tracked by the base class. Start
 * builds one ProjectileVfxInstance per projectile visual fx. Each instance is an empty GameObject
 * under the battle container with pooled emitters attached to it. Each Update moves every instance
 * along a straight line by ProjectilePercentCompletion and recomputes its destination so it
 * follows the target. Every scene access is queued through ThreadHelper.DispatchOnMainThread.
 * Visuals are cleaned up once projectileFinished is set, or when the effect is stopped before
 * completing.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.battle.visualfx;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.gamedata.models.battle;
using UnityEngine;

namespace mastermind.hol.battle.effects {
    public class HolProjectileEffectCommand : ProjectileEffectCommand {
        /// <summary>
        /// Holds the scene objects for one visual fx entry: a moving anchor object plus the
        /// emitters parented to it.
        /// </summary>
        class ProjectileVfxInstance {
            internal Vector3 ProjectilePosition;
            internal Vector3 OriginPosition;
            internal Vector3 DestinationPosition;
            internal IStaticVisualFx StaticVisualFx;

            /// <summary>
            /// Becomes null after CleanUp; the pool callbacks and CleanUp both check this to tell
            /// whether the projectile still exists.
            /// </summary>
            GameObject _projectile;
            Transform _projectileTransform;
            List<BattleVisualFxView> _emitters = new List<BattleVisualFxView>();
	
            /// <summary>
            /// Places the anchor at the origin straight away, but emitters arrive through pool
            /// callbacks, so _emitters may still be filling while the projectile moves.
            /// </summary>
            internal ProjectileVfxInstance(IStaticVisualFx staticVisualFx, string name, Vector3 originPosition, Vector3 destinationPosition) 
            {
                StaticVisualFx = staticVisualFx;
                OriginPosition = originPosition;
                DestinationPosition = destinationPosition;
                
                _projectile = new GameObject();
                _projectile.name = name;
                _projectileTransform = _projectile.transform;
                _projectileTransform.parent = BattleContext.BattleContainer;
                _projectileTransform.position = OriginPosition;
                foreach (string e in staticVisualFx.Emitters) {
                    HolResourcePool.Instance.Acquire(e, vfxInstance => {
                        // An emitter arriving after CleanUp has destroyed the projectile is not
                        // attached, but returned to the pool.
                        if (vfxInstance != null && _projectile != null) {
                            // Reuses an existing BattleVisualFxView or adds one, then parents the
                            // emitter at zero local offset and rotation so it rides with the
                            // anchor.
                            vfxInstance.SetActive(true);
                            BattleVisualFxView emitter = vfxInstance.GetComponent<BattleVisualFxView>();
                            if (emitter == null) {
                                emitter = vfxInstance.AddComponent<BattleVisualFxView>();
                            }
                            _emitters.Add(emitter);
                            vfxInstance.transform.parent = _projectile.transform;
                            vfxInstance.transform.localPosition = Vector3.zero;
                            vfxInstance.transform.localRotation = Quaternion.identity;
                            // These are the constructor's positions, so the emitter does not see
                            // destination changes made later in Update.
                            emitter.OriginPosition = originPosition;
                            emitter.DestinationPosition = destinationPosition;
                            emitter.Init(staticVisualFx);
                            emitter.Refresh();
                        }
                        else if (vfxInstance != null) {
                            HolResourcePool.Instance.Release(vfxInstance);
                        }
                    });
                }
            }

            /// <summary>
            /// For example, origin (0,0,0), destination (10,0,0) and 0.3 give (3,0,0). At 1.0 the
            /// heading is zero, so rotation is skipped rather than passing a zero vector to
            /// LookRotation.
            /// </summary>
            internal void UpdateTraversal(float percentComplete) {
                ProjectilePosition = Vector3.Lerp(OriginPosition, DestinationPosition, percentComplete);
                Vector3 heading = DestinationPosition - ProjectilePosition;
                if (heading != Vector3.zero) {
                    _projectile.transform.rotation = Quaternion.LookRotation(heading);
                }
                _projectileTransform.position = ProjectilePosition;
            }

            /// <summary>
            /// Emitters are reparented to the battle container and stopped before the anchor is
            /// destroyed, so they are not destroyed with it. Repeated calls do nothing once
            /// _projectile is null.
            /// </summary>
            internal void CleanUp() {
                if (_projectile != null) {
                    for (int i = 0; i < _emitters.Count; i++) {
                        _emitters[i].transform.parent = BattleContext.BattleContainer;
                        _emitters[i].Stop(true);
                    }
                    Object.Destroy(_projectile);
                    _projectile = null;
                    _emitters.Clear();
                }
            }
        }

        /// <summary>
        /// Filled on the main thread in Start and emptied by Cleanup.
        /// </summary>
        private List<ProjectileVfxInstance> _projectileVfxInstances = new List<ProjectileVfxInstance>();

        public override void Start(double now) {
            base.Start(now);
            ThreadHelper.DispatchOnMainThread(() => {
                // With no projectile visuals configured, the effect runs with nothing shown.
                if (Effect.StaticEffect.ProjectileVisualFxList == null) {
                    return;
                }
                foreach (IStaticVisualFx visualFx in Effect.StaticEffect.ProjectileVisualFxList) {
                    var positions = GetVfxPositions(visualFx, Effect.StaticEffect.ProjectileReversed);
                    _projectileVfxInstances.Add(new ProjectileVfxInstance(visualFx, Effect.StaticEffect.DisplayName, positions.Item1, positions.Item2));
                }
            });
        }

        /// <summary>
        /// While the projectile is in flight, the destination is resolved again each tick, so the
        /// visual follows a moving target.
        /// </summary>
        public override void Update(double now, double deltaSeconds) {
            base.Update(now, deltaSeconds);
            if (!projectileFinished) {
                ThreadHelper.DispatchOnMainThread(() => {
                    for (var i = 0; i < _projectileVfxInstances.Count; i++) {
                        var positions = GetVfxPositions(_projectileVfxInstances[i].StaticVisualFx, Effect.StaticEffect.ProjectileReversed);
                        _projectileVfxInstances[i].DestinationPosition = positions.Item2;
                        _projectileVfxInstances[i].UpdateTraversal(ProjectilePercentCompletion);
                    }
                });
            }
            else {
                // This runs on every Update after the projectile finishes; after the first pass
                // the list is empty, so later passes do nothing.
                Cleanup();
            }
        }

        public override void Stop() {
            // Only an effect that has not completed is stopped and cleaned up here.
            if (!IsComplete) {
                base.Stop();
                Cleanup();
            }
        }

        private void Cleanup() {
            ThreadHelper.DispatchOnMainThread(() => {
                foreach (ProjectileVfxInstance vfxInstance in _projectileVfxInstances) {
                    vfxInstance.CleanUp();
                }
                _projectileVfxInstances.Clear();
            });
        }

        /// <summary>
        /// Unset locations fall back to defaults. An unset start uses Head when Caster is the same
        /// object as Origin.Character, and Center otherwise. An unset end uses Weapon. When
        /// ProjectileReversed is set, the pair is returned end first, so the projectile travels
        /// from the end location back to the start location.
        /// </summary>
        private Tuple<Vector3, Vector3> GetVfxPositions(IStaticVisualFx staticVisualFx, bool reversed = false) 
        {
            if (Effect.StaticEffect.ProjectileReversed)
            {
                var endLocation = staticVisualFx.EndLocation == VisualFxLocation.None ? VisualFxLocation.Weapon : staticVisualFx.EndLocation;
                VisualFxLocation startLocation =
                    (object) Caster == Origin.Character
                        ? (staticVisualFx.Location == VisualFxLocation.None ? VisualFxLocation.Head : staticVisualFx.Location)
                        : VisualFxLocation.Center;
                return new Tuple<Vector3, Vector3>(
                    GetVfxPosition(endLocation, staticVisualFx.EndLocationBoneList),
                    GetVfxPosition(startLocation, staticVisualFx.BoneList)
                );;
            }
            else
            {
                VisualFxLocation startLocation =
                    (object) Caster == Origin.Character
                        ? (staticVisualFx.Location == VisualFxLocation.None ? VisualFxLocation.Head : staticVisualFx.Location)
                        : VisualFxLocation.Center;
                var endLocation = staticVisualFx.EndLocation == VisualFxLocation.None ? VisualFxLocation.Weapon : staticVisualFx.EndLocation;
                return new Tuple<Vector3, Vector3>(
                    GetVfxPosition(startLocation, staticVisualFx.BoneList),
                    GetVfxPosition(endLocation, staticVisualFx.EndLocationBoneList)
                );
            }
        }

        /// <summary>
        /// Resolves the position through the shared battle-command helper with a zero offset, then
        /// converts the result to a Unity Vector3.
        /// </summary>
        private Vector3 GetVfxPosition(VisualFxLocation start, List<string> boneList) {
            return MMVector3.ToVector3(HolVisualFxBattleCommand.GetVfxPosition(start, boneList, Caster, Target, MMVector3.zero, Origin));
        }
    }
}
