/*
 * Plays the draw animation for a completed gacha draw, then shows an end panel with end,
 * draw-again and share controls. Param turns the drawn user items and gifts into one list of
 * GachaGameItemData that the scene and the animation read. Awake wires the buttons, and
 * InitWithParam stores the Param and may open an explanation board. InitAsync loads the wheel
 * assets before the scene counts as ready, and StartScene runs Prepare and the Play coroutine,
 * which waits until the board is closed. The animation calls ShowEnd, which leads to ShowButton,
 * and the end and draw-again taps either leave the scene or replay it with a new Param.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Assets;
using Obtero.Models.Data;
using DateTimeUtil = Beltelio.Util.DateTimeUtil;
using ObjectUtil = Beltelio.Util.ObjectUtil;
using Holoville.HOTween;
using Holoville.HOTween.Core;

//==============================================================================
/**
* @file        GachaDrawScene.cs
* @brief       ガチャ抽選後画面（クソデカいので抽選アニメーションとか結果表示だけするやつ）
* @date        2014/11/27
*/
//==============================================================================
public class GachaDrawScene : SceneRoot
{
    /// <summary>
    /// Read-only bundle of one draw's results; OnTapDraw gets a fresh instance through
    /// OnSuccessDraw on every draw-again.
    /// </summary>
    public class Param
    {
        /// <summary>
        /// A null userGameItems or userGifts list is skipped. User items are added before gifts, so
        /// two items and one gift give three entries with the gift last. A null ballOdds becomes an
        /// empty odds list, so readers never see a null list.
        /// </summary>
        public Param(GachaGroupInfo gachaGroupInfo, GachaInfo gachaInfo, List<UserGameItemLargeData> userGameItems, List<UserGiftLargeData> userGifts, GachaWithOddsListData ballOdds, int oldDrawActionCount = 0, string havingLimitMessage = null)
        {
            this.oldDrawActionCount = oldDrawActionCount;
            this.gachaGroupInfo = gachaGroupInfo;
            this.gachaInfo = gachaInfo;
            // The featured check is applied the same way to both sources. User items and gifts
            // both compare the game item id.
            int? featuredGameItemId = gachaInfo.GetFeaturedGameItemId();

            gachaGameItems = new List<GachaGameItemData>();
            if (userGameItems != null)
            {
                foreach (UserGameItemLargeData item in userGameItems)
                {
                    gachaGameItems.Add(new GachaGameItemData
                    {
                        gameItemId = item.gameItemId,
                        typeImageNumber = item.typeImageNumber,
                        normalSkillId = item.normalSkillId,
                        activeSkillId = item.activeSkillId,
                        isFeatured = featuredGameItemId.HasValue && item.gameItemId == featuredGameItemId.Value,
                    });
                }
            }
            if (userGifts != null)
            {
                foreach (UserGiftLargeData item in userGifts)
                {
                    // Gift entries take their id from the game item returned by GetGameItem. Their
                    // type image and skill ids come from productParameters.
                    GameItemData gameItem = item.GetGameItem();
                    ProductParameters productParameters = item.productParameters;

                    gachaGameItems.Add(new GachaGameItemData
                    {
                        gameItemId = gameItem.id,
                        typeImageNumber = productParameters.typeImageNumber,
                        normalSkillId = productParameters.normalSkillId,
                        activeSkillId = productParameters.activeSkillId,
                        isFeatured = featuredGameItemId.HasValue && gameItem.id == featuredGameItemId.Value,
                    });
                }
            }

            // When ballOdds is given, its own oddsList reference is stored here, not a new list.
            oddsList = ballOdds == null ? new List<GachaOddsData>() : ballOdds.oddsList;

            this.havingLimitMessage = havingLimitMessage;

        }

        public GachaGroupInfo gachaGroupInfo { get; private set; }
        public GachaInfo gachaInfo { get; private set; }
        public int oldDrawActionCount { get; private set; }
        public List<GachaGameItemData> gachaGameItems { get; private set; }
        public List<GachaOddsData> oddsList { get; private set; }
        public string havingLimitMessage { get; private set; }

    }

    /// <summary>
    /// Inspector references; the scene dereferences them without null checks, so each must be
    /// assigned in the scene.
    /// </summary>
    [SerializeField] private GachaDrawAnimation _gachaDrawAnimation = null;
    [SerializeField] private UISprite _whiteOutShield = null;
    [SerializeField] private UIPanel _endPanel = null;
    [SerializeField] private GameObject _tutorialRoot = null;
    [SerializeField] private GameObject _defaultRoot = null;
    [SerializeField] private Transform _endRoot = null;
    [SerializeField] private GameObject _drawRoot = null;
    [SerializeField] private GachaAmountIcon _drawPriceIcon = null;
    [SerializeField] private UILabel _drawPriceNumber = null;
    [SerializeField] private UILabel _drawGachaName = null;
    [SerializeField] private GameObject _drawRemainRoot = null;
    [SerializeField] private NumberImage _drawRemainNumber = null;
    [SerializeField] private GachaAmountIcon _amountIcon = null;
    [SerializeField] private NumberImage _amountNumber = null;
    [SerializeField] private GameObject _drawCountRoot = null;
    [SerializeField] private NumberImage _oldDrawCountNumber = null;
    [SerializeField] private NumberImage _newDrawCountNumber = null;
    [SerializeField] private GameObject _drawActionRoot = null;
    [SerializeField] private UILabel _drawActionName = null;
    [SerializeField] private GameObject _endAtRoot = null;
    [SerializeField] private UILabel _endAtLabel = null;

    [SerializeField] private UI2DSprite _baseUI2DSprite = null;
    [SerializeField] private Transform _wheelContainer = null;
    [SerializeField] private UIAtlas _wheelAtlas = null;
    [SerializeField] private GameObject _wheelAtlasObjectRoot = null;
    [SerializeField] private GameObject _errorWheelPrefab = null;
    [SerializeField] private UIAtlas _errorWheelAtlas = null;

    /// <summary>
    /// Clone of either the loaded wheel prefab or the error wheel, placed under _wheelContainer by
    /// CoLoadAssetBundle.
    /// </summary>
    GameObject _wheelObject = null;

    private Param _param = null;
    /// <summary>
    /// Blocks a second end transition while the white fade runs; Prepare clears it for each new
    /// draw.
    /// </summary>
    private bool _isPlayTransition = false;
    /// <summary>
    /// Set by the explanation board callback, and Play waits on it. Prepare never resets it, so a
    /// draw-again animation starts at once.
    /// </summary>
    private bool _isExplanationFinished = false;

    /// <summary>
    /// MinValue means no label refresh is scheduled. Otherwise UpdateRemainTime gets the next
    /// refresh time from GetEndAtString.
    /// </summary>
    private DateTime _nextUpdateAt = DateTime.MinValue;

    #region Facebook
    [SerializeField] private Button _FbButtons_End;
    [SerializeField] private Button _FbButtons_Again;
    #endregion

    public override void Awake()
    {
        // The scene file named GachaResultScene as its parent scene, kept the end and draw-again buttons in the end panel and wired them.
        relativeScenes = new string[] { "GachaResultScene" };
        // Parenting both button roots to the end panel lets one panel toggle and fade show them
        // together. UIButtonMessage calls OnTapEnd and OnTapDraw by name, so nothing in the code
        // calls those methods directly.
        _endRoot.parent = _drawRoot.transform.parent = _endPanel.transform;
        UIButtonMessage m = _endRoot.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapEnd";
        m = _drawRoot.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapDraw";
        base.Awake();
    }

    //--------------------------------------------------------------------------
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        // A wrong type would fail this cast. A null Param logs an error and returns, which skips
        // the end-time setup and the explanation board.
        _param = (Param)sceneParam;
        if (_param == null)
        {
            Debug.LogError("沒有實際進行抽獎的結果");
            return;
        }

        // The end-time row shows only when the group's display type is not None; UpdateRemainTime
        // fills it and schedules the next refresh.
        _endAtRoot.SetActive(_param.gachaGroupInfo.gachaGroup.endAtDisplayType != GachaGroupData.EndAtDisplayType.None);
        UpdateRemainTime();

        // The Play coroutine polls this flag, so the animation cannot start until the board is
        // closed or skipped.
        ShowExplanationBoard(delegate
        {
            _isExplanationFinished = true;
        });
    }

    //--------------------------------------------------------------------------
    public override void InitAsync(Action onComplete)
    {
        //-> 【GachaDraw】Scene 抽選アニメーションのホイール画像読んどく
        StartCoroutine(CoLoadAssetBundle(_param.gachaInfo.gachaData, onComplete));
    }

    //--------------------------------------------------------------------------
    private IEnumerator CoLoadAssetBundle(GachaData gachaData, Action onComplete)
    {
        GameObject wheelPrefab = null;
        UIAtlas wheelAtlas = null;
        
        // Counts loads still pending. Each load is counted before BeginLoad, so a callback that
        // runs at once still leaves the total consistent. The loop below yields every frame until
        // both callbacks have run.
        int loadCount = 0;
        loadCount++;
        
        AssetInfo wheelPrefabInfo = AssetInfo.GetGachaDrawAnimationWheelPrefab(gachaData);
        BeginLoad<GameObject>(wheelPrefabInfo.AssetBundleName, wheelPrefabInfo.AssetName).OnCompleted((op) =>
                              {
                                  wheelPrefab = op.Result;
                                  loadCount--;
                              });
        
        loadCount++;
        AssetInfo wheelAtlasInfo = AssetInfo.GetGachaDrawAnimationWheelAtlas(gachaData);
        BeginLoad<UIAtlas>(wheelAtlasInfo.AssetBundleName, wheelAtlasInfo.AssetName).OnCompleted((op) =>
                           {
                               loadCount--;
                               wheelAtlas = op.Result;
                           });
        while (0 < loadCount)
        {
            yield return new WaitForEndOfFrame();
        }

        // Both assets must load. If either is missing, the error prefab and error atlas are used
        // together, so a loaded wheel is never paired with the error atlas.
        if (wheelPrefab != null && wheelAtlas != null)
        {
            _wheelObject = ObjectUtil.CloneGameObject(wheelPrefab, _wheelContainer);
            foreach (UI2DSprite sprite in _wheelObject.GetComponentsInChildren<UI2DSprite>())
            {
                // The cloned sprites get the shader of _baseUI2DSprite so they render like the
                // scene's own sprites.
                sprite.shader = _baseUI2DSprite.shader;
            }
            // _wheelAtlas acts as a reference atlas: setting replacement sends every sprite that
            // uses it to the atlas just loaded.
            _wheelAtlas.replacement = wheelAtlas;
        }
        else
        {
            _wheelObject = ObjectUtil.CloneGameObject(_errorWheelPrefab, _wheelContainer);
            _wheelAtlas.replacement = _errorWheelAtlas;
        }
        // The atlas root is activated only after replacement is set, so its sprites first draw
        // with the right atlas.
        _wheelAtlasObjectRoot.SetActive(true);

        base.InitAsync(onComplete);
    }

    //--------------------------------------------------------------------------
    public override void StartScene()
    {
        base.StartScene();
        // OnSuccessDraw uses the same Prepare and Play pair to replay a draw-again in this scene.
        Prepare();
        StartCoroutine(Play());
    }

    //--------------------------------------------------------------------------
    private void Prepare()
    {
        // Registers ShowEnd as the callback for the end of the animation and passes the current
        // Param. It then hides the shield and end panel left from an earlier round, so a replay
        // starts from a clean screen.
        _gachaDrawAnimation.Setup(ShowEnd, _param);

        _isPlayTransition = false;
        _whiteOutShield.alpha = 0;
        _whiteOutShield.gameObject.SetActive(false);
        _endPanel.gameObject.SetActive(false);

        // Share setup is skipped during the gacha tutorial, where ShowButton shows only the
        // tutorial root.
        if (!MyUserData.Instance.IsInGachaTutorial())
        {
            GalletecFb.Instance.ShareInit(GalletecFb.EShareKind.DrawFiveStar);
        }
    }

    //--------------------------------------------------------------------------
    private IEnumerator Play()
    {
        // Checks once per frame, so the animation starts on the first frame after the flag is set.
        while (!_isExplanationFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        _gachaDrawAnimation.Play();
    }

    //--------------------------------------------------------------------------
    private void ShowExplanationBoard(Action onComplete)
    {
        TutorialManager.Explanation explanation = TutorialManager.Explanation.AnimationSkip;
        bool hasRead = TutorialManager.Instance.HasReadExplanation(explanation);
        // The board opens only when its explanation is unread and the player is outside the
        // tutorial. Otherwise onComplete runs at once, inside InitWithParam.
        if (!hasRead && !MyUserData.Instance.IsInGachaTutorial())
        {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(explanation, () => onComplete());
            ExplanationBoardScene.Open(param);
        }
        else
        {
            onComplete();
        }
    }


    //--------------------------------------------------------------------------
    private void PlayTransition()
    {
        // Repeated end taps or back presses are ignored while the fade is running.
        if (_isPlayTransition)
        {
            return;
        }
        
        // The clear shield blocks input during the one-second fade of the white shield to full
        // alpha. It is hidden again just before OnTransition navigates away.
        ShieldManager.Instance.DisplayClearShield();
        _isPlayTransition = true;
        HOTween.To(_whiteOutShield, 1.0f,
                   new TweenParms().Prop("alpha",1.0f).Ease(EaseType.Linear).OnComplete( () =>
                   {
                       ShieldManager.Instance.HideClearShield();
                       OnTransition();
                   }));
    }

    //--------------------------------------------------------------------------
    private void OnTransition()
    {
        GachaGroupInfo currentGroupInfo = _param.gachaGroupInfo;
        // The tutorial always returns to the group's gacha scene. Outside it, the player goes back
        // only if the group is open and not at its draw limit; otherwise GachaTop is used.
        if (MyUserData.Instance.IsInGachaTutorial())
        {
            GachaProcess.Instanse.BackScene(currentGroupInfo);
            return;
        }
        if (currentGroupInfo.IsOpen() && !currentGroupInfo.IsDrawLimit())
        {
            GachaProcess.Instanse.BackScene(currentGroupInfo);
        }
        else
        {
            GoToGachaTop();
        }
    }

    //--------------------------------------------------------------------------
    private void ShowEnd()
	{
        // Resets and enables the white shield at alpha 0 so that PlayTransition can fade it in
        // later.
        _whiteOutShield.alpha = 0;
        _whiteOutShield.gameObject.SetActive(true);
        
        // With no limit message, the buttons appear after 0.5 seconds. With one, an OK-only dialog
        // comes first, and the same 0.5-second Invoke runs when it closes.
        if (string.IsNullOrEmpty(_param.havingLimitMessage))
        {
            Invoke("ShowButton", 0.5f);
        }
        else
        {
            SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("gacha_confirm_dialog_title"), _param.havingLimitMessage,
                                                     SystemMessageManager.DialogButtonType.Ok, null, SeId.Button,
                                                     SystemMessageManager.DialogButtonType.None, null, SeId.Button,
                                                     () => Invoke("ShowButton", 0.5f));
        }
    }

    //--------------------------------------------------------------------------
    private void ShowButton()
    {
        GachaGroupInfo groupInfo = _param.gachaGroupInfo;
        GachaInfo gachaInfo = _param.gachaInfo;
        // Fades the end panel in from alpha 0 over 0.1 seconds and refreshes the end-time label.
        _endPanel.alpha = 0;
        _endPanel.gameObject.SetActive(true);
        HOTween.To(_endPanel, 0.1f,
            new TweenParms().Prop("alpha", 1.0f).Ease(EaseType.Linear));
        UpdateRemainTime();

        // In the tutorial only the tutorial root is shown. The early return also skips the draw
        // count row and the action dialog.
        if (MyUserData.Instance.IsInGachaTutorial())
        {
            _defaultRoot.SetActive(false);
            _tutorialRoot.SetActive(true);
            return;
        }
        
        _defaultRoot.SetActive(true);
        _tutorialRoot.SetActive(false);
        
        var gachaGroup      = groupInfo.gachaGroup;
        var actionData      = gachaInfo.GetNextDrawActionData();
        int haveDropPoint   = gachaGroup.GetHaveDrawPoint();
        int needPoint;
        int needCount;
        // needPoint is the group's price for this gacha, which can differ from the base price.
        groupInfo.GetOverridePriceAndDrawNum(gachaInfo, out needPoint, out needCount);
        
        // Draw-again is offered only if the group is open, not at its draw limit, and the held
        // points cover the price. For example, a price of 300 with 250 held takes the else branch,
        // which centres the end button and hides draw-again.
        if (groupInfo.IsOpen() && !groupInfo.IsDrawLimit() && needPoint <= haveDropPoint)
        {
            //再度抽選ボタン

            _endRoot.localPosition = new Vector3(-144, 0, 0);
            // The end button was moved left by 144 to leave room for the draw-again button beside
            // it.
            _drawRoot.SetActive(true);

            //-> 回数制限があるなら、残り回数を表示する
            if (gachaGroup.HasDrawLimit())
            {
                // The remaining draw count is shown only for groups that have a draw limit.
                _drawRemainNumber.SetNumber(groupInfo.GetRemainDrawCount());
                _drawRemainRoot.SetActive(true);
            }
            else
            {
                _drawRemainRoot.SetActive(false);
            }

            _drawPriceIcon.Load(gachaGroup);

            _drawPriceNumber.text = needPoint.ToString();
            GachaData gachaData = _param.gachaInfo.gachaData;
            _drawGachaName.text = string.Format(Localization.instance.Get("gacha_draw_again_button_wheel_name_format"),
												gachaData.name);

            _amountIcon.Load(gachaGroup);
            // Shows the points held after this draw next to the price, so the player can compare
            // them.
            _amountNumber.SetNumber(gachaGroup.GetHaveDrawPoint());

            // The share button sits in a different layout depending on whether draw-again is
            // offered.
            SetFBButtonIsEnable(this._FbButtons_Again);

            #region 抽選アクション
            if (actionData != null)
            {
                _drawActionRoot.SetActive(true);
                _drawActionName.text = actionData.name;
            }
            else
            {
                _drawActionRoot.SetActive(false);
            }
            #endregion

        }
        else
        {
            _endRoot.localPosition = Vector3.zero;
            _drawRoot.SetActive(false);

            SetFBButtonIsEnable(this._FbButtons_End);
        }

        if (gachaInfo.HasDrawAction())
        {
            // Shows the Param's draw-action count from before the draw next to the current count,
            // so the player sees the change.
            _drawCountRoot.SetActive(true);
            _oldDrawCountNumber.SetNumber(_param.oldDrawActionCount);
            _newDrawCountNumber.SetNumber(gachaInfo.userGachaData.drawActionCount);
        }
        else
        {
            _drawCountRoot.SetActive(false);
        }
        
        // A next draw action opens a notice dialog over the end panel; the action's note is used
        // as the dialog's gallery button name.
        if (actionData != null)
        {
            string title = Localization.instance.Get("gacha_confirm_dialog_title");
            string message = actionData.notifyMessage;
            string galleryButtonName = actionData.notifyNote;
            DialogWindow.Open(title, message, null, null, null, false, galleryButtonName);
        }
	}

    //--------------------------------------------------------------------------
    void Update()
    {
        // Polls only while a refresh is scheduled, and compares against DateTimeUtil.Now each
        // frame.
        if (_nextUpdateAt != DateTime.MinValue && _nextUpdateAt <= DateTimeUtil.Now)
        {
            UpdateRemainTime();
        }
    }

    //--------------------------------------------------------------------------
    void UpdateRemainTime()
    {
        if (_param != null)
        {
            // The out parameter sets the next refresh time, so each update schedules the following
            // one; the label stops refreshing once that time is MinValue.
            _endAtLabel.text = _param.gachaGroupInfo.GetEndAtString("ffe600", out _nextUpdateAt);
        }
    }

    private void SetFBButtonIsEnable(Button _button)
    {
        // The label shows the remaining-share text. The button is enabled only when the drawn
        // item's grade reaches the share threshold: grade 5 against a threshold of 5 enables it,
        // and grade 4 does not.
        UILabel pUILabel = _button.GetComponentInChildren<UILabel>();
        pUILabel.text = GalletecFb.Instance.GetRemainText(GalletecFb.EShareKind.DrawFiveStar);
		GalletecFb.Instance.SetShareButton(GalletecFb.EShareKind.DrawFiveStar
			, this._gachaDrawAnimation.GetItemParm.grade >= GalletecFb.Instance.ShareDrawStar, _button);
        return;
    }

    /// <summary>
    /// 星5以上が出た際の共有
    /// </summary>
    private void OnFiveStarShareEnd()
    {
        Button pButton         = GalletecFb.Instance.GetButton(GalletecFb.EShareKind.DrawFiveStar);
        // Sends the drawn item's grade and name to the share click handler.
        GalletecFb.Instance.OnShareFiveStarButtonClick(GalletecFb.EShareKind.DrawFiveStar,
                                                       _gachaDrawAnimation.GetItemParm.grade,
                                                       _gachaDrawAnimation.GetItemParm.name);
    }

    #region タップ処理
    //--------------------------------------------------------------------------
    private void OnTapEnd()
    {
        // Also used by the Android back button once the end panel is visible; the guard in
        // PlayTransition stops a second run.
        PlayTransition();
    }

    //--------------------------------------------------------------------------
    private void OnTapDraw()
    {
        if (_param != null)
        {
            // A successful draw comes back through OnSuccessDraw with a new Param. A failed one
            // sends the player to GachaTop.
            GachaProcess.Instanse.StartProcess(_param.gachaGroupInfo, _param.gachaInfo, OnSuccessDraw, () =>
            {
                GoToGachaTop();
            });
        }
    }
    #endregion

    //--------------------------------------------------------------------------
    void OnSuccessDraw(Param param)
    {
        // Replays within this scene and keeps the wheel assets already loaded. Because the
        // explanation flag is still true, the animation starts at once.
        _param = param;
        Prepare();
        StartCoroutine(Play());
    }

    //--------------------------------------------------------------------------
    private void GoToGachaTop()
    {
        Type sceneType = typeof(GachaTopScene);
        // Removes history entries until GachaTopScene is the previous main scene or no previous
        // scene is left. If it is found, the player goes back to it with the group info; otherwise
        // the scene changes to TownScene.
        while (SceneManager.Instance.previousMainScene != null && SceneManager.Instance.previousMainScene != sceneType)
        {
            SceneManager.Instance.RemoveLastHistory();
        }

        if (SceneManager.Instance.previousMainScene != null)
        {
            SceneManager.Instance.BackScene(_param.gachaGroupInfo);
        }
        else
        {
            SceneManager.Instance.ChangeScene<TownScene>();
        }
    }

	//--------------------------------------------------------------------------
    public override void OnAndroidBackButton()
    {
        // The back button is ignored during the animation and works as End only after the end
        // panel is shown.
        if (_endPanel.gameObject.activeSelf)
        {
            OnTapEnd();
        }
    }
}
