/*
 * Drives the HUD shown for one battle character: a health bar, elite or boss icons, and a casting
 * or channeling bar. SetIsPlayer must run first, because it picks which health bar is shown and
 * stores the flags that SetHealthPercent uses to send updates to that bar. It also sets widget
 * depths from the character id, so HUDs that overlap draw in a fixed order. CastingStart or
 * ChannelingStart shows the cast container, SetCastingPercent moves its bar, and CastingComplete
 * hides it again.
 */
using System;
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.core.util;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.settings;
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.scripts.mastermind.hol.settings.model;

namespace mastermind.hol.battle.view {
	public class BattleCharacterHudView : MonoBehaviour {
		/// <summary>
		/// Depth of the first widget for character id 0; each later id starts DepthStep higher,
		/// e.g. id 3 starts at 50 + 3 * 6 = 68.
		/// </summary>
		const int StartDepth = 50;
		const int DepthStep = 6;

		[SerializeField]
		public HolProgressBar HealthProgressBar;

		[SerializeField]
		public HolProgressBar EnemyHealthProgressBar;

		[SerializeField]
		public HolProgressBar LargeEnemyHealthProgressBar;

		[SerializeField]
		public GameObject EnemyEliteIcon;

		[SerializeField]
		public GameObject EnemyBossIcon;
		
		[SerializeField]
		public HolProgressBar CastingProgressBar;
		
		[SerializeField]
		public UILabel CastingLabel;
		
		[SerializeField]
		public GameObject CastingContainer;
		
		bool _isPlayer;
		bool _isBossOrElite;
		
		void Awake() {
			// Stays hidden until a cast or channel begins.
			CastingContainer.gameObject.SetActive(false);

			if (BattleDebugSettings.Instance.Flags.Has(BattleDebugFlag.HideBattleUi)) {
				gameObject.SetActive(false);
			}
		}
		
		public void SetIsPlayer(bool isPlayer, MonsterRank monsterRank, int battleCharacterId) {
			_isPlayer = isPlayer;
			_isBossOrElite = (monsterRank == MonsterRank.Elite || monsterRank == MonsterRank.Boss);

			// Elite and boss ranks hide the whole regular bar group and use the large group
			// instead, even if isPlayer is true.
			HealthProgressBar.transform.parent.gameObject.SetActive(!_isBossOrElite);
			HealthProgressBar.gameObject.SetActive(isPlayer);
			EnemyHealthProgressBar.gameObject.SetActive(!isPlayer);
			LargeEnemyHealthProgressBar.transform.parent.gameObject.SetActive(_isBossOrElite);
			LargeEnemyHealthProgressBar.gameObject.SetActive(_isBossOrElite);
			EnemyEliteIcon.SetActive(monsterRank == MonsterRank.Elite);
			EnemyBossIcon.SetActive(monsterRank == MonsterRank.Boss);

			if (_isBossOrElite) {
				SetLayerDepths(StartDepth + battleCharacterId * DepthStep, LargeEnemyHealthProgressBar.transform.parent.gameObject);
			} else {
				SetLayerDepths(StartDepth + battleCharacterId * DepthStep, HealthProgressBar.transform.parent.gameObject);
			}
		}

	    /// <summary>
	    /// Gives each UIWidget under the root consecutive depths from startDepth, in
	    /// GetComponentsInChildren order; a root with more than DepthStep widgets reaches into the
	    /// next id's range.
	    /// </summary>
	    static void SetLayerDepths(int startDepth, GameObject gameObject) {
	        var widgets = gameObject.GetComponentsInChildren<UIWidget>();
	        foreach (var widget in widgets) {
	            widget.depth = startDepth++;
	        }
	    }

	    public void SetHealthPercent(float healthPercent) {
			// The player check runs first, so a player never writes to the enemy bars.
			if (_isPlayer) {
				HealthProgressBar.SetPercent(healthPercent, false);
			} else if (!_isBossOrElite) {
				EnemyHealthProgressBar.SetPercent(healthPercent, false);
			} else {
				LargeEnemyHealthProgressBar.SetPercent(healthPercent, false);
			}
		}
		
		public void CastingStart(string skillName) {
			CastingContainer.gameObject.SetActive(true);
			CastingLabel.SetKey("BATTLE_CASTING", skillName);
		}

		public void ChannelingStart(string skillName) {
			CastingContainer.gameObject.SetActive(true);
			CastingLabel.SetKey("BATTLE_CHANNELING", skillName);
		}
		
		public void SetCastingPercent(float castingPercent) {
			// Clamps the value to 0..1, e.g. 1.2 becomes 1 and -0.5 becomes 0.
			castingPercent = Math.Max(0.0f, Math.Min(1.0f, castingPercent));
			CastingProgressBar.SetPercent(castingPercent, false);
		}
		
		public void CastingComplete(  ) {
			CastingContainer.gameObject.SetActive(false);
		}
	}
}
