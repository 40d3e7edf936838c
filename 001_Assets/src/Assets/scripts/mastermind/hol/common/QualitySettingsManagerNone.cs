/*
 * Implements IQualitySettingsManager with no device adjustment: fog and dynamic shadows report on,
 * frame rates are the high static values, quality changes do nothing, and no resource references
 * are listed.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using UnityEngine;



namespace Assets.scripts.mastermind.hol.common
{
	public class QualitySettingsManagerNone : IQualitySettingsManager
	{
		public void ApplyDeviceQualitySettings() { }
		public bool FogEnabled() { return true; }
		public bool DynamicShadowsEnabled() { return true; }
		public int UiTargetFrameRate() { return StaticGameProp.UiTargetFrameRateHigh; }
		public int BattleTargetFrameRate() { return StaticGameProp.BattleTargetFrameRateHigh; }
		public void ScheduleQualityDrop() { }
		public void SetQualityLevelTo( string qualitySettingsName ) { }
		public List< ResourceReference > ResourceReferences() { return new List< ResourceReference >(); }
	}
}
