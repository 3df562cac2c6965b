/*
 * Keeps a registry of scene-root components keyed by their runtime type, loads each one's Unity
 * scene additively by type name when it is first needed, and activates, initializes and starts
 * roots in batches. ChangeScene, BackScene and AddScene queue one-shot completion delegates and
 * start the ActivateScene coroutine. The first request of a batch runs its loop, and requests made
 * while it runs only add their types to its target list. When a batch ends, the one-shot delegates
 * run once and are cleared, then linked scenes are loaded in the background. A main-scene history
 * capped at 20 entries supports going back, and registered validators and listeners can block or
 * observe changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>シーンを管理するクラス</summary>
public class SceneManager : Singleton<SceneManager> {
    /// <summary>シーンの読み込みが開始された時のコールバックの型</summary>
    public delegate void OnStartLoading();
    /// <summary>シーンの読み込みが完了した時のコールバックの型</summary>
    public delegate void OnFinishLoading();
    /// <summary>シーンチェンジが開始された時のコールバックの型</summary>
    public delegate void OnStartChangeScene();
    /// <summary>メインシーンの切り替えが完了した時のコールバックの型</summary>
    public delegate void OnFinishChangeScene();
    /// <summary>シーンの読み込みが完了した1回限りのコールバックの型</summary>
    public delegate void OnFinishLoadingOnce();
    /// <summary>シーンのキャンセルが完了した1回限りのコールバックの型</summary>
    public delegate void OnFinishCancelOnce();
    /// <summary>リソースをクリーンした時のコールバックの型</summary>
    public delegate void OnCleanResources();
    /// <summary>シーンチェンジのバリデートチェック時に使用するデリゲートの型</summary>
    public delegate bool OnValidateChangeScene(Type sceneType);
    /// <summary>リロード開始時のコールバックの型</summary>
    public delegate void OnStartReloadScene();
    /// <summary>リロード完了時のコールバックの型</summary>
    public delegate void OnFinishReloadScene();

    // 現在ロード中のシーンが入っているStack
    private Stack<Type> _backendLoadingSceneStack = new Stack<Type>();

    // 現在ロードしているシーン
    private HashSet<Type> _loadingSceneSet = new HashSet<Type>();

    // 現在Removeしているシーン
    private HashSet<Type> _removingSceneSet = new HashSet<Type>();

    // 現在Unloadしているシーン
    private HashSet<Type> _unloadingSceneSet = new HashSet<Type>();

    // シーンのRootゲームオブジェクトのコンポーネント
    private Dictionary<Type, SceneRootBase> _sceneRoots = new Dictionary<Type, SceneRootBase>();

    // シーンロード時にパラメータを渡したい場合に使用
    private Dictionary<Type, object> _sceneParams = new Dictionary<Type, object>();

    // Removeしてもアクティブなままのシーンの登録セット
    private HashSet<Type> _reloadableSceneSet = new HashSet<Type>();

    // メインシーンの履歴
    private LinkedList<SceneHistoryItem> _mainSceneHistory = new LinkedList<SceneHistoryItem>();

    // ロード開始時のコールバック
    private OnStartLoading _onStartLoading;
    // ロード終了時のコールバック
    private OnFinishLoading _onFinishLoading;

    // シーンチェンジ開始時のコールバック
    private OnStartChangeScene _onStartChangeScene;
    // シーンチェンジ終了時のコールバック
    private OnFinishChangeScene _onFinishChangeScene;

    // ロード終了時の1回限りのコールバック
    private OnFinishLoadingOnce _onFinishLoadingOnce;
    // キャンセル終了時の1回限りのコールバック
    private OnFinishCancelOnce _onFinishCancelOnce;

    // リソースをクリーンしたときのコールバック
    private OnCleanResources _onCleanResources;

    // シーンチェンジのバリデートチェック時に使用するデリゲート
    private OnValidateChangeScene _onValidateChangeScene;

    // リロード開始時のコールバック
    private OnStartReloadScene _onStartReloadScene;
    // リロード完了時のコールバック
    private OnFinishReloadScene _onFinishReloadScene;

    // 現在ロード起動しているシーン
    private HashSet<Type> _activatingSceneSet = new HashSet<Type>();

    // ロード中のキャンセルフラグ
    private bool _isCanceledLoading = false;

    // ロード中のシーン
    private List<Type> _loadingSceneList = new List<Type>();

    // Initのキック待ちのシーン
    private List<SceneRootBase> _initializingSceneList = new List<SceneRootBase>();

    // 読み込むシーン
    private List<Type> _loadTargetSceneList = new List<Type>();

    // メインシーンの履歴を何個持つか
    private const int _maxMainSceneHistoryCount = 20;

    // シーンチェンジ中フラグ
    private bool _isChanging;

    // StartSceneを待っているシーンの数
    private int _waitingStartSceneCount = 0;



    /// <summary>ロードがキャンセルされたかどうか</summary>
    public bool isCanceledLoading { get { return _isCanceledLoading; } }

    public override void Init()
    {
        base.Init();
        // Defaults for the settle wait near the end of ActivateScene: it waits at most 10 frames,
        // and stops early once a frame's deltaTime drops under 1/20 = 0.05 s.
        maxWaitingFrames = 10;
        targetFPS = 20;

        // CoInit runs as a coroutine so it can yield frames while roots finish initializing, so
        // Init returns before any scene has started.
        StartCoroutine(CoInit());
    }

    /// <summary>ローディング中か</summary>
    public bool isLoading { get { return _activatingSceneSet.Count > 0; } }

    /// <summary>バックエンドとしてローディング中か</summary>
    public bool isBackendLoading { get { return _backendLoadingSceneStack.Count > 0; } }

    /// <summary>ローディングシーンを表示中か</summary>
    public bool isLoadingScene { get { return _loadingSceneSet.Count > 0; } }

    /// <summary>シーンチェンジ実行中か</summary>
    public bool isChanging
    {
        get { return _isChanging; }
        private set { _isChanging = value; }
    }

    /// <summary>現在のメインシーン</summary>
    public Type currentMainScene { get; private set; }
    /// <summary>現在のロード対象メインシーン</summary>
    public Type currentLoadingScene { get; private set; }

    /// <summary>現在の前のメインシーン</summary>
    public Type previousMainScene
    {
        get
        {
            // The last history node is the entry that ChangeScene, or AddScene with
            // changeMainScene, added for the current main scene, so the node before it is the
            // previous one. For example, a history of [Title, Home] gives Title, and with fewer
            // than two entries the result is null.
            return _mainSceneHistory.Count > 1 ? _mainSceneHistory.Last.Previous.Value.sceneType : null;
        }
    }
    
    /// <summary>現在の前のメインシーンのパラメータ</summary>
    public object previousMainSceneParam
    {
        get
        {
            // Reads the param stored with the same history entry that previousMainScene uses,
            // under the same two-entry rule.
            return _mainSceneHistory.Count > 1 ? _mainSceneHistory.Last.Previous.Value.sceneParam : null;
        }
    }

    /// <summary>FPSターゲット（実行時に設定してください）</summary>
    public int targetFPS { get; set; }

    /// <summary>最大待ち時間（何フレームまで待つか実行時に設定してください）</summary>
    public int maxWaitingFrames { get; set; }

    /// <summary>シーンパラメータ</summary>
    /// <param name="sceneType">シーンタイプ</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    public void AddLastHistory(Type sceneType, object sceneParam = null)
    {
        // A null type is ignored, and unlike ChangeScene this adds the entry without trimming the
        // history to 20.
        if (sceneType != null)
        {
            _mainSceneHistory.AddLast(new SceneHistoryItem(sceneType, sceneParam));
        }
    }

    /// <summary>最後のヒストリーを削除</summary>
    public void RemoveLastHistory()
    {
        // The history must not be empty here, because LinkedList.RemoveLast throws
        // InvalidOperationException on an empty list.
        _mainSceneHistory.RemoveLast();
    }

    /// <summary>シーン履歴を消去</summary>
    public void ClearHistory()
    {
        _mainSceneHistory.Clear();
    }

    private IEnumerator CoInit()
    {
        // The active Unity scene's name is compared below with each root's type name to pick the
        // initial main scene.
        Scene activeScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        //　シーン一覧の初期化
        UnityEngine.Object[] objects = Resources.FindObjectsOfTypeAll(typeof(SceneRootBase));
        // Counts InitAsync calls that have not completed yet; each completion lambda decrements
        // it, and the loop further down waits for it to reach zero.
        int asyncCounter = 0;
        // FindObjectsOfTypeAll also returns inactive objects, so a root present at startup is
        // registered even when its object is disabled.
        foreach (UnityEngine.Object o in objects)
        {
            SceneRootBase sceneRoot = (SceneRootBase)o;
            Type sceneType = sceneRoot.GetType();
            // The registry key is the root's concrete type; if two roots share a type, the later
            // one in the array replaces the earlier.
            _sceneRoots[sceneType] = sceneRoot;

            // scene化
            string sceneName = sceneType.Name;
            // Each root has to sit in a Unity scene named after its type, because LoadScene,
            // FindSceneRoot and CoUnloadScene address scenes by sceneType.Name. For example, a
            // HomeScene root found in a scene named "Boot" is moved into a newly created scene
            // called "HomeScene".
            if (sceneRoot.gameObject.scene.name != sceneName)
            {
                Scene newScene = UnityEngine.SceneManagement.SceneManager.CreateScene(sceneName);
                UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(sceneRoot.gameObject, newScene);
            }

            // Inactive roots stay registered but are neither initialized nor started here;
            // ActivateScene activates them later on demand.
            if (!sceneRoot.gameObject.activeSelf)
                continue;

            if (sceneName == activeScene.name)
            {
                // The main scene is set here without a history entry, so previousMainScene stays
                // null until two entries have been added.
                currentMainScene = sceneType;
            }

            // Polls once per frame until the root reports isInitialized, so roots are brought up
            // one at a time in array order before InitAsync is called.
            while (!sceneRoot.isInitialized)
                yield return null;
            asyncCounter++;
            // The completion callback may run in a later frame, and it is what lets the wait loop
            // below end.
            sceneRoot.InitAsync(() => { asyncCounter--; });
        }

        while (asyncCounter > 0)
            yield return null;

        // StartScene is called only after every InitAsync started above has completed, so no root
        // starts before all active roots have initialized.
        foreach (SceneRootBase s in _sceneRoots.Values)
        {
            if (!s.gameObject.activeSelf)
                continue;
            s.StartScene();
        }
    }



    //　チェンジ
    //　メインの切り替え
    //　再度呼ぶと動作しない

    /// <summary>メインシーン切り替え</summary>
    /// <typeparam name="T">シーンルートベースのサブクラスである必要があります</typeparam>
    /// <param name="sceneParam">シーンパラメータ</param>
    /// <param name="isAddHistory">シーン履歴に追加するかどうか（戻るボタンを実装するかどうかによって変更）</param>
    public void ChangeScene<T>(object sceneParam = null, bool isAddHistory = true) where T : SceneRootBase
    {
        ChangeScene(typeof(T), sceneParam, isAddHistory);
    }

    /// <summary>メインシーン切り替え</summary>
    /// <param name="sceneName">シーン名</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    /// <param name="isAddHistory">シーン履歴に追加するかどうか（戻るボタンを実装するかどうかによって変更）</param>
    public void ChangeScene(string sceneName, object sceneParam = null, bool isAddHistory = true)
    {
        // GetSceneType returns null for a name that does not resolve to a SceneRootBase type, and
        // the Type overload then logs an error and does nothing.
        ChangeScene(GetSceneType(sceneName), sceneParam, isAddHistory);
    }

    /// <summary>メインシーン切り替え</summary>
    /// <param name="sceneType">シーンルートベースのサブクラスである必要があります</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    /// <param name="isAddHistory">シーン履歴に追加するかどうか（戻るボタンを実装するかどうかによって変更）</param>
    public void ChangeScene(Type sceneType, object sceneParam = null, bool isAddHistory = true)
    {
        if (sceneType == null)
        {
            Debug.LogError("sceneType is null");
            return;
        }

        // A change to the current main scene is refused unless AddReloadableScene registered the
        // type, so ReloadScene can only reload the current main scene if its type is registered.
        if (currentMainScene == sceneType && !_reloadableSceneSet.Contains(sceneType))
        {
            Debug.Log("因為正在轉移同一個事件，存取被拒絕");
            return;
        }

        // This one-shot is queued before ChangeSceneInternal so that RemoveLastFinishLoadingOnce
        // there can drop it if validation fails or a change is already running. It runs before the
        // hide step queued inside ChangeSceneInternal, and on a cancelled load it changes nothing.
        _onFinishLoadingOnce += () => 
        {
            if (!_isCanceledLoading)
            {
                SceneRootBase s = GetScene(sceneType);
                // When the target's clearHistory is set, the history is emptied first, so the
                // target becomes the only entry.
                if (s != null && s.clearHistory)
                    ClearHistory();

                if (isAddHistory)
                {
                    _mainSceneHistory.AddLast(new SceneHistoryItem(sceneType, sceneParam));
                    // Keeps at most 20 entries: adding the 21st removes the oldest, which leaves
                    // 20.
                    if (_mainSceneHistory.Count > _maxMainSceneHistoryCount)
                        _mainSceneHistory.RemoveFirst();
                }
                currentMainScene = sceneType;
            }
        };

        ChangeSceneInternal(sceneType, sceneParam);
    }

    /// <summary>シーンチェンジ</summary>
    /// <param name="sceneType">シーンタイプ</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    private void ChangeSceneInternal(Type sceneType, object sceneParam = null)
    {
        // Every validator in the invocation list is called one by one, since invoking a multicast
        // delegate directly would return only the last result. A single false discards only the
        // one-shot callback that ChangeScene or BackScene just queued.
        if (_onValidateChangeScene != null)
        {
            //　バリデートが一つでもFalseを返したら中断する
            foreach (var validate in _onValidateChangeScene.GetInvocationList())
            {
                // GetInvocationList returns Delegate[], so each entry is cast back before it is
                // called with the target type; validators after the first false are not called.
                if (!((OnValidateChangeScene)validate)(sceneType))
                {
                    Debug.Log("The scene change is prohibited: " + sceneType.Name);
                    // Only the most recently added delegate is removed; one-shots queued earlier,
                    // for example by an AddScene still loading, stay queued.
                    RemoveLastFinishLoadingOnce();
                    return;
                }
            }
        }

        // This check comes after the validators. While a change is already running, the callback
        // queued by the caller is removed, so it does not run when the current load finishes.
        if (isChanging)
        {
            RemoveLastFinishLoadingOnce();
            return;
        }

        // The flag stays true until the hide callback below runs at the end of the batch, and the
        // check above relies on this.
        isChanging = true;

        // A scene stays alive if it is linked from an activating scene, or is a relative of such a
        // linked scene. Every registered scene outside the batch is removed: alive ones with
        // Remove(false), the rest with Remove(true). For example, with Home activating, Home
        // linking Shop and Shop relating Header, Shop and Header get Remove(false) and Title gets
        // Remove(true).
        _onFinishLoadingOnce += () =>
        { 
            if (!_isCanceledLoading)
            {
                List<Type> hideSceneList = new List<Type>();
                HashSet<Type> aliveSceneSet = new HashSet<Type>();
                foreach (KeyValuePair<Type, SceneRootBase> p in _sceneRoots)
                {
                    // _activatingSceneSet still holds the whole batch here, because ActivateScene
                    // clears it only after the one-shots have run.
                    if (_activatingSceneSet.Contains(p.Key))
                    {
                        foreach (Type t in p.Value.GetLinkedScenes())
                        {
                            aliveSceneSet.Add(t);

                            SceneRootBase sr;
                            // A linked scene that has not been loaded yet has no root, so only the
                            // linked type itself is kept alive, not its relatives.
                            if (_sceneRoots.TryGetValue(t, out sr))
                            {
                                foreach (Type t2 in sr.GetRelativeScenes())
                                    aliveSceneSet.Add(t2);
                            }
                        }
                    }
                    else
                    {
                        hideSceneList.Add(p.Key);
                    }
                }

                foreach (Type t in hideSceneList)
                {
                    if (aliveSceneSet.Contains(t))
                    {
                        _sceneRoots[t].Remove(false);
                    }
                    else if (_sceneRoots.ContainsKey(t))
                    {
                        _sceneRoots[t].Remove(true);
                    }
                }
            }

            // Cleared even after a cancel, so a new change can start once a cancelled one has
            // finished.
            isChanging = false;

            // Finish-change listeners are called whether or not the load was cancelled.
            if (_onFinishChangeScene != null)
                _onFinishChangeScene();
        };

        if (_onStartChangeScene != null) _onStartChangeScene();
        // If ActivateScene exits early because the type is already activating, the queued
        // one-shots wait for the batch that is running.
        StartCoroutine(ActivateScene(sceneType, sceneParam));
    }

    // 直前に追加された1回限りのコールバックを取り除く
    private void RemoveLastFinishLoadingOnce()
    {
        if (_onFinishLoadingOnce == null)
            return;
        Delegate[] list = _onFinishLoadingOnce.GetInvocationList();
        // The last element of the invocation list is the most recently combined delegate;
        // Delegate.Remove gives null when it was the only entry.
        _onFinishLoadingOnce = (OnFinishLoadingOnce)Delegate.Remove(_onFinishLoadingOnce, list[list.Length - 1]);
    }

    /// <summary>
    /// Stores the scene type together with the param it was opened with, so BackScene can pass that
    /// param again.
    /// </summary>
    private struct SceneHistoryItem
    {
        public SceneHistoryItem(Type sceneType, object sceneParam = null)
        {
            this.sceneType = sceneType;
            this.sceneParam = sceneParam;
        }

        public Type sceneType;
        public object sceneParam;
    }

    // 戻る処理から呼ぶ
    public bool BackScene()
    {
        // By default the param saved with the previous history entry is passed to the scene being
        // returned to.
        return BackScene(previousMainSceneParam);
    }

    // 戻る処理から呼ぶ
    public bool BackScene(object sceneParam)
    {
        return BackScene(null, sceneParam);
    }

    // 戻る処理から呼ぶ
    public bool BackScene(OnFinishLoadingOnce onComplete)
    {
        return BackScene(onComplete, previousMainSceneParam);
    }

    // 戻る処理から呼ぶ
    public bool BackScene(OnFinishLoadingOnce onComplete, object sceneParam)
    {
        // Drops trailing entries that would return to the same scene. For example, a history of
        // [Title, Home, Home] with current Home: the previous entry is Home, so the last entry is
        // removed, leaving [Title, Home], whose previous entry is Title.
        while (_mainSceneHistory.Count > 0 && previousMainScene == currentMainScene)
        {
            Debug.Log("current scene to back");
            _mainSceneHistory.RemoveLast();
        }

        // With fewer than two entries there is nowhere to go back to, and nothing is queued.
        if (previousMainScene == null)
        {
            Debug.Log("no scene to back");
            return false;
        }

        // When the load succeeds, the current entry is popped so that the previous one becomes
        // last. In both outcomes currentMainScene is then read from the last history entry.
        _onFinishLoadingOnce += () =>
        {
            if (!_isCanceledLoading)
            {
                _mainSceneHistory.RemoveLast();
            }

            currentMainScene = _mainSceneHistory.Last.Value.sceneType;
            if (onComplete != null) onComplete();
        };
        // No history entry is added for the target, because it already exists. A true result means
        // a back target existed; validators or a running change can still stop the change inside
        // ChangeSceneInternal.
        ChangeSceneInternal(previousMainScene, sceneParam);
        return true;
    }

    /// <summary>コンテンツシーンをロードする</summary>
    /// <typeparam name="T">シーンルートベースのサブクラスである必要があります</typeparam>
    /// <param name="onComplete">コールバック</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    /// <param name="changeMainScene">メインシーンに変更する場合はTrueに設定します（アニメーション演出などを手動で呼ぶ必要があります）</param>
    public void AddScene<T>(OnFinishLoadingOnce onComplete = null, object sceneParam = null, bool changeMainScene = false) where T : SceneRootBase
    {
        Type t = typeof(T);
        AddScene(t, onComplete, sceneParam, changeMainScene);
    }

    /// <summary>コンテンツシーンをロードする</summary>
    /// <param name="sceneType">シーンルートベースのサブクラスである必要があります</param>
    /// <param name="onComplete">コールバック</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    /// <param name="changeMainScene">メインシーンに変更する場合はTrueに設定します（アニメーション演出などを手動で呼ぶ必要があります）</param>
    public void AddScene(Type sceneType, OnFinishLoadingOnce onComplete = null, object sceneParam = null, bool changeMainScene = false)
    {
        if (sceneType == null)
        {
            Debug.LogError("sceneType is null");
            return;
        }

        // A null onComplete leaves the delegate unchanged. The callback joins the shared one-shot
        // list, so it runs when the batch that is currently running ends.
        _onFinishLoadingOnce += onComplete;

        // With changeMainScene, history and currentMainScene are updated as in ChangeScene, but
        // without validators, the isChanging guard or the hiding of other scenes.
        if (changeMainScene)
        {
            _onFinishLoadingOnce += () =>
            {
                if (!_isCanceledLoading)
                {
                    SceneRootBase s = GetScene(sceneType);
                    if (s != null && s.clearHistory)
                        ClearHistory();

                    _mainSceneHistory.AddLast(new SceneHistoryItem(sceneType, sceneParam));
                    if (_mainSceneHistory.Count > _maxMainSceneHistoryCount)
                        _mainSceneHistory.RemoveFirst();
                    currentMainScene = sceneType;
                }
            };
        }
        // AddScene goes straight to ActivateScene, so validators and isChanging do not apply.
        StartCoroutine(ActivateScene(sceneType, sceneParam));
    }

    /// <summary>コンテンツシーンをロードする</summary>
    /// <param name="sceneName">シーン名</param>
    /// <param name="onComplete">コールバック</param>
    /// <param name="sceneParam">シーンパラメータ</param>
    public void AddScene(string sceneName, OnFinishLoadingOnce onComplete = null, object sceneParam = null, bool changeMainScene = false)
    {
        // Type.GetType needs a name it can resolve, normally namespace-qualified and, for other
        // assemblies, assembly-qualified; otherwise the call only logs a warning.
        Type t = Type.GetType(sceneName);
        if (t != null && typeof(SceneRootBase).IsAssignableFrom(t))
        {
            AddScene(t, onComplete, sceneParam, changeMainScene);
        }
        else
        {
            Debug.LogWarning(sceneName + " is not SceneRootBase");
        }
    }

    /// <summary>現在のシーンロードをキャンセルする</summary>
    public void CancelLoading(OnFinishCancelOnce onComplete = null)
    {
        // Cancelling only sets a flag. ActivateScene checks it at its loop boundaries, resets it
        // at the end and then calls the queued cancel callbacks. When nothing is loading,
        // onComplete is called at once.
        if (isLoading || isBackendLoading)
        {
            Debug.Log("loading canceled");

            _isCanceledLoading = true;
            _onFinishCancelOnce += onComplete;
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>シーンオブジェクトを取得する</summary>
    /// <returns>シーンオブジェクト</returns>
    public GameObject GetSceneObject(Type sceneType)
    {
        // Returns null for a null or unregistered type.
        if (sceneType == null || !_sceneRoots.ContainsKey(sceneType))
            return null;

        SceneRootBase s = _sceneRoots[sceneType];
        return s.gameObject;
    }

    /// <summary>コンテンツシーンを起動から削除する</summary>
    /// <typeparam name="T">シーンルートベースのサブクラスである必要があります</typeparam>
    /// <param name="isChangeScene">シーンチェンジに合わせてシーンを削除するかどうか（メインシーンの場合は、ChangeSceneの引数をtrueに設定します）</param>
    public void RemoveScene<T>(bool isChangeScene = false) where T : SceneRootBase
    {
        RemoveScene(typeof(T), isChangeScene);
    }

    /// <summary>コンテンツシーンを起動から削除する</summary>
    /// <param name="sceneType">シーンタイプ</param>
    /// <param name="isChangeScene">シーンチェンジに合わせてシーンを削除するかどうか（メインシーンの場合は、ChangeSceneの引数をtrueに設定します）</param>
    public void RemoveScene(Type sceneType, bool isChangeScene = false)
    {
        // A removal that is still in progress blocks repeat calls; HideScene or CoUnloadScene
        // clears the mark. An inactive root is not marked.
        if (sceneType == null || !_sceneRoots.ContainsKey(sceneType) || _removingSceneSet.Contains(sceneType))
            return;

        SceneRootBase s = _sceneRoots[sceneType];
        if (s.gameObject.activeSelf)
        {
            _removingSceneSet.Add(sceneType);
            s.Remove(isChangeScene);
        }
    }

    /// <summary>コンテンツシーンを起動から削除する</summary>
    /// <param name="sceneName">シーン名</param>
    /// <param name="isChangeScene">シーンチェンジに合わせてシーンを削除するかどうか（メインシーンの場合は、ChangeSceneの引数をtrueに設定します）</param>
    public void RemoveScene(string sceneName, bool isChangeScene = false)
    {
        Type t = Type.GetType(sceneName);
        if (t != null && typeof(SceneRootBase).IsAssignableFrom(t))
        {
            RemoveScene(t, isChangeScene);
        }
        else
        {
            Debug.LogWarning(sceneName + " is not SceneRootBase");
        }
    }

    /// <summary>コンテンツシーンを停止させる</summary>
    /// <param name="sceneType">シーンタイプ</param>
    public void HideScene(Type sceneType)
    {
        if (sceneType == null)
        {
            Debug.LogError("sceneType is null");
            return;
        }

        if (_sceneRoots.ContainsKey(sceneType))
        {
            // Sends Preformat to the root object and its children before deactivating it;
            // DontRequireReceiver lets objects without that method pass silently.
            _sceneRoots[sceneType].gameObject.BroadcastMessage("Preformat", SendMessageOptions.DontRequireReceiver);
            _sceneRoots[sceneType].gameObject.SetActive(false);
        }
        // The removing mark is cleared even for an unregistered type, which allows RemoveScene to
        // run again.
        _removingSceneSet.Remove(sceneType);
    }

    /// <summary>シーンを削除する（通常は呼ばない）</summary>
    /// <param name="sceneType">シーンタイプ</param>
    public void DestroyScene(Type sceneType)
    {
        if (sceneType == null)
        {
            Debug.LogError("sceneType is null");
            return;
        }

        if (_sceneRoots.ContainsKey(sceneType))
        {
            SceneRootBase sceneRoot = _sceneRoots[sceneType];
            sceneRoot.gameObject.BroadcastMessage("Preformat", SendMessageOptions.DontRequireReceiver);
            // Once the type is unregistered, the next activation of it goes through LoadScene
            // again.
            _sceneRoots.Remove(sceneType);
            Destroy(sceneRoot.gameObject);
        }

        // Only the first DestroyScene since the last unload starts CoUnloadScene. Calls made
        // before the unload runs only add their type, and they are unloaded together.
        if (_unloadingSceneSet.Count == 0)
        {
            StartCoroutine(CoUnloadScene());
        }

        _unloadingSceneSet.Add(sceneType);
    }

    private IEnumerator CoUnloadScene()
    {
        // Waits until the end of the frame so that the Destroy calls above have taken effect
        // before the scenes are unloaded.
        yield return new WaitForEndOfFrame();

        foreach (Type t in _unloadingSceneSet)
        {
            // Unloads by type name, following the naming rule from CoInit; the returned operation
            // is not awaited.
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(t.Name);
            _removingSceneSet.Remove(t);
        }

        // After the set is cleared, the next DestroyScene starts a new unload coroutine.
        _unloadingSceneSet.Clear();
    }

    /// <summary>StartSceneを行う前に呼ぶこと（サーバーから情報を取ってくる場合とか）</summary>
    public void WaitStartScene()
    {
        // While the count is above zero, the ActivateScene inner loop keeps waiting, which delays
        // StartScene. Each call needs a matching CancelWaitStartScene, or the batch never
        // finishes.
        _waitingStartSceneCount++;
    }

    /// <summary>WaitStartSceneを取り消す</summary>
    public void CancelWaitStartScene()
    {
        // There is no floor: the count can go below zero, and it is only compared with > 0.
        _waitingStartSceneCount--;
    }

    // リロード可能シーンとして登録
    public void AddReloadableScene<T>() where T : SceneRootBase
    {
        // Registration only affects ChangeScene's same-scene check.
        _reloadableSceneSet.Add(typeof(T));
    }

    /// <summary>シーン変更開始時のコールバック</summary>
    /// <param name="onStartChangeScene">コールバック</param>
    public void AddOnStartChangeScene(OnStartChangeScene onStartChangeScene)
    {
        _onStartChangeScene += onStartChangeScene;
    }

    /// <summary>シーン変更完了時のコールバック</summary>
    /// <param name="onFinishChangeScene">コールバック</param>
    public void AddOnFinishChangeScene(OnFinishChangeScene onFinishChangeScene)
    {
        _onFinishChangeScene += onFinishChangeScene;
    }

    /// <summary>シーン変更開始時のコールバックを解除</summary>
    /// <param name="onStartChangeScene">コールバック</param>
    public void RemoveOnStartChangeScene(OnStartChangeScene onStartChangeScene)
    {
        _onStartChangeScene -= onStartChangeScene;
    }

    /// <summary>シーン変更完了時のコールバックを解除</summary>
    /// <param name="onFinishChangeScene">コールバック</param>
    public void RemoveOnFinishChangeScene(OnFinishChangeScene onFinishChangeScene)
    {
        _onFinishChangeScene -= onFinishChangeScene;
    }

    /// <summary>シーンのロード開始時のコールバック</summary>
    /// <param name="onStartLoading">コールバック</param>
    public void AddOnStartLoading(OnStartLoading onStartLoading)
    {
        _onStartLoading += onStartLoading;
    }

    /// <summary>シーンのロード完了時のコールバック</summary>
    /// <param name="onFinishLoading">コールバック</param>
    public void AddOnFinishLoading(OnFinishLoading onFinishLoading)
    {
        _onFinishLoading += onFinishLoading;
    }

    /// <summary>シーン切り替えが可能かどうかのチェック用のコールバックを設定（設定したバリデート全てがTrueでないと切り替わらない）</summary>
    /// <param name="onValidateChangeScene">チェック用のコールバック</param>
    public void AddOnValidateChangeScene(OnValidateChangeScene onValidateChangeScene)
    {
        // Validators are combined into one multicast delegate, and ChangeSceneInternal calls each
        // of them separately.
        _onValidateChangeScene = _onValidateChangeScene + onValidateChangeScene;
    }

    /// <summary>シーン切り替え可能かどうかの判定用のコールバックを削除する</summary>
    /// <param name="onValidateChangeScene">チェック用のコールバック</param>
    public void RemoveOnValidateChangeScene(OnValidateChangeScene onValidateChangeScene)
    {
        _onValidateChangeScene = _onValidateChangeScene - onValidateChangeScene;
    }

    /// <summary>リソースクリーン時のコールバック</summary>
    /// <param name="onCleanResources">コールバック</param>
    public void AddOnCleanResources(OnCleanResources onCleanResources)
    {
        _onCleanResources += onCleanResources;
    }

    /// <summary>リソースクリーン時のコールバック削除</summary>
    /// <param name="onCleanResources">コールバック</param>
    public void RemoveOnValidateChangeScene(OnCleanResources onCleanResources)
    {
        // This overload of RemoveOnValidateChangeScene takes an OnCleanResources and detaches it
        // from the cleanup listeners.
        _onCleanResources -= onCleanResources;
    }

    /// <summary>シーンリロード開始時のコールバック</summary>
    /// <param name="onStartReloadScene">コールバック</param>
    public void AddOnStartReloadScene(OnStartReloadScene onStartReloadScene)
    {
        _onStartReloadScene += onStartReloadScene;
    }

    /// <summary>シーンリロード開始時のコールバック削除</summary>
    /// <param name="onStartReloadScene">コールバック</param>
    public void RemoveOnStartReloadScene(OnStartReloadScene onStartReloadScene)
    {
        _onStartReloadScene -= onStartReloadScene;
    }

    /// <summary>シーンリロード完了時のコールバック</summary>
    /// <param name="onFinishReloadScene">コールバック</param>
    public void AddOnFinishReloadScene(OnFinishReloadScene onFinishReloadScene)
    {
        _onFinishReloadScene += onFinishReloadScene;
    }

    /// <summary>シーンリロード完了時のコールバック削除</summary>
    /// <param name="onFinishReloadScene">コールバック</param>
    public void RemoveOnFinishReloadScene(OnFinishReloadScene onFinishReloadScene)
    {
        _onFinishReloadScene -= onFinishReloadScene;
    }

    private IEnumerator ActivateScene(Type mainSceneType, object sceneParam = null)
    {
        // ロードしていたら終了する
        if (_activatingSceneSet.Add(mainSceneType))
            _loadTargetSceneList.Add(mainSceneType);
        else
            yield break;
    
        //　パラメータがあったら追加する。
        if (sceneParam != null)
        {
            // This point is reached only for a type newly added to the batch, and _sceneParams is
            // cleared at batch end, so Add does not meet a duplicate key. A param for a type
            // already in the running batch is dropped by the early exit above.
            _sceneParams.Add(mainSceneType, sceneParam);
        }

        //　既に他のロードが進行中なら終了する
        if (_activatingSceneSet.Count > 1)
            yield break;

        //　ロード開始
        if (_onStartLoading != null)
            _onStartLoading();

        // Counts InitAsync calls of this batch that are still pending; the inner loop does not end
        // while it is above zero.
        int asyncCounter = 0;
        // Roots that this batch switched from inactive to active; on cancel, Remove(false) is
        // called on each.
        HashSet<SceneRootBase> newSceneRootSet = new HashSet<SceneRootBase>();
        // Roots to start on success: the newly activated ones, plus already-active ones whose
        // alwaysCallStartScene is set.
        HashSet<SceneRootBase> newSceneStartRootSet = new HashSet<SceneRootBase>();
        
        // Holds the batch's entry type; types that join later do not change it.
        currentLoadingScene = mainSceneType;
        // The outer loop repeats the three passes until all lists are empty. Cancellation is
        // checked only after the inner loop ends, which needs pending InitAsync calls and
        // WaitStartScene holds to clear first.
        do
        {
            do
            {
                // Pass 1 moves targets into the loading list and starts LoadScene for unregistered
                // types. A target that is still being removed is skipped and retried on a later
                // frame.
                for (int i = 0; i < _loadTargetSceneList.Count; i++)
                {
                    Type sceneType = _loadTargetSceneList[i];
                    if (_removingSceneSet.Contains(sceneType))
                        continue;
                    
                    if (!_sceneRoots.ContainsKey(sceneType))
                    {
                        // LoadScene is not awaited; its root shows up in _sceneRoots later, and
                        // pass 2 picks it up then.
                        StartCoroutine(LoadScene(sceneType));
                    }
                    _loadingSceneList.Add(sceneType);
                    _loadTargetSceneList.RemoveAt(i--);
                }

                for (int i = 0; i < _loadingSceneList.Count; i++)
                {
                    SceneRootBase sceneRoot = GetScene(_loadingSceneList[i]);
                    // The scene is not registered yet, so it stays in the list and is checked
                    // again after the next yield.
                    if (sceneRoot == null)
                    {
                        continue;
                    }

                    if (!sceneRoot.gameObject.activeSelf)
                    {
                        // Activation comes before the init queue, so pass 3 waits for
                        // isInitialized on an active object. Roots that are already active are not
                        // initialized again.
                        sceneRoot.gameObject.SetActive(true);
                        newSceneRootSet.Add(sceneRoot);
                        newSceneStartRootSet.Add(sceneRoot);
                        _initializingSceneList.Add(sceneRoot);
                    }
                    else
                    {
                        if (sceneRoot.alwaysCallStartScene)
                            newSceneStartRootSet.Add(sceneRoot);
                    }

                    foreach (Type t in sceneRoot.GetRelativeScenes())
                    {
                        // HashSet.Add returns false for types already in the batch, so cyclic
                        // relations end. For example, if A relates B and B relates A, A adds B,
                        // and B finds A already present.
                        if (_activatingSceneSet.Add(t))
                            _loadTargetSceneList.Add(t);
                    }
                    // An entry is removed only after it has been handled; the i-- keeps the index
                    // on the element that moves into this slot.
                    _loadingSceneList.RemoveAt(i--);
                }

                for (int i = 0; i < _initializingSceneList.Count; i++)
                {
                    SceneRootBase sceneRoot = _initializingSceneList[i];
                    if (!sceneRoot.isInitialized)
                        continue;

                    object param = null;
                    // The lookup uses the root's runtime type, which matches the type passed to
                    // ActivateScene because registry keys come from GetType().
                    if (_sceneParams.TryGetValue(sceneRoot.GetType(), out param))
                        sceneRoot.InitWithParam(param);

                    asyncCounter++;
                    sceneRoot.InitAsync(() => { asyncCounter--; });
                    _initializingSceneList.RemoveAt(i--);
                }

                // Each round of the three passes takes one frame.
                yield return null;
            } while (asyncCounter > 0 || _waitingStartSceneCount > 0);
            // The batch is done once no target, loading or initializing entries remain after the
            // inner loop.
            if (_loadTargetSceneList.Count <= 0 && _loadingSceneList.Count <= 0 && _initializingSceneList.Count <= 0)
                break;
        } while (!_isCanceledLoading);

        // Waits for the frame rate to settle. With defaults of 10 and 20, a 0.04 s frame ends the
        // wait at once, while frames of 0.08 s use all 10 frames. If targetFPS is 0, 1.0f / 0 is
        // positive infinity and the first check ends the wait.
        for (int i = 0; i < maxWaitingFrames; i++)
        {
            if (Time.deltaTime < 1.0f / targetFPS)
                break;
            yield return null;
        }

        // On success the start set is started. On cancel only the roots this batch activated get
        // Remove(false), and roots that were already active are left alone.
        if (!_isCanceledLoading)
        {
            foreach (SceneRootBase sceneRoot in newSceneStartRootSet)
            {
                sceneRoot.StartScene();
            }
        }
        else
        {
            foreach (SceneRootBase sceneRoot in newSceneRootSet)
            {
                sceneRoot.Remove(false);
            }
        }

        currentLoadingScene = null;

        // One-shots run before _activatingSceneSet is cleared, so the hide step queued by
        // ChangeSceneInternal still sees the batch. They are then discarded.
        if (_onFinishLoadingOnce != null)
        {
            _onFinishLoadingOnce();
            _onFinishLoadingOnce = null;
        }

        if (_onFinishLoading != null)
            _onFinishLoading();

        // Params last for one batch only.
        _sceneParams.Clear();

        // The set is copied and then cleared, so activation calls made during the background
        // loading below start a new batch.
        List<Type> activatedScenes = new List<Type>(_activatingSceneSet);
        _activatingSceneSet.Clear();
        foreach (Type t in activatedScenes)
        {
            if (!_sceneRoots.ContainsKey(t))
                continue;

            // Linked scenes of every activated root are pushed for background loading, which makes
            // isBackendLoading true.
            foreach (Type t2 in _sceneRoots[t].GetLinkedScenes())
                _backendLoadingSceneStack.Push(t2);
        }
        // Loads linked scenes one at a time, depth-first, through the stack. Each loaded scene's
        // relatives are pushed in turn. These scenes are loaded but not activated, and types that
        // are already registered are skipped.
        while (_backendLoadingSceneStack.Count > 0 && !_isCanceledLoading)
        {
            Type linkedSceneType = _backendLoadingSceneStack.Pop();
            if (_sceneRoots.ContainsKey(linkedSceneType))
                continue;

            // Yielding the nested coroutine waits until that scene load has finished.
            yield return StartCoroutine(LoadScene(linkedSceneType));

            if (_sceneRoots.ContainsKey(linkedSceneType))
            {
                foreach (Type t in _sceneRoots[linkedSceneType].GetRelativeScenes())
                    _backendLoadingSceneStack.Push(t);
            }
        }

        // Cancel cleanup empties every pending list so the next batch starts clean, resets the
        // flag and calls the cancel one-shots once.
        if (_isCanceledLoading)
        {
            _loadTargetSceneList.Clear();
            _loadingSceneList.Clear();
            _initializingSceneList.Clear();
            _backendLoadingSceneStack.Clear();

            _isCanceledLoading = false;

            if (_onFinishCancelOnce != null)
            {
                _onFinishCancelOnce();
                _onFinishCancelOnce = null;
            }
        }

        // When the batch's main root has triggerGC set, resources are cleaned after the end of the
        // frame.
        if (_sceneRoots.ContainsKey(mainSceneType) && _sceneRoots[mainSceneType].triggerGC)
        {
            yield return new WaitForEndOfFrame();
            CleanResources();
        }
    }

    /// <summary>リソースを明示的にクリーンする</summary>
    public void CleanResources()
    {
        // Cleanup listeners run before assets are unloaded.
        if (_onCleanResources != null)
            _onCleanResources();

        StartCoroutine(CoCleanResources());
    }

    private IEnumerator CoCleanResources()
    {
        // GC.Collect is called only after UnloadUnusedAssets has finished.
        AsyncOperation async = Resources.UnloadUnusedAssets();
        yield return async;
        GC.Collect();
    }

    private IEnumerator LoadScene(Type sceneType)
    {
        // Waits while another coroutine loads the same type, then rechecks the registry; this way
        // ActivateScene and the background loop never load one scene twice.
        while (_loadingSceneSet.Contains(sceneType))
        {
            yield return null;
        }

        if (_sceneRoots.ContainsKey(sceneType))
            yield break;

        _loadingSceneSet.Add(sceneType);
        // Loads additively, by type name, so scenes that are already open stay loaded.
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneType.Name, LoadSceneMode.Additive);
        _loadingSceneSet.Remove(sceneType);

        SceneRootBase sceneRoot = FindSceneRoot(sceneType);
        if (sceneRoot != null)
        {
            Debug.Log(sceneType.Name + " is loaded");
            // The root is registered under its own runtime type. A failed load leaves the type
            // unregistered.
            _sceneRoots[sceneRoot.GetType()] = sceneRoot;
        }
        else
        {
            Debug.LogError("failed to load " + sceneType.Name);
        }
    }

    private SceneRootBase FindSceneRoot(Type sceneType)
    {
        // Returns null if no loaded scene has this name. Only root objects are searched, not their
        // children.
        Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneType.Name);
        if (!scene.isLoaded)
            return null;
        
        GameObject[] objects = scene.GetRootGameObjects();
        foreach (GameObject o in objects)
        {
            // GetComponent(Type) can also return a component of a subclass; the as cast gives null
            // for anything that is not a SceneRootBase.
            Component c = o.GetComponent(sceneType);
            if (c != null)
                return c as SceneRootBase;
        }

        return null;
    }

    //　ロードされたシーンを取得

    /// <summary>シーンがアクティブかどうかを判定する</summary>
    /// <typeparam name="T">シーンタイプ</typeparam>
    /// <returns>シーンアクティブ状態</returns>
    public bool IsActive<T>() where T : SceneRootBase
    {
        return IsActive(typeof(T));
    }

    /// <summary>シーンがアクティブかどうかを判定する</summary>
    /// <returns>シーンアクティブ状態</returns>
    public bool IsActive(Type sceneType)
    {
        SceneRootBase sceneRoot = null;
        if (sceneType != null)
        {
            _sceneRoots.TryGetValue(sceneType, out sceneRoot);
        }
        // True only when the type is registered and its root object is active itself.
        return sceneRoot != null && sceneRoot.gameObject.activeSelf;
    }

    /// <summary>シーンを取得する</summary>
    /// <returns>シーン（取得できない場合はNULL）</returns>
    public SceneRootBase GetScene(Type sceneType)
    {
        SceneRootBase sceneRoot = null;
        if (sceneType != null)
        {
            _sceneRoots.TryGetValue(sceneType, out sceneRoot);
        }
        return sceneRoot;
    }

    /// <summary>シーンを取得する</summary>
    /// <returns>シーン（取得できない場合はNULL）</returns>
    public SceneRootBase GetScene(string sceneName)
    {
        Type t = Type.GetType(sceneName);
        if (t != null && typeof(SceneRootBase).IsAssignableFrom(t))
        {
            return GetScene(t);
        }

        Debug.LogWarning(sceneName + " is not SceneRootBase");
        return null;
    }

    /// <summary>シーンを取得する</summary>
    /// <typeparam name="T">シーンタイプ</typeparam>
    /// <returns>シーン（取得できない場合はNULL）</returns>
    public T GetScene<T>() where T : SceneRootBase
    {
        SceneRootBase s = GetScene(typeof(T));
        // The as cast gives null when the registered root is not a T.
        return (s != null) ? s as T : null;
    }

    /// <summary>アクティブなシーンを取得する</summary>
    /// <returns>シーン（取得できない場合はNULL）</returns>
    public SceneRootBase GetActiveScene(Type sceneType)
    {
        SceneRootBase s = GetScene(sceneType);
        // Registered but inactive roots count as absent.
        return s != null && s.gameObject.activeSelf ? s : null;
    }

    /// <summary>アクティブなシーンを取得する</summary>
    /// <returns>シーン（取得できない場合はNULL）</returns>
    public T GetActiveScene<T>() where T : SceneRootBase
    {
        return GetActiveScene(typeof(T)) as T;
    }

    /// <summary>現在のメインシーンを取得する</summary>
    /// <returns>現在のメインシーン</returns>
    public SceneRootBase GetCurrentMainScene()
    {
        // When no main scene is set, GetScene receives null and returns null.
        return GetScene(currentMainScene);
    }

    /// <summary>現在の起動しているシーンを取得する</summary>
    /// <returns>起動しているシーンのリスト</returns>
    public List<SceneRootBase> GetActiveScenes()
    {
        // Lists every registered root whose object is active, in dictionary order.
        List<SceneRootBase> ls = new List<SceneRootBase>();
        foreach (KeyValuePair<Type, SceneRootBase> p in _sceneRoots)
        {
            if (p.Value.gameObject.activeSelf)
            {
                ls.Add(p.Value);
            }
        }

        return ls;
    }
    
    /// <summary>シーンリロード</summary>
    public void ReloadScene(Type sceneType)
    {
        // Reload runs in this order: start listeners are notified, the scene is destroyed and
        // unregistered, a one-time finish listener is attached, and ChangeScene loads the scene
        // again through LoadScene.
        if (_onStartReloadScene != null)
            _onStartReloadScene();

        DestroyScene(sceneType);
        OnFinishChangeScene callback = null;
        // The variable is declared before the lambda so the lambda can refer to itself and detach
        // after its first call.
        callback = () =>
        {
            if(_onFinishReloadScene != null)
                _onFinishReloadScene();
            // Removing the listener during its own invocation does not affect the current call,
            // because a multicast invocation list is immutable.
            RemoveOnFinishChangeScene(callback);
        };
        AddOnFinishChangeScene(callback);

        // ChangeScene's same-scene check means reloading the current main scene requires
        // AddReloadableScene for its type.
        ChangeScene(sceneType);
    }

    /// <summary>シーンタイプを取得する</summary>
    /// <param name="sceneName">シーン名</param>
    /// <returns>シーンタイプ</returns>
    public static Type GetSceneType(string sceneName)
    {
        // Returns null and logs a warning for names that do not resolve to a SceneRootBase type;
        // the resolution rules are the same as in AddScene(string).
        Type t = Type.GetType(sceneName);
        if (t == null || !typeof(SceneRootBase).IsAssignableFrom(t))
        {
            Debug.LogWarning(sceneName + " is not SceneRootBase");
            return null;
        }

        return t;
    }
}
