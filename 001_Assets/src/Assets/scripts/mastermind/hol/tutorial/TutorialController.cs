/*
 * Runs a scripted, step-by-step tutorial as a Unity component. It loads the step definitions,
 * first from an encrypted saved copy under persistent data and otherwise from static data, which
 * it then writes back as that saved copy. Startup then chooses one path: resume from a stored
 * reset step, start the new-player chain, or only listen for optional hero-profile tutorials.
 * ProcessStep turns each definition into a step object, waits for its target, and shows it.
 * StepCompleted then records progress, picks the successor by prerequisite and starts it. Progress
 * lives in the TutorialProgressSettings singleton and is flushed after each change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.scripts.mastermind.hol.heroes;
using Assets.scripts.mastermind.hol.tutorial.steps;
using Newtonsoft.Json;
using UnityEngine;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models.tutorial;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.net;
using mastermind.hol.tutorial.steps;
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.tutorial
{
    public class TutorialController : MonoBehaviour, ITutorialController
    {
        /// <summary>
        /// True while a step object is assigned. ProcessStep sets it even when paused before the
        /// target is found, and Hide or the end of a completion delay clears it.
        /// </summary>
        public bool HasActiveTutorial { get { return _activeTutorialStep != null; } }
        public bool ShouldResumeTutorialStep { 
            get
            {
                // Sync runs first so the answer reflects the server's completion flag as well as
                // local settings. When the two disagree, Sync can mark the tutorial complete and
                // may start a server request.
                Sync();
                return !StaticGameProp.DisableTutorial && !TutorialProgressSettings.Instance.Settings.HasCompletedTutorial;
            }
        }

        public const string TutorialLayer = "Tutorial UI";

        /// <summary>
        /// Shows the current step and holds the skip button, whose wiring Startup sets up.
        /// </summary>
        [SerializeField] public TutorialOverlay TutorialOverlay;
        /// <summary>
        /// Turned on by StepCompleted during a step's completion delay and off whenever a step is
        /// shown, paused or hidden.
        /// </summary>
        [SerializeField] public GameObject TutorialInputBlocker;

        /// <summary>
        /// Set only when Startup reaches its end. Early returns (disabled, load failure, level over
        /// the maximum, version mismatch) leave it false.
        /// </summary>
        private bool _initialized;
        private ITutorialStep _activeTutorialStep;
        /// <summary>
        /// Successor picked by StepCompleted before its delay. Resume prefers it over the active
        /// step.
        /// </summary>
        private IStaticTutorial _nextStaticTutorialStep;
        /// <summary>
        /// Every step definition. It is searched linearly by Id and by prerequisite, so list order
        /// decides ties.
        /// </summary>
        private List<IStaticTutorial> _tutorialSteps;
        /// <summary>
        /// Steps to replay before the stored reset step. NextStep drains it before falling back to
        /// prerequisite lookup, and entries can be null when an Id was not found.
        /// </summary>
        private Queue<IStaticTutorial> _resetStepChain;
        /// <summary>
        /// Keeps a second CompleteTutorialServerCommand from starting while one is outstanding.
        /// </summary>
        private bool _waitForCompleteTutorialServerCommand;
        /// <summary>
        /// Checked by ProcessStep before and during the target search, so a paused step never
        /// reaches the overlay.
        /// </summary>
        private bool _isPaused;
        /// <summary>
        /// Ids of optional steps started in this run. The list is held in memory only and never
        /// flushed, so OncePerSession applies per instance.
        /// </summary>
        private List<int> _optionalTutorialIdsForSession = new List<int>();

        /// <summary>
        /// Resets local progress and deletes the encrypted cached step list, so the next
        /// LoadTutorialData falls back to static data. The file lives at the path EncryptedPath
        /// derives from the plain path.
        /// </summary>
        public static void Clear() {
            TutorialProgressSettings.Instance.Clear();

            var tutorialPath = Path.Combine(Application.persistentDataPath, "data/tutorial.json");
            var encryptedPath = EncryptedFileUtil.EncryptedPath(tutorialPath);
            if (encryptedPath != null && File.Exists(encryptedPath)) {
                File.Delete(encryptedPath);
            }
        }
        
        /// <summary>
        /// Drops both the active and the pending step and stops every coroutine on this component,
        /// including a StepCompleted waiting out its delay, so nothing continues until a new step
        /// is started.
        /// </summary>
        public void Hide()
        {
            _activeTutorialStep = null;
            _nextStaticTutorialStep = null;
            StopAllCoroutines();
            TutorialOverlay.gameObject.SetActive(false);
            TutorialInputBlocker.SetActive(false);            
        }

        /// <summary>
        /// Keeps both step references so Resume can restart from them. Only the visible UI is
        /// hidden and the active step halted.
        /// </summary>
        public void Pause()
        {
            _isPaused = true;

            if (_activeTutorialStep != null)
            {
                _activeTutorialStep.HaltTutorialStep();
            }

            Logger.Log("tutorial pause");

            TutorialOverlay.gameObject.SetActive(false);
            TutorialInputBlocker.SetActive(false);
        }

        /// <summary>
        /// A pending successor, for example one chosen before a pause during a completion delay,
        /// wins over re-showing the active step.
        /// </summary>
        public void Resume()
        {
            _isPaused = false;

            if (_nextStaticTutorialStep != null)
            {
                StartCoroutine(ProcessStep(_nextStaticTutorialStep));
            }
            else if (_activeTutorialStep != null)
            {
                // The stored target name is passed as the custom target so an optional step keeps
                // its hero-specific target.
                StartCoroutine(ProcessStep(_activeTutorialStep.Tutorial, _activeTutorialStep.TargetGameobjectName));
            }
        }

        public void Startup()
        {
            // When disabled, hides and deactivates the game object without setting _initialized.
            if (StaticGameProp.DisableTutorial)
            {
                Hide();
                gameObject.SetActive(false);
                return;
            }

            if (_initialized)
            {
                Logger.Error("Tutorial controller should only be initialized once");
                return;
            }

            // Activated before anything else, because StartCoroutine fails on an inactive
            // GameObject.
            gameObject.SetActive(true);

            Hide();

            // Sync must run before HasCompletedTutorial is read below, and LoadTutorialData before
            // any step lookup.
            Sync();

            if (!LoadTutorialData())
            {
                Hide();
                return;
            }

            if (TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
            {                
                SetUpOptionalTutorial();
            }
            else
            {
                // Players past the tutorial level cap skip the new-player flow. Example: with a
                // cap of 5, a level-6 player is marked complete, the server is informed, and only
                // optional tutorials are set up.
                if (RemoteDataModel.Instance.Player.Level > StaticGameProp.TutorialMaxPlayerLevel)
                {
                    Logger.LogServer("TUTORIAL - Player level is {0}, marking tutorial complete", RemoteDataModel.Instance.Player.Level);
                    CompleteFinalTutorialStep();
                    SetUpOptionalTutorial();
                    return;
                }

                // A stored version of -1 means none has been recorded, so the current version is
                // saved and the tutorial proceeds.
                if (TutorialProgressSettings.Instance.Settings.TutorialVersion == -1)
                {
                    TutorialProgressSettings.Instance.Settings.TutorialVersion = StaticGameProp.TutorialVersion;
                    TutorialProgressSettings.Instance.Flush();
                }
                else if (StaticGameProp.TutorialShouldResetOnVersionMismatch && TutorialProgressSettings.Instance.Settings.TutorialVersion != StaticGameProp.TutorialVersion)
                {
                    var signalContext = Context.firstContext as SignalContext;
                    if (signalContext != null)
                    {
                        Logger.LogServer("TUTORIAL - Tutorial version mismatch, resetting player (level {0})", RemoteDataModel.Instance.Player.Level);

                        signalContext.injectionBinder.GetInstance<ResetPlayerSignal>().Dispatch();
                        signalContext.injectionBinder.GetInstance<GameDataUpdatedSignal>().Dispatch();                        
                    }

                    return;
                }

                // A stored reset step takes priority; otherwise the chain whose prerequisite is
                // Zero starts.
                var resetTutorialStep = CheckForResetStep();
                if (resetTutorialStep != null)
                {
                    ProcessResetStep(resetTutorialStep);
                }
                else
                {
                    ProcessNewPlayerTutorial();
                }
            }

            // Reached only by non-returning paths. Production hides the skip button, and other
            // environments wire it to SkipTutorial.
            if (AppSettings.Instance.IsProdEnv())
            {
                TutorialOverlay.SkipTutorialButton.gameObject.SetActive(false);                
            }
            else
            {
                EventDelegate.Add(TutorialOverlay.SkipTutorialButton.onClick, SkipTutorial);
            }

            _initialized = true;
        }

        /// <summary>
        /// Switches to optional-tutorial mode: the UI is hidden and each shown hero may trigger an
        /// optional profile step.
        /// </summary>
        private void SetUpOptionalTutorial()
        {
            Hide();

            var signalContext = Context.firstContext as SignalContext;
            if (signalContext != null)
            {
                signalContext.injectionBinder.GetInstance<HeroesShowHeroSignal>().AddListener(TryStartOptionalHeroProfileTutorial);
            }
        }

        /// <summary>
        /// The saved copy is tried first, so once written it is used in place of static data until
        /// Clear deletes it.
        /// </summary>
        private bool LoadTutorialData()
        {
            List<IStaticTutorial> tutorialSteps = null;

            tutorialSteps = LoadSavedTutorialSteps();

            if (tutorialSteps == null || tutorialSteps.Count == 0)
            {
                tutorialSteps = LoadStaticDataTutorialSteps();
            }

            if (tutorialSteps == null || tutorialSteps.Count == 0)
            {
                Logger.Error("Something catastrophic happened when loading the tutorial steps");
                return false;
            }

            _tutorialSteps = tutorialSteps;
            return true;
        }

        /// <summary>
        /// An IOException, such as a missing file on first run, returns null silently. Any other
        /// failure, including bad JSON, is logged and also returns null.
        /// </summary>
        private List<IStaticTutorial> LoadSavedTutorialSteps()
        {
            Logger.Log("Loading saved tutorial steps");
            List<IStaticTutorial> tutorialSteps;
            var tutorialPath = Path.Combine(Application.persistentDataPath, "data/tutorial.json");

            try
            {
                var tutorialJson = EncryptedFileUtil.ReadEncrypted(tutorialPath);
                // The same HolContractResolver is used for writing in LoadStaticDataTutorialSteps,
                // so the saved JSON maps back onto the same properties.
                var tutorialData = JsonConvert.DeserializeObject<TutorialData>(tutorialJson, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });

                tutorialSteps = tutorialData.Tutorial.Cast<IStaticTutorial>().ToList();
            }
            catch (IOException)
            {
                tutorialSteps = null;
            }
            catch (Exception e)
            {
                tutorialSteps = null;
                Logger.Error("Error when trying to load saved tutorial steps at path: {0}, {1}", EncryptedFileUtil.EncryptedPath(tutorialPath), e);
            }

            return tutorialSteps;
        }

        /// <summary>
        /// Reads all IStaticTutorial entries and writes them as the saved copy. A failed cast to
        /// StaticTutorial or a failed write is caught and discards the steps as well, returning
        /// null.
        /// </summary>
        private List<IStaticTutorial> LoadStaticDataTutorialSteps()
        {
            Logger.Log("Loading static data tutorial steps");
            List<IStaticTutorial> tutorialSteps;

            try
            {
                tutorialSteps = StaticDataModel.Instance.GetWhere<IStaticTutorial>(x => true);

                var tutorialData = new TutorialData
                {
                    Tutorial = tutorialSteps.Cast<StaticTutorial>().ToList()
                };
                var tutorialJson = JsonConvert.SerializeObject(tutorialData, Formatting.Indented, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });

                var tutorialPath = Path.Combine(Application.persistentDataPath, "data/tutorial.json");
                EncryptedFileUtil.WriteEncrypted(tutorialPath, tutorialJson);
            }
            catch (Exception exception)
            {
                tutorialSteps = null;
                Logger.Error("Error when trying to load static tutorial steps, {0}", exception);
            }

            return tutorialSteps;
        }

        /// <summary>
        /// Reloads persisted settings, then reconciles them with the server. Server complete but
        /// local not: marked locally without telling the server. Local complete but server not:
        /// marked and the server is informed. Either way the local flag ends up true, never false.
        /// </summary>
        private void Sync()
        {
            TutorialProgressSettings.Instance.LoadPersistentSettingsJson();
            var player = RemoteDataModel.Instance.Player;

            if (player.TutorialComplete && !TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
            {
				Logger.LogServer("tutorial discrepancy: server {0} local {1}", player.TutorialComplete, TutorialProgressSettings.Instance.Settings.HasCompletedTutorial);
                CompleteFinalTutorialStep(false);
            }

            if (!player.TutorialComplete && TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
            {
				Logger.LogServer("tutorial discrepancy: server {0} local {1}", player.TutorialComplete, TutorialProgressSettings.Instance.Settings.HasCompletedTutorial);
                                CompleteFinalTutorialStep();
            }
        }

        /// <summary>
        /// Returns null once the tutorial is complete or when no step's Id equals the stored reset
        /// Id.
        /// </summary>
        private IStaticTutorial CheckForResetStep()
        {
            IStaticTutorial resetTutorialStep = null;

            if (!TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
            {
                resetTutorialStep = _tutorialSteps.FirstOrDefault(tutorial => tutorial.Id == TutorialProgressSettings.Instance.Settings.ResetTutorialStepId);
            }

            return resetTutorialStep;
        }

        /// <summary>
        /// Queues the chain steps in listed order followed by the reset step, then starts the
        /// first. Example: chain [3,4] with reset step 7 queues 3,4,7. Step 3 runs now, NextStep
        /// yields 4 and then 7, and after 7 the empty queue sends lookup back to prerequisites.
        /// </summary>
        private void ProcessResetStep(IStaticTutorial resetTutorialStep)
        {
            if (resetTutorialStep.ResetStepChain != null && resetTutorialStep.ResetStepChain.Any())
            {
                _resetStepChain = new Queue<IStaticTutorial>();

                foreach (var stepId in resetTutorialStep.ResetStepChain)
                {
                    // An unknown Id enqueues null. When NextStep dequeues a null it falls through
                    // to prerequisite lookup.
                    var tutorial = _tutorialSteps.FirstOrDefault(t => t.Id == stepId);

                    _resetStepChain.Enqueue(tutorial);
                }

                _resetStepChain.Enqueue(resetTutorialStep);

                var resetStep = _resetStepChain.Dequeue();
                // If the first entry is null, the whole chain is dropped and the reset step runs
                // directly.
                if (resetStep != null)
                {
                    StartCoroutine(ProcessStep(resetStep));
                }
                else
                {
                    _resetStepChain.Clear();
                    StartCoroutine(ProcessStep(resetTutorialStep));
                }
            }
            else
            {
                StartCoroutine(ProcessStep(resetTutorialStep));
            }
        }

        /// <summary>
        /// Only new players get the chain whose prerequisite is Zero, and only when no step is
        /// already active. Everyone else just has the UI hidden.
        /// </summary>
        private void ProcessNewPlayerTutorial()
        {
            var player = RemoteDataModel.Instance.Player;

            if (!IsNewPlayer(player))
            {
                Hide();
                return;
            }

          var step = StepFromPrereq(TutorialPrereqType.Zero);
          if (step != null && _activeTutorialStep == null)
          {
            StartCoroutine(ProcessStep(step));
          }
        }

        /// <summary>
        /// New means level 1 or lower with no completed dungeons. A null dungeon list or null
        /// completed list counts as none completed.
        /// </summary>
        private bool IsNewPlayer(Player p)
        {
            if (p.Level > 1)
            {
                return false;
            }

            if (RemoteDataModel.Instance.PlayerDungeonList != null && RemoteDataModel.Instance.PlayerDungeonList.CompletedDungeons != null && RemoteDataModel.Instance.PlayerDungeonList.CompletedDungeons.Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns an empty string when no target applies, which TryProcessOptionalTutorial takes
        /// as do not start. Both branches need the step's MinPlayerLevel and its DungeonCompleted
        /// dungeon. The enhance branch wins while the player has never enhanced; otherwise the
        /// evolve branch applies while the player has never evolved. The step's prerequisite type
        /// plays no part in which branch is chosen.
        /// </summary>
        public string FindOptionalTapTargetGameobjectName(IStaticTutorial staticTutorial, int heroStaticId)
        {
            var customTargetGameobjectName = string.Empty;

            var completedDungeons = RemoteDataModel.Instance.PlayerDungeonList.CompletedDungeons;
            var heroEquipment = RemoteDataModel.Instance.PlayerEquipmentForHero(heroStaticId);
             
            var dungeonCompleteRequirement = RemoteDataModel.Instance.Player.Level >= staticTutorial.PrereqConditions.MinPlayerLevel && completedDungeons != null && completedDungeons.Contains(staticTutorial.PrereqConditions.DungeonCompleted);

            if (dungeonCompleteRequirement && !RemoteDataModel.Instance.HasEnhancedEquipment())
            {
                // The predicate ignores the equipment itself. So if the player owns any non-evolve
                // material that is classless or matches the hero id, the hero's highest-rarity
                // piece is chosen; otherwise none is.
                var enhanceEquipment = heroEquipment.OrderByDescending(equipment => equipment.StaticEquipment.Rarity.Id).FirstOrDefault(equipment => RemoteDataModel.Instance.PlayerItemList.Items.Any(item => item.StaticItem.IsMaterial() && !item.StaticItem.IsEvolveMaterial() && (item.StaticItem.HeroClass == null || item.StaticItem.HeroClass.Id == heroStaticId)));

                if (enhanceEquipment != null)
                {
                    customTargetGameobjectName = Assets.scripts.mastermind.hol.profile.inventory.InventoryCellView.GameObjectNameForEquipment(enhanceEquipment);
                }
            }
            else if (dungeonCompleteRequirement && !RemoteDataModel.Instance.HasEvolvedEquipment())
            {
                // Picks the highest-rarity piece of the hero's equipment that is already at its
                // maximum level.
                var evolveEquipment = heroEquipment.OrderByDescending(equipment => equipment.StaticEquipment.Rarity.Id).FirstOrDefault(equipment => equipment.Level == equipment.StaticEquipment.MaxLevel);

                if (evolveEquipment != null)
                {
                    customTargetGameobjectName = Assets.scripts.mastermind.hol.profile.inventory.InventoryCellView.GameObjectNameForEquipment(evolveEquipment);
                }
            }

            return customTargetGameobjectName;
        }


        /// <summary>
        /// Enhance is tried first; evolve only when no enhance step started.
        /// </summary>
        private void TryStartOptionalHeroProfileTutorial(int heroStaticId)
        {
            if (!TryProcessOptionalTutorial(TutorialPrereqType.HeroProfileEnhance, heroStaticId))
            {
                TryProcessOptionalTutorial(TutorialPrereqType.HeroProfileEvolve, heroStaticId); 
            }            
        }

        /// <summary>
        /// Starts only when no step is active, the matching step's chain isn't fully recorded, the
        /// step is new this session or not OncePerSession, and a target exists. The Id is recorded
        /// before the coroutine starts.
        /// </summary>
        private bool TryProcessOptionalTutorial(TutorialPrereqType prereqType, int heroStaticId)
        {
            if (_activeTutorialStep == null)
            {
                var step = StepFromPrereq(prereqType);

                if (step != null && !IsChainComplete(step) && (!_optionalTutorialIdsForSession.Contains(step.Id) || !step.OncePerSession))
                {
                    var customTargetGameobjectName = FindOptionalTapTargetGameobjectName(step, heroStaticId);

                    if (!string.IsNullOrEmpty(customTargetGameobjectName))
                    {
                        _optionalTutorialIdsForSession.Add(step.Id);
                        StartCoroutine(ProcessStep(step, customTargetGameobjectName));
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Maps the numeric Type to a step class. Only Optional steps receive the custom target,
        /// and an unknown type hides the UI and ends the coroutine.
        /// </summary>
        private IEnumerator ProcessStep(IStaticTutorial staticTutorial, string customTargetGameobjectName = "")
        {
            ITutorialStep tutorialStep = null;
            if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Anywhere)
            {
                tutorialStep = new AnywhereTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Button)
            {
                tutorialStep = new ButtonTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Character)
            {
                tutorialStep = new CharacterTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Ground)
            {
                tutorialStep = new GroundTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Popup)
            {
                tutorialStep = new PopupTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.PopupClose)
            {
                tutorialStep = new PopupCloseTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Move)
            {
                tutorialStep = new MoveTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.BattleReady)
            {
                tutorialStep = new BattleReadyTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.BattleComplete)
            {
                tutorialStep = new BattleCompleteTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Server)
            {
                tutorialStep = new ServerTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Town)
            {
                tutorialStep = new TownTapTutorialStep(staticTutorial);
            }
            else if ((TutorialStepType)staticTutorial.Type == TutorialStepType.Optional)
            {
                tutorialStep = new OptionalTapTutorialStep(staticTutorial, customTargetGameobjectName);
            }

            if (tutorialStep == null)
            {
                Hide();
                Logger.Log("TUTORIAL - no valid tutorial step found for type " + staticTutorial.Type);
                yield break;
            }

            // The step is made active and its reset point saved before the pause check, so a
            // paused step can still be resumed and is persisted.
            _activeTutorialStep = tutorialStep;

            StoreResetStep(_activeTutorialStep);

            if (_isPaused)
            {
                Logger.Log("TUTORIAL - tutorial step paused, break for step: {0}", staticTutorial);
                yield break;
            }

            // Polls once per frame until the target is found or TutorialFindTargetMaxSeconds pass,
            // logging about once a second while it waits.
            var start = Time.time;
            var now = Time.time;
            var lastTimestamp = Time.time;

            while (!tutorialStep.TargetGameObjectFound && (now - start) < StaticGameProp.TutorialFindTargetMaxSeconds)
            {
                now = Time.time;
                if ((now - lastTimestamp) > 1.0f)
                {
                    Logger.Log("TUTORIAL - coroutine running for step: {0}", staticTutorial);
                    lastTimestamp = Time.time;
                }

                if (_isPaused)
                {
                    Logger.Log("TUTORIAL - tutorial step paused while searching for target, break for step: {0}", staticTutorial);
                    yield break;
                }

                yield return null;
            }

            // On timeout a pending main tutorial is marked complete and switched to optional mode.
            // When the tutorial is already complete the coroutine just ends.
            if (!tutorialStep.TargetGameObjectFound)
            {
                Logger.Log("TUTORIAL - unable to find tutorial game object: " + staticTutorial.TargetGameobjectName + ", mark tutorial complete");

                if (!TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
                {
                    CompleteFinalTutorialStep();
                    SetUpOptionalTutorial();
                }
                yield break;
            }

            Logger.Log("TUTORIAL - processing step: " + staticTutorial);

            TutorialInputBlocker.SetActive(false);
            TutorialOverlay.gameObject.SetActive(true);

            TutorialOverlay.ShowTutorialStep(tutorialStep);

            // The completion callback starts StepCompleted as a separate coroutine.
            tutorialStep.WaitForCompletion((step, stepStatus) =>
            {
                StartCoroutine(StepCompleted(step, stepStatus));
            });

            TutorialOverlay.SkipTutorialButton.enabled = true;
        }

        private IEnumerator StepCompleted(IStaticTutorial step, TutorialStepStatus stepStatus)
        {
            // A fatal error ends the main tutorial exactly as a target timeout does.
            if (stepStatus == TutorialStepStatus.FatalError)
            {
                Logger.ErrorServer("TUTORIAL FATAL ERROR - step: {0} - {1}", step.Id, step.Name);

                if (!TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
                {
                    CompleteFinalTutorialStep();
                    SetUpOptionalTutorial();
                }
                yield break;
            }

            // A Hide status hides the UI without recording the step.
            if (stepStatus == TutorialStepStatus.Hide)
            {
                Logger.LogServer("TUTORIAL HIDE - step: {0} - {1}", step.Id, step.Name);
                Hide();
                yield break;
            }

            Logger.Log("TUTORIAL - tutorial step complete: " + step);
			
			// The list is created when absent, and each Id is added at most once before the flush.
			var completedSteps = TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds ?? new List<int>();
			if (!completedSteps.Contains (step.Id)) {
				completedSteps.Add (step.Id);
				Logger.LogTutorialStep (step, "TUTORIAL - step complete: {0} - {1}", step.Id, step.Name);
			}
            TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds = completedSteps;

            TutorialProgressSettings.Instance.Flush();

            // Input stays blocked and the overlay hidden for CompletionDelaySeconds. The successor
            // is chosen before the wait so a Pause during the delay still lets Resume start it.
            TutorialInputBlocker.SetActive(true);
            TutorialOverlay.gameObject.SetActive(false);

            _nextStaticTutorialStep = NextStep(step);

            yield return new WaitForSeconds(step.CompletionDelaySeconds);

            TutorialInputBlocker.SetActive(false);

            _activeTutorialStep = null;

            // With no successor, the main tutorial completes only if the step is flagged
            // IsLastStep; otherwise the chain simply stops.
            if (_nextStaticTutorialStep != null)
            {
                StartCoroutine(ProcessStep(_nextStaticTutorialStep));
            }
            else
            {
                Logger.Log("TUTORIAL - no next step found for step: " + step);
                if (step.IsLastStep && !TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
                {
                    CompleteFinalTutorialStep();
                    SetUpOptionalTutorial();
                }
            }
        }

        /// <summary>
        /// Because it dequeues, every call, including those from ChainForStep, consumes a
        /// reset-chain entry. A dequeued null falls through to prerequisite lookup.
        /// </summary>
        private IStaticTutorial NextStep(IStaticTutorial step)
        {
            if (_resetStepChain != null && _resetStepChain.Any())
            {
                var nextResetTutorialStep = _resetStepChain.Dequeue();
                if (nextResetTutorialStep != null)
                {
                    return nextResetTutorialStep;
                }
            }

            // The first step whose prerequisite is completion of this step is the successor.
            // SkipIfComplete steps already recorded are passed over recursively. Example: 5, then
            // 6 (skip, done), then 7 returns 7.
            foreach (var possibleNextStep in _tutorialSteps)
            {
                if ((int)possibleNextStep.PrereqType == (int)TutorialPrereqType.TutorialComplete && possibleNextStep.PrereqId == step.Id)
                {
                    if (possibleNextStep.SkipIfComplete && IsStepComplete(possibleNextStep))
                    {
                        return NextStep(possibleNextStep);    
                    }
                    return possibleNextStep;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first match in list order. With the default prereqId of 0 it finds chain
        /// starts such as Zero or an optional prerequisite type.
        /// </summary>
        private IStaticTutorial StepFromPrereq(TutorialPrereqType prereqType, int prereqId = 0)
        {
            return _tutorialSteps.FirstOrDefault(possibleNextStep => possibleNextStep.PrereqType == prereqType && possibleNextStep.PrereqId == prereqId);
        }

        /// <summary>
        /// A missing completed list counts as nothing completed.
        /// </summary>
        private bool IsStepComplete(IStaticTutorial step)
        {
           var completedSteps = TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds;

           if (completedSteps == null)
           {
               return false;
           }

           return completedSteps.Contains(step.Id);
        }

        /// <summary>
        /// True only when every step from this one along its successors is recorded. A missing list
        /// returns false.
        /// </summary>
        private bool IsChainComplete(IStaticTutorial step) {

            var chain = ChainForStep(step);

            var completedSteps = TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds;

            if (completedSteps == null) {
                return false;
            }

            foreach (var item in chain) {
                if (!completedSteps.Contains (item.Id)) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Follows NextStep until it returns null, starting with the step itself.
        /// </summary>
        private List<IStaticTutorial> ChainForStep(IStaticTutorial step) {
            var chain = new List<IStaticTutorial> ();

            var nextTutorial = step;
            while (nextTutorial != null) {
                chain.Add (nextTutorial);
                nextTutorial = NextStep (nextTutorial);
            }

            return chain;
        }

        /// <summary>
        /// A ResetStep of 0 means no reset point. A nonzero value overwrites the stored Id and is
        /// flushed at once.
        /// </summary>
        private void StoreResetStep(ITutorialStep step)
        {
            if (step.Tutorial.ResetStep != 0)
            {
                TutorialProgressSettings.Instance.Settings.ResetTutorialStepId = step.Tutorial.ResetStep;
                TutorialProgressSettings.Instance.Flush();
            }
        }

        /// <summary>
        /// The local flag is set and flushed before the active step is completed. Sync passes false
        /// when the server already reports completion.
        /// </summary>
        public void CompleteFinalTutorialStep(bool informServer = true)
        {
            TutorialProgressSettings.Instance.Settings.HasCompletedTutorial = true;
            TutorialProgressSettings.Instance.Flush();

            if (_activeTutorialStep != null)
            {
                _activeTutorialStep.CompleteStep(TutorialStepStatus.Success);
            }

            if (informServer && !_waitForCompleteTutorialServerCommand)
            {
                _waitForCompleteTutorialServerCommand = true;
                new CompleteTutorialServerCommand(OnCompleteTutorialServerCommand).StartRequest();
            }
        }

        /// <summary>
        /// Clears the guard whatever the outcome, so a later call can send the request again.
        /// </summary>
        private void OnCompleteTutorialServerCommand(bool success, List<IRemoteModel> serverresultobjects, FlashInfo flashinfo)
        {
            _waitForCompleteTutorialServerCommand = false;
        }

        /// <summary>
        /// Records every step in the active step's chain, clears the reset Id, then completes the
        /// tutorial. The new Ids reach storage through the flush in CompleteFinalTutorialStep,
        /// which runs only when the tutorial wasn't already complete.
        /// </summary>
        private void SkipTutorial()
        {
            if (!AppSettings.Instance.IsProdEnv())
            {
                var completedSteps = TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds ?? new List<int>();
                var chain = ChainForStep (_activeTutorialStep.Tutorial);
                foreach (var item in chain) {
                    if (!completedSteps.Contains (item.Id)) {
                        completedSteps.Add (item.Id);    
                    }
                }

                TutorialProgressSettings.Instance.Settings.ResetTutorialStepId = 0;
                TutorialProgressSettings.Instance.Settings.CompletedTutorialStepIds = completedSteps;

                if (!TutorialProgressSettings.Instance.Settings.HasCompletedTutorial)
                {
                    CompleteFinalTutorialStep();
                    SetUpOptionalTutorial();
                }
            }
        }        
    }
}
