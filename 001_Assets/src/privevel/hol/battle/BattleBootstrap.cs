using UnityEngine;
using privevel.hol.battle.controller;
using privevel.hol.battle.model;
using privevel.hol.character.model;
using privevel.hol.ui.common;
using privevel.hol.ui.match;
using privevel.hol.ui.match.article.skill;
using privevel.hol.ui.match.article.item;
using privevel.hol.ui.match.effect;
using privevel.hol.ui.match.end;
using privevel.hol.ui.match.resource;
using privevel.hol.ui.match.ski;
using strange.extensions.context.impl;

namespace privevel.hol.battle {
	public class BattleBootstrap : ContextView {
		
		public BattleBootstrap() {}

		void Awake() {
			// Built in Awake, which Unity runs before any Start, so the battle bindings exist when
			// other scripts start.
			context = new BattleContext(this);
		}
		
	}
}
