// EZObjectPool replacement: fills a pool with inactive copies of Template when it starts and hands
// out the first inactive one, growing the pool when AutoResize is set.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public GameObject Template;
        public int PoolSize;
        public bool AutoResize;
        readonly List<GameObject> pool = new List<GameObject>();

        void Start()
        {
            while (pool.Count < PoolSize) Add();
        }

        GameObject Add()
        {
            GameObject copy = Instantiate(Template);
            copy.SetActive(false);
            pool.Add(copy);
            return copy;
        }

        public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
        {
            obj = pool.FirstOrDefault(o => o != null && !o.activeSelf) ?? (AutoResize ? Add() : null);
            if (obj == null) return false;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return true;
        }
    }
}
