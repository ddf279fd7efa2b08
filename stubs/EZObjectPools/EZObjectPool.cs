// Stand-in for EZObjectPools: a pool of clones of a template GameObject, kept under the pool's
// object. A clone is in use while active; deactivating it returns it to the pool.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        static readonly Dictionary<string, EZObjectPool> sharedPools = new Dictionary<string, EZObjectPool>();
        static EZObjectPool() { EngineLoop.Reset += sharedPools.Clear; }

        readonly List<GameObject> objects = new List<GameObject>();
        GameObject template;
        int poolSize;
        bool autoResize;

        /// <summary>A shared pool is one per name: asking again gives the live pool of that name.</summary>
        public static EZObjectPool CreateObjectPool(GameObject template, string name, int size, bool autoResize, bool instantiateImmediate, bool shared)
        {
            if (shared && sharedPools.TryGetValue(name, out EZObjectPool existing) && existing != null) return existing;
            EZObjectPool pool = new GameObject(name).AddComponent<EZObjectPool>();
            pool.template = template;
            pool.poolSize = size;
            pool.autoResize = autoResize;
            if (instantiateImmediate)
                for (int i = 0; i < size; i++) pool.NewObject();
            if (shared) sharedPools[name] = pool;
            return pool;
        }

        /// <summary>Takes a free clone (growing the pool if it may), placed and activated.</summary>
        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            objects.RemoveAll(o => o == null);
            obj = objects.Find(o => !o.activeSelf);
            if (obj == null && (autoResize || objects.Count < poolSize)) obj = NewObject();
            if (obj == null) return false;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return true;
        }

        GameObject NewObject()
        {
            GameObject o = Instantiate(template, transform);
            o.SetActive(false);
            objects.Add(o);
            return o;
        }
    }
}
