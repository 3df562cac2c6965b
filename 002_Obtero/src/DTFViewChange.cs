/*
 * Runs the footer view where the user's player is swapped for an eligible teammate, either one
 * picked from a paged list or a random one. CheckAndUpdatePlayerList fills _dataList and caches
 * the selected game; SlideIn moves the timeline avatars out, loads the list into the pager, then
 * tweens the user's and the director's avatars in. A pick or the random button pauses the timeline
 * countdown and opens a confirmation, and on confirm the server reply feeds
 * CoPlayMemberChangeEffect, which plays the change animation, waits for the matching timeline
 * entry and returns to the Command view. SetAvatarSetting must run before all this, as every
 * avatar is looked up in its dictionary.
 */
using DG.Tweening;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DTFViewChange : DTFooterViewBase
{
    /// <summary>
    /// Both avatars tween from _avatarInsertStartPosition to _avatarPosition at _avatarScale on
    /// entry, and back to the start position in SlideOut.
    /// </summary>
    private static readonly Vector3 _avatarPosition = new Vector3( 105, -95, 0f);
    private static readonly Vector3 _avatarScale = new Vector3(1.5f, 1.5f, 1f);
    private static readonly Vector3 _avatarInsertStartPosition = new Vector3( 105, -600, 0f);

    [SerializeField] private NpcAvatarAnimation _directorAvatarInstance;
    [SerializeField] private DTBalloon _directorMessage;
    [SerializeField] private AnimationPrefab _memberChangeAnimationPrefab;
    [SerializeField] private DTFGridPager _gridPager;
    [SerializeField] private UIAtlas _switchRandomButtonLabelAtlas;

    [Header("指名交代FeatureSwitch")]
    [SerializeField] private GameObject _fsOff;
    [SerializeField] private GameObject _fsOn;
    private UIAtlas _atlas;

    /// <summary>
    /// Candidate entries, rebuilt by CheckAndUpdatePlayerList and passed to the pager's Setup as
    /// this same list instance.
    /// </summary>
    private List<DTFGridItemBase.GridItemParam> _dataList = new List<DTFGridItemBase.GridItemParam>();

    /// <summary>
    /// Set by CheckAndUpdatePlayerList; OnClickDesignatedPlayerSwitch looks players up in it, so
    /// the list must be built before a pick.
    /// </summary>
    private GameState.GameDetailData _currentGame;

    /// <summary>
    /// Keyed by player id; every lookup here uses the indexer, which throws KeyNotFoundException
    /// for an id that is absent.
    /// </summary>
    Dictionary<long, PlayerAvatarAnimation> _avatarDictionary;

    /// <summary>
    /// 使用するアバターと顔の設定
    /// </summary>
    public void SetAvatarSetting(UIAtlas atlas, Dictionary<long, PlayerAvatarAnimation> avatarDictionary)
    {
        _atlas = atlas;
        _avatarDictionary = avatarDictionary;
    }

    public override void Awake()
    {
        base.Awake();
        // The member change animation, as the scene file filled it.
        _memberChangeAnimationPrefab.SetAnimationPrefab(Resources.Load<MemberChangeAnimation>("MemberChangeAnimation"));
        // The pager shows four teammates a page, as the scene file filled it.
        _gridPager.Held(4, Resources.Load<DTFGridItemChangePlayer>("DTFGridItemChangePlayer"));
        // as the scene file wired
        WireTaps("OnClickPlayerSwitchRandom");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize(DTFooter dtFooter)
    {
        base.Initialize(dtFooter);

        // Exactly one of the two object sets is active, chosen by the designated-switch feature
        // flag.
        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Designated_Player_Switch))
        {
            _fsOn.SetActive(true);
            _fsOff.SetActive(false);
        }
        else
        {
            _fsOn.SetActive(false);
            _fsOff.SetActive(true);
        }
    }

    /// <summary>
    /// 画面表示
    /// </summary>
    public override void SlideIn(DTFooterViewSetupCallback callback)
    {
        // The director avatar is taken from the pool only when none is held; Format and SlideOut
        // release it and null the field, so the next SlideIn fetches a fresh one.
        if (_directorAvatarInstance == null)
        {
            _directorAvatarInstance = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();

            var npcData = Obtero.Common.MasterDataManager.GetNpc(101);
            _directorAvatarInstance.gameObject.SetActive(true);
            _directorAvatarInstance.transform.parent = _dtFooter.avatarController.rightRoot.transform;
            _directorAvatarInstance.transform.localScale = _avatarScale;
            _directorAvatarInstance.transform.localPosition = _avatarInsertStartPosition;
            _directorAvatarInstance.renderQueueAdjuster.targetWidget = _dtFooter.avatarContainer;
            _directorAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
            _directorAvatarInstance.SetUp(npcData.avatarAnimationData);
            _directorAvatarInstance.Play(NpcAvatarAnimation.AnimationName.Stand);
        }

        // Kept hidden until AfterSlide, after the timeline avatars have left.
        _directorAvatarInstance.gameObject.SetActive(false);
        _directorMessage.gameObject.SetActive(false);
        _memberChangeAnimationPrefab.gameObject.SetActive(true);

        // The screen-out takes 0.25 seconds; then the pager is filled only if it is active in the
        // hierarchy, and AfterSlide runs after its first page is laid out, or at once otherwise.
        StartCoroutine(_dtFooter.avatarController.CoScreenOutAvatars(0.25f, () =>
        {
            if (_gridPager.gameObject.activeInHierarchy)
            {
                _gridPager.Setup(() =>
                {
                    AfterSlide(callback);
                }, _dataList);

                _gridPager.pagerEnable = true;
            }
            else
            {
                AfterSlide(callback);
            }
        }));
    }


    /// <summary>
    /// スライド表示処理
    /// </summary>
    private void AfterSlide(DTFooterViewSetupCallback callback)
    {
        // The user's avatar is snapped to the start position and tweened in over 0.3 seconds,
        // while the director's tween takes 0.15 seconds and its completion callback shows the
        // balloon.
        var userId = MyUserData.Instance.playerId;
        var detail = GameServiceGenerated.New().GetSelectedGameDetail();


        base.SlideIn(callback);


        var animation = _avatarDictionary[userId];
        animation.Play(PlayerAvatarAnimation.AnimationName.Stand);
        animation.direction = BaseAvatarAnimation.Direction.FrontRight;
        animation.transform.localPosition = _avatarInsertStartPosition;


        //プレイヤー移動
        _dtFooter.avatarController.TweenToAvatarSetting(null, true
            , _avatarDictionary[userId].transform
            , 3.0f / 10.0f, _avatarPosition, _avatarScale,
            Holoville.HOTween.EaseType.EaseInOutCubic, Holoville.HOTween.EaseType.EaseInOutCubic);


        _directorAvatarInstance.gameObject.SetActive(true);
        _directorAvatarInstance.Play(NpcAvatarAnimation.AnimationName.Stand);
        //監督移動
        _dtFooter.avatarController.TweenToAvatarSetting(() =>
        {
            //伝達完了
            if (detail.isInterleagueShowcase)
            {
                // For interleague showcase games the balloon takes the negated viewsRoot local
                // position instead of zero, e.g. a root at (0, 200, 0) puts it at (0, -200, 0).
                _directorMessage.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1;
            }
            else
            {
                _directorMessage.transform.localPosition = Vector3.zero;
            }
            _directorMessage.SetUp(Localization.instance.Get("game_change_message"));
            _directorMessage.gameObject.SetActive(true);

            _directorMessage.PopUp(0.3f);

        }, false, _directorAvatarInstance.transform, (1.5f / 10.0f), _avatarPosition, _avatarScale, Holoville.HOTween.EaseType.EaseInOutCubic, Holoville.HOTween.EaseType.EaseInOutCubic);


    }

    /// <summary>
    /// プレイヤ選択リストを更新
    /// </summary>
    public bool CheckAndUpdatePlayerList()
    {
        // Rebuilds the list on each call and returns false either when the user has no entry in
        // the game, after opening an error dialog whose OK goes to MyPageScene, or when no
        // teammate qualifies.
        _dataList.Clear();

        _currentGame = GameServiceGenerated.New().GetSelectedGameDetail();

        var memberList = _currentGame.GetMember(_currentGame.identityGameInningType);

        var userId = MyUserData.Instance.playerId;
        var currentPlayer = _currentGame.GetGamePlayerData(userId);

        if (currentPlayer == null)
        {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
            Localization.instance.Get("game_start_error_detail_not_found_title"),
            Localization.instance.Get("game_start_error_detail_not_found_message"),
            SystemMessageManager.DialogButtonType.Ok,
            () => {
                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<MyPageScene>(null, true);
            }
                );
            return false;

        }

        FieldingPositionType currentType = currentPlayer.positionType;
        //POVのポジションがピッチャーだったら、守備枠にはフィルダーを表示
        foreach (var item in memberList)
        {
            var scoreBookList = _currentGame.GetPlayerScoreBookList(item);
            // When the user's player is a pitcher flagged for conversion, the type to match
            // becomes Fielder, so fielders are listed instead of pitchers.
            if (currentPlayer.isPitcherConvertToFielder())
            {
                currentType = FieldingPositionType.Fielder;
            }
            //POVと選手が所属しているチームが違う場合はこの条件に入らない
            if (item.orderNumber <= 0 &&
                item.positionType == currentType &&
                item.stamina > 0 &&
                !item.isParticipated() &&
                !_currentGame.HasSwitched(item))
            {
                // Reached only for a teammate outside the batting order (orderNumber 0 or less)
                // with the matching position type, stamina left, no participation yet and no
                // earlier switch.
                PlayerAvatarAnimation animation = _avatarDictionary[item.playerId];
                animation.direction = BaseAvatarAnimation.Direction.FrontRight;
                _dataList.Add(new DTFGridItemChangePlayer.Param(_atlas, animation.data, item, new DTFGridItemBase.GridItemParam.GridItemClickCallback(OnClickDesignatedPlayerSwitch)));
            }
        }
        // Sorts by total ability, highest first: a at 300 and b at 250 give 250 - 300 = -50, so a
        // comes first. Every entry is a DTFGridItemChangePlayer.Param, as only those are added
        // above.
        _dataList.Sort((a, b) =>
         {
             var vaa = a as DTFGridItemChangePlayer.Param;
             var vab = b as DTFGridItemChangePlayer.Param;
             return vab.data.player.validAbility.GetTotalAllAbilityValue() - vaa.data.player.validAbility.GetTotalAllAbilityValue();
         }
        );

        return _dataList.Count > 0;
    }


    /// <summary>
    /// 捨てる
    /// </summary>
    public override void Format()
    {
        // After the base cleanup the held director avatar goes back to the pool.
        base.Format();

        if (_directorAvatarInstance != null)
        {
            _directorAvatarInstance.Release();
            Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_directorAvatarInstance);
            _directorAvatarInstance = null;
        }
    }

    public override void SlideOut(DTFooterViewSetupCallback callback)
    {
        // The director tweens back over 0.3 seconds and is released to the pool at its end. The
        // user's avatar tweens out alongside, and only on its arrival does the base slide-out run,
        // followed by a 0.25-second reset of the timeline avatar positions.
        _memberChangeAnimationPrefab.gameObject.SetActive(false);
        if (_directorAvatarInstance != null)
        {
            _directorMessage.gameObject.SetActive(false);

            //監督移動
            _dtFooter.avatarController.TweenToAvatarSetting(() =>
            {
                _directorAvatarInstance.Release();
                Beltelio.Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_directorAvatarInstance);
                _directorAvatarInstance = null;
            }, false, _directorAvatarInstance.transform, 3.0f / 10.0f, _avatarInsertStartPosition, _avatarScale, Holoville.HOTween.EaseType.EaseInOutCubic, Holoville.HOTween.EaseType.EaseInOutCubic);
        }
        var userId = MyUserData.Instance.mainPlayer.id;
        var animation = _avatarDictionary[userId];
        //プレイヤー移動
        _dtFooter.avatarController.TweenToAvatarSetting(() =>
        {
            //見切れ防止
            base.SlideOut(callback);
            StartCoroutine(_dtFooter.avatarController.CoResetTimelineAvatarPosition(0, 0.25f, () =>
            {

            }));
        }, true, animation.transform, 3.0f / 10.0f, _avatarInsertStartPosition, _avatarScale, Holoville.HOTween.EaseType.EaseInOutCubic, Holoville.HOTween.EaseType.EaseInOutCubic);

    }

    /// <summary>
    /// The cast assumes the tapped item is a DTFGridItemChangePlayer, and the player comes from the
    /// game cached by CheckAndUpdatePlayerList.
    /// </summary>
    public void OnClickDesignatedPlayerSwitch(DTFGridItemBase item)
    {
        var param = (DTFGridItemChangePlayer)item;
        var player = _currentGame.GetGamePlayerData(param.playerId);

        PlayerSwitch(player);
    }

    public void OnClickPlayerSwitchRandom()
    {
        PlayerSwitch();
    }

    /// <summary>
    /// Stops the timeline countdown and resets the polling timer before any dialog; each cancel
    /// path restarts the countdown, while a confirm leaves it stopped until the switch fails or its
    /// effect ends.
    /// </summary>
    private void PlayerSwitch(GamePlayerData player = null)
    {
        GameState state = GameServiceGenerated.New().GetState();

        GameState.GameDetailData detail = state.selectedGame;
        var dtRoot = _dtFooter.dtRoot;
        dtRoot.isCountTimer = false;
        dtRoot.pollingTimer = state.pollingTimeInterval;


        // The dialog opens only after the timeline has finished updating; with no player it offers
        // a random change, otherwise the confirmation for that player.
        StartCoroutine(dtRoot.WaitTimelineUpdating(() =>
        {
            if (player == null)
            {
                DialogWindow.Open(
                    Localization.instance.Get("game_change_title"),
                    Localization.instance.Get("game_change_body"),
                    new Button.ButtonParams(Button.CommonButtonSpriteName.No, () =>
                    {
                        dtRoot.isCountTimer = true;
                    })
                    , new Button.ButtonParams("btn_text_change", PlayerSwitchRandomInternal, SeId.Button, true, _switchRandomButtonLabelAtlas)
                );
            }
            else
            {
                SwitchPlayerConfirmWindow.Open(player, () =>
                {
                    PlayerSwitchDesignatedInternal(player.playerId);
                }, () =>
                {
                    dtRoot.isCountTimer = true;
                });
            }
        }));
    }

    /// <summary>
    /// The clear shield shown here is hidden by the error handler below or, on success, at the end
    /// of CoPlayMemberChangeEffect.
    /// </summary>
    private void PlayerSwitchRandomInternal()
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();

        var dtRoot = _dtFooter.dtRoot;

        GameState state = GameServiceGenerated.New().GetState();
        GameState.GameDetailData detail = state.selectedGame;

        GameServiceGenerated.New().PlayerSwitch(
            dtRoot.apiLastGetSeqNumber,
            detail.gameId,
            detail.nextInning,
            delegate (GamePlayerSwitchResponse content)
        {
            // The switch's sequence number goes to the timeline queue, whose callback hands the
            // entries still to be shown to the change effect.
            dtRoot.AddNewlyArrivedTimelineTasks(content.playerSwitchSeqNumber, delegate (List<TimelineListItem.TimelineListItemParam> remainTimeline)
            {
                StartCoroutine(CoPlayMemberChangeEffect(remainTimeline, content));
            });
            _directorMessage.gameObject.SetActive(false);
        },
                delegate (Metadata meta)
                {
                    //Error処理
                    dtRoot.isCountTimer = true;
                    Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                }
        );
    }

    private void PlayerSwitchDesignatedInternal(long playerId)
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();

        var dtRoot = _dtFooter.dtRoot;

        GameState state = GameServiceGenerated.New().GetState();
        GameState.GameDetailData detail = state.selectedGame;

        GameServiceGenerated.New().PlayerSwitchWithDesignated(
            dtRoot.apiLastGetSeqNumber,
            detail.gameId,
            playerId,
            detail.nextInning,
            delegate (GamePlayerSwitchWithDesignatedResponse content)
            {
                dtRoot.AddNewlyArrivedTimelineTasks(content.playerSwitchSeqNumber, delegate (List<TimelineListItem.TimelineListItemParam> remainTimeline)
                {
                    // The designated reply is merged into a GamePlayerSwitchResponse so one effect
                    // coroutine serves both kinds of switch.
                    StartCoroutine(CoPlayMemberChangeEffect(remainTimeline, GamePlayerSwitchResponse.Merge(content)));
                });
                _directorMessage.gameObject.SetActive(false);
            },
                    delegate (Metadata meta)
                    {
                        //Error処理
                        dtRoot.isCountTimer = true;
                        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
                        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                    }
            );
    }

    /// <summary>
    /// 交代演出の再生
    /// </summary>
    public IEnumerator CoPlayMemberChangeEffect(List<TimelineListItem.TimelineListItemParam> newlyArrivedTimeline, GamePlayerSwitchResponse content)
    {
        // Merges the reply's fromPlayer into the user's game data and toPlayer into the target's
        // before their names go to the animation.
        var state = GameServiceGenerated.New().GetState();
        var detail = state.selectedGame;

        long myId = MyUserData.Instance.playerId;
        var myAnimation = _avatarDictionary[myId];
        myAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
        var myData = detail.GetGamePlayerData(myId);
        myData.player.Merge(content.fromPlayer);

        long targetId = content.toPlayer.id;
        var targetAnimation = _avatarDictionary[targetId];
        targetAnimation.direction = BaseAvatarAnimation.Direction.FrontRight;
        var targetData = detail.GetGamePlayerData(targetId);
        targetData.player.Merge(content.toPlayer);

        var memberChangeAnimation = _memberChangeAnimationPrefab.animation as MemberChangeAnimation;
        if (detail.isInterleagueShowcase)
        {
            memberChangeAnimation.transform.localPosition = _dtFooter.viewsRoot.transform.localPosition * -1;
        }
        else
        {
            memberChangeAnimation.transform.localPosition = Vector3.zero;
        }
        memberChangeAnimation.playerAvatar = myAnimation;
        memberChangeAnimation.targetAvatar = targetAnimation;

        memberChangeAnimation.playerName = myData.name;
        memberChangeAnimation.targetName = targetData.name;

        memberChangeAnimation.npcAvatar = _directorAvatarInstance;

        memberChangeAnimation.gameObject.SetActive(true);

        // The animation's completion callback clears isPlaying; the loop yields one frame at a
        // time until then.
        var isPlaying = true;
        memberChangeAnimation.Play(() =>
        {
            UnityEngine.Debug.Log("[" + UnityEngine.Time.time + "][Complete MemberChangeAnimation]");
            isPlaying = false;
        });
        while (isPlaying)
        {
            yield return 0;
        }

        // Only the entry whose seqNumber matches the switch is played here. Its handler is hooked
        // to timelineComplete before the task is added and unhooks itself when it fires, and the
        // entry is then removed so the rest are queued without it.
        if (newlyArrivedTimeline.Count > 0)
        {
            TimelineListItem.TimelineListItemParam targetParam = null;
            foreach (var param in newlyArrivedTimeline)
            {
                if (param.seqNumber == content.playerSwitchSeqNumber)
                {
                    targetParam = param;
                    isPlaying = true;
                    //タイムライン表示が終わるまで待つ
                    DTListController.TimelineCallback Callback = null;
                    // Declared as null first so the lambda can refer to itself when unsubscribing.
                    Callback = () =>
                    {
                        _dtFooter.listController.timelineComplete -= Callback;
                        isPlaying = false;
                    };
                    _dtFooter.listController.timelineComplete += Callback;

                    yield return 0;
                    //「交代打者打席」テキストを表示
                    _dtFooter.listController.AddTimelineTask(param, 1.0f, true);
                    while (isPlaying)
                    {
                        yield return 0;
                    }
                    break;
                }
            }
            if (targetParam != null)
            {
                newlyArrivedTimeline.Remove(targetParam);
            }
        }
        // The remaining entries go back to the queue, then the countdown resumes, the shield from
        // the request is hidden and the footer turns to the Command view over 0.3 seconds.
        _dtFooter.dtRoot.AddNewlyArrivedTimelineTasks(newlyArrivedTimeline);
        _dtFooter.dtRoot.isCountTimer = true;
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
        _dtFooter.ChangeView(DTFooter.View.Command, null, 0.3f);
    }
}
