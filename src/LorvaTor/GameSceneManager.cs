/*
 * Loads scene 0 through the Managers singleton's Global.Scene; GameSceneManager is the static
 * shortcut to it.
 */
using UnityEngine.SceneManagement;

namespace LorvaTor
{
    public class GlobalScene
    {
        /// <summary>
        /// Loads scene 0, the main scene.
        /// </summary>
        public void ReloadMainScene()
        {
            SceneManager.LoadScene(0);
        }
    }

    public static class GameSceneManager
    {
        public static void ReloadMainScene()
        {
            Singleton<Managers>.Instance.Global.Scene.ReloadMainScene();
        }
    }
}
