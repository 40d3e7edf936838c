using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.common;
using UnityEngine;
using strange.extensions.context.impl;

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
