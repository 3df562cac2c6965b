/*
 * Help window that shows an illustrated explanation, a link to the matching help-detail section
 * and, for grouped explanations, previous and next page buttons. The static Open and OpenFirstTime
 * methods build a Param holding a title, an explanation key and an anchor, then add this window as
 * a scene. InitWithParam fills three parallel page lists from the explanation key through
 * ExplanationGroup, shows page 0 if any pages exist, then applies the Param's title, anchor and
 * image. The paging handlers move explanationIdx, and SetBoard loads that page's title, anchor and
 * image from the lists.
 */
using System.Collections.Generic;
using Beltelio.Util;
using UnityEngine;
using Obtero.Models;
using Obtero.Assets;
using Beltelio;
using Obtero.Models.Data;

/// <summary>
/// 解説のヘルプウィンドウ
/// </summary>
public class ExplanationBoardHelpWindow : WindowSceneRoot
{
    #region definitions

    /// <summary>
    /// Open arguments. explanation is the key used for the image asset and for page grouping;
    /// SetBoard overwrites ancherName as the pages change.
    /// </summary>
    public class Param
    {
        public Param(string title, string explanation, HelpSectionLargeData.AnchorName ancherName)
        {
            this.title = title;
            this.explanation = explanation;
            this.ancherName = ancherName;
        }
        public string title { get; set; }
        public string explanation { get; set; }
        public HelpSectionLargeData.AnchorName ancherName { get; set; }
    }

    #endregion

    #region serialize fields

    [SerializeField] private ShirinkWidthLabel _title;
    [SerializeField] private UITexture _contentTexture;
    [SerializeField] private GameObject _anchorButton;
    [SerializeField] private GameObject _pageButton;
    [SerializeField] private Button _prevButton;
    [SerializeField] private Button _nextButton;

    #endregion

    #region private fields

    private Param _param;
    /// <summary>
    /// Parallel per-page lists: index i of each list describes page i. They stay empty for keys
    /// that have no group.
    /// </summary>
    List<string> titleList = new List<string>();
    List<string> explanationList = new List<string>();
    List<HelpSectionLargeData.AnchorName> anchorNameList = new List<HelpSectionLargeData.AnchorName>();
    int explanationIdx;

    #endregion

    #region methods

    /// <summary>
    /// 初回開封時のみ開くヘルプウィンドウ
    /// </summary>
    /// <param name="explanation"></param>
    /// <param name="ancherName"></param>
    public static void OpenFirstTime(TutorialManager.Explanation explanation, HelpSectionLargeData.AnchorName ancherName)
    {
        bool read = Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);
        if (!read)
        {
            // The explanation is marked read before the window opens, so later calls for the same
            // explanation do nothing.
            Singleton<TutorialManager>.Instance.ReadExplanation(explanation);
            Open(explanation, ancherName);
        }
    }

    /// <summary>
    /// 初回開封時のみ開くヘルプウィンドウ
    /// </summary>
    /// <param name="explanation"></param>
    /// <param name="title"></param>
    /// <param name="explanationName"></param>
    /// <param name="ancherName"></param>
    public static void OpenFirstTime(TutorialManager.Explanation explanation, string title, string explanationName, HelpSectionLargeData.AnchorName ancherName)
    {
        bool read = Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);
        if (!read)
        {
            Singleton<TutorialManager>.Instance.ReadExplanation(explanation);
            Open(title, explanationName, ancherName);
        }
    }
   
    /// <summary>
    /// ヘルプウィンドウを開く
    /// </summary>
    /// <param name="explanation"></param>
    /// <param name="ancherName"></param>
    public static void Open(TutorialManager.Explanation explanation, HelpSectionLargeData.AnchorName ancherName)
    {
        // The enum name, snake-cased, builds the title key explanation_board_<name>_title and is
        // also passed on as the explanation key.
        var explanationName = StringUtil.CamelToSnake(explanation.ToString());
        Open(Localization.instance.Get("explanation_board_" + explanationName + "_title"), explanationName, ancherName);
    }

    /// <summary>
    /// ヘルプウィンドウを開く
    /// </summary>
    /// <param name="title"></param>
    /// <param name="explanationName"></param>
    /// <param name="ancherName"></param>
    public static void Open(string title, string explanationName, HelpSectionLargeData.AnchorName ancherName)
    {
        Singleton<SceneManager>.Instance.AddScene<ExplanationBoardHelpWindow>(null, new Param(title, explanationName, ancherName));
    }

    public override void Awake()
    {
        base.Awake();
        // The prefab file wired the close button.
        GameObject close = new GameObject("_closeButton");
        close.transform.parent = transform;
        UIButtonMessage m = close.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapCloseButton";
        // as the prefab wired: the help detail and page buttons
        WireTaps(new GameObject[] { _anchorButton, _prevButton.gameObject, _nextButton.gameObject }, new string[] { "OnTapDetailButton", "OnTapPrevButton", "OnTapNextButton" });
        // as the prefab held them: the page buttons under their root, shown only for a board of pages
        _prevButton.transform.parent = _nextButton.transform.parent = _pageButton.transform;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _param = sceneParam as Param;

        ExplanationGroup(_param.explanation);
        explanationIdx = 0;

        // Page buttons stay hidden unless ExplanationGroup produced pages; when it did, prev
        // starts disabled on page 0.
        _pageButton.SetActive(false);

        if (titleList.Count > 0)
        {
            _pageButton.SetActive(true);
            _prevButton.IsEnabled = false;
            SetBoard(explanationIdx);
        }

        // This block runs after SetBoard, so the Param's title and anchor visibility replace those
        // of page 0.
        if (_param != null)
        {
            _title.text = _param.title;
            // 対応するアンカーナメのない場合は項目を隠す
            if (_param.ancherName == HelpSectionLargeData.AnchorName.None)
            {
                _anchorButton.SetActive(false);
            }
            else
            {
                _anchorButton.SetActive(true);
            }

            AssetInfo assetInfo = AssetInfo.FromExplanationName(_param.explanation);
            // The image is resized to its pixel size only when loading succeeds.
            _contentTexture.Show(assetInfo.AssetBundleName, assetInfo.AssetName).OnCompleted(op =>
            {
                if (op.Success)
                {
                    _contentTexture.MakePixelPerfect();
                }
            });
        }
    }

    public override bool TryClose()
    {
        OnTapCloseButton();
        // Always closes the window and reports the close as handled.
        return true;
    }

    private void OnTapCloseButton()
    {
        Close();
    }

    private void OnTapDetailButton()
    {
        // Opens the help detail scene at the current anchor, which SetBoard updates for each page.
        Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(_param.ancherName);
    }

    private void Update()
    {
        // The Escape key closes the window the same way the close button does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnTapCloseButton();
        }
    }

    /// <summary>
    /// 次へボタンを押したときの処理
    /// </summary>
    private void OnTapNextButton()
    {
        explanationIdx++;
        SetBoard(explanationIdx);
        _prevButton.IsEnabled = true;

        // With two pages, next from page 0 reaches page 1, which is the last, so next is disabled.
        // Any forward move re-enables prev.
        if (explanationIdx >= titleList.Count - 1)
        {
            _nextButton.IsEnabled = false;
        }
    }

    /// <summary>
    /// 前へボタンを押したときの処理
    /// </summary>
    private void OnTapPrevButton()
    {
        explanationIdx--;
        SetBoard(explanationIdx);
        _nextButton.IsEnabled = true;

        // Back at page 0, prev is disabled. Any backward move re-enables next.
        if (explanationIdx <= 0)
        {
            _prevButton.IsEnabled = false;
        }
    }

    /// <summary>
    /// 解説の正規セット
    /// </summary>
    /// <param name="explanIdx"></param>
    private void SetBoard(int explanIdx)
    {

        _title.text = titleList[explanationIdx];

        // A page without an anchor hides the detail button and leaves _param.ancherName as it was.
        if (anchorNameList[explanationIdx] == HelpSectionLargeData.AnchorName.None)
        {
            _anchorButton.SetActive(false);
        }
        else
        {
            _param.ancherName = anchorNameList[explanationIdx];
            _anchorButton.SetActive(true);
        }

        var assetInfo = AssetInfo.FromExplanationName(explanationList[explanationIdx]);
        _contentTexture.Show(assetInfo.AssetBundleName, assetInfo.AssetName).OnCompleted(op =>
        {
            if (op.Success)
            {
                _contentTexture.MakePixelPerfect();
            }
        });
    }

    /// <summary>
    /// 解説グループの編成
    /// </summary>
    /// <param name="explanation"></param>
    private void ExplanationGroup(string explanation)
    {
        // Only cutie and speciality_level_down form a two-page group, each listing itself first
        // and the other second with matching titles and anchors. Any other key leaves the lists
        // empty.
        switch (explanation)
        {
            default:
                break;
            case "cutie":
                titleList.Add(Localization.instance.Get("explanation_board_cutie_title"));
                titleList.Add(Localization.instance.Get("explanation_board_cutie_speciality_level_down_title"));
                explanationList.Add("cutie");
                explanationList.Add("speciality_level_down");
                anchorNameList.Add(HelpSectionLargeData.AnchorName.AboutCutie);
                anchorNameList.Add(HelpSectionLargeData.AnchorName.AboutSpecialityLevelDown);
                break;
            case "speciality_level_down":
                titleList.Add(Localization.instance.Get("explanation_board_cutie_speciality_level_down_title"));
                titleList.Add(Localization.instance.Get("explanation_board_cutie_title"));
                explanationList.Add("speciality_level_down");
                explanationList.Add("cutie");
                anchorNameList.Add(HelpSectionLargeData.AnchorName.AboutSpecialityLevelDown);
                anchorNameList.Add(HelpSectionLargeData.AnchorName.AboutCutie);
                break;
        }
    }



    #endregion
}
