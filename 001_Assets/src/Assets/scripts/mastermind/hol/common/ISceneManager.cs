/*
 * Loads a scene by name with a callback that gets its root object, preloads a list of scenes, and
 * unloads one or all of them, optionally destroying them.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.common
{
	public interface ISceneManager
	{
		void LoadLevel(string sceneName, SceneLoadedHandler callback, StartSignalParams startSignalParams = null, bool destroyOthers = false);
		void PreloadLevels(List<string>preloadList, Action preloadCallback);
		void UnloadAllScenes(bool destroy = false);
		void UnloadScene(string sceneName, bool destroy = false);
	}
}
