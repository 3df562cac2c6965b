/*
 * Shows a read-only profile card for the player's own scout appeal. Awake caches the SlideObject,
 * Init fills the name, rank and position icon from the main player, and Prepare sets up the
 * avatar. SetData casts to UserAppealBoardLargeData. When the game-function flag is on, the appeal
 * is shown through one appeal list item built from the appeal merged with the main player;
 * otherwise the separate labels under _oldViewRoot are filled. The edit and cancel callbacks come
 * from Setup.
 */
using UnityEngine;
using Beltelio.Util;
using Obtero.Logic;
using Obtero.Models.Data;

/// <summary>
/// スカウト版プロフィールビュー（説明）
/// </summary>
[RequireComponent(typeof(SlideObject))]
public class ScoutProfileInfoView : ScoutProfileViewBase
{
    [SerializeField]
    private ScoutProfilePlayerAvatar _avatar;
    [SerializeField]
    private UISprite _positionTypeIconSprite;
    [SerializeField]
    private UILabel _playerNameLabel;
    [SerializeField]
    private UILabel _rankLabel;
    [SerializeField]
    private UILabel _playStyleLabel;
    [SerializeField]
    private UILabel _blockLabel;
    [SerializeField]
    private UILabel _talkLabel;
    [SerializeField]
    private UILabel _appealLabel;
    [SerializeField]
    private GameObject _oldViewRoot;
    [SerializeField]
    private ScoutAppealListItem _listItem;

    public delegate void InfoDelegate();

    private InfoDelegate _onEdit;
    private InfoDelegate _onCancel;
    private SlideObject _slide;

    public override SlideObject slide
    {
        get
        {
            return _slide;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Returned through the slide property, which AppealBoardSceneBase uses for its slide
        // transitions.
        _slide = GetComponent<SlideObject>();
    }

    public override void Init()
    {
        base.Init();
        ShowMyData();
    }

    public void Setup(InfoDelegate onEdit, InfoDelegate onCancel)
    {
        _onEdit = onEdit;
        _onCancel = onCancel;
    }

    public void Prepare()
    {
        //アバター
        PlayerAvatarAnimationData avatarData = MyUserData.Instance.GetMyAvatarAnimationData();
        // The avatar comes from the main player, not from the data passed to SetData.
        _avatar.Setup(avatarData);
    }

    /// <summary>
    /// プロフィールの表示
    /// </summary>
    /// <param name="data"></param>
    public override void SetData(object data)
    {
        // Only UserAppealBoardLargeData is accepted here, unlike the edit view, which also takes
        // team data.
        ShowUserAppear((UserAppealBoardLargeData)data);
    }

    /// <summary>
    /// ユーザーのアピール文を表示
    /// </summary>
    /// <param name="userAppeal"></param>
    public void ShowUserAppear(UserAppealBoardLargeData userAppeal)
    {
        var isEnableAppealEdit = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_V4_0_0);
        // Exactly one of the two layouts is active, chosen by the same flag that the edit view
        // checks.
        _oldViewRoot.SetActive(isEnableAppealEdit == false);
        _listItem.gameObject.SetActive(isEnableAppealEdit);

        if (isEnableAppealEdit)
        {
            //ユーザーアピール文
            var detail = new UserAppealBoardDetailData();
            // The detail starts from the appeal and then gets a new player merged from the main
            // player, with equippedItem assigned explicitly afterwards.
            detail.Merge(userAppeal);
            detail.player = new AppealPlayerData();
            detail.player.Merge(MyUserData.Instance.mainPlayer);
            detail.player.equippedItem = MyUserData.Instance.mainPlayer.equippedItem;
            // Null is passed for both row callbacks.
            _listItem.SetUp(new ScoutAppealListItem.Param(detail, ScoutAppealListItem.Param.ExecuteType.Cancel, null, null));
            return;
        }

        //プレイスタイル
        _playStyleLabel.text = userAppeal.playStyle.GetLabel();

        //契約先
        if (userAppeal.blockId != null)
        {
            int blockId = userAppeal.blockId.Value;
            BlockMinimumData blockData = Obtero.Common.MasterDataManager.GetBlockData(blockId);
            // A block id absent from the master data shows a fixed placeholder text instead of a
            // name.
            if (blockData == null)
            {
                _blockLabel.text = "資料不正確";
            }
            else
            {
                _blockLabel.text = blockData.name;
            }
        }
        else
        {
            // No block shows the same none text as the first entry of the edit view's block
            // pull-down.
            _blockLabel.text = Localization.instance.Get("scout_select_none");
        }

        //スカウトタイプ
        _talkLabel.text = userAppeal.talkType.GetLabel();

        //アピール
        _appealLabel.text = userAppeal.appeal;
    }

    /// <summary>
    /// 自分の情報を表示
    /// </summary>
    private void ShowMyData()
    {
        // Reads the main player at Init, independently of SetData.
        PlayerLargeData player = MyUserData.Instance.mainPlayer;

        //ポジション・アイコン
        _positionTypeIconSprite.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, player.fieldingPositionType);

        //名前
        _playerNameLabel.text = player.name;

        //ランク
        _rankLabel.text = "排名" + player.rank.ToString();
    }

    /// <summary>
    /// 編集押下
    /// </summary>
    private void OnTapEdit()
    {
        // Does nothing if Setup has not supplied a callback.
        if (_onEdit != null)
        {
            _onEdit();
        }
    }

    /// <summary>
    /// キャンセル押下
    /// </summary>
    private void OnTapCancel()
    {
        if (_onCancel != null)
        {
            _onCancel();
        }
    }
}
