/*
 * Chooses a Unity quality level on Android from device hardware and derives fog, shadows, frame
 * rates and texture scales from the chosen level name. ApplyDeviceQualitySettings reads
 * SystemInfo, builds a name-to-index table from QualitySettings.names, and switches to Beautiful
 * only on strong hardware. SetQualityLevelTo applies a level, rebuilds the resource scales and
 * persists the name in AppSettings. A drop to Fastest can be requested with ScheduleQualityDrop
 * and is held until CanDropQuality is true. The query methods read only the stored name, so they
 * reflect whatever SetQualityLevelTo last received.
 */
using System.Collections.Generic;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models.property;
using UnityEngine;
using Logger = mastermind.core.util.Logger;

namespace Assets.scripts.mastermind.hol.common
{
    // mirrors quality settings from editor Edit > Project Settings > Quality
    public class QualitySettingsLevel
    {
        /// <summary>
        /// These values must equal quality level names in the project, because SetQualityLevelTo
        /// looks them up by exact string.
        /// </summary>
        public const string Fastest = "Fastest";
        public const string Beautiful = "Beautiful";
    }

    public class QualitySettingsManagerAndroid : IQualitySettingsManager
    {
        /// <summary>
        /// The hardware values below are used only for the log line and the Beautiful check in
        /// ApplyDeviceQualitySettings.
        /// </summary>
        private string _deviceModel = string.Empty;

        private int _graphicsDeviceVendorID;
        private int _graphicsDeviceID;
        private string _graphicsDeviceName;
        private int _graphicsMemorySize;          //In MBs
        private int _processorCount;
        private bool _supportsShadows;
        private int _systemMemorySize;           //In MBs
        private string _graphicsDeviceVersion;

        /// <summary>
        /// Built by ApplyDeviceQualitySettings. SetQualityLevelTo relies on it having run first to
        /// map a name to its index.
        /// </summary>
        private Dictionary<string, int> _qualitySettingsLookUp = new Dictionary<string, int>();
        /// <summary>
        /// Null until SetQualityLevelTo is called. A name matching neither constant makes
        /// FogEnabled, DynamicShadowsEnabled and the frame rate methods give their Beautiful
        /// answers, while ResourceReferences leaves out 4x.
        /// </summary>
        private string _deviceQualitySettingName;
        private List<ResourceReference> _resourceReferences;
        private bool _qualityDropScheduled;
        /// <summary>
        /// Set only while the synchronous drop runs, so a re-entrant TryQualityDrop does nothing.
        /// </summary>
        private bool _qualityDropRunning;

        private bool _canDropQuality = true;

        /// <summary>
        /// If the drop can't run yet, the schedule flag stays set and the next CanDropQuality
        /// assignment retries it.
        /// </summary>
        public void ScheduleQualityDrop()
        {
            Logger.Log("[QualitySettingsManager::ScheduleQualityDrop] scheduling quality drop");
            _qualityDropScheduled = true;
            TryQualityDrop();
        }

        /// <summary>
        /// Every assignment, even false, retries a pending drop. Example: ScheduleQualityDrop while
        /// this is false only logs, and setting it true later performs the drop to Fastest.
        /// </summary>
        public bool CanDropQuality
        {
            get
            {
                return _canDropQuality;
            }
            set
            {
                Logger.Log("[QualitySettingsManager::CanDropQuality] set to {0}", value);
                _canDropQuality = value;
                TryQualityDrop();
            }
        }

        /// <summary>
        /// The schedule flag clears only after a drop ran, so one request yields at most one drop.
        /// </summary>
        private void TryQualityDrop()
        {
            if (_canDropQuality && _qualityDropScheduled && !_qualityDropRunning)
            {
                Logger.Log("[QualitySettingsManager::TryQualityDrop] performing QualitySettings drop to {0}", QualitySettingsLevel.Fastest);
                _qualityDropRunning = true;
                SetQualityLevelTo(QualitySettingsLevel.Fastest);
                _qualityDropRunning = false;
                _qualityDropScheduled = false;
            }
            else
            {
                Logger.Log("[QualitySettingsManager::TryQualityDrop] could not be run on this attempt");
            }
        }

        public void ApplyDeviceQualitySettings()
        {
            _deviceModel = SystemInfo.deviceModel;
            _graphicsDeviceVendorID = SystemInfo.graphicsDeviceVendorID;
            _graphicsDeviceID = SystemInfo.graphicsDeviceID;
            _graphicsDeviceName = SystemInfo.graphicsDeviceName;
            _graphicsMemorySize = SystemInfo.graphicsMemorySize;
            _processorCount = SystemInfo.processorCount;
            _supportsShadows = SystemInfo.supportsShadows;
            _systemMemorySize = SystemInfo.systemMemorySize;
            _graphicsDeviceVersion = SystemInfo.graphicsDeviceVersion;

            Logger.Log("[QualitySettingsManagerAndroid : SystemInfo] " +
                       "deviceModel : {0} , " +
                       "graphicsDeviceVendorID : {1} , " +
                       "graphicsDeviceID : {2} , " +
                       "graphicsDeviceName : {3} , " +
                       "graphicsMemorySize : {4} , " +
                       "processorCount : {5} , " +
                       "supportsShadows : {6} , " +
                       "systemMemorySize : {7} , " +
                       "_graphicsDeviceVersion : {8}",
                _deviceModel,
                _graphicsDeviceVendorID,
                _graphicsDeviceID,
                _graphicsDeviceName,
                _graphicsMemorySize,
                _processorCount,
                _supportsShadows,
                _systemMemorySize,
                _graphicsDeviceVersion);

            // Cleared first so repeated calls don't fail on Dictionary.Add. Indexes follow the
            // order of QualitySettings.names, which is the order SetQualityLevel expects.
            _qualitySettingsLookUp.Clear();
            string[] qualitySettingsNames = QualitySettings.names;
            for (int i = 0; i < qualitySettingsNames.Length; i++)
            {
                _qualitySettingsLookUp.Add(qualitySettingsNames[i], i);
            }

            // All four limits must hold: at least 8 cores, 400 MB of graphics memory, 1500 MB of
            // system memory and shadow support. Otherwise the current level and stored name stay
            // as they were.
            if (_processorCount >= 8 && _graphicsMemorySize >= 400 && _supportsShadows && _systemMemorySize >= 1500)
            {
                SetQualityLevelTo(QualitySettingsLevel.Beautiful);
            }
        }

        /// <summary>
        /// Switches only when the index differs from the current level, passing true so Unity also
        /// applies its expensive changes. The name is stored and persisted even when no switch
        /// happens, and the resource scales are rebuilt to match it.
        /// </summary>
        public void SetQualityLevelTo(string qualitySettingsName) 
        {
            Logger.Log("[QualitySettingsManager::SetQualityLevelTo] {0}", qualitySettingsName);

            int index = -1;
            _deviceQualitySettingName = qualitySettingsName;
            _qualitySettingsLookUp.TryGetValue(qualitySettingsName, out index);
            if (index > -1 && index != QualitySettings.GetQualityLevel())
            {
                QualitySettings.SetQualityLevel(index, true);
            }
            // SetUpResourceReferences 
            UpdateResourceRefs();
            AppSettings.Instance.Settings.DeviceQualitySetting = qualitySettingsName;
            AppSettings.Instance.Flush();
        }

        /// <summary>
        /// Fog, like dynamic shadows below, is off only for Fastest.
        /// </summary>
        public bool FogEnabled()
        {
            switch (_deviceQualitySettingName)
            {
                case QualitySettingsLevel.Fastest:
                    return false;
                case QualitySettingsLevel.Beautiful:
                    return true;
            }
            return true;
        }

        public bool DynamicShadowsEnabled()
        {
            switch (_deviceQualitySettingName)
            {
                case QualitySettingsLevel.Fastest:
                    return false;
                case QualitySettingsLevel.Beautiful:
                    return true;
            }
            return true;
        }

        /// <summary>
        /// returns lower frame rate for low settings
        /// </summary>
        public int UiTargetFrameRate()
        {
            switch (_deviceQualitySettingName)
            {
                case QualitySettingsLevel.Fastest:
                    return StaticGameProp.UiTargetFrameRateLow;
                case QualitySettingsLevel.Beautiful:
                default:
                    return StaticGameProp.UiTargetFrameRateHigh;
            }
        }

        /// <summary>
        /// returns lower frame rate for low settings
        /// </summary>
        public int BattleTargetFrameRate()
        {
            switch (_deviceQualitySettingName)
            {
                case QualitySettingsLevel.Fastest:
                    return StaticGameProp.BattleTargetFrameRateLow;
                case QualitySettingsLevel.Beautiful:
                default:
                    return StaticGameProp.BattleTargetFrameRateHigh;
            }
        }

        /// <summary>
        /// Built lazily if SetQualityLevelTo hasn't run yet; after that it is the list from the
        /// last level change.
        /// </summary>
        public List<ResourceReference> ResourceReferences()
        {
            if (_resourceReferences == null)
            {
                UpdateResourceRefs();
            }
            return _resourceReferences;
        }

        /// <summary>
        /// 1x and 2x are always offered, 4x only for Beautiful. A fresh list is made each time, so
        /// lists handed out earlier are not changed.
        /// </summary>
        private void UpdateResourceRefs()
        {
            List<ResourceReference> resourceReferences = new List<ResourceReference>(){new ResourceReference{path = "@1x", scale = 1},
                                               new ResourceReference{path = "@2x", scale = 2}};

            switch(_deviceQualitySettingName)
            {
                case QualitySettingsLevel.Fastest:
                    break;
                case QualitySettingsLevel.Beautiful:
                    resourceReferences.Add(new ResourceReference { path = "@4x", scale = 4 });
                    break;
            }

            _resourceReferences = resourceReferences;
        }
    }
}
