/*
 * Runs the screen where the main player removes one of their skills for a coin cost and one note
 * item. Setup draws the skill slots and hides the cost and decide button. Picking a skill shows
 * its cost and the button. Deciding asks for confirmation, then RemoveSkill checks notes and coins
 * and sends the request. On success the removal animation and a success dialog play, and closing
 * the dialog clears the selection and redraws. Init also opens the first-time explanation and any
 * pending tutorial story.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using Obtero.Common;
using Obtero.Service;

public class TrainingSkillRemoveScene : TrainingBaseScene
{
    const int NOTE_ITEM_ID = 330001; // アイテムマスタのノートのID
    const int COST_ITEM_COUNT = 1;  // 		1品

    [SerializeField]
    NumberImage _coinNumber;

    [SerializeField]
    NumberImage _itemNumber;

    [SerializeField]
    TrainingRemoveSkillPlayerDetailPanel _detail;

    [SerializeField]
    ItemIcon _playerIcon;

    [SerializeField]
    GameObject _playerNotSelect;

    [SerializeField]
    GameObject _costCoinRoot;

    [SerializeField]
    NumberImage _costCoin;

    [SerializeField]
    GameObject _costItemRoot;

    [SerializeField]
    NumberImage _costItem;

    [SerializeField]
    Button _decideButton;

    /// <summary>
    /// One indicator per skill slot; Setup lights as many as the player has skills.
    /// </summary>
    [SerializeField]
    SkillLearnIcon[] _skillIcons = null;

    [SerializeField]
    TrainingSkillRemoveAnimation _removeAnim;


    /// <summary>
    /// A pair of sprites of which exactly one is shown: on for an occupied slot, off for an empty
    /// one.
    /// </summary>
    [System.Serializable]
    class SkillLearnIcon
    {
        [SerializeField]
        UISprite _onSprite;
        [SerializeField]
        UISprite _offSprite;

        public void Setup(bool isOn)
        {
            _onSprite.gameObject.SetActive(isOn);
            _offSprite.gameObject.SetActive(!isOn);
        }
    }

    PlayerSkillData _selectedPlayerSkillData = null;   // 選択中のスキルデータ
    /// <summary>
    /// Coin cost of the selected skill, written by GetSkillRemoveCoin and compared against the
    /// player's coins in RemoveSkill.
    /// </summary>
    int _skillRemoveCoin = 0;

    public override void Awake()
    {
        // The scene file wired the decide button with a message to this root (its onClicked goes when it is hidden).
        UIButtonMessage m = _decideButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapDecide";
        base.Awake();
        // as the scene file wired: the help button
        WireTaps("OnTapHelp");
    }

    public override string GetHeader()
    {
        return Localization.instance.Get(TextData.ID.header_training_remove_skill);
    }

    /// <summary>
    /// The tutorial story opens only once: its state flags are cleared as it opens, and cleared
    /// again in OnCompleteTutorial.
    /// </summary>
    public override void Init()
    {
        base.Init();

        var tutoexplain = TutorialManager.Explanation.RemoveSkill;
        var hasRead = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(tutoexplain);

        if (!hasRead)
        {
            // 説明画面起動
            ExplanationBoardScene.Open(tutoexplain);
        }

        // チュートリアル処理もここで
        PlayerSkillState state = PlayerSkillService.New().GetState();
        if (state.isInTutorial)
        {
            if (MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.PlayerSkill))
            {
                // チュートリアル開始
                if (state.tutorialStory != null)
                {
                    TalkLargeScene.Open(state.tutorialStory, OnCompleteTutorial);
                    state.isInTutorial = false;
                    state.tutorialStory = null;
                }
            }
        }
    }

    /// <summary>
    /// The screen is drawn before onComplete is handed to the base class.
    /// </summary>
    public override void InitAsync(System.Action onComplete)
    {
        Setup();
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// While a talk scene is open, the guide character is hidden. OnCompleteTutorial, which the
    /// tutorial story calls at its end, shows the character and plays the message.
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();

        TalkLargeScene talkLargeScene = Beltelio.Singleton<SceneManager>.Instance.GetScene<TalkLargeScene>();
        if (talkLargeScene != null)
        {
            _characterSerif.character.Hide();
        }
        else
        {
            PlayCharacterMessage();
        }
    }

    /// <summary>
    /// The prompt follows the shared state: the note prompt when no skill book is selected,
    /// otherwise the decide prompt.
    /// </summary>
    void PlayCharacterMessage()
    {
        PlayerSkillState state = PlayerSkillService.New().GetState();
        if (state.selectedSkillBook == null)
        {
            PlayCharacterMessage(Localization.instance.Get(TextData.ID.training_skill_serif_remove_note));
        }
        else
        {
            PlayCharacterMessage(Localization.instance.Get(TextData.ID.training_skill_serif_select_decide));
        }
    }

    void OnCompleteTutorial()
    {
        PlayerSkillState state = PlayerSkillService.New().GetState();
        state.isInTutorial = false;
        state.tutorialStory = null;
        _characterSerif.character.Show();

        PlayCharacterMessage();
    }

    /// <summary>
    /// Redraws the coin and note counts and the main player's panel. Costs and the decide button
    /// are always hidden here, so after every redraw a skill must be picked again. With no main
    /// player, the placeholder is shown and the indicators are left as they were.
    /// </summary>
    void Setup()
    {
        UpdateCoinItemView();

        PlayerLargeData playerData = MyUserData.Instance.mainPlayer;

        _detail.gameObject.SetActive(playerData != null);

        if (playerData != null)
        {
            _detail.onSkillSelected = OnSkillSelected;
            _detail.Setup(playerData);

            _playerIcon.gameObject.SetActive(true);
            _playerIcon.SetAvatarData(playerData.avatarId);

            // e.g. 3 indicators and 2 skills light the first two and turn the third off.
            for (int idx = 0; idx < _skillIcons.Length; idx++)
            {
                if (playerData.playerSkills != null && idx < playerData.playerSkills.Count)
                {
                    _skillIcons[idx].Setup(true);
                }
                else
                {
                    _skillIcons[idx].Setup(false);
                }
            }
            _playerNotSelect.gameObject.SetActive(false);
        }
        else
        {
            _playerIcon.gameObject.SetActive(false);
            _playerNotSelect.gameObject.SetActive(true);
        }

        _costCoinRoot.SetActive(false);
        _costItemRoot.SetActive(false);
        _decideButton.gameObject.SetActive(false);
    }


    public void OnTapHelp()
    {
        Beltelio.Singleton<SceneManager>.Instance.ChangeScene<HelpDetailScene>(HelpSectionLargeData.AnchorName.AboutRemoveCharaSkill);
    }

    void UpdateCoinItemView()
    {
        _coinNumber.SetNumber(MyUserData.Instance.coin);
        _itemNumber.SetNumber(MyUserData.Instance.GetItemHavingAmount(NOTE_ITEM_ID));
    }

    /// <summary>
    /// Only Yes runs RemoveSkill; No just closes with the cancel sound.
    /// </summary>
    public void OnTapDecide()
    {
        DialogWindow.Open(Localization.instance.Get(TextData.ID.training_skill_remove_title),
            Localization.instance.Get(TextData.ID.training_skill_remove_message),
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
            {
                RemoveSkill();
            }, SeId.OK, true), null, true);
    }

    /// <summary>
    /// Checks run in order. First at least one note must be held, or a dialog names the missing
    /// item. Then coins must cover the cost of the last pick, or the shortage dialog opens with
    /// UpdateCoinItemView as its callback. Only after both checks is the removal request sent for
    /// the selected skill.
    /// </summary>
    void RemoveSkill()
    {
        if (MyUserData.Instance.GetItemHavingAmount(NOTE_ITEM_ID) <= 0)
        {
            string itemName = MasterDataManager.GetItem(NOTE_ITEM_ID).name;

            string message = string.Format(Localization.instance.Get(TextData.ID.training_skill_remove_not_enough_item_message), itemName);
            DialogWindow.Open(
                Localization.instance.Get(TextData.ID.training_skill_remove_not_enough_item_title),
                message,
                new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Button));

            return;
        }

        if (MyUserData.Instance.coin < _skillRemoveCoin)
        {
            PurchaseLogic.Instance.OpenCoinShortageDialog(PurchaseLogic.PurchaseType.RemoveSkill, _skillRemoveCoin, MyUserData.Instance.coin, UpdateCoinItemView);
            return;
        }

        PlayerSkillServiceGenerated.New().Remove(_selectedPlayerSkillData.playerId, _selectedPlayerSkillData.id, OnSuccessRequest, OnFailureRequest);
    }

    /// <summary>
    /// Hides the costs and the decide button, then plays the removal on the selected skill's panel.
    /// When the animation ends, the success dialog opens and the service's onCompleteAnimation runs
    /// straight away. Closing the dialog resets the effects and the selection.
    /// </summary>
    void OnSuccessRequest(PlayerSkillState.SkillNoteUseStatus status, PlayerLargeData beforePlayerData, UserSkillBookData useSkillBookData, PlayerSkillData afterSkillData, int overrideIndex,
        PlayerSkillState.OnCompleteAnimation onCompleteAnimation)
    {
        _costCoinRoot.SetActive(false);
        _costItemRoot.SetActive(false);
        _decideButton.gameObject.SetActive(false);

        _removeAnim.PlayAnimation(_detail.GetSelectedSkillPanelTransform(_selectedPlayerSkillData), useSkillBookData, () =>
        {
            DialogWindow.Open(
                Localization.instance.Get(TextData.ID.training_skill_remove_success_title),
                Localization.instance.Get(TextData.ID.training_skill_remove_success_message),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Button), null, () =>
                {
                    _removeAnim.Reset();
                    ResetContent();
                });

            if (onCompleteAnimation != null)
            {
                onCompleteAnimation();
            }
        });
    }

    void OnFailureRequest(Metadata meta)
    {
        Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
    }

    protected override NaviType GetNaviType()
    {
        return NaviType.NaviWithBack;
    }


    /// <summary>
    /// Ignores null and a repeat pick of the same skill id. Otherwise it highlights the panel,
    /// remembers the skill, and shows its coin cost and the fixed note cost of 1.
    /// </summary>
    void OnSkillSelected(PlayerSkillData playerSkillData)
    {
        if (playerSkillData == null)
        {
            return;
        }

        if (_selectedPlayerSkillData != null && _selectedPlayerSkillData.id == playerSkillData.id)
        {
            return;
        }

        _detail.UpdateSelectEffect(playerSkillData);

        _selectedPlayerSkillData = playerSkillData;

        PlayCharacterMessage(Localization.instance.Get(TextData.ID.training_skill_serif_select_decide));

        _costCoinRoot.SetActive(true);
        _costItemRoot.SetActive(true);

        _costCoin.SetNumber(GetSkillRemoveCoin(playerSkillData));
        _costItem.SetNumber(COST_ITEM_COUNT);
        _decideButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Finds the master skill book with the skill's id and book series and takes its removal cost,
    /// or 0 when none matches. The value is also kept in _skillRemoveCoin for RemoveSkill.
    /// </summary>
    int GetSkillRemoveCoin(PlayerSkillData playerSkillData)
    {
        SkillBookData skillBook = MasterDataManager.skillBooks.Find(skillbook =>
        {
            return skillbook.skillId == playerSkillData.skillId && skillbook.skillBookSeriesId == playerSkillData.skillBookSeriesId;
        });
        _skillRemoveCoin = (skillBook != null) ? skillBook.skillRemoveCoin : 0;

        return _skillRemoveCoin;
    }

    /// <summary>
    /// Clears the panel selection and the stored skill, then redraws through Setup, which also
    /// refreshes the counts after a removal.
    /// </summary>
    void ResetContent()
    {
        _detail.ResetContent();
        _selectedPlayerSkillData = null;
        PlayCharacterMessage(Localization.instance.Get(TextData.ID.training_skill_serif_remove_note));
        Setup();
    }
}
