/*
 * Draws the loading bar by resizing the ProgressBar widget to a fraction of the width it had at
 * Awake. UpdateProgress sets a start percent and gives the current step a weight. Bump adds the
 * step's estimated fraction, taken from the stopwatch for timed sequences or from ProgressPercent
 * for percent sequences. A coroutine repeats Bump every frame while the stopwatch runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.loader.view
{
	public class LoadingBarView : View
	{
		[SerializeField]
		public UIWidget ProgressBar;

		[SerializeField]
		public UILabel Label;

		private int _barWidth;
		
		public double Percent
		{
			get
			{
				return _percent;
			}
		}

		private double _percent;

		private double _currentStepDuration;

		private double _startPercent;

		private double _currentStepWeight;

		private LoadingSequenceProgress _sequence;

		protected override void Awake()
		{
			base.Awake();
			_barWidth = ProgressBar.width;
			SetPercent(0.0);
		}

		protected void OnActivate()
		{
			StartCoroutine(UpdateBarWidth());
		}

		protected void OnDeactivate()
		{
			StopAllCoroutines();
		}

		public void SetPercent(double percent)
		{
			// The percent is clamped to 0..1, and the bar is never narrower than 12. For example,
			// 0.5 on a bar 300 wide gives 150.
			double newPercent = Math.Max(0.0, Math.Min(1.0, percent));
			if (_percent != newPercent)
			{
				_percent = newPercent;
				ProgressBar.width = Math.Max(12, (int)(_percent * _barWidth));
			}
		}

		public void UpdateProgress(LoadingSequenceProgress sequence)
		{
			if (sequence.IsComplete())
			{
				SetPercent(1.0);
				return;
			}

			Label.SetKey(sequence.Def.LabelKey);

			_sequence = sequence;

			const float tweakPercentGuess = 1f;

			var lastCompletedTime = 0.0;
			var lastCompletedPredictedTime = 0.0;
			for (int stepIndex = 0; stepIndex < sequence.currentStepIndex; stepIndex++)
			{
				lastCompletedTime += sequence.ActualDuration[stepIndex];
				lastCompletedPredictedTime += sequence.PredictedDuration[stepIndex];
			}

			var remainingPredictedTime = 0.0;
			for (var stepIndex = sequence.currentStepIndex; stepIndex < sequence.PredictedDuration.Length; stepIndex++)
			{
				remainingPredictedTime += sequence.PredictedDuration[stepIndex];
			}

			// The start never falls below the current percent, so the bar does not move backwards.
			// For example, 2 s done and 6 s predicted left gives 2 / 8 = 0.25.
			_startPercent = Math.Max(_percent, lastCompletedTime / (lastCompletedTime + remainingPredictedTime));
			_currentStepDuration = sequence.PredictedDuration[sequence.currentStepIndex] * tweakPercentGuess;

			// The weight is the current step's predicted share of the remaining time, scaled to
			// the part of the bar that is left. Continuing the example, a 3 s step gives 0.75 * 3
			// / 6 = 0.375.
			_currentStepWeight = (1.0 - _startPercent) * _currentStepDuration / remainingPredictedTime * tweakPercentGuess;

			Bump();
		}

		public void CompleteProgress()
		{
			_startPercent = 1.0;
			Bump();
		}

		private IEnumerator UpdateBarWidth()
		{
			while (true)
			{
				if (_sequence != null && _sequence.StopWatch.IsRunning)
					Bump();
				yield return 0;
			}
		}

		public void Bump()
		{
			double percentGuess = 0;
			// A timed step that runs past its prediction gives a fraction above 1, and the clamp
			// in SetPercent keeps the bar at or below full.
			percentGuess = _sequence.Def.Type != LoadingSequenceType.Percent ? _sequence.StopWatch.Elapsed.TotalSeconds / _currentStepDuration : _sequence.ProgressPercent;
			SetPercent(_startPercent + percentGuess * _currentStepWeight);
		}
	}

	public enum LoadingSequenceType
	{
		Timed,
		Percent
	}

}
