/*
 * String constants naming three scene managers: root, content and world.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
    public class SceneManagers
    {
        public const string ROOT_SCENE_MANAGER = "RootSceneManager";
        public const string CONTENT_SCENE_MANAGER = "ContentSceneManager";
        public const string WORLD_SCENE_MANAGER = "WorldSceneManager";
    }
}
