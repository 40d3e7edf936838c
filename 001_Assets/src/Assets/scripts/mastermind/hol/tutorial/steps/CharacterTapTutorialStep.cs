/*
 * Tutorial step that completes when the named character is selected. That can be a battle
 * character reported through BattleProxy or a town hero raised by TownHeroSelectedSignal.
 * WaitForCompletion hooks both sources, and with BlockInput it also disables the colliders of
 * every other battle character view. CleanUpTutorialStep removes the hooks and re-enables those
 * colliders. TargetWorldPosition aims above the character and maps that point through viewport
 * space onto the tutorial UI camera.
 */
namespace Assets.scripts.mastermind.hol.tutorial.steps
{
    using System;
    using System.Collections.Generic;
    using global::mastermind.core.util;
    using global::mastermind.gamedata.util;
    using global::mastermind.hol.battle;
    using global::mastermind.hol.battle.view;
    using global::mastermind.hol.battlesim.model;
    using global::mastermind.hol.common;
    using global::mastermind.hol.gamedata.net;
    using Assets.scripts.mastermind.hol.common;
	using global::mastermind.hol.gamedata.models.tutorial;
	using global::mastermind.hol.main;
	using UnityEngine;
	using strange.framework.api;
	using strange.extensions.context.impl;

    public class CharacterTapTutorialStep : BattleTutorialStep
    {
		private TownHeroSelectedSignal _townHeroSelectedSignal;
        private List<Collider> _colliders;

        public CharacterTapTutorialStep(IStaticTutorial tutorial)
            : base(tutorial)
        {
        }

        public override Vector3 TargetWorldPosition
        {
            get
            {
                IBattleCharacter battleCharacter = this._targetGameObject.GetComponent<BattleCharacterView>().HolBattleCharacter;
                Vector3 localOffset = Vector3.zero;
                // A battle character that has a model is aimed at half its height plus the
                // configured offset; a height of 2 gives 1 unit up. The configured offset applies
                // only in this branch.
                if (battleCharacter != null && battleCharacter.Character != null)
                {
                    localOffset = new Vector3(0, battleCharacter.Height * .5f, 0);
                    localOffset += this._tutorial.TargetOffset.ToVector3();
                }
                else if (this._targetGameObject.GetComponentInChildren<CapsuleCollider>() != null)
                {
                    // Otherwise a child capsule is used, at half its height plus 0.2, so a height
                    // of 1.6 gives 1.0 unit up. With neither, the object's pivot is used.
                    localOffset = Vector3.up * ((this._targetGameObject.GetComponentInChildren<CapsuleCollider>().height / 2.0f) + 0.2f);
                }

                // Going through viewport coordinates lets two cameras with different projections
                // share the same on-screen point.
                var viewPos = NGUITools.FindCameraForLayer(this._targetGameObject.layer).WorldToViewportPoint(this._targetGameObject.transform.position + localOffset);
                var worldPos = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Tutorial UI")).ViewportToWorldPoint(viewPos);
                return worldPos;
            }
        }

        public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
        {
            base.WaitForCompletion(callback);

            BattleProxy.Instance.OnCharacterSelectedImmediate += this.OnCharacterSelected;

			// The town signal is hooked only when the first Strange context is a SignalContext.
			// Otherwise only battle selections can complete the step.
			SignalContext signalContext = Context.firstContext as SignalContext;
			if (signalContext != null)
			{
				this._townHeroSelectedSignal = signalContext.injectionBinder.GetInstance<TownHeroSelectedSignal>();
				this._townHeroSelectedSignal.AddListener(this.OnTownHeroSelected);
			}
            
            if (this._tutorial.BlockInput)
            {
                this._colliders = new List<Collider>();
                var views = UnityEngine.Object.FindObjectsOfType<BattleCharacterView>();
                foreach (var v in views)
                {
                    // Colliders are matched by name against the target name. Only colliders that
                    // were enabled are recorded, so cleanup does not enable any that started out
                    // disabled.
                    if (v.collider.name != this._tutorial.TargetGameobjectName && v.collider.enabled)
                    {
                        v.collider.enabled = false;
                        this._colliders.Add(v.collider);
                    }
                }
            }
        }

        private bool OnCharacterSelected(IBattleCharacter character)
        {
            // Returns true only for the target character; any other selection returns false.
            if (((IHolBattleCharacter)character).gameObject.name == this._tutorial.TargetGameobjectName)
            {
                this.CompleteStep();
                return true;
            }
            return false;
        }

		private void OnTownHeroSelected(GameObject character)
		{
			if (character.name == this._tutorial.TargetGameobjectName)
			{
                this.CompleteStep();
			}
        }

        protected override void CleanUpTutorialStep()
        {
            BattleProxy.Instance.OnCharacterSelectedImmediate -= this.OnCharacterSelected;

			if (this._townHeroSelectedSignal != null)
			{
				this._townHeroSelectedSignal.RemoveListener(this.OnTownHeroSelected);
			}

            if (this._colliders != null)
            {
                foreach (var v in this._colliders)
                {
                    v.enabled = true;
                }
                this._colliders.Clear();
            }

            base.CleanUpTutorialStep();
        }
    }
}
