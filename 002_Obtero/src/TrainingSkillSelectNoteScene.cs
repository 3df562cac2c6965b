/*
 * Lists the user's skill notes so one can be picked for the player already chosen in
 * PlayerSkillState. The sort and filter setting lives in a static field, so it carries over
 * between openings of this scene. The sort and filter windows send a new setting back through
 * UpdateList, which refreshes the list and checks that the picked note is still present. Tapping a
 * note moves the highlight and previews the note in the detail panel. Decide writes the note into
 * the shared state and goes back. InitAsync holds its completion callback until the list reports
 * that it has finished filling.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;

public class TrainingSkillSelectNoteScene : SceneRoot
{
#pragma warning disable 649
    // -v-v-v- Editor Settings -v-v-v-
    [SerializeField]
    private TrainingSkillNoteList _list;

    [SerializeField]
    private TrainingSkillPlayerDetailPanel _playerDetailPanel;

    [SerializeField]
    private SortMenuButton _sortButton;

    [SerializeField]
    private Button _decideButton;

    [SerializeField]
    private UISpriteNameColorSuffixChanger _filterButtonSprite;
    // -^-^-^- Editor Settings -^-^-^-

#pragma warning restore 649
    
    private PlayerSkillState _state;

    /// <summary>
    /// Static, so the sort and filter choice survives between instances of this scene. It is null
    /// until Init or SetupSkillNoteListSettingInfo creates it.
    /// </summary>
    private static SkillNoteListSettingInfo _currentSetting = null;

    private UserSkillBookData _selectedNote;//選択中のスキルノート

    /// <summary>
    /// Holds the InitAsync callback until OnListSetComplete can pass it on to base.InitAsync.
    /// </summary>
    private Action _onInitAsyncComplete;
    
    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Name, SortOrder.Descending);
    
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's list held a note item prefab, and it wired the decide button.
        _list.SetListItemPrefab(Resources.Load<TrainingSkillNoteListItem>("TrainingSkillNoteListItem"));
        _decideButton.onClicked = OnTapDecide;
        base.Awake();
        // as the scene file wired: the sort and filter buttons
        WireTaps(new GameObject[] { _sortButton.gameObject, _filterButtonSprite.gameObject }, new string[] { "OnTapSort", "OnTapFilter" });
        WireTaps("OnTapBackButton"); // as the scene file wired: the back button
    }

    /// <summary>
    /// The first call sets newest-acquired-first order. Later calls build a fresh setting that
    /// carries over only the old sort type and order.
    /// </summary>
    public static void SetupSkillNoteListSettingInfo()
    {
        if (_currentSetting == null)
        {
            _currentSetting = new SkillNoteListSettingInfo(SortType.GetDate, SortOrder.Descending);
        }
        else
        {
            _currentSetting = new SkillNoteListSettingInfo(_currentSetting.sortInfo.type, _currentSetting.sortInfo.order);
        }
    }

    public override void Init()
    {
        // With no saved setting, notes open sorted by acquisition date, newest first.
        if (_currentSetting == null)
        {
            // 所持スキルノート一覧の初期表示では最後に手に入れたユーザースキルブック（ユーザースキルブックを複数枚持ちうる）から表示する
            _currentSetting = new SkillNoteListSettingInfo(SortType.GetDate, SortOrder.Descending);
        }
        _sortButton.SetSprite(_currentSetting.sortInfo, true);

        base.Init();
    }

    public override void InitAsync(Action onComplete)
    {
        // The state is kept in _state so OnTapDecide can later write the pick into the same
        // object.
        _state = PlayerSkillServiceGenerated.New().GetState();
        _selectedNote = _state.selectedSkillBook;
        _playerDetailPanel.Setup(_state.selectedPlayer);
        
        // 選択したスキルノートが存在する場合
        if (_selectedNote != null)
        {
            // A note already chosen is previewed with the state's override index. The callback
            // clears the selection when the index it finds is 0.
            _playerDetailPanel.SetSkillBookData(
                _selectedNote,
                _state.overrideIndex,
                () =>
                {
                    if (_state.overrideIndex == 0)
                    {
                        OnSelectItem(null);
                    }
                }
            );
        }
        
        // Decide is enabled only while a note is selected. OnSelectItem and
        // UpdateSelectedSkillNoteDisplay keep this in step.
        _decideButton.IsEnabled = (_selectedNote != null);
        
        // The set-complete handler removes itself after the first call. The select handler stays
        // until Format removes it.
        _list.onSetComplete += OnListSetComplete;
        _list.onSelectItem += OnSelectItem;
        
        UpdateList(_currentSetting);

        _onInitAsyncComplete = onComplete;
    }

    private void OnListSetComplete()
    {
        _list.onSetComplete -= OnListSetComplete;

        // base.InitAsync runs at most once, and the held callback is cleared after use.
        if (_onInitAsyncComplete != null)
        {
            base.InitAsync(_onInitAsyncComplete);
            _onInitAsyncComplete = null;
        }
    }

    public override void Format()
    {
        _list.onSelectItem -= OnSelectItem;
        base.Format();
    }
    
    public override void StartScene()
    {
        base.StartScene();
    }

    IEnumerator CoSlideInItems()
    {
        yield return new WaitForSeconds(0.1f);

        _list.SlideIn(3);
    }

    /// <summary>
    /// リスト項目が選択された
    /// </summary>
    private void OnSelectItem(UserSkillBookData skillNote)
    {
        // Tapping the selected note again returns early. Otherwise the old highlight is stopped on
        // its item, or through the list when no item is found for it.
        Debug.Log("OnSelectItem");
        // 別の選手をタップされた場合は、選択状態の表示を解除する
        if (_selectedNote != null)
        {
            if (skillNote != null)
            {
                if (_selectedNote.id == skillNote.id) return;
            }

            TrainingSkillNoteListItem selectednote = _list.GetListItem(_selectedNote);
            
            if (selectednote != null)
            {
                selectednote.StopSelect();
            }
            else
            {
                _list.StopSelect(_selectedNote);
            }
        }

        // 選択状態の表示をする
        TrainingSkillNoteListItem note = _list.GetListItem(skillNote);
        // A null note, sent by the detail panel callbacks, finds no item, so nothing is
        // highlighted.
        if (note != null)
        {
            note.StartSelect();
        }

        _selectedNote = skillNote;
        // A newly picked note is always previewed with an override index of 0.
        _playerDetailPanel.SetSkillBookData(
            _selectedNote,
            0,
            () =>
            {
                if (_state.overrideIndex == 0)
                {
                    OnSelectItem(null);
                }
            }
        );

        _decideButton.IsEnabled = (_selectedNote != null);
    }

    // 一覧更新
    private void UpdateList(SkillNoteListSettingInfo info)
    {
        // UpdateList is also the callback for the sort and filter windows. It keeps a clone of
        // whatever they send.
        _currentSetting = info.Clone();
        
        //スキルノート一覧リスト表示まわり
        _list.RefreshList(_currentSetting, _defaultSort, _selectedNote, true);
        _sortButton.SetSprite(_currentSetting.sortInfo, true);
        // The filter button's sprite suffix shows whether a filter is active.
        string addSuffix = _currentSetting.filterInfo.isFiltered ? "footer_btn_txt_filtered" : "footer_btn_txt_filter";
        _filterButtonSprite.SetColor(SpriteNameUtil.ColorType.Default, addSuffix + "{0}");

        UpdateSelectedSkillNoteDisplay();
    }

    // 詳細パネル表示まわり
    private void UpdateSelectedSkillNoteDisplay()
    {
        if (_selectedNote != null)
        {
            // 現在表示しているスキルノートを再計算したリストから探す
            List<UserSkillBookData> noteList = _currentSetting.filterInfo.GetList(MyUserData.Instance.skillBooks);
            // Find compares references, so a selected note that the new filter drops becomes null.
            // That resets the panel to the player alone and disables decide.
            _selectedNote = noteList.Find(note => note == _selectedNote);
        }
        
        // 該当するプレイヤーのスキルを表示する。
        if (_selectedNote == null)
        {
            _playerDetailPanel.Setup(_state.selectedPlayer);
        }

        _decideButton.IsEnabled = (_selectedNote != null);
    }
    
    private void OnTapDecide()
    {
        // A locked note raises an error dialog and leaves the state unchanged.
        if (_selectedNote.isLocked)
        {
            Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
                Localization.instance.Get("training_room_error_title_skill_note"),
                Localization.instance.Get("training_room_error_locked"),
                SystemMessageManager.DialogButtonType.Ok,
                null,
                SeId.Button
            );
            return;
        }
        
        // TrainingSkillScene reads this field when it redraws after BackScene.
        _state.selectedSkillBook = _selectedNote;
        
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }
    
    private void OnTapBackButton()
    {
        Beltelio.Singleton<SceneManager>.Instance.BackScene();
    }

    private void OnTapSort()
    {
        SkillNoteListSettingWindowBase.Param param = new SkillNoteListSettingWindowBase.Param(
                        null,
                        _currentSetting,
                        UpdateList,
                        SpriteNameUtil.ColorType.Default
                    );

        Beltelio.Singleton<SceneManager>.Instance.AddScene<
            SkillNoteListSettingSortWindow>(null, param, false);
    }

    /// <summary>
    /// The filter window gets the full list of the user's notes, while the sort window gets null
    /// instead.
    /// </summary>
    private void OnTapFilter()
    {
        List<UserSkillBookData> noteList = MyUserData.Instance.skillBooks;

        SkillNoteListSettingWindowBase.Param param = new SkillNoteListSettingWindowBase.Param(
                        noteList,
                        _currentSetting,
                        UpdateList,
                        SpriteNameUtil.ColorType.Default
                    );
        Beltelio.Singleton<SceneManager>.Instance.AddScene<
            SkillNoteListSettingFilterWindow>(null, param, false);
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        // No navigation bar is shown. Leaving is done with this scene's back button or the Android
        // back key.
        return CommonScene.NaviType.Empty;
    }

    public override void OnAndroidBackButton()
    {
        OnTapBackButton();
    }
}
