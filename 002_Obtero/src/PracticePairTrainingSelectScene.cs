/*
 * Scene where the user picks an optional pair-training partner before starting practice. InitAsync
 * builds the partner list from PracticeState, StartScene restores the saved partner index, and
 * OnPairPlayerSelect toggles the selection, writing the index back to PracticeState and notifying
 * PracticeSelectScene. The start button checks stamina and two total-ability caps, and shows a
 * confirmation window unless the player's id is already stored in PlayerPrefs as checked; then it
 * asks the practice service to prepare the start. Each exit path sets _nextScene and
 * _resetPracticeList before Remove, so OnFadeOutComplete knows which scene to add.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;
using Obtero.Models.Data;
using System.Text;

public class PracticePairTrainingSelectScene : CanFadeSceneRoot
{
    /// <summary>
    /// HandleError treats errors with these ids the same as ApplicationDecide errors: an OK dialog
    /// that returns to the practice list instead of the generic handler.
    /// </summary>
    private static readonly HashSet<int> _handleDataErrors = new HashSet<int>
    {
        9006,
        9005,
    };

    [SerializeField]
    Fukidashi _kantokuFukidashi;

    [SerializeField]
    PlayerFaceListContainer _pairTrainingList;

    [SerializeField]
    GameObject _noPairTrainingPlayer;

    [SerializeField]
    GameObject _startButton;

    [SerializeField]
    private EventCheerViewer _eventCheer;

    enum NextScene : int
    {
        None,
        PracticeFacility,
        PracticeList
    }

    /// <summary>
    /// Separator for the id list stored in PlayerPrefs. Every id is written followed by it, so the
    /// string ends with one, as in "12,34,".
    /// </summary>
    private const char SEPARETER_PLAYER_ID = ',';

    /// <summary>
    /// Set by the exit paths and read once the fade-out ends.
    /// </summary>
    bool _resetPracticeList = false;
    NextScene _nextScene = NextScene.None;

    PracticeSelectScene _practiceSelectScene;

    // 育成限界の時に確認窓を出す際に参照する、表示済みの選手のIDリスト
    List<long> _growthLockMaxPlayerIds;
    // 選手能力値補正の最大値に達した際に確認窓を出す際に参照する、表示済みの選手のIDリスト
    List<long> _playerMaxPlayerIds;


    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's partner list held a partner item prefab.
        _pairTrainingList.SetListItemPrefab(Resources.Load<PracticePairTrainingItem>("PracticePairTrainingItem"));
        // The scene file wired the start button.
        UIButtonMessage start = _startButton.AddComponent<UIButtonMessage>(); start.target = gameObject; start.functionName = "OnStartButtonClick";
        base.Awake();
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Practice;
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_practice_detail");
    }

    public override void Init()
    {
        // The speech bubble stays hidden until the fade-in completes.
        _kantokuFukidashi.gameObject.SetActive(false);
        // Clears the exit target left from any earlier run, so OnFadeOutComplete adds nothing
        // unless an exit path sets it again.
        _nextScene = NextScene.None;
        _resetPracticeList = false;
        base.Init();
    }

    public override void InitAsync(Action onComplete)
    {
        // With fade-in, the cheer panel and start button stay hidden until OnFadeInComplete shows
        // them. Without fade-in, only the cheer panel is set up here.
        if (_isUseFadeIn)
        {
            _eventCheer.gameObject.SetActive(false);
            _startButton.gameObject.SetActive(false);
            _fadeObject.Prewarm();
        }
        else {
            // フェードインが無い場合は表示処理をここで行う
            ShowEventCheer();
        }
                
        PracticeState state = PracticeServiceGenerated.New().GetState();

        // 相方育成している選手データの取得
        var pairTrainingPlayers = state.pairTrainingPlayers;
        // A null or empty partner list shows the no-partner panel instead and clears the list.
        if (pairTrainingPlayers != null && pairTrainingPlayers.Count > 0)
        {
            // 育成なし表示を消す
            _noPairTrainingPlayer.SetActive(false);
            // 育成する相方リストを表示
            _pairTrainingList.gameObject.SetActive(true);
            var playerParamList = new List<ListItemParam>();
            for (int i = 0; i < pairTrainingPlayers.Count; i++)
            {
                PairTrainingPlayerData player = pairTrainingPlayers[i];
                // Each param carries its list position. That position is the index reported to
                // OnPairPlayerSelect and saved in PracticeState.
                var listItemParam = new PracticePairTrainingItem.PairParam(i, player, OnPairPlayerSelect);
                playerParamList.Add(listItemParam);
            }
            _pairTrainingList.Set<PracticePairTrainingItem>(playerParamList, true);
            // Loads faces for every item, from 0 up to the item count.
            _pairTrainingList.LoadAvatarFace(0, _pairTrainingList.items.Count);
            _pairTrainingList.GetScrollView().enabled = false;
        }
        else
        {
            // 育成なし表示
            _noPairTrainingPlayer.SetActive(true);
            _pairTrainingList.Clear();
            _pairTrainingList.gameObject.SetActive(false);
        }
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        // Fetches the practice select scene that receives back-button and partner-change calls.
        // The select, exit and error handlers all use this reference, so they rely on StartScene
        // having run.
        _practiceSelectScene = SceneManager.Instance.GetScene<PracticeSelectScene>();
        _practiceSelectScene.SetBackButtonEvent(OnBackButtonClick);

        //セーブしておいたpairTrainingPlayerIndexをロードする
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();
        int? idx = practiceState.pairTrainingPlayerIndex;
        // A saved index is reused only if it still falls inside the current list. For example, a
        // saved 3 with three partners (0 to 2) is dropped and set to null.
        if (idx.HasValue && idx.Value < _pairTrainingList.items.Count && idx.Value >= 0)
        {
            int index = idx.Value;
            ((PracticePairTrainingItem)_pairTrainingList.items[index]).Select(true);
            _practiceSelectScene.ChangePairTrainingPlayer();
        }
        else
        {
            practiceState.pairTrainingPlayerIndex = null;
        }


        base.StartScene();
    }

    //画面フェードインが完了
    protected override void OnFadeInComplete()
    {
        // テキスト吹き出しをPlayで表示
        _kantokuFukidashi.text = string.Empty;
        // Cleared before activation so no old text shows before Play starts writing.
        _kantokuFukidashi.gameObject.SetActive(true);
        string description = Localization.instance.Get("practice_list_pairtraining_description");
        _kantokuFukidashi.Play(description, string.Empty, 0.02f, false, Fukidashi.FukidashiColor.Brown);

        //開始ボタンが表示
        _startButton.gameObject.SetActive(true);

        ShowEventCheer();

        base.OnFadeInComplete();
    }

    private void ShowEventCheer()
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();
        // Called from InitAsync when there is no fade-in, otherwise from OnFadeInComplete. The
        // panel is hidden when the state has no event cheer.
        if (practiceState.HasEventCheer(false))
        {
            _eventCheer.Setup(practiceState.teamEventCheer);
        }
        else
        {
            _eventCheer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 相方育成選手の選択、または、切り替えを行う
    /// </summary>
    /// <param name="obj"></param>
    private void OnPairPlayerSelect(object obj)
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();
        // The sender is a row index boxed by PracticePairTrainingItem.OnClick. Indexes outside the
        // current list are ignored.
        int newIndex = (int)obj;
        if (newIndex < 0 || _pairTrainingList.items.Count <= newIndex)
        {
            return;
        }

        // 現在の選択肢数より大きい値が保持されている可能性があるのでnullチェック
        int? currentIndex = practiceState.pairTrainingPlayerIndex;
        if (currentIndex.HasValue)
        {
            // A stale index, such as 4 with only two rows, is treated as no selection, so the old
            // row is never looked up.
            if (currentIndex.Value < 0 || _pairTrainingList.items.Count <= currentIndex.Value)
            {
                currentIndex = null;
            }
        }

        // 現在の選択がなければ、クリックした人を選択するだけ
        if (!currentIndex.HasValue)
        {
            ((PracticePairTrainingItem)_pairTrainingList.items[newIndex]).Select(true);

            // 相方育成選手の選択保存
            practiceState.pairTrainingPlayerIndex = newIndex;
            _practiceSelectScene.ChangePairTrainingPlayer();
        }
        else if (currentIndex.Value != newIndex)
        {
            // 現在の選択がある場合；
            // クリックしたインデックスが既存選択のインデックスと違う
            // =新しい選手を選択, 現在の選手を切り替えて選択
            ((PracticePairTrainingItem)_pairTrainingList.items[newIndex]).Select(true);
            ((PracticePairTrainingItem)_pairTrainingList.items[currentIndex.Value]).Select(false);

            // 相方育成選手の選択保存
            practiceState.pairTrainingPlayerIndex = newIndex;
            _practiceSelectScene.ChangePairTrainingPlayer();
        }
        else
        {
            // 現在と同じ選手が選択された場合は選択を解除する
            ((PracticePairTrainingItem)_pairTrainingList.items[currentIndex.Value]).Select(false);

            // 相方育成選手の選択を解除
            practiceState.pairTrainingPlayerIndex = null;
            _practiceSelectScene.CancelPairTrainingPlayer();
        }
    }

    private void OnStartButtonClick()
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();

        // 必要な体力に足りてなかったら回復画面へ推移
        PlayerLargeData player = MyUserData.Instance.practicePlayer;
        // A positive difference means stamina is short: needing 30 with 25 gives 5 and opens
        // recovery. Needing 30 with 30 gives 0 and goes on to the ability checks.
        long diffPhysical = practiceState.practice.necessaryPhysical - MyUserData.Instance.physical;
        if (diffPhysical > 0)
        {
            _practiceSelectScene.RecoveryPhysical();
        }
        else
        {
            // 現在の総合能力値を取得
            int currentTotalAbility = player.GetTotalAbility();
            // 育成制限リーグの総合能力の上限値と、
            // 現在の総合能力値を比較して、確認ダイアログを表示
            LeagueMinimumData leagueData = player.GetGrowthLockLeague();
            // Applies only when the player has a growth-lock league and sits exactly at that
            // league's maxTotalAbility.
            if (leagueData != null && currentTotalAbility == leagueData.maxTotalAbility)
            {
                // Loaded from PlayerPrefs on first need and then kept. SaveCheckPlayerId adds to
                // this same list, so later clicks see new ids without reloading.
                if (_growthLockMaxPlayerIds == null)
                {
                    _growthLockMaxPlayerIds = LoadCheckPlayerId("kwt_practice_alert_checked_id_growth_lock_max");
                }
                // 選手IDチェック
                // 表示したアラートでチェックを入れて、キャッシュに読み
                // 書きしている場合は、表示しない
                if (!_growthLockMaxPlayerIds.Contains(player.id))
                {
                    OpenCheckBoxWindow(player.id, "practice_alert_growth_lock_max_total_ability_title"
                            , "practice_alert_growth_lock_max_total_ability_message", _growthLockMaxPlayerIds
                            , "kwt_practice_alert_checked_id_growth_lock_max");
                    // Starting is left to the window. Its callback goes straight to PrepareStart,
                    // so the player-max check below is not run on that path.
                    return;
                }
            }

            // 能力値補正の上限に達していた場合
            if (currentTotalAbility == player.GetMaxTotalAbilityWithBonus())
            {
                if (_playerMaxPlayerIds == null)
                {
                    _playerMaxPlayerIds = LoadCheckPlayerId("kwt_practice_alert_checked_id_player_max");
                }
                // 選手IDチェック
                // 表示したアラートでチェックを入れて、キャッシュに読み
                // 書きしている場合は、表示しない
                if (!_playerMaxPlayerIds.Contains(player.id))
                {
                    OpenCheckBoxWindow(player.id, "practice_alert_player_max_total_ability_title"
                            , "practice_alert_player_max_total_ability_message", _playerMaxPlayerIds
                            , "kwt_practice_alert_checked_id_player_max");
                    return;
                }
            }

            // Reached when stamina is enough and no alert was shown, either because no cap was hit
            // or because the player's id was already in the checked list.
            PrepareStart(player.id);
        }
    }

    /// <summary>
    /// PageCheckBoxWindowを開いて、チェックされていたら、キャッシュへ記憶します。
    /// </summary>
    /// <param name="playerId">当該選手のID</param>
    /// <param name="titleKey">表示するタイトルのKey名</param>
    /// <param name="messageKey">表示するメッセージのKey名</param>
    /// <param name="playerIdList">キャッシュを参照する選手IDリスト</param>
    /// <param name="playerPrefsKey">当該キャッシュ名</param>
    private void OpenCheckBoxWindow(long playerId, string titleKey, string messageKey
            , List<long> playerIdList, string playerPrefsKey)
    {
        string title = Localization.instance.Get(titleKey);
        string message = Localization.instance.Get(messageKey);
        string checkMessage = Localization.instance.Get("practice_alert_check_message");

        CheckBoxWindow.WindowParam windowParam =
                new CheckBoxWindow.WindowParam(title, message, checkMessage
                , delegate(bool isChecked)
                {
                    // If this scene has been destroyed by the time the window answers, the
                    // callback does nothing.
                    if (this.isDestroiedObject)
                    {
                        return;
                    }
                    if (isChecked)
                    {
                        // Only a ticked box records the player; the start goes ahead either way.
                        SaveCheckPlayerId(playerId, playerIdList, playerPrefsKey);
                    }
                    PrepareStart(playerId);
                }
                , null
                , new Button.ButtonParams("btn_txt_yes", null, SeId.OK)
                , new Button.ButtonParams("btn_txt_no", null, SeId.Cancel));
        SceneManager.Instance.AddScene<CheckBoxWindow>(null, windowParam);
    }

    private List<long> LoadCheckPlayerId(string playerPrefsKey)
    {
        var idList = new List<long>();
        // 育成時チェックした選手IDリストをキャッシュから取得
        string cachedIds = string.Empty;
        if (PlayerPrefs.HasKey(playerPrefsKey))
        {
            cachedIds = PlayerPrefs.GetString(playerPrefsKey);
        }
        if (!string.IsNullOrEmpty(cachedIds))
        {
            string[] ids = cachedIds.Split(SEPARETER_PLAYER_ID);
            foreach (var idStr in ids)
            {
                long id;
                // Splitting "12,34," gives "12", "34" and an empty piece. The empty piece is
                // skipped, and an id is kept only if it parses as a long and MyUserData still has
                // that player.
                if (!string.IsNullOrEmpty(idStr)
                        && long.TryParse(idStr, out id)
                        && MyUserData.Instance.GetPlayer(id) != null)
                {
                    idList.Add(id);
                }
            }
        }
        // Empty when the key is missing or holds an empty string.
        return idList;
    }

    private void SaveCheckPlayerId(long playerId, List<long> playerIdList, string playerPrefsKey)
    {
        // An id already in the list writes nothing.
        if (playerIdList.Contains(playerId))
        {
            return;
        }

        playerIdList.Add(playerId);
        // キャッシュに入れて、保存する
        var buf = new StringBuilder();
        // The whole list is rewritten each time, so ids that LoadCheckPlayerId dropped also vanish
        // from storage. For example, [12] plus 34 stores "12,34,".
        foreach (var id in playerIdList)
        {
            buf.Append(id.ToString());
            buf.Append(SEPARETER_PLAYER_ID);
        }
        PlayerPrefs.SetString(playerPrefsKey, buf.ToString());
        // Writes to disk now rather than waiting for the application to quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 育成準備をする
    /// </summary>
    private void PrepareStart(long playerId)
    {
        // 練習開始前の準備を行い、成功したらシーン遷移を行う
        PracticeService service = PracticeServiceGenerated.New();
        PracticeState state = service.GetState();

        long? pairTrainingUserId = null;
        // A partner user id is sent only when the state has pair training on; otherwise it is
        // null.
        if (state.isPairTraining)
        {
            pairTrainingUserId = state.pairTrainingPlayer.userId;
        }
        // On success it moves to PracticeScene and switches the BGM. On failure it clears
        // _nextScene, so a later fade-out adds no scene, and passes the error to HandleError.
        service.PrepareStart(state.practice.id, playerId, state.selectedUserFacilityIds, pairTrainingUserId, () =>
            {
                //成功したら画面遷移
                StartTransition(typeof(PracticeScene));
                Singleton<SoundManager>.Instance.PlayBGM(BgmId.Practice);
            }
            , (m) =>
            {
                //エラー処理
                _nextScene = NextScene.None;
                HandleError(m);
            });
    }

    /// <summary>
    /// エラー処理
    /// </summary>
    /// <param name="metadata"></param>
    private void HandleError(Metadata metadata)
    {
        // データのエラーの場合 or 端末で取得可能なエラーの場合は、ダイアログを表示して選択一覧に戻す
        if (metadata.error != null &&
            (metadata.error.actionType == ErrorData.ActionType.ApplicationDecide ||
             _handleDataErrors.Contains(metadata.error.id)))
        {
            // The dialog's OK runs BackToPracticeListScene. Other errors, including a response
            // with no error data, go to the generic handler.
            SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), metadata.message,
                                                     SystemMessageManager.DialogButtonType.Ok, BackToPracticeListScene);
        }
        else
        {
            SystemMessageManager.Instance.HandleError(metadata);
        }
    }

    private void BackToPracticeListScene()
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();

        // Clears the saved partner and detaches this scene's back handler before removal.
        practiceState.pairTrainingPlayerIndex = null;

        // 練習一覧シーンに戻る
        _practiceSelectScene.SetBackButtonEvent(null);
        _practiceSelectScene.CancelPairTrainingPlayer();
        // PracticeList together with the reset flag makes OnFadeOutComplete request a fresh list.
        _nextScene = NextScene.PracticeList;
        _resetPracticeList = true;
        // Fade-out is turned on before Remove; the scene to open next is chosen in
        // OnFadeOutComplete.
        _isUseFadeOut = true;
        Remove();
    }

    public void OnBackButtonClick()
    {
        PracticeState practiceState = PracticeServiceGenerated.New().GetState();

        practiceState.pairTrainingPlayerIndex = null;

        _practiceSelectScene.CancelPairTrainingPlayer();
        _practiceSelectScene.SetBackButtonEvent(null);

        _isUseFadeOut = true;
        //バックでは選手情報はいじってないので
        _nextScene = NextScene.PracticeFacility;
        _resetPracticeList = false;
        Remove();
    }

    // フェードアウト終了後
    protected override void OnFadeOutComplete()
    {
        // None adds no scene, as after a successful start or a failed prepare.
        switch (_nextScene)
        {
            case NextScene.PracticeList:
                PracticeListScene practicePlayerListScene = SceneManager.Instance.GetScene<PracticeListScene>();
                PracticeListScene.SceneParam param = new PracticeListScene.SceneParam();
                // isResetList is false only when a PracticeListScene already exists and no reset
                // was asked for.
                param.isResetList = _resetPracticeList || practicePlayerListScene == null;
                SceneManager.Instance.AddScene<PracticeListScene>(null, param); // リストを再リクエスト
                break;

            case NextScene.PracticeFacility:
                // 施設選択シーンに戻る
                SceneManager.Instance.AddScene<PracticeFacilityScene>();
                break;
        }
        base.OnFadeOutComplete();
    }

    public override void Format()
    {
        // Drops the select scene reference set in StartScene.
        _practiceSelectScene = null;
        base.Format();
    }

}
