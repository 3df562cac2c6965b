using UnityEngine;

namespace Beltelio
{
    /// <summary>
    /// Base of the managers that exist once. The first touch of Instance (or instance) finds the
    /// one already in a loaded scene, or makes one from the prefab named after the type, and
    /// keeps that object across scene changes. Init runs once, when the one instance is taken.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        private bool _initialized;

        public static T Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so a new one is found or made then.
                if (_instance == null)
                {
                    T found = (T)FindObjectOfType(typeof(T));
                    if (found == null)
                    {
                        // Instantiate runs Awake at once, which already takes the new component.
                        found = (T)Instantiate(Resources.Load(typeof(T).Name, typeof(T)));
                    }
                    Take(found);
                }
                return _instance;
            }
        }

        public static T instance
        {
            get { return Instance; }
        }

        private static void Take(T one)
        {
            if (_instance == one)
            {
                return;
            }
            _instance = one;
            // Only a root object can be kept across scene loads; one placed inside a scene's
            // hierarchy lives and dies with that scene.
            if (one.transform.parent == null)
            {
                DontDestroyOnLoad(one.gameObject);
            }
            Singleton<T> singleton = one as Singleton<T>;
            if (singleton != null && !singleton._initialized)
            {
                singleton._initialized = true;
                singleton.Init();
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                Take(this as T);
            }
            else if (_instance != this)
            {
                // A second copy (e.g. from a scene loaded again) gives way to the one in use.
                Debug.LogWarning(typeof(T).Name + " already exists; the new copy is removed");
                Destroy(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public virtual void Init()
        {
        }
    }
}
