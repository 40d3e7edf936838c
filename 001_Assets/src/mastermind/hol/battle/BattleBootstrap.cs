/*
 * Creates the battle's StrangeIoC context on Awake, passing this component as the context's view.
 */
using UnityEngine;
using mastermind.hol.battle.controller;
using mastermind.hol.battle.model;
using strange.extensions.context.impl;

namespace mastermind.hol.battle {
	public class BattleBootstrap : ContextView {
		
		public BattleBootstrap() {}

		void Awake() {
			context = new BattleContext(this);
		}
		
	}
}
