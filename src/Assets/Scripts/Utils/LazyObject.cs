/*
 * Loads Unity resources by path on first access and caches them, singly through LazyObject and by
 * path key through LazyObjects. Every read and reset goes through a per-object lock.
 * LazyObjects.Clear drops all cached references before asking Unity to unload unused assets and
 * run a collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Utils
{
    public class LazyObject<T> where T : UnityEngine.Object
    {
        private readonly string path;
        private readonly object loadSynkObject = new object();
        private bool isLoaded;
        private T value;

        public LazyObject(string path)
        {
            this.path = path;
        }

        public T Value
        {
            get
            {
                // LoadObject takes this same lock again on the same thread, which C# Monitor locks
                // allow.
                lock (loadSynkObject)
                {
                    if (!isLoaded)
                        LoadObject();
                    return value;
                }
            }
        }

        public void Destroy()
        {
            lock (loadSynkObject)
            {
                // Only the reference is dropped and the asset itself is not destroyed here, so its
                // memory is released only by a later unload such as the one in Clear.
                value = null;
                isLoaded = false;
            }
        }

        private void LoadObject()
        {
            lock (loadSynkObject)
            {
                // 'as T' yields null when the path is missing or the asset has another type;
                // isLoaded is still set, so that null is cached and not retried until Destroy.
                value = Resources.Load(path) as T;
                isLoaded = true;
            }
        }
    }

    public class LazyObjects<T> where T : UnityEngine.Object
    {
        private readonly Dictionary<string, LazyObject<T>> objects;

        public LazyObjects(params string[] texturePaths)
        {
            // Dictionary.Add throws on a repeated path, so each path may be passed only once.
            objects = new Dictionary<string, LazyObject<T>>(texturePaths.Length);
            foreach (var tp in texturePaths)
                objects.Add(tp, new LazyObject<T>(tp));
        }

        public T this[string key]
        {
            // Returns null for a key that was not given to the constructor.
            get { return GetValue(key); }
        }

        public void Clear()
        {
            lock (objects)
            {
                foreach (var lazyObject in objects)
                    lazyObject.Value.Destroy();
            }
            // Runs after every reference is cleared so that the released assets count as unused.
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        private T GetValue(string key)
        {
            T value = null;
            lock (objects)
            {
                LazyObject<T> lazyObject;
                if(objects.TryGetValue(key, out lazyObject))
                    value = lazyObject.Value;
            }
            return value;
        }
    }
}
