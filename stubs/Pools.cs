// Stand-in for Redcode.Pools' PoolManager: one pool per component type over the prefabs the scene
// data gives; an empty pool clones its prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Redcode.Pools
{
    public class PoolManager : MonoBehaviour
    {
        public List<Component> prefabs = new List<Component>();
        readonly Dictionary<Type, Queue<Component>> pools = new Dictionary<Type, Queue<Component>>();

        public T GetFromPool<T>() where T : Component
        {
            T clone = pools.TryGetValue(typeof(T), out Queue<Component> pool) && pool.Count > 0
                ? (T)pool.Dequeue()
                : Instantiate((T)prefabs.Find(p => p.GetType() == typeof(T)));
            clone.gameObject.SetActive(true);
            return clone;
        }

        public void TakeToPool<T>(T clone) where T : Component
        {
            if (!pools.ContainsKey(typeof(T))) pools[typeof(T)] = new Queue<Component>();
            clone.gameObject.SetActive(false);
            pools[typeof(T)].Enqueue(clone);
        }
    }
}
