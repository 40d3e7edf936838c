using System;
using System.ComponentModel;
using System.Linq;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.raidboss;
using strange.extensions.signal.impl;

namespace Assets.scripts.mastermind.hol.worldmap_personalboss.models
{
	public interface IPersonalbossManager
	{
		void Activate();
		IPersonalbossListDisplayModel Model { get; }
		Signal OnChangedSignal { get; set; }
	}
}
