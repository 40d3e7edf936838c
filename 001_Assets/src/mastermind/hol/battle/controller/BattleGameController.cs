/*
 * Turns player taps during a battle into queued simulation commands and drives the effects that
 * show where a tap landed. Tapped-object and skill-button signals arrive here while input is
 * enabled. A tap on a character picks the leader before battle, sets an auto-attack target, or
 * aims the armed skill. A ground tap aims a ground skill or queues a move. Commands go through the
 * battle proxy, and only when the proxy hands them back as dequeued does the controller show
 * target and ground markers or subscribe to a newly selected hero's signals. The armed skill is
 * the shared state: setting it can select its caster, pauses or unpauses the battle, and
 * dispatches SkillSelectedSignal.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models;
using mastermind.hol.battle.view;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.battle.controller
{
    public class BattleGameController : IBattleGameController
    {
        [Inject]
        public TappedGameObjectsSignal TappedGameObjectsSignal { get; set; }
        [Inject]
        public SkillTappedSignal SkillTappedSignal { get; set; }
        [Inject]
        public SkillTargetedSignal SkillTargetedSignal { get; set; }
        [Inject]
        public LeaderUnselectedSignal LeaderUnselectedSignal { get; set; }
        [Inject]
        public SkillSelectedSignal SkillSelectedSignal { get; set; }
        [Inject]
        public SkillEnqueuedSignal SkillEnqueuedSignal { get; set; }
        [Inject]
        public IBattleModel BattleModel { get; set; }
        [Inject]
        public IBattleTimer BattleTimer { get; set; }
        [Inject]
        public BattleInputVfxView BattleInputVfxView { get; set; }
        [Inject]
        public AutoAttackTargetChangedSignal AutoAttackTargetChangedSignal { get; set; }
        [Inject]
        public BattleStartSignal BattleStartSignal { get; set; }

        /// <summary>
        /// The object whose hits count as ground taps; set through Ground.
        /// </summary>
        private GameObject _ground;
        /// <summary>
        /// Static effect data keyed by the five TapVfx ids cached in PostConstruct. Later handlers
        /// index it with those ids without a ContainsKey check, so any new effect id must be cached
        /// there first.
        /// </summary>
        private Dictionary<int, IStaticVisualFx> _tapVfxDict = new Dictionary<int, IStaticVisualFx>();
		
        public GameObject Ground
        {
            get
            {
                return _ground;
            }
            set
            {
                _ground = value;
                // A new ground object is moved to the layer named Ground; null is stored without
                // touching any layer.
                if (_ground != null)
                {
                    _ground.layer = LayerMask.NameToLayer("Ground");
                }
            }
        }

        /// <summary>
        /// Gates both tapped objects and skill-button taps; BattleReadyCommand and
        /// BattleStartedCommand set it true.
        /// </summary>
        public bool InputEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Called by the injector after all properties are set, so the signals exist when listeners
        /// are added. The effect cache is filled here, before any dequeued command can need it.
        /// </summary>
        [PostConstruct]
        public  void PostConstruct()
        {
            this.TappedGameObjectsSignal.AddListener(this.OnGameObjectsTapped);
            this.SkillTappedSignal.AddListener(this.OnSkillTapped);
            this.LeaderUnselectedSignal.AddListener(this.OnLeaderUnselected);
            this.AutoAttackTargetChangedSignal.AddListener(this.OnAutoAttackTargetChanged); 

            this.CacheTapVfxStaticData(StaticGameProp.TapVfxGround);
            this.CacheTapVfxStaticData(StaticGameProp.TapVfxEnemySkillTarget);
            this.CacheTapVfxStaticData(StaticGameProp.TapVfxAutoAttack);
            this.CacheTapVfxStaticData(StaticGameProp.TapVfxAllySkillTarget);
            this.CacheTapVfxStaticData(StaticGameProp.TapVfxAoe);

            BattleProxy.Instance.OnUserActionDequeued += this.OnUserActionCommandDequeued;
            BattleProxy.Instance.OnUserInputDequeued += this.OnUserInputCommandDequeued;
        }

        /// <summary>
        /// Ids already cached are skipped, so caching an id twice keeps the first entry.
        /// </summary>
        void CacheTapVfxStaticData(int id)
        {
            if (!this._tapVfxDict.ContainsKey(id))
                this._tapVfxDict.Add(id, StaticDataModel.Instance.Get<IStaticVisualFx>(id));
        }

        /// <summary>
        /// Hits are handled in list order. The first consumed character tap ends handling.
        /// Otherwise the last ground hit gets a ground tap after the loop. Example: for [ground,
        /// hero] where the hero tap is used, the method returns and no move is queued. For [ground,
        /// enemy not used], groundIndex is 0, and the ground is tapped at that hit's point.
        /// </summary>
        private void OnGameObjectsTapped(List<Tuple<GameObject, Vector3>> tappedGameObjects)
        {
            if (!this.InputEnabled)
            {
                return;
            }

            int groundIndex = -1;
            for (int i = 0;i < tappedGameObjects.Count;i++)
            {
                GameObject gameObject = tappedGameObjects[i].Item1;
                bool consumed = false;
                // Only objects carrying a BattleCharacterView are tried as characters.
                if (gameObject.GetComponent<BattleCharacterView>() != null)
                {
                    consumed = this.OnCharacterTapped(gameObject);
                }
                if (!consumed && gameObject == Ground)
                {
                    groundIndex = i;
                }

                // A skill may have been fired, in which case we want to skip the rest of the 
                // tap onevents.
                if(consumed) return;
            }

            if (groundIndex >= 0)
            {
                this.OnGroundTapped(tappedGameObjects[groundIndex].Item2);
            }
        }

        /// <summary>
        /// The skill armed by the last skill-button tap and waiting for a target, or null when none
        /// is armed.
        /// </summary>
        private IBattleSkill _selectedBattleSkill;
        public IBattleSkill SelectedBattleSkill
        {
            get
            {
                return _selectedBattleSkill;
            }
            set
            {
                // Assigning the current value again does nothing, so no selection, pause or signal
                // repeats.
                if (value != _selectedBattleSkill)
                {
                    _selectedBattleSkill = value;
                    
                    // Arming a skill whose caster is alive and not selected also queues SelectHero
                    // for that caster.
                    if (_selectedBattleSkill != null && !value.Caster.IsSelected && !value.Caster.IsDead)
                    {
                        BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectHero(value.Caster.BattleCharacterID));
                    }

                    // With PauseBattleForSkill on, arming a skill pauses and clearing it unpauses.
                    // Switching straight from one skill to another calls PauseBattle again.
                    if (StaticGameProp.PauseBattleForSkill)
                    {
                        if (_selectedBattleSkill != null)
                        {
                            BattleProxy.Instance.PauseBattle();
                        }
                        else
                        {
                            BattleProxy.Instance.UnpauseBattle();
                        }
                    }

                    this.SkillSelectedSignal.Dispatch(_selectedBattleSkill);
                }
            }

        }

        /// <summary>
        /// Returns true when the tap was used, which stops OnGameObjectsTapped from also handling
        /// the ground. There are three cases: no leader yet, no usable armed skill, or an armed
        /// skill to aim.
        /// </summary>
        private bool OnCharacterTapped(GameObject gameObject)
        {
            IBattleCharacter actorCharacter = this.BattleModel.SelectedPlayerCharacter;

            // If this is a pre-battle tap, just look through all the player characters for a match.
            if (actorCharacter == null)
            {
                // Summoned characters can't become leader. A valid pick queues SelectHero and
                // fires BattleStartSignal.
                IBattleCharacter tappedCharacter = this.BattleCharacterByGameObject(gameObject, this.BattleModel.PlayerCharacters);
                if (tappedCharacter != null && tappedCharacter.SummonedBy.IsEmpty() && BattleProxy.Instance.CharacterSelected(tappedCharacter))
                {

                    BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectHero(tappedCharacter.BattleCharacterID));

                    this.BattleStartSignal.Dispatch();
                    return true;
                }
            }
            else
            {
                // With no armed skill, or one shown as silenced, tapping an enemy queues it as the
                // auto-attack target. The tap counts as used only if the auto-attack can also be
                // fired now.
                if (this.SelectedBattleSkill == null || this.SelectedBattleSkill.IsSilencedView)
                {
                    IBattleCharacter enemyCharacter = this.BattleCharacterByGameObject(gameObject, BattleModel.Enemies(actorCharacter));
                    if (enemyCharacter != null && actorCharacter.AutoAttackSkill != null && BattleProxy.Instance.CharacterSelected(enemyCharacter) && StaticGameProp.EnableBattleTapAutoAttack)
                    {
                        if (actorCharacter.DebugLog)
                        {
                            Logger.Log("Auto attack target set to " + enemyCharacter);
                        }

                        BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectAutoAttackTarget(enemyCharacter.BattleCharacterID));
                        
                        if(this.TryUsingSkill(new CharacterCommandTarget(enemyCharacter), actorCharacter.AutoAttackSkill))
                        {
                          return true;
                        }
                    }
                }
                else
                {
                    // Ally and Corpse skills look among living allies first, then among dead ones
                    // for Corpse; OtherAlly leaves out the caster. Enemies are tried only when no
                    // ally matched, so a skill with both kinds of flags prefers an ally under the
                    // tap.
                    IBattleCharacter targetCharacter = null;
                    SkillTarget targetType = this.SelectedBattleSkill.Skill.StaticSkill.TargetType;
                    if (targetType.Has<SkillTarget>(SkillTarget.Ally) ||
                        targetType.Has<SkillTarget>(SkillTarget.Corpse))
                    {
                        targetCharacter = this.BattleCharacterByGameObject(gameObject, BattleModel.Allies(actorCharacter));
                        if (targetCharacter == null && targetType.Has<SkillTarget>(SkillTarget.Corpse))
                        {
                            targetCharacter = BattleModel.Allies(actorCharacter).FirstOrDefault(
                                x => x.IsDead && (x as IHolBattleCharacter).gameObject == gameObject);
                        }
                    }
                    else if (targetType.Has<SkillTarget>(SkillTarget.OtherAlly))
                    {
                        targetCharacter = this.BattleCharacterByGameObject(gameObject, BattleModel.Allies(actorCharacter).Where(x => x != actorCharacter));
                    }

                    if (targetCharacter == null)
                    {
                        if (targetType.Has<SkillTarget>(SkillTarget.Enemy) || targetType.Has<SkillTarget>(SkillTarget.FlairableEnemy))
                        {
                            targetCharacter = this.BattleCharacterByGameObject(gameObject, BattleModel.Enemies(actorCharacter));
                        }
                    }
                    
                    // On a successful use the skill is disarmed, which also unpauses when skill
                    // pausing is on. An unusable skill stays armed.
                    if (targetCharacter != null && BattleProxy.Instance.CharacterSelected(targetCharacter))
                    {
                        ICommandTarget commandTarget = new CharacterCommandTarget(targetCharacter);
                        if(this.TryUsingSkill(commandTarget, this.SelectedBattleSkill))
                        {
                            this.SkillTargetedSignal.Dispatch(this.SelectedBattleSkill, commandTarget);
                           this.SelectedBattleSkill = null;
                           return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ignored when there is no leader or while the leader is taunted.
        /// </summary>
        private void OnGroundTapped(Vector3 target)
        {
            IBattleCharacter actorCharacter = this.BattleModel.SelectedPlayerCharacter;
            if (actorCharacter == null)
                return;
            if (actorCharacter.TauntedBy != null)
                return;
            // An armed ground skill is aimed here only if the proxy accepts the point, and it
            // stays armed if it can't be used yet. In every other case, including a ground point
            // the proxy rejects, tap-move drops the armed skill and queues a move.
            if (this.SelectedBattleSkill != null && this.SelectedBattleSkill.Skill.StaticSkill.TargetType.Has<SkillTarget>(SkillTarget.Ground)
                && BattleProxy.Instance.GroundTapped(target.ToMMVector3(), actorCharacter))
            {
                if (this.TryUsingSkill(new CommandTarget(target.ToMMVector3()), this.SelectedBattleSkill))
                {
                    this.SelectedBattleSkill = null;
                }
            }
            else if (StaticGameProp.EnableBattleTapMove)
            {
                this.SelectedBattleSkill = null;
                BattleProxy.Instance.EnqueueUserInput(UserInputCommandModel.Move(target.ToMMVector3()));
            }
        }

        /// <summary>
        /// Tapping the armed skill again disarms it; tapping another one replaces it. A Self skill
        /// fires at its caster at once and is disarmed if usable; if not, it stays armed.
        /// </summary>
        private void OnSkillTapped(IBattleSkill skill)
        {
            if (!this.InputEnabled)
            {
                return;
            }

            if (skill == this.SelectedBattleSkill)
            {
                this.SelectedBattleSkill = null;
            }
            else
            {
                this.SelectedBattleSkill = skill;
                if (this.SelectedBattleSkill != null && 
                   (this.SelectedBattleSkill.Skill.StaticSkill.TargetType.Has<SkillTarget>(SkillTarget.Self)))
                {
                    IBattleCharacter battleCharacter = skill.Caster;
                    ICommandTarget commandTarget = new CharacterCommandTarget(battleCharacter);
                    if (battleCharacter != null && this.TryUsingSkill(commandTarget, this.SelectedBattleSkill))
                    {
                        this.SkillTargetedSignal.Dispatch(this.SelectedBattleSkill, commandTarget);
                        this.SelectedBattleSkill = null;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the armed skill if it belonged to the hero losing leadership, and removes the
        /// cast-complete and kill listeners added in OnUserActionCommandDequeued.
        /// </summary>
        private void OnLeaderUnselected(IHolBattleCharacter holTargetCharacter)
        {
            if (this.SelectedBattleSkill != null && this.SelectedBattleSkill.Caster == holTargetCharacter)
            {
                    this.SelectedBattleSkill = null;
            }

            holTargetCharacter.CastCompleteCharacterSignal.RemoveListener(this.OnCastCompleteCharacter);
            holTargetCharacter.killCharacterSignal.RemoveListener(this.OnCharacterKilled);
        }

        /// <summary>
        /// Cast completion and channel start both clear the skill-target marker and restore the
        /// auto-attack marker.
        /// </summary>
        void OnCastCompleteCharacter(IHolBattleCharacter battleCharacter, IBattleSkill skill)
        {
            this.StopSkillTargetVfx();
        }

        void OnChannelStartCharacter(IBattleSkill skill)
        {
            this.StopSkillTargetVfx();
        }

        /// <summary>
        /// A dead caster's armed skill is disarmed, which also unpauses when skill pausing is on.
        /// </summary>
        private void OnCharacterKilled(IHolBattleCharacter holBattleCharacter)
        {
            if (this.SelectedBattleSkill != null && this.SelectedBattleSkill.Caster == holBattleCharacter)
            {
                    this.SelectedBattleSkill = null;
            }
        }

        /// <summary>
        /// A new target gets the auto-attack marker, which follows its transform. A null target
        /// stops the marker only when the auto-attack effect is the one showing, so a skill-target
        /// marker isn't cut short.
        /// </summary>
        private void OnAutoAttackTargetChanged(IHolBattleCharacter holTargetCharacter)
        {
            if (this._tapVfxDict[StaticGameProp.TapVfxAutoAttack] != null)
            {
                if (holTargetCharacter == null)
                {
                    if (this.BattleInputVfxView.CurrentStaticVisualFx == this._tapVfxDict[StaticGameProp.TapVfxAutoAttack])
                    {
                        this.BattleInputVfxView.StopVfx();
                    }
                }
                else
                {
                    this.BattleInputVfxView.StartVfx(this._tapVfxDict[StaticGameProp.TapVfxAutoAttack], holTargetCharacter.gameObject.transform.position, holTargetCharacter.Radius);
                    this.BattleInputVfxView.TargetTranform = holTargetCharacter.gameObject.transform;
                }
            }
        }

        /// <summary>
        /// After the effect stops, the leader's auto-attack target, which may be null, gets its
        /// marker back.
        /// </summary>
        void StopSkillTargetVfx()
        {
            this.BattleInputVfxView.StopVfx();
            if (this.BattleModel.SelectedPlayerCharacter != null)
            {
                this.OnAutoAttackTargetChanged((HolBattleCharacter)this.BattleModel.SelectedPlayerCharacter.AutoAttackTarget);
            }
        }

        /// <summary>
        /// Dead characters are skipped, so corpses are found only by the separate Corpse search.
        /// </summary>
        private IBattleCharacter BattleCharacterByGameObject(GameObject gameObject, IEnumerable<IBattleCharacter> playerList)
        {
            return playerList.FirstOrDefault(
                battleCharacter => !battleCharacter.IsDead && (battleCharacter as IHolBattleCharacter).gameObject == gameObject);
        }

        /// <summary>
        /// A skill is usable only when it is not disabled, is off its own cooldown and startup
        /// delay, and its caster is off global cooldown. A usable skill queues a UseSkill input and
        /// dispatches SkillEnqueuedSignal.
        /// </summary>
        bool TryUsingSkill(ICommandTarget target, IBattleSkill battleSkill)
        {
            if(!battleSkill.IsDisabled() && !battleSkill.IsCooldownActive() && !battleSkill.IsStartupDelayActive()
                && !battleSkill.Caster.IsGlobalCooldownActive())
            {
                BattleProxy.Instance.EnqueueUserInput(UserInputCommandModel.UseSkill(battleSkill, target));
                this.SkillEnqueuedSignal.Dispatch(battleSkill); 
                return true;
            }
            return false;
        }

        /// <summary>
        /// Markers follow commands as the simulation dequeues them, not as they are tapped. A Move
        /// shows the ground marker at the move point.
        /// </summary>
        private void OnUserInputCommandDequeued(UserInputCommandModel command, int battleIndex, int tick)
        {
            if (command.Type == UserInputCommandType.Move)
            {
                this.BattleInputVfxView.StartVfx(this._tapVfxDict[StaticGameProp.TapVfxGround], command.Position.ToVector3());
            }
            else if (command.Type == UserInputCommandType.UseSkill)
            {
                // Starts from the AoE marker and radius 1. A character target uses its own radius
                // and position and the ally or enemy marker. A target that is itself selected gets
                // key -1, and no marker is shown.
                int vfxKey = StaticGameProp.TapVfxAoe;
                float radius = 1.0f;
                Vector3 position;
                HolBattleCharacter target = null;

                IBattleCharacter actorCharacter = this.BattleModel.SelectedPlayerCharacter;
                if (actorCharacter != null)
                {
                    // The skill is looked up among the leader's skills by its static id.
                    IBattleSkill skill = actorCharacter.BattleSkills.Find(x => x.Skill.StaticId == command.SkillId);
                    // An id above zero means a character target; otherwise the command carries a
                    // ground position.
                    if (command.BattleCharacterId > 0)
                    {
                        target = (HolBattleCharacter)this.BattleModel.CharacterById(command.BattleCharacterId);
                        radius = target.Radius;
                        position = target.gameObject.transform.position;
                        if (target.IsSelected)
                        {
                            vfxKey = -1;
                        }
                        else
                        {
                            vfxKey = (target.IsPlayer) ? StaticGameProp.TapVfxAllySkillTarget : StaticGameProp.TapVfxEnemySkillTarget;
                        }
                    }
                    else
                    {
                        position = command.Position.ToVector3();
                    }

                    // A marker is shown only for skills with a cast time and no channeling effects
                    // of their own. The radius becomes the first effect RadiusYards above zero.
                    // Example: a skill with a 2 s cast whose effects have radii 0 and 4 shows
                    // radius 4. With no positive radius, the value stays 1, or the target's
                    // radius.
                    if (vfxKey != -1 && skill.CastTimeSeconds() > 0)
                    {
                        if (skill.Skill.StaticSkill.ChannelingVisualFxList == null ||
                            skill.Skill.StaticSkill.ChannelingVisualFxList.Count == 0)
                        {
                            if (skill.Skill.Effects != null)
                            {
                                foreach (var e in skill.Skill.Effects)
                                {
                                    if (e.StaticEffect.RadiusYards > 0)
                                    {
                                        radius = e.StaticEffect.RadiusYards;
                                        break;
                                    }
                                }
                            }

                            if (this._tapVfxDict[vfxKey] != null && radius > 0)
                            {
                                this.BattleInputVfxView.StartVfx(this._tapVfxDict[vfxKey], position, radius);
                                if (target != null)
                                {
                                    this.BattleInputVfxView.TargetTranform = target.gameObject.transform;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each dequeued SelectHero subscribes this controller to that hero's cast-complete, kill
        /// and channel-start signals, so the armed skill and its markers follow the hero's state.
        /// </summary>
        private void OnUserActionCommandDequeued(List<UserActionCommandModel> commandlist, int battleindex, int tick)
        {
            foreach (var command in commandlist)
            {
                if (command.Type == UserActionCommandType.SelectHero)
                {
                    HolBattleCharacter battleCharacter = (HolBattleCharacter)this.BattleModel.CharacterById(command.BattleCharacterId);
                    battleCharacter.CastCompleteCharacterSignal.AddListener(this.OnCastCompleteCharacter);
                    battleCharacter.killCharacterSignal.AddListener(this.OnCharacterKilled);
                    battleCharacter.ChannelStartCharacterSignal.AddListener(this.OnChannelStartCharacter);
                }
            }
        }
    }
}
