/*
 * Base for MonoBehaviour singletons. Instance finds an existing component of type T in the scene
 * or, failing that, creates a GameObject named after T and adds one. Awake destroys the GameObject
 * of any later duplicate.
 */
using UnityEngine;

namespace QuadeRex
{
    public class GenericSingleton<T> : MonoBehaviour where T : Component
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();

                    if (instance == null)
                    {
                        GameObject obj = new GameObject();
                        obj.name = typeof(T).Name;
                        instance = obj.AddComponent<T>();
                    }
                }

                return instance;
            }
        }

        public virtual void Awake()
        {
            // The copy that Instance already found in the scene before its Awake is kept.
            if (instance == null || instance == this)
            {
                instance = this as T;
            }
            else
            {
                // The whole GameObject is destroyed, along with every other component on it.
                Destroy(gameObject);
            }
        }
    }
}
