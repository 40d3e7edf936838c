/*
 * Turns a visual-effect battle command into pooled scene objects and keeps them placed until they
 * finish. Start walks StaticVisualFxList on the main thread. Effects tied only to a caster or
 * target bone are spawned once per found bone and emitter and parented to that bone. All others
 * get one instance per emitter, placed at the VfxPositions slot matching the effect's index in the
 * list. Every view goes into vfxViewList with that index, or -1 when bone-attached. Update moves
 * views that follow a character and calls Stop once none is alive, and Stop fades and detaches
 * them all.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.util;
using mastermind.hol.battle;
using mastermind.hol.battle.view;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.battle.visualfx
{
    public class HolVisualFxBattleCommand : VisualFxCommand
    {
        /// <summary>
        /// Pairs each live view with its index into StaticVisualFxList and VfxPositions, or -1 for
        /// a view parented to a character bone; Update and Stop walk this list.
        /// </summary>
        private List<Tuple<int, BattleVisualFxView>> vfxViewList;

        public HolVisualFxBattleCommand()
        {
            vfxViewList = new List<Tuple<int, BattleVisualFxView>>();
        }

        public override void Start(double now)
        {
            base.Start(now);

            // With no static effects nothing is spawned, but base.Start has still run.
            if (StaticVisualFxList != null && StaticVisualFxList.Count > 0)
            {
                // Scene objects are created and moved only inside the dispatched block, because
                // Unity objects must be touched on the main thread.
                ThreadHelper.DispatchOnMainThread(() =>
                {
                    BattleProxy.Instance.VisualFxStarted(StaticVisualFxList);

                    int cv = 0;
                    foreach (IStaticVisualFx currVisualFx in StaticVisualFxList)
                    {
                        // Bone effects with no end location are parented to bones. A bone effect
                        // that also has an EndLocation falls to the last branch and is drawn as a
                        // beam between two resolved points.
                        if (currVisualFx.Location == VisualFxLocation.CasterBone && currVisualFx.EndLocation == VisualFxLocation.Undefined)
                        {
                            SpawnBoneVfx((IHolBattleCharacter)Caster, currVisualFx);
                        }
                        else if (currVisualFx.Location == VisualFxLocation.TargetBone && currVisualFx.EndLocation == VisualFxLocation.Undefined)
                        {
                            // A target without a character has no bones, so the effect is skipped
                            // for it.
                            if (Target.Character != null && currVisualFx.EndLocation == VisualFxLocation.Undefined)
                            {
                                SpawnBoneVfx((IHolBattleCharacter)Target.Character, currVisualFx);
                            }
                        }
                        else
                        {
                            foreach (string visualFxKey in currVisualFx.Emitters)
                            {
                                // These copies give each callback its own values; capturing cv
                                // directly would read it after later increments.
                                int currIdx = cv;
                                IStaticVisualFx currStatic = currVisualFx;
                                HolVisualFxBattleCommand self = this;
                                HolResourcePool.Instance.Acquire(visualFxKey, (vfxInstance) => ResourceAquiredCallback(self, currStatic, vfxInstance, currIdx));
                            }
                        }
                        // cv advances for every entry, bone effects included, so it always equals
                        // the entry's position in StaticVisualFxList and picks the matching
                        // VfxPositions slot.
                        cv++;
                    }
                });
            }
        }

        /// <summary>
        /// Static callback the pool runs once an instance is ready; the command comes in as self.
        /// </summary>
        private static void ResourceAquiredCallback(HolVisualFxBattleCommand self, IStaticVisualFx currVisualFx, GameObject vfxInstance, int currIdx)
        {
            // If the command is already complete when the instance arrives, the instance goes
            // straight back to the pool instead of being shown.
            if (vfxInstance != null && !self.IsComplete)
            {
                // A pooled instance may still carry the view from an earlier use, so one is added
                // only when missing.
                BattleVisualFxView bvc = vfxInstance.GetComponent<BattleVisualFxView>();
                if (bvc == null)
                {
                    bvc = vfxInstance.AddComponent<BattleVisualFxView>();
                }

                vfxInstance.transform.position = self.VfxPositions[currIdx].ToVector3();
                vfxInstance.transform.parent = BattleContext.BattleContainer;

                self.vfxViewList.Add(new Tuple<int, BattleVisualFxView>(currIdx, bvc));

                vfxInstance.SetActive(true);

                // Init runs before Radius is set because Init resets the radius to zero; Refresh
                // then applies the new radius.
                bvc.Init(currVisualFx);
                bvc.Radius = self.RadiusYards;
                // With both a start and an end location the beam runs between two resolved points;
                // otherwise it runs from the effect origin to this effect's slot.
                if (currVisualFx.Location != VisualFxLocation.Undefined && currVisualFx.EndLocation != VisualFxLocation.Undefined)
                {
                    bvc.OriginPosition = self.GetVfxPosition(currVisualFx.Location, currVisualFx.BoneList, currVisualFx.Offset).ToVector3();
                    bvc.DestinationPosition = self.GetVfxPosition(currVisualFx.EndLocation, currVisualFx.EndLocationBoneList, currVisualFx.Offset).ToVector3();
                }
                else
                {
                    // When the effect origin is the caster, the beam starts at its position plus
                    // the projectile offset; any other origin uses its own VfxPosition.
                    bvc.OriginPosition = (self.EffectOrigin.Character == self.Caster ? self.EffectOrigin.Position + self.EffectOrigin.LocalProjectileOffset : self.EffectOrigin.VfxPosition).ToVector3();
                    bvc.DestinationPosition = self.VfxPositions[currIdx].ToVector3();
                }

                bvc.Refresh();
            }
            else if (vfxInstance != null)
            {
                HolResourcePool.Instance.Release(vfxInstance);
            }
        }

        public override void Update(double now, double deltaSeconds)
        {
            if (VisualFxBattleCommandState == VisualFxBattleCommandState.NotStarted)
            {
                GetVfxPositions();
            }

            ThreadHelper.DispatchOnMainThread(() =>
            {
                // An empty list counts as none alive, so an update that runs before any view has
                // been added also stops the command.
                bool anyAlive = false;
                foreach (Tuple<int, BattleVisualFxView> vfxView in vfxViewList)
                {
                    anyAlive = anyAlive || vfxView.Item2.IsAlive();
                    // Only index-based views that follow a character are moved; bone-attached
                    // views (index -1) already move with their bone as its children.
                    if (vfxView.Item1 >= 0 && vfxView.Item2 != null && vfxView.Item2.StaticVisualFx.FollowsCharacter)
                    {
                        vfxView.Item2.transform.position = VfxPositions[vfxView.Item1].ToVector3();
                        if (vfxView.Item2.StaticVisualFx.Location != VisualFxLocation.Undefined && vfxView.Item2.StaticVisualFx.EndLocation != VisualFxLocation.Undefined)
                        {
                            vfxView.Item2.OriginPosition = GetVfxPosition(vfxView.Item2.StaticVisualFx.Location, vfxView.Item2.StaticVisualFx.BoneList, vfxView.Item2.StaticVisualFx.Offset).ToVector3();
                            vfxView.Item2.DestinationPosition = GetVfxPosition(vfxView.Item2.StaticVisualFx.EndLocation, vfxView.Item2.StaticVisualFx.EndLocationBoneList, vfxView.Item2.StaticVisualFx.Offset).ToVector3();
                        }
                        else
                        {
                            vfxView.Item2.OriginPosition = (EffectOrigin.Character == Caster ? EffectOrigin.Position + EffectOrigin.LocalProjectileOffset : EffectOrigin.VfxPosition).ToVector3();
                            vfxView.Item2.DestinationPosition = VfxPositions[vfxView.Item1].ToVector3();
                        }
                    }
                }
                if (!anyAlive)
                {
                    Stop();
                }
            });
        }
        
        public override void Stop()
        {
            // Views are stopped only while the command is not yet complete; base.Stop runs in
            // either case.
            if (!IsComplete)
            {
                ThreadHelper.DispatchOnMainThread(() =>
                {
                    foreach (Tuple<int, BattleVisualFxView> vfxView in vfxViewList)
                    {
                        if (vfxView.Item2 != null)
                        {
                            vfxView.Item2.Stop();
                            // Stop starts the view's fade. Reparenting keeps its world position
                            // but detaches bone-attached views, so the character no longer carries
                            // them while they fade.
                            vfxView.Item2.transform.parent = BattleContext.BattleContainer;
                        }
                        else
                        {
                            Logger.Error("Why is visual fx null? " + this);
                        }
                    }
                    // Clearing drops only the command's references; each view returns itself to
                    // the pool when its fade or beam ends.
                    vfxViewList.Clear();
                });
            }
            base.Stop();
        }

        /// <summary>
        /// Spawns one instance per emitter for every bone in BoneList that the character has, so
        /// two found bones and three emitters give six instances; bones not found are skipped.
        /// </summary>
        private void SpawnBoneVfx(IHolBattleCharacter battleCharacter, IStaticVisualFx staticVisualFx)
        {
            if (staticVisualFx.BoneList == null)
            {
                return;
            }

            foreach (string boneName in staticVisualFx.BoneList)
            {
                Transform boneTransform = battleCharacter.GetBoneTransform(boneName);

                if (boneTransform == null)
                {
                    continue;
                }

            foreach (string visualFxKey in staticVisualFx.Emitters)
            {
                HolResourcePool.Instance.Acquire(visualFxKey, (vfxInstance) =>
                    {
                        if (vfxInstance != null && !IsComplete)
                        {
                            BattleVisualFxView bvc = vfxInstance.GetComponent<BattleVisualFxView>();
                            if (bvc == null)
                            {
                                bvc = vfxInstance.AddComponent<BattleVisualFxView>();
                            }

                            // -1 marks the view as bone-attached, so Update never indexes
                            // VfxPositions with it.
                            vfxViewList.Add(new Tuple<int, BattleVisualFxView>(-1, bvc));

                            // Zero local position and identity local rotation put the effect
                            // exactly on the bone, turned with it.
                            vfxInstance.transform.parent = boneTransform;
                            vfxInstance.transform.localPosition = Vector3.zero;
                            vfxInstance.transform.localRotation = Quaternion.identity;

                            vfxInstance.SetActive(true);

                            bvc.Init(staticVisualFx);
                            bvc.Refresh();
                        }
                        else if (vfxInstance != null)
                        {
                            HolResourcePool.Instance.Release(vfxInstance);
                        }
                    });
            }
            }
        }

        /// <summary>
        /// Prefixes the base description with HOL, which is how the command appears in the error
        /// log written by Stop.
        /// </summary>
        public override string ToString()
        {
            return string.Format("HOL{0}", base.ToString());
        }

        /// <summary>
        /// Resolves a location for this command, passing its own caster, target and effect origin.
        /// </summary>
        private MMVector3 GetVfxPosition(VisualFxLocation start, List<string> boneList, MMVector3 Offset)
        {
            return GetVfxPosition(start, boneList, Caster, Target, Offset, EffectOrigin);
        }

        /// <summary>
        /// Turns a location kind into a world point, then adds Offset at the end. Heights are
        /// measured up from Position: for a caster at y 0 with Height 2, CasterCenterPosition gives
        /// y 1 and CasterHeadPosition gives y 2 before Offset.
        /// </summary>
        public static MMVector3 GetVfxPosition(VisualFxLocation vfxLocation, List<string> boneList, IBattleCharacter Caster, ICommandTarget Target, MMVector3 Offset, ICommandTarget EffectOrigin = null)
        {
            MMVector3 retval;
            switch (vfxLocation)
            {
                case VisualFxLocation.CasterPosition:
                    retval = Caster.Position;
                    break;
                case VisualFxLocation.CasterHeadPosition:
                    retval = Caster.Position;
                    retval.y += Caster.Height;
                    break;
                case VisualFxLocation.CasterCenterPosition:
                    retval = Caster.Position;
                    retval.y += Caster.Height * 0.5f;
                    break;
                case VisualFxLocation.CasterBulletOrigin:
                    retval = Caster.Position;
                    retval += Caster.LocalProjectileOffset;
                    break;
                case VisualFxLocation.CasterBone:
                    // Only the first name in boneList is used; a missing bone or an empty list
                    // falls back to the caster's centre.
                    if (boneList != null && boneList.Count > 0)
                    {
                        HolBattleCharacter hbc = (HolBattleCharacter)Caster;
                        Transform bone = hbc.GetBoneTransform(boneList[0]);
                        if (bone != null)
                        {
                            Vector3 bonep = bone.position;
                            retval = new MMVector3(bonep.x, bonep.y, bonep.z);
                        }
                        else
                        {
                            retval = Caster.Position;
                            retval.y += Caster.Height * 0.5f;
                        }
                    }
                    else
                    {
                        retval = Caster.Position;
                        retval.y += Caster.Height * 0.5f;
                    }
                    break;

                case VisualFxLocation.TargetPosition:
                    retval = Target.Position;
                    break;
                case VisualFxLocation.TargetHeadPosition:
                    retval = Target.Position;
                    // A target without a character has no height, so head and centre stay at the
                    // target's ground point.
                    if (Target.Character != null)
                    {
                        retval.y += Target.Character.Height;
                    }
                    break;
                case VisualFxLocation.TargetCenterPosition:
                    retval = Target.Position;
                    if (Target.Character != null)
                    {
                        retval.y += Target.Character.Height * 0.5f;
                    }
                    break;
                case VisualFxLocation.TargetBone:
                    if (boneList != null && boneList.Count > 0)
                    {
                        if (Target.Character != null)
                        {
                            HolBattleCharacter hbc = (HolBattleCharacter)Target.Character;
                            Transform bone = hbc.GetBoneTransform(boneList[0]);
                            if (bone != null)
                            {
                                Vector3 bonep = bone.position;
                                retval = new MMVector3(bonep.x, bonep.y, bonep.z);
                            }
                            else
                            {
                                retval = Target.Position;
                                if (Target.Character != null)
                                {
                                    retval.y += Target.Character.Height * 0.5f;
                                }
                            }
                        }
                        else
                        {
                            retval = Target.Position;
                        }
                    }
                    else
                    {
                        // With no bone names this case starts from the caster's position, raised
                        // by half the target character's height, or by half the caster's height
                        // when the target has no character.
                        retval = Caster.Position;
                        if (Target.Character != null)
                        {
                            retval.y += Target.Character.Height * 0.5f;
                        }
                        else
                        {
                            retval.y += Caster.Height * 0.5f;
                        }
                    }
                    break;
                case VisualFxLocation.EffectOrigin:
                    // A null EffectOrigin falls back to the caster's centre.
                    if (EffectOrigin != null)
                    {
                        retval = EffectOrigin.Position;
                        if (EffectOrigin.Character != null)
                        {
                            retval.y += EffectOrigin.Character.Height * 0.5f;
                        }
                    }
                    else
                    {
                        retval = Caster.Position;
                        retval.y += Caster.Height * 0.5f;
                    }
                    break;
                default:
                    // Any other location, Undefined included, throws.
                    throw new NotImplementedException();
            }
            return retval + Offset;
        }
    }
}
