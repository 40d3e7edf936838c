/*
 * Drives the loading bar from loading-sequence signals. A value matching a definition's Start
 * begins a new sequence, pushing any running one onto a stack along with its bar percent. The
 * running sequence's Complete finishes it and pops the previous one back. Any value in between
 * advances the current step. LoadingSequenceProgress times each step with a stopwatch and predicts
 * step durations from the times saved in LoadingSettings, falling back to an even share of seven
 * seconds. It writes measured times back into the table that GetExpectedDurations reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using mastermind.core.util;
using mastermind.hol.main;
using strange.extensions.mediation.impl;

namespace Assets.scripts.mastermind.hol.loader.view
{
	public class LoadingBarMediator : Mediator
	{
        [Inject] public LoadingBarView View { get; set; }

		[Inject] public LoadingProgressSignal LoadingProgressSignal { get; set; }

		[Inject] public LoadingProgressPercentSignal LoadingProgressPercentSignal { get; set; }

		/// <summary>
		/// The definitions rely on LoadingSequence ordering: a sequence's steps are the enum values
		/// from Start up to Complete. The first definition sets no Start, so its start is the
		/// enum's default value. Only the download definition reports explicit percentages.
		/// </summary>
		private static List<LoadingSequenceDef> _loadingSequenceDefs = new List<LoadingSequenceDef>
		{
			new LoadingSequenceDef{ Complete=LoadingSequence.GameController_Start, LabelKey="LOADING_GAME"},
			new LoadingSequenceDef{ Start=LoadingSequence.DungeonComponent_LoadCache_Download_LoadStaticModels_Start, Complete=LoadingSequence.DungeonComponent_LoadCache_Download_LoadStaticModels_Complete, LabelKey="LOADING_DUNGEON" },
			new LoadingSequenceDef{ Start=LoadingSequence.DownloadComponent_Download_Start, Complete = LoadingSequence.DownloadComponent_Process_Complete, LabelKey="LOADING_DATA", Type=LoadingSequenceType.Percent },
			new LoadingSequenceDef{ Start=LoadingSequence.ServerComponent_Get_Start, Complete = LoadingSequence.ServerComponent_Get_Complete, LabelKey="LOADING_SERVER" }
		};

		/// <summary>
		/// Null when no sequence is running. Percent signals are then ignored, and non-start values
		/// are only logged.
		/// </summary>
		private LoadingSequenceProgress _currentSequence;

		/// <summary>
		/// Sequences interrupted by a nested start, with the most recent on top.
		/// </summary>
		private Stack<LoadingSequenceProgress> _sequenceStack = new Stack<LoadingSequenceProgress>();

		protected override void OnActivate()
		{
			base.OnActivate();
			LoadingProgressSignal.AddListener(OnLoadingProgress);
			LoadingProgressPercentSignal.AddListener(OnLoadingProgressPercent);
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();
			LoadingProgressSignal.RemoveListener(OnLoadingProgress);
			LoadingProgressPercentSignal.RemoveListener(OnLoadingProgressPercent);
		}

		/// <summary>
		/// A percent update applies to whichever sequence is current, but the view reads
		/// ProgressPercent only for Percent-type definitions.
		/// </summary>
		private void OnLoadingProgressPercent(float progress)
		{
			if (_currentSequence != null)
			{
				_currentSequence.ProgressPercent = progress;
				View.Bump();
			}
		}

		private void OnLoadingProgress(LoadingSequence loadingSequence)
		{
			// Start matches are checked first, so a value that is both a definition's Start and
			// the current Complete starts a new sequence.
			var nextLoadingSequence = _loadingSequenceDefs.Find(x => x.Start == loadingSequence);
			if (nextLoadingSequence != null)
			{
				StartLoadSequence(nextLoadingSequence);
			}
			else if (_currentSequence != null && _currentSequence.Def.Complete == loadingSequence)
			{
				CompleteLoadSequence();
			}
			else if (_currentSequence != null && loadingSequence >= _currentSequence.Def.Start && loadingSequence <= _currentSequence.Def.Complete)
			{
				UpdateLoadingSequence(loadingSequence);
			}
			else
			{
				Logger.Log("Loading Sequence [{0}] called without calling the load start command", loadingSequence);
			}
		}

		private void StartLoadSequence(LoadingSequenceDef sequence)
		{
			// On a nested start, the running sequence's stopwatch is paused and the bar percent
			// saved, for restoring when the nested one completes.
			if (_currentSequence != null)
			{
				_currentSequence.Pause();
				_currentSequence.savePercent = View.Percent;
				_sequenceStack.Push(_currentSequence);
			}
			_currentSequence = new LoadingSequenceProgress(sequence);
			_currentSequence.Start();
			// The bar restarts from zero for the new sequence.
			View.SetPercent(0);
			View.UpdateProgress(_currentSequence);
		}

		private void CompleteLoadSequence()
		{
			// Fills the bar: the start percent becomes 1, and SetPercent clamps anything above
			// that.
			View.CompleteProgress();
			// Stop records the final step's time before the stopwatch halts.
			_currentSequence.Stop();
			_currentSequence = null;
			if (_sequenceStack.Count > 0)
			{
				// The resumed sequence keeps timing its current step. Its saved percent is
				// restored before UpdateProgress recomputes the bar, whose start never drops below
				// that percent.
				_currentSequence = _sequenceStack.Pop();
				_currentSequence.Resume();
				View.SetPercent(_currentSequence.savePercent);
				View.UpdateProgress(_currentSequence);
			}
		}

		private void UpdateLoadingSequence(LoadingSequence loadingSequence)
		{
			if (_currentSequence == null) throw new Exception(String.Format("Loading Sequence [{0}] updated without being started", loadingSequence));
			_currentSequence.Update(loadingSequence);
			View.UpdateProgress(_currentSequence);
		}
	}

	/// <summary>
	/// One loading phase: the range of enum values it covers, the localization key for its label,
	/// and whether progress is timed or reported as a percent. Type defaults to Timed.
	/// </summary>
	public class LoadingSequenceDef
	{
		public LoadingSequence Start;
		public LoadingSequence Complete;
		public string LabelKey;
		public LoadingSequenceType Type;
	}

	public class LoadingSequenceProgress
	{
		/// <summary>
		/// Total predicted seconds, shared evenly among the steps that have no saved time.
		/// </summary>
		private const double _defaultDurationSeconds = 7.0;

		public LoadingSequenceProgress(LoadingSequenceDef def)
		{
			Def = def;

			// One predicted and one measured duration per step, indexed from Start. Complete
			// itself has no slot.
			PredictedDuration = GetExpectedDurations(def);
			ActualDuration = new double[PredictedDuration.Length];
			for (var i = 0; i < PredictedDuration.Length; i++)
			{
				ActualDuration[i] = 0;
			}
		}

		public double[] PredictedDuration { get; private set; }

		public double[] ActualDuration { get; private set; }

		public float ProgressPercent { get; set; }

		public LoadingSequenceDef Def;

		/// <summary>
		/// Offset of the current step from Def.Start.
		/// </summary>
		public int currentStepIndex = 0;

		/// <summary>
		/// Bar percent stored when a nested sequence interrupts this one.
		/// </summary>
		public double savePercent;

		public Stopwatch StopWatch = new Stopwatch();

		/// <summary>
		/// The step count is Complete minus Start, and a saved time is used only when it exceeds
		/// double.Epsilon. For example, with Start 10, Complete 14 and nothing saved, each of the 4
		/// steps predicts 7.0 / 4 = 1.75 seconds.
		/// </summary>
		private double[] GetExpectedDurations(LoadingSequenceDef sequence)
		{
			var start = (int)sequence.Start;
			var finish = (int)sequence.Complete;

			var steps = finish - start;

			var predictedDurations = new double[steps];

			var savedDurations = LoadingSettings.Instance.Settings.LoadingTimes;
			for (var i = start; i < finish; i++)
			{
				if (savedDurations.ContainsKey((LoadingSequence)i) && savedDurations[(LoadingSequence)i] > double.Epsilon)
				{
					predictedDurations[i - start] = savedDurations[(LoadingSequence)i];
				}
				else
				{
					predictedDurations[i - start] = _defaultDurationSeconds / steps;
				}
			}

			return predictedDurations;
		}

		public void Start()
		{
			StopWatch.Start();
		}

		public void Stop()
		{
			// Records the elapsed time of the current step and moves the index to Complete, so
			// IsComplete becomes true.
			Update(Def.Complete);
			StopWatch.Stop();
		}

		public void Pause()
		{
			StopWatch.Stop();
		}

		public void Resume()
		{
			StopWatch.Start();
		}

		private LoadingSequence GetCurrentStep() { return Def.Start + currentStepIndex; }

		/// <summary>
		/// Writes the current step's elapsed time into both the shared LoadingSettings table and
		/// ActualDuration, then jumps to nextStep and restarts the timer. Steps skipped by a jump
		/// keep an actual time of zero.
		/// </summary>
		public void Update(LoadingSequence nextStep)
		{
			if (nextStep < Def.Start || nextStep > Def.Complete)
			{
				Logger.Log("Bad Loading Sequence!!! step [{0}] should not exist between [{1} and {2}] ", nextStep, Def.Start, Def.Complete);
				return;
			}

			var timings = ActualDuration;

			var currentStep = currentStepIndex;

			var elapsedSeconds = StopWatch.Elapsed.TotalSeconds;

			LoadingSettings.Instance.Settings.LoadingTimes[GetCurrentStep()] = elapsedSeconds;
			timings[currentStep] = elapsedSeconds;

			// Passing Complete sets the index equal to the array length, which is what IsComplete
			// tests.
			currentStepIndex = nextStep - Def.Start;
			StopWatch.Reset();
			StopWatch.Start();
		}

		public bool IsComplete()
		{
			return GetCurrentStep() >= Def.Complete;
		}
	}
}
