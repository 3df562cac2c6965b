/*
 * Lets the player choose an extension to attach to a game item that was picked earlier, using the
 * extension state from ExtensionServiceGenerated as shared storage. Init reads the game item and
 * any preselected extension from that state. InitAsync fills the list from the fields Init stores,
 * and substitutes null for the game item if the state has not been read yet. Tapping an entry
 * moves the highlight and updates the ability preview. Decide writes the choice back to the state
 * and returns to the previous scene. The sort setting is also kept in that state instead of in a
 * field.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Service;

public class TrainingRoomExtensionSelectScene : SceneRoot {
    [SerializeField]
    private TrainingRoomExtensionList _extensionList = null;
    [SerializeField]
    private TrainingRoomExtensionAbility _extensionAbility = null;
    [SerializeField]
    private SortMenuButton _sortButton = null;
    [SerializeField]
    private Button _decideExtensionButton = null;
    [SerializeField]
    private Button _backButton = null;
    [SerializeField]
    private ItemAmountDisplay _extensionAmount = null;

    /// <summary>
    /// Chooses between the fielder and pitcher sort types offered in OnTapSort. It stays true until
    /// Init reads the main player's fielding position.
    /// </summary>
    private bool _isFielder = true;
    /// <summary>
    /// Holds the game item chosen before this scene. OnTapDecideExtensionButton writes the chosen
    /// extension back into it.
    /// </summary>
    private Obtero.Models.State.ExtensionState _extensionState;

    /// <summary>
    /// Element of the target game item, passed to every RefreshList call. It keeps the enum default
    /// when no game item is selected.
    /// </summary>
    private ElementalAttribute _elementalAttribute;
    /// <summary>
    /// The highlighted extension. While it is null the decide button stays disabled.
    /// </summary>
    private UserExtensionLargeData _selectedExtension;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file filled the list's item prefab and wired the decide, back and sort buttons.
        _extensionList.SetListItemPrefab(Resources.Load<TrainingRoomExtensionListItem>("TrainingRoomExtensionListItem"));
        WireTaps(new GameObject[] { _decideExtensionButton.gameObject, _backButton.gameObject, _sortButton.gameObject }, new string[] { "OnTapDecideExtensionButton", "OnTapBackButton", "OnTapSort" });
        base.Awake();
    }

    /// <summary>
    /// Each access calls ExtensionServiceGenerated.New().GetState(), so the sort is read from and
    /// written to the extension state rather than this scene.
    /// </summary>
    private SortUtil.SortInfo _currentSort { get { return ExtensionServiceGenerated.New().GetState().extensionSelectSceneSort; } set { ExtensionServiceGenerated.New().GetState().extensionSelectSceneSort = value; } }
    /// <summary>
    /// Init stores a Clone of this rather than the instance itself, because OnSelectSort changes
    /// the stored sort in place with Set.
    /// </summary>
    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.GetDate, SortOrder.Descending);

    public override void InitAsync(System.Action onComplete) {
        // Added here and removed in Format, so each InitAsync/Format pair leaves no extra handler
        // behind.
        _extensionList.onSelectExtension += OnSelectExtension;
        _extensionList.RefreshList(
            _elementalAttribute,
            _currentSort,
            _defaultSort,
            _selectedExtension,
            _extensionState != null ? _extensionState.selectedGameItem : null
        );
        _extensionAmount.SetupForExtension(true);

        base.InitAsync(onComplete);
    }

    public override void Init() {
        // The state holds no sort yet, so the default is used.
        if (_currentSort == null) {
            _currentSort = _defaultSort.Clone();
        }
        _sortButton.SetSprite(_currentSort);

        base.Init();

        _isFielder = MyUserData.Instance.mainPlayer.fieldingPositionType == FieldingPositionType.Fielder;

        _extensionState = ExtensionServiceGenerated.New().GetState();

        // The game item must have been put in the state before this scene opens; the else branch
        // handles its absence.
        if (_extensionState.selectedGameItem != null) {
            _elementalAttribute = _extensionState.selectedGameItem.gameItem.elementalAttribute;
            // The preview is built even when the preselected extension is null.
            _extensionAbility.SetUpSubmitAbility(_extensionState.selectedGameItem, _extensionState.selectedExtension);
            _selectedExtension = _extensionState.selectedExtension;
            _decideExtensionButton.IsEnabled = (_selectedExtension != null);

            // In the ExtensionAttach tutorial phase the back and sort buttons are disabled. The
            // sort button's Button component is skipped if it is not found.
            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
                _backButton.IsEnabled = false;
                var c = _sortButton.GetComponent<Button>();
                if (c != null) { c.IsEnabled = false;  }
            }
        } else {
            // With no game item, the error is reported with the player's id and the report
            // callbacks ignore the outcome. Outside the tutorial a dialog also appears, and its OK
            // button leaves the scene.
            long? userId = MyUserData.Instance.mainPlayer.userId;
            if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
                ErrorServiceGenerated.New().Report(
                    "null_reference_gameItem",
                    null,
                    "NullReferenceException by gameItem in tutorial",
                    null,
                    null,
                    userId,
                    onSuccess: () => { },
                    onFailure: (metadata) => { });
            } else {
                ErrorServiceGenerated.New().Report(
                    "null_reference_gameItem",
                    null,
                    "NullReferenceException by gameItem",
                    null,
                    null,
                    userId,
                    onSuccess: () => { },
                    onFailure: (metadata) => { });
                DialogWindow.Open(
                    title: Localization.instance.Get("error_title"),
                    body: Localization.instance.Get("unexpected_error_message_prev_scene"),
                    buttonParams1: new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, () => {
                        Singleton<SceneManager>.Instance.BackScene();
                    }, SeId.Button));
            }
        }
    }

    public override void Format() {
        // Balances the subscription made in InitAsync.
        _extensionList.onSelectExtension -= OnSelectExtension;
        base.Format();
    }

    private void OnSelectExtension(UserExtensionLargeData extension) {
        // Clears the old highlight through the live list item if one exists; otherwise the list is
        // asked to clear it by data.
        if (_selectedExtension != null) {
            var item = _extensionList.GetExtensionListItem(_selectedExtension);
            if (item != null) {
                item.StopSelect();
            } else {
                _extensionList.StopSelect(_selectedExtension);
            }

        }

        var selectedItem = _extensionList.GetExtensionListItem(extension);
        // StartSelect is called with no null check, so the tapped extension is expected to have a
        // list item.
        selectedItem.StartSelect();

        _selectedExtension = extension;
        // Uses _extensionState, so Init must have read the state before any selection is made.
        _extensionAbility.SetUpSubmitAbility(_extensionState.selectedGameItem, _selectedExtension);
        _decideExtensionButton.IsEnabled = (_selectedExtension != null);

        // In the tutorial, the spotlight moves to the decide button after each pick.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
            Singleton<TutorialManager>.Instance.ChangeCameraLayer();
            Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(_decideExtensionButton.gameObject);
        }
    }

    private void OnSelectSort(SortUtil.SortInfo sortInfo) {
        // Set changes the stored sort object in place, so the extension state holds the new order
        // too.
        _currentSort.Set(sortInfo);

        _extensionList.RefreshList(_elementalAttribute, _currentSort, _defaultSort, _selectedExtension, _extensionState != null ? _extensionState.selectedGameItem : null);
        _sortButton.SetSprite(_currentSort);
    }

    private void OnTapDecideExtensionButton() {
        // The tutorial path skips the locked check and only removes the layer and spotlight.
        // Outside it, a locked extension shows a dialog and leaves the state unchanged.
        if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionAttach)) {
            Singleton<TutorialManager>.Instance.RevertLayer();
            Singleton<TutorialManager>.Instance.spotlight.Hide();
        } else if (_selectedExtension.isLocked) {
            Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("training_room_error_title_extension"), Localization.instance.Get("training_room_error_locked"));
            return;
        }
        // The choice is written to the shared state before BackScene, so the previous scene can
        // read it there.
        _extensionState.selectedExtension = _selectedExtension;
        Singleton<SceneManager>.Instance.BackScene();
    }

    private void OnTapBackButton() {
        Singleton<SceneManager>.Instance.BackScene();
    }

    private void OnTapSort() {
        // The menu lists the fielder or pitcher sort types depending on _isFielder, and reports
        // the pick to OnSelectSort.
        Singleton<SceneManager>.Instance.AddScene<SortMenuWindow>(null,
                new SortMenuWindow.Param(_isFielder ? Obtero.Const.fielderExtensionSelectSortType : Obtero.Const.pitcherExtensionSelectSortType,
                    OnSelectSort));
    }

    #region IScene
    protected override CommonScene.NaviType GetNaviType() {
        return CommonScene.NaviType.Empty;
    }

    /// <summary>
    /// The Android back key behaves like the back button.
    /// </summary>
    public override void OnAndroidBackButton() {
        OnTapBackButton();
    }
    #endregion
}
