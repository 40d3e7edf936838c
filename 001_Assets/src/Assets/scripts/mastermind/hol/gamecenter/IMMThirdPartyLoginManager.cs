using System;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.gamecenter.net;
using Assets.scripts.mastermind.hol.gamecenter.view;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.tutorial;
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
using strange.extensions.context.impl;

namespace Assets.scripts.mastermind.hol.gamecenter
{
	public interface IMMThirdPartyLoginManager
	{
		void LinkPlayer();
		void Login();
	}
}
