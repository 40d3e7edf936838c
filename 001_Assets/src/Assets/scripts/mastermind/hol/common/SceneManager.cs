/*
 * Loads Unity scenes additively, finds each scene's root object named after the scene plus
 * "Context", moves it under this object and keeps it in a map by scene name, so a scene can be
 * hidden and shown again without reloading. LoadLevel either activates a scene that is already
 * registered at once, or starts the RegisterScene coroutine, which stores the root and later calls
 * the callback kept for that name. Activating a scene hides every other registered scene, enables
 * the current one and starts, launches and activates its strange context. Clearing a scene
 * deactivates its context and can also destroy its root. _currentScene and _destroyWhenLoaded are
 * set by each LoadLevel call and read later by the coroutine, so a newer request changes what an
 * earlier load does when it finishes.
 */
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
	/// <summary>
	/// Manages loading and unloading scenes for the game. Scenes are added as child objects, so they can
	/// persist between levels by default.
	/// </summary>
	public class SceneManager : MonoBehaviour, ISceneManager
	{
		/// <summary>
		/// Name of the most recently requested scene. ActivateCurrentScene and ClearScenes compare
		/// against it, and RegisterScene uses it to tell whether its own load has been replaced by
		/// a newer request.
		/// </summary>
		private string _currentScene = null;
		private bool _destroyWhenLoaded = false;

		/// <summary>
		/// A second request for a scene that is still loading returns before its callback is
		/// stored, so that request's callback never runs.
		/// </summary>
		private List<string> _scenesLoading = new List<string>();
		private Dictionary<string, GameObject> _scenesLoaded = new Dictionary<string, GameObject>();
		private Dictionary<string, SceneLoadedHandler> _callbackHandlers = new Dictionary<string, SceneLoadedHandler>(); 

		private List<string> _preloadList;
		private Action _preloadCallback;

		public static bool UseAsync = false;

		public void Awake()
		{
			// If scenes were left in from prior loads into this Manager, allow these to exist
			// even after the manager clears out the previous scene
			for (var i = 0; i < transform.childCount; i++)
			{
				var sceneTransform = transform.GetChild(i);
				var contextView = sceneTransform.GetComponent<ContextView>();
				if (contextView != null)
				{
					// A child named "BattleContext" becomes the key "battle". RegisterScene stores
					// keys exactly as passed and the dictionary compares case-sensitively, so
					// these entries only match callers who use lowercase names.
					var sceneName = sceneTransform.gameObject.name.Split(new[] { "Context" }, StringSplitOptions.None)[0].ToLower();
					_scenesLoaded[sceneName] = sceneTransform.gameObject;
					Logger.Log("have loaded scene: {0}", sceneName);
				}
			}
			// Keeps this manager, and every scene root placed under it, alive when a non-additive
			// level load replaces the scene.
			DontDestroyOnLoad(this);
		}

		/// <summary>
		/// Loads the named scenes one at a time without activating them. The caller's list is kept
		/// and emptied from the front by OnPreloadComplete. With an empty list the callback runs at
		/// once.
		/// </summary>
		public void PreloadLevels(List<string> preloadList, Action preloadCallback)
		{
			_preloadList = preloadList;
			_preloadCallback = preloadCallback;
			if (preloadList.Count > 0)
			{
				LoadLevel(_preloadList[0], false, OnPreloadComplete, false, null);
			}
			else
			{
				_preloadCallback();
			}
		}

		private void OnPreloadComplete(GameObject rootGameObject)
		{
			// When a scene is already registered, LoadLevel calls back at once with null, so the
			// chain still moves on to the next name.
			_preloadList.RemoveAt(0);
			if (rootGameObject != null)
			{
				rootGameObject.SetActive(false);
			}
			if (_preloadList.Count > 0)
			{
				LoadLevel(_preloadList[0], false, OnPreloadComplete, false, null);
			}
			else
			{
				_preloadCallback();
			}
		}

		public void LoadLevel(string sceneName, SceneLoadedHandler callback, StartSignalParams startSignalParams = null, bool destroyOthers = false)
		{
			LoadLevel(sceneName, destroyOthers, callback, true, startSignalParams);
		}

		/// <summary>
		/// An already-registered scene is handled at once: with destroyOthers every other scene is
		/// destroyed first, and the callback gets null when activateScene is false. A new scene
		/// first destroys every registered scene if destroyOthers is set, then loads in the
		/// coroutine.
		/// </summary>
		private void LoadLevel(string sceneName, bool destroyOthers, SceneLoadedHandler callback, bool activateScene, StartSignalParams startSignalParams)
		{
			_currentScene = sceneName;
			_destroyWhenLoaded = destroyOthers;

			if (_scenesLoaded.ContainsKey(sceneName))
			{
				if (_destroyWhenLoaded)
				{
					ClearScenes(everything: false, destroy: true);
				}

				// this scene was already loaded
				GameObject scene = null;
				if (activateScene)
				{
					scene = ActivateCurrentScene(startSignalParams);
				}
				if (callback != null)
				{
					callback(scene);
				}
				return;
			}

			if (_scenesLoading.Contains(sceneName))
			{
				return;
			}

			if (_destroyWhenLoaded)
			{
				ClearScenes(everything: true, destroy: true);
			}

			if (callback != null)
			{
				// Replaces any handler already stored for this name.
				_callbackHandlers[sceneName] = sceneGameObject => callback(sceneGameObject);
			}

			StartCoroutine(RegisterScene(sceneName, activateScene, startSignalParams));
		}

		public void UnloadScene(string sceneName, bool destroy = false)
		{
			ClearSceneList(new List<string> { sceneName }, destroy);
		}

		public void UnloadAllScenes(bool destroy = false)
		{
			ClearScenes(everything: true, destroy: destroy);
		}

		private IEnumerator RegisterScene(string sceneName, bool activateScene, StartSignalParams startSignalParams)
		{
			_scenesLoading.Add(sceneName);
			// Asynchronous loading is used only with a Pro license and UseAsync set. Otherwise the
			// load is synchronous and the coroutine waits until Unity reports that no level is
			// loading.
			if (Application.HasProLicense() && UseAsync)
			{
				var task = Application.LoadLevelAdditiveAsync(sceneName);

				while (!task.isDone)
					yield return null;
			}
			else
			{
				Application.LoadLevelAdditive(sceneName);

				while (Application.isLoadingLevel)
					yield return null;
			}
			_scenesLoading.Remove(sceneName); // remove the scene from load list after load 

			var rootName = sceneName.KeyToTitleCase() + "Context"; // use "main" as an alias to "MainContext"
			// GameObject.Find searches by global name among active objects and returns the first
			// match.
			var root = GameObject.Find(rootName);
			if (root == null)
			{
				Logger.Error("couldn't find a root view in {0} named {1}", sceneName, rootName);
				// The scene is then not registered, its stored callback stays uncalled, and
				// nothing is activated.
				yield break;
			}

			_scenesLoaded[sceneName] = root;

			// Placing the root under the manager lets it persist with the manager and gives it the
			// manager's position, scale, rotation and layer.
			root.transform.parent = transform;
			root.transform.localPosition = Vector3.zero;
			root.transform.localScale = Vector3.one;
			root.transform.localRotation = Quaternion.identity;
			root.layer = gameObject.layer;

			var manager = root.GetComponent<SceneManager>();

			// If a newer request changed _currentScene during this load, this scene is hidden, and
			// destroyed if that request set destroyOthers. In that case it is removed from
			// _scenesLoaded, so the check below skips its callback.
			if (_currentScene != sceneName && activateScene) ClearSceneList(new List<string> { sceneName }, _destroyWhenLoaded);
			if (!activateScene && manager != null)
			{
				yield return StartCoroutine(FinishLoadingAllLevels());
			}

			SceneLoadedHandler callback;
			if (_callbackHandlers.TryGetValue(sceneName, out callback))
			{
				_callbackHandlers.Remove(sceneName);
				if (_scenesLoaded.ContainsKey(sceneName))
				{
					callback(root);
				}
			}
			// This activates _currentScene, which may be a different scene from the one just
			// loaded.
			if (activateScene)
			{
				ActivateCurrentScene(startSignalParams);
			}
		}

		IEnumerator FinishLoadingAllLevels()
		{
			while (Application.isLoadingLevel)
				yield return null;
		}

		/// <summary>
		/// Hides every other scene without destroying it, then enables the current one. A missing
		/// key gives the default pair and a null result. The context must implement ISignalContext,
		/// or the cast throws. Launch gets a new empty StartSignalParams when none is given.
		/// </summary>
		private GameObject ActivateCurrentScene(StartSignalParams startSignalParams)
		{
			GameObject currentScene = null;

			// assume we want to remove everything else
			ClearScenes(everything: false, destroy: false);

			var foundScenes = _scenesLoaded.FirstOrDefault(scenePair => scenePair.Key == _currentScene);
			if (!foundScenes.Equals(default(KeyValuePair<string, GameObject>)))
			{
				currentScene = foundScenes.Value;
				currentScene.SetActive(true);

				var contextView = currentScene.GetComponent<ContextView>();
				if (contextView != null && contextView.context != null)
				{
					// start strange app here, launch the signal
					contextView.context.Start();
					((ISignalContext)contextView.context).Launch(startSignalParams ?? new StartSignalParams());

					contextView.context.Activate();
				}
			}

			return currentScene;
		}

		/// <summary>
		/// The names are collected first because ClearSceneList removes entries, and a dictionary
		/// can't change while it is being enumerated.
		/// </summary>
		private void ClearScenes(bool everything = false, bool destroy = false)
		{
			var scenesToRemove = new List<string>();
			foreach (var scenePair in _scenesLoaded)
			{
				if (everything || scenePair.Key != _currentScene)
				{
					scenesToRemove.Add(scenePair.Key);
				}
			}

			ClearSceneList(scenesToRemove, destroy);
		}

		/// <summary>
		/// Names that aren't registered are skipped. Deactivate runs only for roots that are active
		/// in the hierarchy, so a scene that is already hidden is not deactivated twice.
		/// </summary>
		private void ClearSceneList(List<string> scenesToRemove, bool destroy)
		{
			scenesToRemove.ForEach(key =>
			{
				if (_scenesLoaded.ContainsKey(key))
				{
					var rootGameObject = _scenesLoaded[key];
					if (rootGameObject.activeInHierarchy)
					{
						rootGameObject.SetActive(false);

						var context = _scenesLoaded[key].GetComponent<ContextView>();
						if (context != null && context.context != null)
						{
							context.context.Deactivate();
						}
					}
					if (destroy)
					{
						// Destroy takes effect only at the end of the frame, so the root is
						// detached first to stop it from counting as a child of the manager until
						// then.
						_scenesLoaded[key].transform.parent = null;
						Destroy(_scenesLoaded[key]);
						_scenesLoaded.Remove(key);
					}
				}
			});
		}
	}
}
