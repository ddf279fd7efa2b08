// Stand-in for DoozyUI's SceneLoader and QuickEngine's Singleton<T>: the loader starts a scene
// load through the scene manager; the singleton is found in the scene or made on a new object.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuickEngine.Common
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        static Singleton() { EngineLoop.Reset += () => instance = null; }

        public static T Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<T>();
                if (instance == null) instance = new GameObject(typeof(T).Name).AddComponent<T>();
                return instance;
            }
        }
    }
}

namespace DoozyUI
{
    public class SceneLoader : QuickEngine.Common.Singleton<SceneLoader>
    {
        public void LoadSceneAsync(string sceneName) => SceneManager.LoadSceneAsync(sceneName);
        public void LoadSceneAsync(int sceneBuildIndex) => SceneManager.LoadSceneAsync(sceneBuildIndex);
    }
}
