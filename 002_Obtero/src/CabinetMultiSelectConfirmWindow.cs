/*
 * Shows a confirmation window listing the items picked for a bulk deposit into, or removal from, a
 * cabinet. A Param sets the mode, the items and the callbacks. InitWithParam resets the decision
 * and builds the list. Tapping a row hides the window and opens an item dialog, and that dialog's
 * button shows the window again. Closing calls the deposit or remove callback if decide was
 * tapped, and otherwise the optional cancel callback.
 */
using Beltelio;
using System.Collections.Generic;
using Obtero.Models.Data;

public class CabinetMultiSelectConfirmWindow: WindowSceneRoot
{
    [UnityEngine.SerializeField]
    private UILabel _windowTitle;

    [UnityEngine.SerializeField]
    private ListContainer _listContainer;

    [UnityEngine.SerializeField]
    private UISprite _background;
    
    [UnityEngine.SerializeField]
    private UISprite _decideButtonLabel;
    
    private Param _param = null;
    /// <summary>
    /// Chooses which callbacks OnClose runs, and is reset on every InitWithParam.
    /// </summary>
    private bool _isDecide = false;

    /// <summary>
    /// True while popObject is shown; TryClose only closes the window while this is set.
    /// </summary>
    private bool _isPopup = true;

    
    /// <summary>
    /// Entry point, with the param handed to the scene manager for the new window.
    /// </summary>
    public static void Open(Param param)
    {
        Singleton<SceneManager>.Instance.AddScene<CabinetMultiSelectConfirmWindow>(null, param);
    }
    
    public override void Awake()
    {
        base.Awake();
        // as the prefab held and wired: the list's row prefab, the decide button (its label's object) and the close button
        _listContainer.SetListItemPrefab(UnityEngine.Resources.Load<CabinetItemListItem>("CabinetItemListItem"));
        WireTaps(new UnityEngine.GameObject[] { _decideButtonLabel.gameObject }, new string[] { "OnTapDecide" });
        WireTaps("OnTapClose");
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Cleared first so a reused window does not fire a deposit or remove left over from an
        // earlier decide.
        _isDecide = false;
        
        _param = sceneParam as Param;
        
        // A missing or wrongly typed param leaves the list empty, and OnClose then calls no
        // callbacks.
        if (_param != null)
        {
            Setup();
        }
    }
    
    public override void Format()
    {
        _listContainer.Clear();
        base.Format();
    }

    private void Setup()
    {
        // isPutIn drives all three visuals. For example, false gives the "window_bg_panel_yellow"
        // background and the "txt_pull_out" button sprite.
        _windowTitle.text = string.Format("大量{0}", _param.isPutIn ? "存放" : "取出");
        _background.spriteName = string.Format("window_bg_panel{0}", _param.isPutIn ? string.Empty : "_yellow");
        _decideButtonLabel.spriteName= string.Format($"txt_{(_param.isPutIn ? "put_in" : "pull_out" )}");
        _listContainer.Clear();
        List<ListItemParam> list = new List<ListItemParam>();
        // One row per user item, each reporting taps to OnSelectItem; userItems must not be null.
        foreach (var userItem in _param.userItems)
        {
            CabinetItemListItem.Param param = new CabinetItemListItem.Param(userItem, OnSelectItem);
            list.Add(param);
        }
        _listContainer.Set<CabinetItemListItem>(list);
        // Laid out again after Set so the new rows are positioned.
        _listContainer.Reposition();
    }

    private void OnSelectItem(object obj)
    {
        // Nothing happens without both an item and a pop object to hide.
        if (obj == null || popObject == null) return;

        popObject.PopDown();
        // Keeps TryClose from closing the window while the item dialog is on top.
        _isPopup = false;

        PlayerLargeData playerData = MyUserData.Instance.mainPlayer;
        // The dialog's button runs DialogPopup with the cancel sound, bringing this window back.
        Button.ButtonParams buttonParams = new Button.ButtonParams(null, DialogPopup, SeId.Cancel);
        UserGameItemLargeData item = obj as UserGameItemLargeData;
        EquipItemDialogWindow.GameItemWindowParams paramCabinet =
            new EquipItemDialogWindow.GameItemWindowParams(playerData.fieldingPositionType, null, item,
                playerData, buttonParams);
        Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, paramCabinet);
    }
    
    private void DialogPopup()
    {
        if (popObject != null) 
        {
            popObject.PopUp();
            _isPopup = true;
        }    
    }

    private void OnTapClose()
    {
        _isDecide = false;
        Close();
    }

    private void OnTapDecide()
    {
        _isDecide = true;
        Close();
    }

    protected override void OnClose()
    {
        if(_param == null)
        {
            base.OnClose();
            return;
        }

        if(_isDecide)
        {
            if(_param.isPutIn)
            {
                // No null check here, so the callback for the current mode must be supplied
                // whenever decide can be tapped.
                _param.onDecideDeposit();
            }
            else
            {
                _param.onDecideRemove();
            }
        }
        else if(_param != null && _param.onCancel != null)
        {
            _param.onCancel();
        }
        
        // Runs after the callbacks, for every path except the missing param.
        base.OnClose();
    }
    
    public override bool TryClose()
    {
        // Closing this way counts as a cancel. It returns false while the item dialog has hidden
        // the window.
        if (_isPopup)
        {
            OnTapClose();
            return true;
        }

        return false;
    }

    public delegate void OnCancel();
    public delegate void OnDecideDeposit();
    public delegate void OnDecideRemove();
    public class Param
    {
        /// <summary>
        /// The deposit and remove callbacks default to null; callers pass the one matching isPutIn.
        /// </summary>
        public Param(bool isPutIn, long cabinetNumber, List<UserItemBase> userItems, int cabinetAmount, int cabinetCapacity, OnCancel onCancel, OnDecideDeposit onDecideDeposit = null, OnDecideRemove onDecideRemove = null)
        {
            this.isPutIn = isPutIn;
            this.cabinetNumber = cabinetNumber;
            this.userItems = userItems;
            this.cabinetAmount = cabinetAmount;
            this.cabinetCapacity = cabinetCapacity;
            this.onCancel = onCancel;
            this.onDecideDeposit = onDecideDeposit;
            this.onDecideRemove = onDecideRemove;
        }
        
        public bool isPutIn { get; set; }
        public long cabinetNumber { get; set; }
        public List<UserItemBase> userItems { get; set; }
        public int cabinetAmount { get; set; }
        public int cabinetCapacity { get; set; }
        public OnCancel onCancel { get; set; }
        public OnDecideDeposit onDecideDeposit { get; set; }
        public OnDecideRemove onDecideRemove { get; set; }
    }
}
