/*
 * Shows one locker cabinet row in a scrolling list, either as a locked slot that offers a gold
 * unlock or as an open cabinet with its name, fill count and league restriction. The caller builds
 * a Param that carries the cabinet's values and four tap callbacks, and SetUp reads it to choose
 * between the two roots and fill their labels. Awake creates one child button per action. Each
 * button messages a private OnTap method here, which forwards to the matching Param method, which
 * calls the callback with cabinetId. UpdateName changes the shown name and the stored Param
 * together, so later reads and SetUp calls see the new name.
 */
using Beltelio.Util;
using Obtero.Common;
using Obtero.Service;
using UnityEngine;

[RequireComponent(typeof(BoxCollider), typeof(UIDragScrollView))]
public class LockerCabinetListItem : ListItemBase
{
    /// <summary>
    /// Both base constructor arguments are null, and each action for this row goes through one of
    /// the four delegates below, called with cabinetId.
    /// </summary>
    public class Param : ListItemParam
    {
        public delegate void OnTapDelegate(long cabinetId);

        private OnTapDelegate _onTapDeposit;
        private OnTapDelegate _onTapRemove;
        private OnTapDelegate _onTapRename;
        private OnTapDelegate _onTapUnlock;

        public long cabinetId { get; set; }

        public string cabinetName { get; set; }

        public int gameItemAmount { get; set; }

        public int gameItemMaxAmount { get; set; }

        public int availableLeagueId { get; set; }

        public bool isUnlock { get; set; }

        public int unlockeGold { get; set; }

        /// <summary>
        /// onTapUnlock is optional; if it is left null, OnTapUnlock finds it null and a tap on
        /// unlock does nothing.
        /// </summary>
        public Param(
            long cabinetId,
            string cabinetName,
            int gameItemAmount,
            int gameItemMaxAmount,
            int availableLeagueId,
            bool isUnlock,
            int unlockGold,
            OnTapDelegate onTapDeposit,
            OnTapDelegate onTapRemove,
            OnTapDelegate onTapRename,
            OnTapDelegate onTapUnlock = null)
            : base(null, null)
        {
            this.cabinetId = cabinetId;
            this.cabinetName = cabinetName;
            this.gameItemAmount = gameItemAmount;
            this.gameItemMaxAmount = gameItemMaxAmount;
            this.availableLeagueId = availableLeagueId;
            this.isUnlock = isUnlock;
            this.unlockeGold = unlockGold;

            _onTapDeposit = onTapDeposit;
            _onTapRemove = onTapRemove;
            _onTapRename = onTapRename;
            _onTapUnlock = onTapUnlock;
        }

        /// <summary>
        /// Each OnTap method does nothing when its delegate is null, so a caller may leave out any
        /// action.
        /// </summary>
        public void OnTapDeposit()
        {
            if (_onTapDeposit != null)
            {
                _onTapDeposit(cabinetId);
            }
        }

        public void OnTapRemove()
        {
            if (_onTapRemove != null)
            {
                _onTapRemove(cabinetId);
            }
        }

        public void OnTapRename()
        {
            if (_onTapRename != null)
            {
                _onTapRename(cabinetId);
            }
        }

        public void OnTapUnlock()
        {
            if (_onTapUnlock != null)
            {
                _onTapUnlock(cabinetId);
            }
        }
    }

    [SerializeField]
    private GameObject _unlockRoot;

    [SerializeField]
    private UILabel _unlockMessage;

    [SerializeField]
    private GameObject _cabinetRoot;

    [SerializeField]
    private UILabel _gameItemAmount;

    [SerializeField]
    private UILabel _gameItemMaxAmount;

    [SerializeField]
    private UILabel _cabinetName;

    [SerializeField]
    private GameObject _leagueLimitRoot;

    [SerializeField]
    private UILabel _leagueLimitLabel;

    private Param _param;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired the deposit, remove and rename buttons under the cabinet root and the unlock button under the unlock root.
        string[] taps = { "_depositButton", "OnTapDeposit", "_removeButton", "OnTapRemove", "_renameButton", "OnTapRename", "_unlockButton", "OnTapUnlock" };
        // Steps by two through name and method pairs. At i = 0, 2 and 4 the button is parented
        // under the cabinet root, and at i = 6 under the unlock root, so the unlock button is
        // active only while the locked view is. Each UIButtonMessage sends its method name to this
        // GameObject and reaches the private OnTap methods below by name, so renaming those
        // methods breaks the wiring.
        for (int i = 0; i < taps.Length; i += 2)
        {
            GameObject button = new GameObject(taps[i]); button.transform.parent = (i < 6 ? _cabinetRoot : _unlockRoot).transform;
            UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = taps[i + 1];
        }
    }

    /// <summary>
    /// These getters return 0, an empty string or false until SetUp has stored a Param.
    /// </summary>
    public long cabinetId
    {
        get
        {
            return _param != null ? _param.cabinetId : 0;
        }
    }

    public string cabinetName
    {
        get
        {
            return _param != null ? _param.cabinetName : string.Empty;
        }
    }

    public bool isUnlocked
    {
        get
        {
            return _param != null ? _param.isUnlock : false;
        }
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // Casting null gives null, and SetUp then returns early and leaves the views as they were.
        // A param of another ListItemParam type throws InvalidCastException here.
        _param = (Param)listItemParam;

        var state = CabinetServiceGenerated.New().GetState();

        if (_param == null)
        {
            return;
        }
        
        if (!_param.isUnlock)
        {
            _unlockRoot.SetActive(true);
            // The localized format takes the gold cost as {0} and the cabinet name as {1}.
            _unlockMessage.text = string.Format(Localization.instance.Get("locker_cabinet_unlock_item_message"), _param.unlockeGold, _param.cabinetName);
            _cabinetRoot.SetActive(false);
        }
        else
        {
            _unlockRoot.SetActive(false);
            _cabinetRoot.SetActive(true);

            _cabinetName.text = _param.cabinetName;

            // A full cabinet, for example 20 of 20, shows "MAX" in yellow followed by "/20", while
            // 7 of 20 shows "7" in white and "/20". Both branches set the color so that a later
            // SetUp replaces the earlier one.
            if (_param.gameItemAmount == _param.gameItemMaxAmount)
            {
                _gameItemAmount.text = "MAX";
                _gameItemAmount.color = ColorUtil.HexToColor("ffff00");
            }
            else
            {
                _gameItemAmount.text = _param.gameItemAmount.ToString();
                _gameItemAmount.color = Color.white;
            }

            _gameItemMaxAmount.text = "/" + _param.gameItemMaxAmount;

            // The restriction is shown when the player's cabinet league id is below the required
            // one, for example 2 < 3. An equal or higher id hides it. The required league's name
            // comes from master data.
            if (state.cabinetLeagueId < _param.availableLeagueId)
            {
                _leagueLimitRoot.SetActive(true);
                _leagueLimitLabel.text = string.Format(Localization.instance.Get("locker_cabinet_not_available_message"), MasterDataManager.GetLeagueData(_param.availableLeagueId).name);
            }
            else
            {
                _leagueLimitRoot.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the label even when there is no Param, and stores the name in the Param so the
    /// cabinetName getter and a later SetUp show the new name.
    /// </summary>
    public void UpdateName(string cabinetName)
    {
        _cabinetName.text = cabinetName;
        if (_param != null)
        {
            _param.cabinetName = cabinetName;
        }
    }

    /// <summary>
    /// These are the targets of the UIButtonMessage components created in Awake; a tap before SetUp
    /// is ignored.
    /// </summary>
    private void OnTapDeposit()
    {
        if (_param != null)
        {
            _param.OnTapDeposit();
        }
    }

    private void OnTapRemove()
    {
        if (_param != null)
        {
            _param.OnTapRemove();
        }
    }

    private void OnTapRename()
    {
        if (_param != null)
        {
            _param.OnTapRename();
        }
    }

    private void OnTapUnlock()
    {
        if (_param != null)
        {
            _param.OnTapUnlock();
        }
    }
}
