using System;
using System.Runtime.InteropServices;
using mastermind.core.util;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.replaykit
{
	public class MMReplayKitMessage
	{
		public const string RECORDING_STARTED_EVENT = "recordingStartedEvent";
		public const string RECORDING_FAILED_TO_START_EVENT = "recordingFailedToStartEvent";
		public const string RECORDING_FAILED_TO_STOP_EVENT = "recordingFailedToStopEvent";
		public const string RECORDING_STOPPED_EVENT = "recordingStoppedEvent";
		public const string PREVIEW_CONTROLLER_FINISHED_EVENT = "previewControllerFinishedEvent";
	}

	public class MMReplayKitBridge : MonoBehaviour
	{
		private static MMReplayKitBridge _instance;

		public enum ReplayKitEvent
		{
			RecordingStarted,
			RecordingFailedToStart,
			RecordingFailedToStop,
			RecordingStopped,
			PreviewControllerFinished,
			Unknown
		}

		public static event Action<ReplayKitEvent> EventDispatcher;

		protected void Awake()
		{
			_instance = this;
		}

		public static MMReplayKitBridge Instance
		{
			get { return _instance; }
		}

		// method called by the client to start recording the screen and microphone
		public void StartScreenRecording(bool enableMic = true)
		{
			#if !UNITY_EDITOR && UNITY_IOS
			ReplayKitStartScreenRecording(enableMic);
			#endif
		}

		// method called by the client to stop recording the screen and start the preview controller
		public void StopScreenRecordingAndShowPreview()
		{
			#if !UNITY_EDITOR && UNITY_IOS
			ReplayKitStopScreenRecordingAndShowPreview();
			#endif
		}

		public void StopScreenRecordingAndDiscardRecording()
		{
#if !UNITY_EDITOR && UNITY_IOS
			ReplayKitStopScreenRecordingAndDiscardRecording();
#endif
		}

		// method called by the client to check if ReplayKit is available on this device
		public bool IsReplayKitAvailable()
		{
			#if !UNITY_EDITOR && UNITY_IOS
			return ReplayKitIsReplayKitAvailable();
			#else
			return false;
			#endif
		}

		//method called by the client to check if the microphone audio is currently enabled
		public bool IsMicrophoneEnabled()
		{
			#if !UNITY_EDITOR && UNITY_IOS
			return ReplayKitIsMicrophoneEnabled();
			#else
			return false;
			#endif
		}

		// method called by the client to check if we are current recording with ReplayKit
		public bool IsCurrentlyRecording()
		{
			#if !UNITY_EDITOR && UNITY_IOS
			return ReplayKitIsCurrentlyRecording();
			#else
			return false;
			#endif
		}

		// method called by our Objective-C Object (RelayKit)
		public void MessageFromiOS(string message) {
			Logger.LogServerWithType(ServerLogType.Replaykit, "got replaykit message from iOS: {0}", message);
			switch (message) {
			case MMReplayKitMessage.PREVIEW_CONTROLLER_FINISHED_EVENT:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.PreviewControllerFinished);
				break;
			case MMReplayKitMessage.RECORDING_FAILED_TO_START_EVENT:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.RecordingFailedToStart);
				break;
			case MMReplayKitMessage.RECORDING_FAILED_TO_STOP_EVENT:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.RecordingFailedToStop);
				break;
			case MMReplayKitMessage.RECORDING_STARTED_EVENT:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.RecordingStarted);
				break;
			case MMReplayKitMessage.RECORDING_STOPPED_EVENT:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.RecordingStopped);
				break;
			default:
				if (EventDispatcher != null)
					EventDispatcher(ReplayKitEvent.Unknown);
				break;
			}
		}

		#region DLL Functions

		[DllImport("__Internal")]
		private static extern void ReplayKitStartScreenRecording(bool enableMic);
		
		[DllImport("__Internal")]
		private static extern void ReplayKitStopScreenRecordingAndShowPreview();
		
		[DllImport("__Internal")]
		private static extern void ReplayKitStopScreenRecordingAndDiscardRecording();
		
		[DllImport("__Internal")]
		private static extern bool ReplayKitIsReplayKitAvailable();

		[DllImport("__Internal")]
		private static extern bool ReplayKitIsMicrophoneEnabled();

		[DllImport("__Internal")]
		private static extern bool ReplayKitIsCurrentlyRecording();

		#endregion
	}
}
