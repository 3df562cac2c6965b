/*
 * Shows a paged help window of explanation textures. Open packs its arguments into a Param, and
 * InitWithParam later unpacks it. Init loads every page texture from its asset bundle and counts
 * the pages. InitWithParam shows either a button row or a blinking tap prompt, and forces the
 * first page visible. Each request through TryClose advances one page. At the last page, or at
 * once when only the first page is wanted, it stops the prompt loop and closes, and OnClose runs
 * the caller's callback a single time.
 */
using System.Collections;
using Holoville.HOTween;
using Obtero.Assets;
using Obtero.Models.Data;
using UnityEngine;
using Beltelio;

/**
 * ダンジョン選択画面の戦力比較説明ヘルプ
 */
public class DungeonHelpWindow : WindowSceneRoot
{
    public delegate void CompleteDelegate();

    /// <summary>
    /// Set from Param in InitWithParam; OnClose calls it and then nulls it, so it runs at most once
    /// per opening.
    /// </summary>
    protected CompleteDelegate _onCloseAction = null;

    [SerializeField]
    private GameObject _buttonsRoot;

    [SerializeField]
    private ColorObject _tapTextColorObject;

    [System.Serializable]
    public struct TextureParam
    {
        public UITexture contentTexture;
        public string TextureName;
    }
    public TextureParam[] textureParams;

    /// <summary>
    /// Keeps repeated taps in OnTapCloseButton from calling Close more than once; InitWithParam
    /// resets it to false.
    /// </summary>
    private bool _isButtonClicked = false;

    private int _totalPageNo = 1;
    private int _currentPageNo = 0;
    /// <summary>
    /// When true, TryClose closes on the first request instead of paging through textureParams.
    /// </summary>
    private bool _onlyShowFirst = false;
    /// <summary>
    /// 開く
    /// </summary>
    public static void Open(bool isShowButton, bool isOnlyShowFirst, CompleteDelegate onClose = null)
    {
        var param = new Param() {
            onClose = onClose,
            isShowButton = isShowButton,
            isOnlyShowFirst = isOnlyShowFirst,
        };
        Singleton<SceneManager>.Instance.AddScene<DungeonHelpWindow>(sceneParam: param);
    }

    public override void Awake()
    {
        // as the scene file filled: the help's page, the dungeon's explanation texture
        if (textureParams == null || textureParams.Length == 0) textureParams = new[] { new TextureParam { contentTexture = NGUITools.AddChild<UITexture>(gameObject), TextureName = "dungeon" } };
        base.Awake();
        // as the scene file wired: the close button, among the buttons
        WireTaps("OnTapCloseButton"); transform.Find("OnTapCloseButton").parent = _buttonsRoot.transform;
    }

    public override void Init()
    {
        base.Init();
        _currentPageNo = 0;

        if (textureParams.Length > 0) {
            // An empty array leaves the previous count, which starts at 1.
            _totalPageNo = textureParams.Length;
        }

        // Every page texture is hidden once it loads, except the page currently being shown.
        foreach(var content in textureParams) {
            var info = AssetInfo.FromExplanationName(content.TextureName);
            content.contentTexture.Show(info.AssetBundleName, info.AssetName).OnCompleted(op => {
                if (op.Success) {
                    content.contentTexture.MakePixelPerfect ();
                    // Loads finish asynchronously, so each texture's visibility is set against the
                    // page that is current when its own load completes; a failed load leaves the
                    // texture as it was.
                    content.contentTexture.gameObject.SetActive(content.contentTexture == textureParams[_currentPageNo].contentTexture);
                }
            });
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        var param = sceneParam as Param;
        if (param == null) {
            Debug.LogError("param is null");
            return;
        }

        _onCloseAction = param.onClose;

        _buttonsRoot.SetActive(param.isShowButton);
        // The button row and the tap prompt are exclusive: the prompt appears only when the
        // buttons are hidden.
        _tapTextColorObject.gameObject.SetActive(!param.isShowButton);
        _onlyShowFirst = param.isOnlyShowFirst;

        if (!param.isShowButton) {
            _tapTextColorObject.alpha = 0f;
            // The prompt fades in over 0.3 seconds before the blinking loop starts; TryClose stops
            // that loop by name.
            _tapTextColorObject.ChangeAlpha(1f, 0.3f, () => {
                StartCoroutine ("CoLoopTapText");
            });
        }


        textureParams[0].contentTexture.gameObject.SetActive(true);
        _isButtonClicked = false;
    }

    /// <summary>
    /// 「閉じる」ボタンが押された
    /// </summary>
    protected void OnTapCloseButton()
    {
        if (this._isButtonClicked) {
            return;
        }

        this._isButtonClicked = true;
        this.Close();
    }

    /// <summary>
    /// OnTapCloseButton を呼び出してからのみ、閉じられることが保証されます。
    /// 閉じられない場合は true を返してください。
    /// <returns>閉じられない場合は true</returns>
    /// </summary>
    public override bool TryClose()
    {
        Debug.Log(string.Format("OnlyFirst:{0}, current:{1}, total:{2}", _onlyShowFirst, _currentPageNo, _totalPageNo));
        // With three pages and _onlyShowFirst false, requests move from page 0 to 1 and from 1 to
        // 2; the third finds 2 not below 2 and closes.
        if (!_onlyShowFirst && _currentPageNo < _totalPageNo -1) {
            _isButtonClicked = true;
            textureParams[_currentPageNo].contentTexture.gameObject.SetActive(false);
            textureParams[++_currentPageNo].contentTexture.gameObject.SetActive(true);
            _isButtonClicked = false;
            return true;
        }

        StopCoroutine ("CoLoopTapText");
        this.Close();
        return true;
    }

    private IEnumerator CoLoopTapText()
    {
        bool isComplete = false;
        float alpha = 0f;
        while (true) {
            _tapTextColorObject.ChangeAlpha(alpha, 0.6f, () => {
                isComplete = true;
            });
            while (!isComplete) {
                yield return new WaitForEndOfFrame();
            }
            // Flips the fade target between 0 and 1, with each fade lasting 0.6 seconds, and waits
            // frame by frame for one fade to complete before starting the next.
            alpha = alpha > 0f ? 0 : 1;
            isComplete = false;
        }
    }

    protected override void OnClose()
    {
        base.OnClose();

        if (_onCloseAction != null) {
            _onCloseAction();
            _onCloseAction = null;
        }
    }

    private class Param
    {
        public CompleteDelegate onClose;
        public bool isShowButton;
        public bool isOnlyShowFirst;
    }
}
