// Stand-in for UnityEngine.SceneManagement: a scene is whatever the host registered under its
// name (StandIn.Engine.RegisterScene); loads take effect on the next frame, as Unity's do.
using StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName, mode, null); }

        /// <summary>Holds at progress 0.9 while allowSceneActivation is false.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Engine.RequestLoad(sceneName, LoadSceneMode.Single, op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Engine.Unload(sceneName); }
    }
}
