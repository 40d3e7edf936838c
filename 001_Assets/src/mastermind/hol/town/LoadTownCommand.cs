/*
 * Loads the town scene through the injected world scene manager. Retain keeps the command alive
 * until the load callback enables the FPS counter and sets white ambient light. Release then lets
 * the command finish.
 */
using strange.extensions.command.api;
using UnityEngine;
using Assets.scripts.mastermind.hol.common;
using mastermind.hol.main;
using mastermind.hol.util;
using Assets.scripts.mastermind.hol.town;

namespace mastermind.hol.town
{
	public class LoadTownCommand : strange.extensions.command.impl.Command
	{
		[Inject("WorldSceneManager")]
		public ISceneManager WorldSceneManager { get; set; }

		public override void Execute()
		{
			Retain();
			
			WorldSceneManager.LoadLevel("town", delegate(GameObject gameObject)
			{
				MMProfiler.Instance.EnableFPSCounter = true;
				RenderSettings.ambientLight = new Color(1f, 1f, 1f);
				
				Release();
			});
		}
	}

}
