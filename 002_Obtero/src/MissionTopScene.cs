/*
 * Runs the mission top scene: one neighbour controller per master neighbour, each showing the
 * mission the server lists for its seat. InitAsync requests the mission list and holds back
 * base.InitAsync until that request succeeds or fails. Tapping a neighbour opens the shared
 * MissionContent panel, and its decide button either follows the mission link or completes the
 * mission on the server. A completion runs a chain of MissionContent states, from the award
 * through the neighbour experience, where each step starts the next from its callback. After that
 * the neighbour is hidden or the list is fetched again. Back and scene teardown work from the same
 * fields, which are set as the chain moves on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

public class MissionTopScene : SceneRoot
{
    [SerializeField]
    private List<NeighborController> _neighborControllerList;

    [SerializeField]
    private Fukidashi _fukidashi;

    [SerializeField]
    private MissionContent _missionContent;

    [SerializeField]
    private GameObject _cover;

    [SerializeField]
    private Animation _coverAnimation;

    [SerializeField]
    private Animation _owner;

    /// <summary>
    /// The owner plays one of these idle clips, chosen at random each time the scene starts.
    /// </summary>
    private static readonly string[] _randomAnimationArray = new string[]
    {
        "OwnerIdle1",
        "OwnerIdle2",
    };

    /// <summary>
    /// Holds the InitAsync callback until the first list response arrives. It is cleared after use,
    /// so later list refreshes do not run base.InitAsync again.
    /// </summary>
    System.Action _onCompleteAtInitAsync;

    /// <summary>
    /// Read by GetNaviType whenever SetupGlobalNavi runs. OnlyBack is set while the mission panel
    /// is open, and NaviWithBack when it is closed.
    /// </summary>
    private CommonScene.NaviType _currentNaviType = CommonScene.NaviType.NaviWithBack;

    /// <summary>
    /// relativeScenes has to be set before base.Awake. The controllers are created from the
    /// Resources prefab as children of this object and named after their seat position, for example
    /// _neighbor3.
    /// </summary>
    public override void Awake ()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file held a neighbour at each seat the neighbours take.
        foreach (NeighborLargeData neighbor in MasterDataManager.neighbors)
        {
            var controller = Instantiate (Resources.Load<NeighborController> ("NeighborController"), transform);
            controller.name = "_neighbor" + neighbor.position;
            controller.neighborPosition = neighbor.position;
            _neighborControllerList.Add (controller);
        }
        // The scene file held the mission panel hidden until a neighbour is tapped, and wired each button's tap to its handler (the button named after it).
        _missionContent.gameObject.SetActive (false);
        WireTaps("OnTapNeighborListButton", "OnTapExplanationBoardButton", "OnTapRecordPlayerButton");
        base.Awake ();
    }

    public override void Init ()
    {
        base.Init ();
    }

    /// <summary>
    /// Hides every neighbour until the list arrives; OnSuccessList then sets up those that have a
    /// mission.
    /// </summary>
    public override void InitAsync (System.Action onComplete)
    {
        foreach (var item in _neighborControllerList)
        {
            item.gameObject.SetActive (false);
        }

        _onCompleteAtInitAsync = onComplete;

        MissionServiceGenerated.New ().List (OnSuccessList, OnFailureService);
    }

    /// <summary>
    /// Shows the greeting at once if the mission explanation was read before. Otherwise the
    /// explanation board opens first, with StartSceneInternal as its callback.
    /// </summary>
    public override void StartScene ()
    {
        base.StartScene ();

        _owner.Play (_randomAnimationArray[Random.Range (0, _randomAnimationArray.Length)]);

        if (Singleton<TutorialManager>.Instance.HasReadExplanation (TutorialManager.Explanation.Mission))
        {
            StartSceneInternal ();
        }
        else
        {
            StartCoroutine (CoOpenExplanationBoard ());
        }
    }

    /// <summary>
    /// Before a successful list, or when the list is empty, the owner says the no-mission line. The
    /// speaker name is taken from MasterDataManager.npcs[121].
    /// </summary>
    private void StartSceneInternal ()
    {
        // 挨拶セリフ
        var serif = _missionInfoDataList != null && _missionInfoDataList.Count > 0 ? Localization.instance.Get ("mission_owner_serif_has_mission") : Localization.instance.Get ("mission_owner_serif_has_no_mission");
        _fukidashi.Play (serif, MasterDataManager.npcs[121].name, 0.02f, false, Fukidashi.FukidashiColor.Brown);
        StartCoroutine (HideFukidashi ());
    }

    /// <summary>
    /// Waits one frame before opening the board.
    /// </summary>
    IEnumerator CoOpenExplanationBoard ()
    {
        yield return null;

        ExplanationBoardScene.Open (new ExplanationBoardScene.SceneParam (
            TutorialManager.Explanation.Mission,
            StartSceneInternal,
            0.1f));
    }

    /// <summary>
    /// ちょっとしたら吹き出しは隠れる
    /// </summary>
    /// <returns>The fukidashi.</returns>
    private IEnumerator HideFukidashi ()
    {
        yield return new WaitForSeconds (3f);
        _fukidashi.Hide ();
    }

    private List<MissionInfoData> _missionInfoDataList;

    /// <summary>
    /// Also used for each refresh after a completion, so this code must cope with a list that
    /// replaces the previous one.
    /// </summary>
    private void OnSuccessList (List<MissionInfoData> missionList)
    {
        _missionInfoDataList = missionList;

        var readData = ReadData.Load ("missionData");
        var readDataCompleted = ReadData.Load ("missionCompletedData");

        // The predicate is true for a stored id that no listed mission's progress has, so Unread
        // gets the ids of missions no longer in the list.
        readData.Unread (m =>
        {
            return missionList.Find (mm => mm.userMissionProgress.id == m) == null;
        });
        readDataCompleted.Unread (m =>
        {
            return missionList.Find (mm => mm.userMissionProgress.id == m) == null;
        });

        bool showNeighbor = true;

        // Each mission goes to the controller at its neighbour's seat; a mission with no
        // controller at that seat is skipped. Tapping a controller opens the content panel for its
        // mission.
        foreach (var missionInfoData in missionList)
        {
            var controller = _neighborControllerList.Find (m => m.neighborPosition == missionInfoData.userNeighbor.neighbor.position);

            // The neighbour remembered after a completion stays visible if the new list still has
            // a mission for it, and is hidden otherwise.
            if (_neighborToHide != null && missionInfoData.userNeighbor.neighborId == _neighborToHide.neighborId)
            {
                showNeighbor = false;
            }

            if (controller != null)
            {
                controller.Setup (missionInfoData, data =>
                {
                    StartCoroutine (CoShowContent (data));
                });
            }
        }

        if (_neighborToHide != null && showNeighbor)
        {
            _neighborToHide.Hide ();
        }

        // Finishes scene initialization on the first response only.
        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync (_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    /// <summary>
    /// True from StartAward until FinishNeighborExp closes the panel; Back is ignored while it is
    /// set.
    /// </summary>
    private bool _isInAwardSequence;

    /// <summary>
    /// サービスの取得に失敗した時
    /// </summary>
    /// <param name="metadata">Metadata.</param>
    private void OnFailureService (Metadata metadata)
    {
        // Even when the request fails, initialization still completes so the scene does not wait
        // forever.
        Singleton<SystemMessageManager>.Instance.HandleError (metadata);

        if (_onCompleteAtInitAsync != null)
        {
            base.InitAsync (_onCompleteAtInitAsync);
            _onCompleteAtInitAsync = null;
        }
    }

    /// <summary>
    /// _tutorialStory is filled by a single completion and cleared once its talk closes.
    /// _neighborToHide is set only when a completion asks for a refetch.
    /// </summary>
    private StoryData _tutorialStory;
    NeighborController _neighborToHide;

    private List<UserGiftLargeData> _overflowUserGifts;

    /// <summary>
    /// 再取得するか否か
    /// </summary>
    private bool _needRefetch;

    /// <summary>
    /// Set when the opened mission is cleared, bulk completion is enabled and the mission is
    /// cumulative. It picks the cumulative hide states later on.
    /// </summary>
    private bool _isCumulateClear;

    /// <summary>
    /// Shows the cover and the panel and switches the navigation to back only before choosing the
    /// state. The progress is marked read only after SetState has been given the data.
    /// </summary>
    private IEnumerator CoShowContent (MissionInfoData missionInfoData)
    {
        ShowCover ();

        if (MyUserData.Instance.mainPlayer != null)
        {
            _missionContent.SetUp (MyUserData.Instance.mainPlayer.name);
        }
        _missionContent.gameObject.SetActive (true);
        _currentNaviType = CommonScene.NaviType.OnlyBack;
        SetupGlobalNavi ();

        // セットした直後は次のフレームに動くようにしているので１フレーム待つ
        yield return null;

        _isCumulateClear = false;
        MissionContent.State state;
        // Cleared missions open in the completed view, or in the cumulative completed view when
        // bulk completion is on and the mission is cumulative. Missions that are not cleared open
        // in the normal view.
        if (missionInfoData.userMissionProgress.IsCleared ())
        {
            //クリアしていた時
            if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete))
            {
                _isCumulateClear = MasterDataManager.IsCumulateMission (missionInfoData.mission.missionContentId);
                state = _isCumulateClear ? MissionContent.State.ShowCumulateCompletedContent : MissionContent.State.ShowCompletedContent;
            }
            else
            {
                state = MissionContent.State.ShowCompletedContent;
            }
        }
        else
        {
            state = MissionContent.State.ShowContent;
        }

        _missionContent.SetState (missionInfoData, state, null, null, OnDecideButtonTapped);

        missionInfoData.userMissionProgress.Read ();
    }

    /// <summary>
    /// ミッションコンテンツで進むボタンや報酬をを受け取るボタンなどでよばれるデリゲート
    /// </summary>
    /// <param name="inProgressData">報酬受け取りの場合,受け取ったmissionInfoDataが入る.</param>
    /// <param name="isBulk">If set to <c>true</c> is bulk.</param>
    private void OnDecideButtonTapped (MissionInfoData inProgressData, bool isBulk)
    {
        // A mission that is not cleared just follows its link. A cleared one is completed in bulk
        // when the panel asks for it and the feature is on, and singly in every other case.
        if (inProgressData.userMissionProgress.IsCleared ())
        {
            if (ApplicationLogic.IsEnableGameFunction (ApplicationLogic.GameFunction.Enable_Bulk_Mission_Complete))
            {
                if (isBulk)
                {
                    BulkCompleteMission (inProgressData);
                }
                else
                {
                    if (_isCumulateClear)
                    {
                        var expiredAtDate = inProgressData.userMissionProgress.expiredAt;

                        if (expiredAtDate.HasValue)
                        {
                            // 日付取得
                            var remainingDate = Beltelio.Util.DateTimeUtil.RemainingTimeNumber (inProgressData.userMissionProgress.expiredAt.Value);

                            // 期限が過ぎていたら確認表示させる
                            if (remainingDate == "0")
                            {
                                // A remaining-time number of "0" means the expiry has passed, so a
                                // confirm dialog comes first. No closes it without completing, and
                                // Yes completes.
                                DialogWindow.Open (
                                    Localization.instance.Get ("confirm"),
                                    Localization.instance.Get ("mission_expired_receive_message"),
                                    new Button.ButtonParams (Button.CommonButtonSpriteName.No, null, SeId.Cancel),
                                    new Button.ButtonParams (Button.CommonButtonSpriteName.Yes, () => {
                                        CompleteMission(inProgressData);
                                    }, SeId.OK));
                            }
                            else
                            {
                                CompleteMission (inProgressData);
                            }
                        }
                        else
                        {
                            CompleteMission (inProgressData);
                        }
                    }
                    else
                    {
                        CompleteMission (inProgressData);
                    }
                }
            }
            else
            {
                CompleteMission (inProgressData);
            }
        }
        else
        {
            OpenLink (inProgressData.mission.missionContent.link);
        }
    }

    /// <summary>
    /// On a response that arrives after the scene is destroyed, the callback returns at once.
    /// Otherwise it drops the completed mission from the local list and the user's progress list,
    /// keeps the story, the overflow gifts and the refetch flag, and starts the award.
    /// </summary>
    private void CompleteMission (MissionInfoData inProgressData)
    {
        MissionServiceGenerated.New ().Complete (
            inProgressData.mission.id,
            (completed, story, gifts, needRefetch) =>
        {
            if (isDestroiedObject)
                return;

            if (_missionInfoDataList != null)
            {
                var index = _missionInfoDataList.FindIndex (m => m.mission.id == completed.mission.id);
                if (index != -1)
                {
                    _missionInfoDataList.RemoveAt (index);
                }

                // The user's progress entry is removed only when the local list exists.
                index = MyUserData.Instance.userMissionProgresses.FindIndex (m => m.missionId == completed.mission.id);
                if (index != -1)
                {
                    MyUserData.Instance.userMissionProgresses.RemoveAt (index);
                }
            }

            _tutorialStory = story;
            _overflowUserGifts = gifts;
            _needRefetch = needRefetch;
            StartAward (completed);
        }, OnFailureService);
    }

    /// <summary>
    /// The mission to remove is matched by the tapped mission's id, not by the id in the response.
    /// The story and gift fields are left as they are.
    /// </summary>
    private void BulkCompleteMission (MissionInfoData inProgressData)
    {
        MissionServiceGenerated.New ().BulkComplete (
            inProgressData.mission.id,
            (completed, needRefetch) =>
        {
            if (isDestroiedObject)
                return;

            if (_missionInfoDataList != null)
            {
                var index = _missionInfoDataList.FindIndex (m => m.mission.id == inProgressData.mission.id);
                if (index != -1)
                {
                    _missionInfoDataList.RemoveAt (index);
                }

                index = MyUserData.Instance.userMissionProgresses.FindIndex (m => m.missionId == inProgressData.mission.id);
                if (index != -1)
                {
                    MyUserData.Instance.userMissionProgresses.RemoveAt (index);
                }
            }

            _needRefetch = needRefetch;
            StartAward (completed);
        }, OnFailureService);
    }

    /// <summary>
    /// 報酬もらった演出開始
    /// </summary>
    private void StartAward (MissionInfoData completedMissionInfoData)
    {
        // Hides the content panel, then shows the award. Once the award is shown it opens the gift
        // popup, and when it finishes it starts the neighbour experience step.
        _isInAwardSequence = true;
        var nextState = _isCumulateClear ? MissionContent.State.HideCumulateContent : MissionContent.State.HideContent;
        _missionContent.SetState (completedMissionInfoData, nextState, () =>
        {
            _missionContent.SetState (completedMissionInfoData, MissionContent.State.ShowAward, OpenGiftPopup, StartNeighborExp);
        });
    }

    private void OpenGiftPopup ()
    {
        // The dialog appears only when some gifts overflowed. The list is cleared on both paths,
        // so the popup cannot open twice for one completion.
        if (_overflowUserGifts == null || _overflowUserGifts.Count <= 0)
        {
            _overflowUserGifts = null;
            return;
        }

        var title = Localization.instance.Get ("practice_result_gift_title");
        var description = Localization.instance.Get ("practice_result_gift_message");
        description = string.Format (description, Localization.instance.Get ("practice_result_gift_reward"));
        var buttonParms = new Button.ButtonParams (Button.CommonButtonSpriteName.Ok, null, SeId.Button);

        _overflowUserGifts = null;
        DialogWindow.Open (title, description, buttonParms);
    }

    /// <summary>
    /// ネイバー経験値演出開始
    /// </summary>
    /// <param name="completedMissionInfoData">Completed mission info data.</param>
    private void StartNeighborExp (MissionInfoData completedMissionInfoData)
    {
        _missionContent.SetState (completedMissionInfoData, MissionContent.State.HideAward, () =>
        {
            _missionContent.SetState (completedMissionInfoData, MissionContent.State.ShowNeighborExp, null, FinishNeighborExp);
        });
    }

    /// <summary>
    /// ネイバー演出終了
    /// </summary>
    /// <param name="completedMissionInfoData">Completed mission info data.</param>
    private void FinishNeighborExp (MissionInfoData completedMissionInfoData)
    {
        _missionContent.SetState (completedMissionInfoData, MissionContent.State.HideNeighborExp, () =>
        {
            HideCover ();
            _missionContent.gameObject.SetActive (false);

            // Controllers that have no neighbour id are skipped, so a null match cannot happen by
            // accident.
            var neighborController = _neighborControllerList.Find (m => m.neighborId != null && m.neighborId == completedMissionInfoData.userNeighbor.neighborId);
            _isInAwardSequence = false;

            _currentNaviType = CommonScene.NaviType.NaviWithBack;
            SetupGlobalNavi ();

            if (_needRefetch)
            {
                _neighborToHide = neighborController;

                if (_tutorialStory != null)
                {
                    TalkLargeScene.Open (_tutorialStory,
                        () =>
                        {
                            // チュートリアルのストーリーを保持しているメンバを内容を削除
                            _tutorialStory = null;
                            MissionServiceGenerated.New ().List (OnSuccessList, OnFailureService);
                        },
                        null,
                        TalkSceneBase.CloseType.Auto,
                        true,
                        null,
                        null,
                        false);
                }
                else
                {
                    MissionServiceGenerated.New ().List (OnSuccessList, OnFailureService);
                }
            }
            else
            {
                if (neighborController != null)
                {
                    neighborController.Hide ();
                }
            }
        });
    }

    /// <summary>
    /// カバーを表示する.
    /// </summary>
    private void ShowCover ()
    {
        _cover.SetActive (true);
        _coverAnimation.Play ("ShowCover");
    }

    /// <summary>
    /// カバーを非表示にする.
    /// </summary>
    private void HideCover ()
    {
        _coverAnimation.Play ("HideCover");
        _cover.SetActive (false);
    }

    /// <summary>
    /// Drops any pending init callback so a late list response cannot finish initialization of a
    /// scene that is being torn down.
    /// </summary>
    public override void Format ()
    {
        _onCompleteAtInitAsync = null;

        foreach (var item in _neighborControllerList)
        {
            item.Release ();
        }

        // オブジェ調べ用コンテンツに入っていたら、次のシーンのBGMを流す
        if (_missionContent.gameObject.activeSelf)
        {
            PlayNextSceneBgm ();
        }

        base.Format ();
    }

    private static readonly string[] seperators = new string[]{ "?" };

    /// <summary>
    /// The scene name is the part of the link before the first question mark, so a link like
    /// ShopScene?tab=1 gives ShopScene. A scene whose BGM is Same gets Common instead. Any
    /// exception, such as a null link or a scene of another type, is logged and the BGM is left
    /// unchanged.
    /// </summary>
    private void PlayNextSceneBgm ()
    {
        var link = _missionContent.missionInfoData.mission.missionContent.link;
        try
        {
            var sp = link.Split (seperators, System.StringSplitOptions.None);
            if (sp != null && sp.Length >= 1)
            {
                var sceneName = sp[0];
                var nextScene = (SceneRoot)Singleton<SceneManager>.Instance.GetScene (sceneName);

                if (nextScene != null)
                {
                    var bgmId = nextScene.bgmId;
                    if (bgmId == BgmId.Same)
                        bgmId = BgmId.Common;

                    Singleton<SoundManager>.Instance.PlayBGM (bgmId);
                }
            }
        }
        catch (System.Exception)
        {
            Debug.LogError ("參數不正確:" + link);
        }

    }

    private void OnTapNeighborListButton ()
    {
        Singleton<SceneManager>.Instance.AddScene<NeighborListScene> ();
    }

    private void OnTapExplanationBoardButton ()
    {
        ExplanationBoardHelpWindow.Open (TutorialManager.Explanation.Mission,
            HelpSectionLargeData.AnchorName.AboutChallenge);
    }

    /// <summary>
    /// Draws random BGM ids until it gets one that is not None, not Same and not above 1000, then
    /// plays it.
    /// </summary>
    private void OnTapRecordPlayerButton ()
    {
        var enums = System.Enum.GetValues (typeof(BgmId));
        BgmId randomBgmId;

        do
        {
            randomBgmId = (BgmId)enums.GetValue (Random.Range (0, enums.Length));
        } while (randomBgmId == BgmId.None || randomBgmId == BgmId.Same || (int)randomBgmId > 1000);

        Singleton<SoundManager>.Instance.PlayBGM (randomBgmId);
    }

    public override string GetHeader ()
    {
        return Localization.instance.Get ("header_mission_cafe");
    }

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override CommonScene.HeaderType GetHeaderType ()
    {
        return CommonScene.HeaderType.Title;
    }

    public override bool triggerGC
    {
        get { return true; }
    }

    /// <summary>
    /// Ignored while the panel is destroyed, preparing, talking, animating or in the award chain.
    /// With the panel open, Back hides it with the matching hide state and restores the navigation
    /// and cover; with the panel closed, it leaves the scene.
    /// </summary>
    public override void OnGlobalNaviBack ()
    {
        if (_missionContent.isDestroiedObject ||
            _missionContent.isPrepair ||
            _missionContent.isTalking ||
            _missionContent.GetComponent<Animation> ().isPlaying ||
            _isInAwardSequence)
        {
            return;
        }

        if (_missionContent.gameObject.activeSelf)
        {
            var state = _isCumulateClear == true ? MissionContent.State.HideCumulateContent : MissionContent.State.HideContent;
            _missionContent.SetState (null, state, () =>
            {
                _currentNaviType = CommonScene.NaviType.NaviWithBack;
                SetupGlobalNavi ();
                HideCover ();
                _missionContent.gameObject.SetActive (false);
            });
        }
        else
        {
            Singleton<SceneManager>.Instance.BackScene ();
        }
    }

    protected override CommonScene.NaviType GetNaviType ()
    {
        return _currentNaviType;
    }
}
