/*
 * Command that asks the scene manager injected under the name "RootSceneManager" to load the "nav"
 * level, passing null, null and false for the remaining arguments.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.nav.commands
{
	public class LoadNavCommand : Command
	{
		[Inject("RootSceneManager")] public ISceneManager SceneManager {get;set;}

		public LoadNavCommand()
		{
		}

		public override void Execute()
		{
			SceneManager.LoadLevel("nav", null, null, false);
		}
	}
}
