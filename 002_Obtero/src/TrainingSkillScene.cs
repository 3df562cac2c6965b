/*
 * Runs the screen where a selected skill note is taught to a selected player. Every method reads
 * the shared PlayerSkillState from the player skill service: the selection scenes write the chosen
 * player and note into it, and Setup draws the player, the note, the cost and the decide button
 * from it during InitAsync. OnTapDecide checks the coin balance and, behind a feature switch, may
 * ask for confirmation depending on the league the note was removed in. AttachSkill then sends a
 * Learn or Improve request chosen by the state's use status. On success, OnSuccessRequest switches
 * to the animation scene. Init also opens an explanation board and, during the tutorial, a talk
 * scene whose completion clears the tutorial flags and resumes the character's message.
 */
using UnityEngine;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Common;

public class TrainingSkillScene : TrainingBaseScene
{
#pragma warning disable 649
    [SerializeField]
    private NumberImage _coinNumber;

    [SerializeField]
    private TrainingSkillPlayerDetailPanel _detail;

    [SerializeField]
    private ItemIcon _playerIcon;

    [SerializeField]
    private GameObject _playerNotSelect;

    [SerializeField]
    private GameObject _noteEmpty;

    [SerializeField]
    private GameObject _noteSelect;

    [SerializeField]
    private ItemIcon _noteIcon;

    [SerializeField]
    private GameObject _noteNotSelect;

    [SerializeField]
    private GameObject _costRoot;

    [SerializeField]
    private NumberImage _cost;

    [SerializeField]
    private Button _decideButton;

    [SerializeField]
    private SkillLearnIcon[] _skillIcons;

    [System.Serializable]
    private class SkillLearnIcon
    {
        [SerializeField]
        private UISprite _onSprite;

        [SerializeField]
        private UISprite _offSprite;

        public void Setup(bool isOn)
        {
            _onSprite.gameObject.SetActive(isOn);
            _offSprite.gameObject.SetActive(!isOn);
        }
    }
#pragma warning restore 649

    /// <summary>
    /// Set only when Init starts the tutorial talk, then handed to the animation scene's Param in
    /// OnSuccessRequest.
    /// </summary>
    private bool _isFirstTime;

    public override void Awake()
    {
        // The scene file wired the decide button, and the player's and the note's frames, the help and the wiki link to their handlers (each named after it).
        _decideButton.onClicked = OnTapDecide;
        WireTaps("OnTapPlayerSelect", "OnTapNoteSelect", "OnTapHelp", "OnWikiLinkButtonClick");
        base.Awake();
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_training_skill_top");
    }

    public override void Init()
    {
        base.Init();
        
        TutorialManager.Explanation explanation = TutorialManager.Explanation.SkillNote;

        // The explanation board opens only while the SkillNote explanation is still unread.
        bool hasReadChara = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(explanation);

        if (!hasReadChara)
        {
            ExplanationBoardScene.Open(explanation);
        }
        
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();

        // The tutorial talk needs all three conditions: the state is in the tutorial, the
        // PlayerSkill expansion phase is passed, and a story exists.
        if (state.isInTutorial &&
            MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.PlayerSkill) &&
            state.tutorialStory != null)
        {
            TalkLargeScene.Open(
                state.tutorialStory, 
                OnCompleteTutorial
            );
            // Clearing the flags right after opening means a later Init will not open the talk
            // again. OnCompleteTutorial clears them once more when the talk ends.
            state.isInTutorial = false;
            state.tutorialStory = null;
            _isFirstTime = true;
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // Setup builds the whole view before base.InitAsync receives the completion callback.
        Setup();
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();

        // While a talk scene exists, the character stays hidden and says nothing.
        // OnCompleteTutorial shows it and plays the message afterwards.
        TalkLargeScene talkScene = Beltelio.Singleton<SceneManager>.Instance.GetScene<TalkLargeScene>();
        if (talkScene != null)
        {
            _characterSerif.character.Hide();
            return;
        }
        PlayCharacterMessage();
    }

    private void PlayCharacterMessage()
    {
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
        // With no note chosen yet, the character asks for a note. Otherwise it prompts the user to
        // decide.
        if (state.selectedSkillBook == null)
        {
            PlayCharacterMessage(Localization.instance.Get("training_skill_serif_select_note"));
        }
        else
        {
            PlayCharacterMessage(Localization.instance.Get("training_skill_serif_select_decide"));
        }
    }

    void OnCompleteTutorial()
    {
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
        
        state.isInTutorial = false;
        state.tutorialStory = null;
        _characterSerif.character.Show();

        PlayCharacterMessage();
    }

    void Setup()
    {
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();

        _coinNumber.number = MyUserData.Instance.coin;

        PlayerLargeData player = state.selectedPlayer;
        // The detail panel is shown only when a player is selected.
        _detail.gameObject.SetActive(player != null);

        if (player != null)
        {
            _detail.Setup(player);
            _playerIcon.gameObject.SetActive(true);
            _playerIcon.SetAvatarData(player.avatarId);

            // Same rule as the player list rows: icon i lights when the player has more than i
            // skills, and a null list leaves all of them off.
            for (int i = 0; i < _skillIcons.Length; i++)
            {
                if (player.playerSkills != null &&
                    i < player.playerSkills.Count)
                {
                    _skillIcons[i].Setup(true);
                }
                else
                {
                    _skillIcons[i].Setup(false);
                }
            }

            // With a player, the note frame is available. Whether the note icon or the "not
            // selected" marker shows depends on the selected book below.
            _playerNotSelect.gameObject.SetActive(false);
            _noteSelect.gameObject.SetActive(true);
            _noteEmpty.gameObject.SetActive(false);

            // 装着できない場合は、初期配置と同じ表示にする。
            if (state.selectedSkillBook != null &&
                // 取得済みの所持（効果付与済み）は装着できないので非表示にする。
                state.selectedSkillBook.havingAmount > 0)
            {
                // The note icon appears only for a selected book with havingAmount above zero. A
                // book with none left falls back to the "not selected" look.
                _noteIcon.gameObject.SetActive(true);
                _noteIcon.SetSkillBookData(state.selectedSkillBook, 1);
                _noteNotSelect.gameObject.SetActive(false);
            }
            else
            {
                _noteIcon.gameObject.SetActive(false);
                _noteNotSelect.gameObject.SetActive(true);
            }
        }
        else
        {
            // Without a player, no note can be chosen: the empty note frame shows and every note
            // marker is hidden.
            _playerIcon.gameObject.SetActive(false);
            _playerNotSelect.gameObject.SetActive(true);
            _noteSelect.gameObject.SetActive(false);
            _noteEmpty.gameObject.SetActive(true);
            _noteIcon.gameObject.SetActive(false);
            _noteNotSelect.gameObject.SetActive(false);
        }

        // プレイヤー情報と、スキルノート情報が正常に取得できる場合。
        if (player != null &&
            state.selectedSkillBook != null &&
            state.selectedSkillBook.havingAmount > 0)
        {
            // Cost and decide are offered only when a player is chosen and the book exists with
            // havingAmount above zero, the same condition OnTapDecide rechecks. When the detail
            // panel runs the callback, an overrideIndex of 0 resets the note area to its
            // unselected look and hides cost and decide.
            _detail.SetSkillBookData(
                state.selectedSkillBook,
                state.overrideIndex,
                () =>
                {
                    // 装着できない場合は、初期配置と同じ表示にする。
                    if (state.overrideIndex == 0)
                    {
                        _noteEmpty.gameObject.SetActive(false);
                        _noteIcon.gameObject.SetActive(false);
                        _noteNotSelect.gameObject.SetActive(true);
                        _costRoot.gameObject.SetActive(false);
                        _decideButton.gameObject.SetActive(false);
                    }
                }
            );

            _costRoot.gameObject.SetActive(true);
            // The cost shown is the master data's skillConvertCoin, the same price OnTapDecide
            // compares against the user's coin.
            _cost.SetNumber(state.selectedSkillBook.master.skillConvertCoin);
            _decideButton.gameObject.SetActive(true);
        }
        else
        {
            _costRoot.gameObject.SetActive(false);
            _decideButton.gameObject.SetActive(false);
        }
    }

    public void OnTapHelp()
    {
        // Opens the help page at the section about character skills.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(
            Obtero.Models.Data.HelpSectionLargeData.AnchorName.AboutCharaSkill,
            true
        );
    }

    public void OnTapPlayerSelect()
    {
        // No param is passed to either selection scene. TrainingSkillSelectNoteScene returns its
        // pick by writing PlayerSkillState.selectedSkillBook and going back.
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TrainingSkillSelectPlayerScene>(null, true);
    }

    public void OnTapNoteSelect()
    {
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TrainingSkillSelectNoteScene>(null, true);
    }

    /// <summary>
    /// Given to the coin shortage dialog as its callback, so the coin display can be refreshed from
    /// MyUserData.
    /// </summary>
    private void UpdateCoinView()
    {
        _coinNumber.SetNumber(MyUserData.Instance.coin);
    }

    public void OnTapDecide()
    {
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
        PlayerLargeData player = state.selectedPlayer;
        Obtero.Models.Data.UserSkillBookData skillBook = state.selectedSkillBook;
        
        // Same guard as Setup: without a player or a usable book, tapping does nothing.
        if (player == null ||
            skillBook == null ||
            skillBook.havingAmount <= 0)
        {
            return;
        }

        int price = skillBook.master.skillConvertCoin;
        
        // Not enough coin, for example a price of 500 with 300 coin, opens the shortage dialog
        // with both amounts and attaches nothing.
        if (MyUserData.Instance.coin < price)
        {
            PurchaseLogic.Instance.OpenCoinShortageDialog(
                PurchaseLogic.PurchaseType.ExtensionAttach,
                price,
                MyUserData.Instance.coin,
                UpdateCoinView
            );
            return;
        }
        
        // With the strict popup function off, the note is attached with no league check.
        if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Skill_Remover_Strict_Popup))
        {
            AttachSkill();
            return;
        }

        // A note removed in FirstLeague is checked against ChallengeLeague's maximum total
        // ability, and one removed in ChallengeLeague against MiddleLeague's. A player at or below
        // that maximum gets a confirmation: with a maximum of 1000, ability 950 confirms and 1050
        // attaches directly. Missing league data, or any other removedLeagueId, attaches directly.
        LeagueMinimumData prevLeague = null;
        if (skillBook.removedLeagueId == (int)LeagueMinimumData.LeagueClass.FirstLeague)
        {
            prevLeague = MasterDataManager.GetLeagueData((int)LeagueMinimumData.LeagueClass.ChallengeLeague);
            if (prevLeague != null &&
                player.GetLeagueSyncTotalAbility() <= prevLeague.maxTotalAbility)
            {
                SkillnoteAttachConfirm(skillBook.removedLeagueId);
            }
            else
            {
                AttachSkill();
            }
        }
        else if (skillBook.removedLeagueId == (int)LeagueMinimumData.LeagueClass.ChallengeLeague)
        {
            prevLeague = MasterDataManager.GetLeagueData((int)LeagueMinimumData.LeagueClass.MiddleLeague);
            if (prevLeague != null &&
                player.GetLeagueSyncTotalAbility() <= prevLeague.maxTotalAbility)
            {
                SkillnoteAttachConfirm(skillBook.removedLeagueId);
            }
            else
            {
                AttachSkill();
            }
        }
        else
        {
            AttachSkill();
        }
    }

    /// <summary>
    /// The localized message takes the removal league's name as its format argument. Yes calls
    /// AttachSkill, and No closes without a request.
    /// </summary>
    private void SkillnoteAttachConfirm(int leagueId)
    {
        string title = Localization.instance.Get("training_skill_strict_league_title");
        string message = Localization.instance.Get("training_skill_strict_league_message");
        
        LeagueMinimumData league = MasterDataManager.GetLeagueData(leagueId);
        if (league != null)
        {
            message = string.Format(message, league.name);

            DialogWindow.Open(
                title,
                message,
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, AttachSkill, SeId.OK),
                null,
                false
            );
        }
    }

    private void AttachSkill()
    {
        Obtero.Models.State.PlayerSkillState state = Obtero.Service.PlayerSkillServiceGenerated.New().GetState();
        PlayerLargeData player = state.selectedPlayer;

        // New sends Learn with no replaced skill, and Update sends Improve. Override sends Learn
        // with the skill in slot overrideIndex - 1, because overrideIndex counts slots from 1: an
        // index of 2 replaces playerSkills[1]. Any other status sends no request.
        switch (state.skillNoteUseStatus)
        {
            case Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus.New:
                Obtero.Service.PlayerSkillServiceGenerated.New().Learn(
                    player.id,
                    state.selectedSkillBook.skillBookId,
                    state.selectedSkillBook.id,
                    null,
                    OnSuccessRequest,
                    OnFailureRequest
                );
                break;
            case Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus.Update:
                Obtero.Service.PlayerSkillServiceGenerated.New().Improve(
                    player.id,
                        state.selectedSkillBook.skillBookId,
                    state.selectedSkillBook.id,
                    OnSuccessRequest,
                    OnFailureRequest
                );
                break;
            case Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus.Override:
                Obtero.Service.PlayerSkillServiceGenerated.New().Learn(
                    player.id,
                    state.selectedSkillBook.skillBookId,
                    state.selectedSkillBook.id,
                    player.playerSkills[state.overrideIndex - 1].skillId,
                    OnSuccessRequest,
                    OnFailureRequest
                );
                break;
            default:
                break;
        }
    }

    private void OnWikiLinkButtonClick()
    {
        DialogWindow.Open(
            Localization.instance.Get("confirm"),
            Localization.instance.Get("transition_to_out_of_app_confirm_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () => { OpenLink(string.Empty); }, SeId.None),
            null,
            true
        );
    }


    /// <summary>
    /// Receives the result of Learn or Improve. Under the alpha shield's callback, it builds the
    /// animation scene's Param from the result plus _isFirstTime and changes scene.
    /// </summary>
    void OnSuccessRequest(
        Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus status,
        PlayerLargeData beforePlayerData,
        UserSkillBookData useSkillBookData,
        PlayerSkillData afterSkillData,
        int overrideIndex,
        Obtero.Models.State.PlayerSkillState.OnCompleteAnimation onCompleteAnimation)
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayAlphaShield(
            1.0f,
            0.3f,
            () =>
            {
                TrainingSkillAnimationScene.Param param = new TrainingSkillAnimationScene.Param(
                    status,
                    beforePlayerData,
                    useSkillBookData,
                    afterSkillData,
                    overrideIndex,
                    _isFirstTime,
                    onCompleteAnimation);

                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TrainingSkillAnimationScene>(param);

                // 装着できない場合は、初期配置と同じ表示にする。
                if (useSkillBookData == null ||
                // 取得済みの所持（効果付与済み）は装着できないので非表示にする。
                useSkillBookData.havingAmount <= 0)
                {
                    // Once the used book is gone or has no copies left, the note area returns to
                    // its unselected look and cost and decide are hidden.
                    _noteEmpty.gameObject.SetActive(false);
                    _noteIcon.gameObject.SetActive(false);
                    _noteNotSelect.gameObject.SetActive(true);
                    _costRoot.gameObject.SetActive(false);
                    _decideButton.gameObject.SetActive(false);
                }
            });
    }

    /// <summary>
    /// Request failures are passed to SystemMessageManager along with the response metadata.
    /// </summary>
    void OnFailureRequest(Obtero.Models.Data.Metadata meta)
    {
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return NaviType.NaviWithBack;
    }
}
