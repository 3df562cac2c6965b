/*
 * Lets the player pick an optional rank range and a fielding position, then runs an appeal search
 * through ScoutService and moves to ScoutAppealListScene when it returns any results. Awake builds
 * two pairs of parallel lists: rank data with rank labels, and position values with position
 * labels. Because of this, an index from either pull-down points straight at the matching data
 * entry. Init hands the label lists to the pull-downs, and StartScene restores the condition kept
 * in the scout state by selecting the matching indices. The selection callbacks copy the chosen
 * values into _rankId and _positionType, and SearchAppeal sends those values.
 */
using System;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using UnityEngine;

public class ScoutAppealSearchScene : SceneRoot
{
    /// <summary>
    /// Rank pull-down; its item index is an index into _searchRankList, whose slot 0 is the no-rank
    /// entry.
    /// </summary>
    [SerializeField]
    private PullDownList _rankPullDown;

    /// <summary>
    /// Position pull-down; its item index is an index into _positionTypeList.
    /// </summary>
    [SerializeField]
    private PullDownList _positionPullDown;

    [SerializeField]
    private CharacterSerifScene.Param _characterSerifParam;

    [SerializeField]
    private BarWithTitle.Param _barWithTitleParam;

    /// <summary>
    /// 使用するキャラクター吹き出しシーン
    /// </summary>
    private CharacterSerifScene _characterSerif;

    /// <summary>
    /// 表示するランクのリスト
    /// </summary>
    private List<SearchRankData> _searchRankList;

    /// <summary>
    /// 表示するランクのラベルリスト
    /// </summary>
    private List<string> _rankTypeLabelList;

    /// <summary>
    /// 表示するポジションのリスト
    /// </summary>
    private List<FieldingPositionType> _positionTypeList = EnumUtil.GetValueList<FieldingPositionType>();

    /// <summary>
    /// 表示するポジションのラベルリスト
    /// </summary>
    private List<string> _positionTypeLabelList;

    /// <summary>
    /// 選択中のランクID
    /// </summary>
    private int? _rankId = null;

    /// <summary>
    /// 選択中のポジションタイプ
    /// </summary>
    private FieldingPositionType _positionType;

    public override BgmId bgmId { get { return BgmId.Common; } }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and the character's speech bar come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
        base.Awake();
        // The scene file wired the search button's tap.
        WireTaps("OnTapSearch");
        // Slot 0 holds null, so master ranks start at index 1. With two master ranks A and B the
        // list is [null, A, B].
        _searchRankList = new List<SearchRankData>();

        // 初期表示用を追加
        _searchRankList.Add(null);

        foreach (var searchRank in MasterDataManager.searchRanks)
        {
            _searchRankList.Add(searchRank);
        }

        _rankTypeLabelList = new List<string>();
        // Labels are built from _searchRankList itself, null included, so both lists have the same
        // length and order. For [null, A, B] the labels are the no-rank label, then A's label,
        // then B's label.
        foreach (var searchRank in _searchRankList)
        {
            _rankTypeLabelList.Add(GetRankLabel(searchRank));
        }

        _positionTypeLabelList = new List<string>();
        // Same pairing for positions: label i describes _positionTypeList[i].
        foreach (var position in _positionTypeList)
        {
            _positionTypeLabelList.Add(GetPositionLabel(position));
        }

    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Both pull-downs start on index 0. For ranks that is the no-rank entry; for positions it
        // is the first value in _positionTypeList.
        _rankPullDown.SetUpDefault(_rankTypeLabelList, 0, OnSelectRank);
        _positionPullDown.SetUpDefault(_positionTypeLabelList, 0, OnSelectPosition);

        // CharacterSerifScene is one of the relativeScenes named in Awake. It is fetched and
        // configured here, before StartScene makes it speak.
        _characterSerif = SceneManager.Instance.GetScene<CharacterSerifScene>();
        _characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
    }

    /// <summary>
    /// シーン開始時に呼ばれるコールバック
    /// </summary>
    public override void StartScene()
    {
        _characterSerif.Appear(Localization.instance.Get("scout_appeal_search_serif"));

        // The rank id and position kept in the scout state's appeal-search data decide what the
        // pull-downs show when the scene opens.
        var scoutState = ScoutService.New().GetState();
        var condition = scoutState.GetOrCreateSearchAppealData().searchCondition;

        //ランクを準備処理を終わらせてから選択している状態にする
        var rankId = condition.rankId;
        if (rankId == null)
        {
            //ランク指定がない場合は、空を選択する
            _rankPullDown.Select(0);
        }
        else
        {
            // The saved id is resolved through master data. If no master rank has that id, nothing
            // is selected and the pull-down keeps the index Init gave it.
            var searchRank = MasterDataManager.GetSearchRank(rankId.Value);
            if (searchRank != null)
            {
                SetRankSelect(searchRank);
            }
        }

        //ポジションを選択している状態にする
        SetPositionSelect(condition.positionType);

        //ポーズ準備の処理を終わらせたので、シーン開始
        base.StartScene();
    }

    /// <summary>
    /// ヘッダータイトルを取得する。
    /// </summary>
    /// <returns></returns>
    public override string GetHeader()
    {
        return Localization.instance.Get("header_scout");
    }

    /// <summary>
    /// ヘッダータイプを取得する
    /// </summary>
    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// ランクのラベルを取得
    /// </summary>
    /// <param name="rank">ランク対象</param>
    /// <returns>ラベル</returns>
    private string GetRankLabel(SearchRankData rank)
    {
        if (rank == null)
        {
            return Localization.instance.Get("scout_select_rank_none");
        }

        var format = Localization.instance.Get("search_rank_label");

        // The localized format receives lowerRank as {0} and upperRank as {1}.
        return string.Format(format, rank.lowerRank, rank.upperRank);
    }

    /// <summary>
    /// ポジションのラベルを取得
    /// </summary>
    /// <param name="position"></param>
    /// <returns>ラベル</returns>
    private string GetPositionLabel(FieldingPositionType position)
    {
        if (position == FieldingPositionType.None)
        {
            return Localization.instance.Get("scout_select_position_type_none");
        }

        return position.GetName();
    }

    /// <summary>
    /// ランク選択状態にする
    /// </summary>
    /// <param name="rank">選択状態にしたいランク</param>
    private void SetRankSelect(SearchRankData rank)
    {
        // IndexOf returns -1 when the rank is not in the list; the pull-down is then left as it
        // is.
        var index = _searchRankList.IndexOf(rank);
        if (index == -1)
        {
            //デフォルト表示なので特に何もしない
            return;
        }

        _rankPullDown.Select(index);
    }

    /// <summary>
    /// ポジション選択状態にする
    /// </summary>
    /// <param name="type">ポジション</param>
    private void SetPositionSelect(FieldingPositionType type)
    {
        // A position missing from _positionTypeList gives -1, and the current selection is kept.
        var index = _positionTypeList.IndexOf(type);
        if (index == -1)
        {
            //デフォルト表示なので特に何もしない
            return;
        }

        _positionPullDown.Select(index);
    }

    /// <summary>
    /// アピール検索
    /// </summary>
    private void SearchAppeal()
    {
        // Sends the values last stored by OnSelectRank and OnSelectPosition, where a null _rankId
        // means no rank. On success, one or more results change the scene and zero results show a
        // popup while staying here. Errors go to SystemMessageManager.
        ScoutService.New().InitSearchAppeal(_rankId, _positionType, (userAppealList) =>
            {
                if (0 < userAppealList.Count)
                {
                    SceneManager.Instance.ChangeScene<ScoutAppealListScene>();
                }
                else
                {
                    PopupSearchNotFoundWindow();
                }
            },
            (metadata) =>
            {
                SystemMessageManager.Instance.HandleError(metadata);
            }
        );
    }

    /// <summary>
    /// 検索結果0件を伝えるポップアップを表示
    /// </summary>
    private void PopupSearchNotFoundWindow()
    {
        var title = Localization.instance.Get("scout_appeal_search_not_found_title");
        var message = Localization.instance.Get("scout_appeal_search_not_found_message");
        // An informational dialog with no decide or cancel parameters; the player stays on this
        // scene afterwards.
        DialogWindow.Open(title, message, null, null, null, false, null, SpriteNameUtil.ColorType.Default);
    }

    // **************************************************
    // onClickイベント
    // **************************************************

    /// <summary>
    /// 検索するボタンが押された時の処理
    /// </summary>
    private void OnTapSearch()
    {
        SearchAppeal();
    }

    /// <summary>
    /// ランクが選択された時の処理
    /// </summary>
    /// <param name="index">選択された値</param>
    private void OnSelectRank(int index)
    {
        // The index comes from the same list the labels were built from, so it is always a valid
        // slot. Index 0 yields null, which clears _rankId and passes true to the label-colour
        // helper.
        var rank = _searchRankList[index];
        if (rank == null)
        {
            ScoutPulldownUtil.SetPulldownLabelColor(_rankPullDown, true);
            _rankId = null;
            return;
        }

        // Any real rank stores its id and passes false to the label-colour helper.
        _rankId = rank.id;
        ScoutPulldownUtil.SetPulldownLabelColor(_rankPullDown, false);
    }

    /// <summary>
    /// ポジションが選択された時の処理
    /// </summary>
    /// <param name="index">選択された値</param>
    private void OnSelectPosition(int index)
    {
        _positionType = _positionTypeList[index];
        // The label-colour flag is true only for FieldingPositionType.None, matching the rank
        // pull-down's no-rank case.
        ScoutPulldownUtil.SetPulldownLabelColor(_positionPullDown, _positionType == FieldingPositionType.None);
    }

    /// <summary>
    /// ナビゲーションエリアのタイプを取得
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    /// <summary>
    /// ナビゲーションのタブを取得する。
    /// </summary>
    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Town;
    }

    /// <summary>
    /// 画面左上の戻るボタンタップ時のハンドル
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        SceneManager.Instance.BackScene();
    }
}
