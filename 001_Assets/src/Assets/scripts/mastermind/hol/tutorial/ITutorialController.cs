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
	public interface ITutorialController
	{
		void CompleteFinalTutorialStep(bool informServer = true);
		bool HasActiveTutorial { get; }
		void Hide();
		void Pause();
		void Resume();
		bool ShouldResumeTutorialStep { get; }
		void Startup();
	}
}
