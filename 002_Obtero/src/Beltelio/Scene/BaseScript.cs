using System;
using UnityEngine;

using Beltelio;

namespace Beltelio.Scene
{
    /// <summary>
    /// Base for scene scripts. Init runs at Start and on each later enable, and Format on each
    /// disable after Start. Overrides of Start, OnEnable or OnDisable must call base to keep this.
    /// </summary>
    public class BaseScript : MonoBehaviour
    {
        public virtual void Awake()
        {
        }

        /// <summary>Sends each root's tap to the handler at its index, as the prefab wired its buttons.</summary>
        protected void WireTaps(GameObject[] roots, string[] handlers)
        {
            for (int i = 0; i < roots.Length; i++) {
                UIButtonMessage m = roots[i].AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = handlers[i];
            }
        }

        /// <summary>Where a scene or prefab file wired a button that no field names to a handler: the button, named after its handler, taps it.</summary>
        protected void WireTaps(params string[] handlers)
        {
            foreach (string handler in handlers)
            {
                UIButtonMessage m = new GameObject(handler).AddComponent<UIButtonMessage>(); m.transform.parent = transform; m.target = gameObject; m.functionName = handler;
            }
        }

        /// <summary>A blank placeholder where the prefab held a whole prefab of its type: that prefab under this object, with the placeholder's name.</summary>
        protected T FromPrefab<T>(T placeholder) where T : Component
        {
            string name = placeholder.name; DestroyImmediate(placeholder.gameObject);
            T made = Instantiate(Resources.Load<T>(typeof(T).Name), transform); made.name = name; return made;
        }

        /// <summary>
        /// ObjectをEnable(表示状態にする）する度に仕様するStart関数
        /// </summary>
        public virtual void OnEnable()
        {
            // Scriptが起動される場合があるので、Fase中は、Initしない
            if (!_startedFlag)
            {
                // Unity calls OnEnable before Start on first activation, so returning here keeps
                // Init from running twice.
                return;
            }
            this.Init();
        }

        bool _startedFlag = false;
        /// <summary>
        /// Objectが始めて有効化した時に一回行われるStart関数です。
        /// </summary>
        public virtual void Start()
        {
            this.Init();
            // Set after Init, so if Init throws the flag stays false and later enables and
            // disables skip Init and Format.
            _startedFlag = true;
        }

        /// <summary>
        /// ObjectをDisable(非表示状態にする）する度に仕様するDestory関数
        /// </summary>
        public virtual void OnDisable()
        {
            // Scriptが起動される場合があるので、Fase中は、Initしない
            if (!_startedFlag)
            {
                return;
            }
            this.Format();
        }

        public virtual void OnDestroy()
        {

        }

        /// <summary>
        /// SceneManagerに使い始める事が知らしめた時に一回呼び出される関数です。
        /// </summary>
        public virtual void Init()
        { }

        /// <summary>
        /// SceneManagerに使うんじまえ事が知らしめた時に一回呼び出される関数です。
        /// </summary>
        public virtual void Format()
        { }

        protected virtual void Preformat()
        {
        }

        public bool isDestroiedObject
        {
            get
            {
                return BaseScript.IsDestroiedObject(this);
            }
        }
        /// <summary>
        ///MonoBehaviourから削除されているか判断します。
        ///gameObjectコンポーネントを取得する時にMonoBehaviourの特性を利用します。
        /// </summary>
        /// <returns><c>true</c> if this instance is destroied object the specified mono; otherwise, <c>false</c>.</returns>
        /// <param name="mono">Mono.</param>
        public static bool IsDestroiedObject(MonoBehaviour mono)
        {
            try
            {
                // Unity's == treats a destroyed object as null. Touching a destroyed component may
                // throw instead, which is caught below.
                return mono.gameObject == null;
            }
            catch (NullReferenceException nullrefe)
            {
                // Reached when mono itself is a C# null.
                return true;
            }
            catch (MissingReferenceException invalidOprationE)
            {
                return true;
            }
        }

        /// <summary>
        /// IsDestroiedObjectをかえり値だけ変えて実行したものです。
        /// </summary>
        /// <returns><c>true</c> if this instance is undestroied need objects; otherwise, <c>false</c>.</returns>
        public virtual bool IsUndestroiedNeedObjects()
        {
            return !this.isDestroiedObject;
        }

        public SceneRootBase GetSceneRoot()
        {
            // Finds the scene by the root GameObject's name, so renaming the root breaks the
            // lookup.
            return Singleton<SceneManager>.Instance.GetScene(this.transform.root.gameObject.name);
        }
    }
}
