/*
 * Step that finishes on the next server command result of any kind, not on a specific command.
 * Success and Error each detach the handler and report Success or FatalError through the stored
 * callback. A failed connection only logs a warning and keeps waiting.
 */
namespace mastermind.hol.tutorial.steps
{
	using System;
	using Assets.scripts.mastermind.hol.tutorial.steps;
	using mastermind.core.util;
	using mastermind.hol.gamedata.models.tutorial;
	using mastermind.hol.gamedata.net;
	using UnityEngine;

	public class ServerTutorialStep : TutorialStep
	{
		public ServerTutorialStep(IStaticTutorial tutorial)
			: base(tutorial)
		{
		}

		public override Vector3 TargetWorldPosition
		{
			get { return Vector3.zero; }
		}

		public override bool TargetGameObjectFound
		{
			get { return true; }
		}

		public override void WaitForCompletion(Action<IStaticTutorial, TutorialStepStatus> callback)
		{
			JSONServerCommand.ServerCommandStatusReceived += this.JsonServerCommandOnServerCommandStatusReceived;
			this._callback = callback;
		}

		private void JsonServerCommandOnServerCommandStatusReceived(JSONServerCommand command, ServerCommandStatus status)
		{
			// Any status other than the three handled here leaves the handler attached and reports
			// nothing.
			switch (status)
			{
				case ServerCommandStatus.Error:
				{
					// The handler is detached before the callback is invoked, so the callback
					// cannot cause a second report.
					JSONServerCommand.ServerCommandStatusReceived -= this.JsonServerCommandOnServerCommandStatusReceived;
					this._callback(this._tutorial, TutorialStepStatus.FatalError);
					break;
				}
				case ServerCommandStatus.Success:
				{
					JSONServerCommand.ServerCommandStatusReceived -= this.JsonServerCommandOnServerCommandStatusReceived;
					this._callback(this._tutorial, TutorialStepStatus.Success);
					break;
				}
				case ServerCommandStatus.ConnectionFailed:
				{
					// The handler stays attached, so the next status received decides the result.
					Logger.Warn("Tutorial - Server connection failed for command: {0}, retrying...", command);
					break;
				}
			}
		}

		protected override void CleanUpTutorialStep()
		{
			JSONServerCommand.ServerCommandStatusReceived -= this.JsonServerCommandOnServerCommandStatusReceived;
			base.CleanUpTutorialStep();
		}
	}
}
