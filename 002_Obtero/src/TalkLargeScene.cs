/*
 * Plays talks in a scene that can be reused: when one is already active, Open restarts it with the
 * new story instead of adding another. A talk may end with an optional highlighted button. When
 * the scene closes automatically, tapping that button removes it; without a button it removes
 * itself at talk end. Removal fades the button, waits for the talk's hide callback, then clears
 * inTalk, calls onFinish and removes the scene. The panel depth can be set per talk and otherwise
 * falls back to the depth read in Awake.
 */
using System;
using UnityEngine;

public class TalkLargeScene : TalkSceneBase
{
    [SerializeField]
    private UIPanel _panel;

    [SerializeField]
    private UISprite[] _fukidashiParts;

    [SerializeField]
    private HighlightButton _button;

    private ColorObject _buttonColorObject;

    private int _originPanelDepth;

    private string[] _fukidashiPartSuffixs;

    private TalkLargeSceneParam _talkLargeSceneParam;

    public Action onFinish;

    private const float Panel_Y_OFFSET = -59f;
    
    /// <summary>
    /// Set true by Open and false only in Remove's hide callback, so it stays true while the talk
    /// is hiding.
    /// </summary>
    public static bool inTalk { get; private set; }

    public class TalkLargeSceneParam : TalkSceneParam
    {
        public Button.ButtonParams buttonParams;
        public int? panelDepth;
    }

    public static void Open(Obtero.Models.Data.StoryData story, TalkBase.TalkCompleteDelegate onComplete = null,
                            TalkBase.TalkCompleteDelegate onTalkComplete = null,
                            CloseType closeType = CloseType.Auto, bool shield = false,
                            Button.ButtonParams buttonParams = null, int? panelDepth = null,
                            bool forceCompleteTypeToNone = false)
    {
        inTalk = true;
        
        // Supplying buttonParams switches completion from Tap to None; forceCompleteTypeToNone
        // below forces None even without a button.
        var param = new TalkLargeSceneParam
        {
            story = story,
            onComplete = onComplete,
            talkCompleteType = buttonParams == null
                ? TalkBase.CompleteType.Tap
                : TalkBase.CompleteType.None,
            onTalkComplete = onTalkComplete,
            closeType = closeType,
            shield = shield,
            buttonParams = buttonParams,
            panelDepth = panelDepth,
        };

        if (forceCompleteTypeToNone)
        {
            param.talkCompleteType = TalkBase.CompleteType.None;
        }

        var scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
        if (scene != null)
        {
            // Replaying on the active scene skips StartScene, so onStartScene and the shield are
            // not run again.
            scene.Play(param);
        }
        else
        {
            SceneManager.Instance.AddScene<TalkLargeScene>(null, param);
        }
    }

    /// <summary>
    /// 開始されている掛け合いに新しく掛け合いを再生する
    /// </summary>
    public void Play(Obtero.Models.Data.StoryData story, TalkBase.TalkCompleteDelegate onComplete = null,
                     TalkBase.TalkCompleteDelegate onTalkComplete = null,
                     CloseType closeType = CloseType.Auto, bool shield = false,
                     Button.ButtonParams buttonParams = null)
    {
        // This overload sets no panelDepth, so InitScene restores the depth read in Awake.
        var param = new TalkLargeSceneParam
        {
            story = story,
            onComplete = onComplete,
            talkCompleteType = buttonParams == null
                ? TalkBase.CompleteType.Tap
                : TalkBase.CompleteType.None,
            onTalkComplete = onTalkComplete,
            closeType = closeType,
            shield = shield,
            buttonParams = buttonParams
        };
        Play(param);
    }

    /// <summary>
    /// Both fields must be set, because the base class reads _sceneParam and this class reads
    /// _talkLargeSceneParam. InitScene(false) fades a visible button out instead of hiding it at
    /// once, and TalkPlay starts the new story directly.
    /// </summary>
    public void Play(TalkLargeSceneParam param)
    {
        _sceneParam = param;
        _talkLargeSceneParam = param;
        InitScene(false);
        TalkPlay();
    }

    public override void Awake()
    {
        // The scene file's talk object was a Talk (with its characters), not the field's bare TalkBase.
        if (!(_talk is Talk)) { Talk talk = Instantiate(Resources.Load<Talk>("Talk"), _talk.transform.parent); talk.name = _talk.name; Destroy(_talk.gameObject); _talk = talk; }
        base.Awake();

        // Read once, after base.Awake, and used whenever a param has no panelDepth.
        _originPanelDepth = _panel.depth;

        // The scene file's button carried a ColorObject.
        if (_button.GetComponent<ColorObject>() == null) _button.gameObject.AddComponent<ColorObject>();
        _buttonColorObject = _button.GetComponent<ColorObject>();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        _talkLargeSceneParam = (TalkLargeSceneParam) sceneParam;
        // A fresh opening hides the button immediately.
        InitScene();   
    }
    public override void StartScene()
    {
        base.StartScene();
        if (TutorialManager.Instance.isLayerChanged)
        {
            TutorialManager.Instance.ChangeLayer(_talk.gameObject,false);
            TutorialManager.Instance.ChangeLayer(_button.gameObject,false);
        }
    }

    private void InitScene(bool hideButtonImmediate = true)
    {
        if (hideButtonImmediate)
        {
            _button.gameObject.SetActive(false);    
        }
        else
        {
            if (_button.gameObject.activeSelf)
            {
                _button.EnableHighlight(false);
                _buttonColorObject.ChangeAlpha(0f, 0.2f, () =>
                                                         {
                                                             _button.gameObject.SetActive(false);
                                                         });
            }
        }

        if (_talkLargeSceneParam != null)
        {
            // For example, a null panelDepth restores _originPanelDepth, so a depth set by an
            // earlier talk doesn't carry over.
            var panelDepth = _talkLargeSceneParam.panelDepth ?? _originPanelDepth;
            _panel.depth = panelDepth;
            // The panel's local Y is set either way, to -59 with a safe area and 0 without, so
            // reuse never keeps an old offset.
            if (CameraManager.hasSafeArea)
            {
                _panel.transform.LocalY(Panel_Y_OFFSET);
            }
            else
            {
                _panel.transform.LocalY(0f);
            }
        }

        NGUITools.MarkParentAsChanged(_panel.gameObject);
    }

    protected override void OnTalkComplete()
    {
        if (_talkLargeSceneParam != null && _talkLargeSceneParam.buttonParams != null)
        {
            _button.gameObject.SetActive(true);
            // Alpha is reset to 1 because an earlier fade may have left it at 0.
            _buttonColorObject.alpha = 1f;
            _button.EnableHighlight(true);

            if (_sceneParam != null && _sceneParam.closeType == CloseType.Auto)
            {
                // シーンの閉じ方が自動なら
                // ボタンタップ時の処理を規定の処理にくっつける
                _talkLargeSceneParam.buttonParams.onClicked += () =>
                                                               {
                                                                   Remove();
                                                               };
            }

            _button.button.SetUp(_talkLargeSceneParam.buttonParams);
        }
        else if (_sceneParam != null && _sceneParam.closeType == CloseType.Auto)
        {
            Remove();
        }

        // Unlike the base class, onTalkComplete fires after any Remove call above.
        FireTalkCompleteEvent();
    }

    private void FireTalkCompleteEvent()
    {
        if (_sceneParam != null && _sceneParam.onTalkComplete != null)
        {
            _sceneParam.onTalkComplete();
        }
    }

    /// <summary>
    /// The button fade and the talk hide run together; the scene is removed only once the hide
    /// finishes.
    /// </summary>
    public override void Remove(bool isChangeScene = false)
    {
        if (_button.gameObject.activeSelf)
        {
            _button.EnableHighlight(false);
            if (_buttonColorObject != null)
            {
                _buttonColorObject.ChangeAlpha(0f, 0.2f);
            }
        }

            _talk.Hide(() =>
                       {
                           Debug.Log("Talk Scene already hide");
                           inTalk = false;
                           
                           if (onFinish != null)
                           {
                               onFinish();
                           }

                           base.Remove(isChangeScene);
                       }
        );
    }

    public override void Format()
    {
        // Cleared before base.Format, which fires onComplete and clears _sceneParam.
        _talkLargeSceneParam = null;
        base.Format();
    }
}
