/*
 * Applies device quality settings, switches level by name, schedules a quality drop, and gives
 * battle and UI frame-rate targets.
 */
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.common
{
	public interface IQualitySettingsManager
	{
		void ApplyDeviceQualitySettings();
		int BattleTargetFrameRate();
		bool DynamicShadowsEnabled();
		List<ResourceReference>ResourceReferences();
		void ScheduleQualityDrop();
		void SetQualityLevelTo(string qualitySettingsName);
		int UiTargetFrameRate();
	}
}
