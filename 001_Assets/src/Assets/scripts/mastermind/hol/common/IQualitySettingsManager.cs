using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.common;
using mastermind.hol.gamedata.models.property;
using UnityEngine;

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
