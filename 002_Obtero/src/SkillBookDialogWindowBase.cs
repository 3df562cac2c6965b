/*
 * Shows one skill book in a dialog: title, personality icon, amount, description, item icon and
 * the skill it teaches. InitWithParam either receives a ParamBase or builds one from user data, a
 * product or a skill book id, and Setup then fills the widgets from it, so InitWithParam must run
 * before anything reads _param. Tapping the skill icon pops this dialog down and stacks a skill
 * detail window on top. _isPopUp tracks that state, so TryClose refuses to close until the detail
 * window closes and pops this dialog back up. With user data and isCanChangeLock set, the lock
 * button sends a lock toggle to the locker service and refreshes the icon and button sprite when
 * it replies.
 */
using UnityEngine;

using static Obtero.Const;
using Obtero.Models.Data;

public class SkillBookDialogWindowBase : WindowSceneRoot
{

	[SerializeField] private ShirinkWidthLabel _titleLabel;
	[SerializeField] private UISprite _personalityIcon;
	[SerializeField] GameObject _itemIconRoot;
	[SerializeField] ItemIcon _itemIcon;
	[SerializeField] private UILabel _descriptionLabel;
	[SerializeField] private SkillIcon _skillIcon;
	[SerializeField] GameObject _amountRoot;
	[SerializeField] NumberImage _amount;
	[SerializeField] Button _lockButton;
	[SerializeField] UISprite _lockButtonSprite;

    /// <summary>
    /// Set once per InitWithParam and read by every setup, close and lock step. userSkillBookData
    /// is null when the param came from master data only, which turns off the lock button's effect
    /// and the user amount.
    /// </summary>
    protected SkillBookDialogWindowBase.ParamBase _param = null;
    /// <summary>
    /// False only while the skill detail window is open over this dialog; TryClose reads it.
    /// </summary>
    private bool _isPopUp = true;

    public class ParamBase
    {
        public OnCloseDelegate onCloseDelegate = null;

        /// <summary>
        /// Constructor for an owned book: the master data is taken from the user data, so both
        /// properties are set.
        /// </summary>
        public ParamBase(UserSkillBookData userSkillBookData,  bool isDisplayProtectIcon = false, bool isCanChangeLock = false, OnCloseDelegate onCloseDelegate = null)
        {
            this.userSkillBookData = userSkillBookData;
            skillbookData = userSkillBookData.master;
            isDisplayLockIcon = isDisplayProtectIcon;
            this.isCanChangeLock = isCanChangeLock;
            this.onCloseDelegate = onCloseDelegate;
        }

        /// <summary>
        /// Constructor for master data only (the product or id source); userSkillBookData stays
        /// null.
        /// </summary>
        public ParamBase(SkillBookData skillBookData, bool isDisplayProtectIcon = false, bool isCanChangeLock = false, OnCloseDelegate onCloseDelegate = null)
        {
            skillbookData = skillBookData;
            isDisplayLockIcon = isDisplayProtectIcon;
            this.isCanChangeLock = isCanChangeLock;
            this.onCloseDelegate = onCloseDelegate;
        }

        public UserSkillBookData userSkillBookData { get; private set;}
        public SkillBookData skillbookData { get; private set;}
        public bool isDisplayLockIcon { get; private set;}
        public bool isCanChangeLock { get; private set; }
    }

    public delegate void OnCloseDelegate();

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the lock button
		WireTaps(new GameObject[] { _lockButton.gameObject }, new string[] { "OnTapLockButton" });
	}

	public override void Init()
	{
		base.Init();
		_descriptionLabel.text = string.Empty;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
        // A ParamBase passes through unchanged. Each other accepted input is wrapped with default
        // flags: no protect icon, no lock change and no close callback.
        _param = sceneParam as SkillBookDialogWindowBase.ParamBase;
        if (_param == null)
        {
            if(sceneParam is UserSkillBookData)
            {
                var userSkillBookData = (UserSkillBookData)sceneParam;
                _param = new ParamBase(userSkillBookData);
            }
            else if( sceneParam is ProductEntity)
            {
                var productEntity = (ProductEntity)sceneParam;
                // The product's productNumber is used as the skill book id for the lookup.
                var skillBookData = Obtero.Common.MasterDataManager.GetSkillBookData(productEntity.productNumber);
                _param = new ParamBase(skillBookData);
            }else if( sceneParam is int)
            {
                var skillBookId = (int)sceneParam;
                var skillBookData = Obtero.Common.MasterDataManager.GetSkillBookData(skillBookId);
                _param = new ParamBase(skillBookData);
            }
        }

		Setup();
	}

	protected void Setup()
	{
		CommonSetting();
		// When GetSkillData yields null, SkillIconSetting returns early and leaves the skill icon
		// as it was.
		SkillIconSetting(_param.skillbookData.GetSkillData());
	}

    private void CommonSetting()
    {
        if (_lockButton != null)
        {
            // Hidden first, so it only shows when the lock branch below turns it back on.
            _lockButton.gameObject.SetActive(false);
        }

        var skillbookData = _param.skillbookData;
		SetTitleLabel(skillbookData.name);
        if (_personalityIcon != null)
        {
			_personalityIcon.spriteName = "personality_" + skillbookData.GetSeriesData().personalityId;
			_personalityIcon.MakePixelPerfect();
        }
        if (_amount != null)
        {
            // An owned book shows the user's havingAmount and a master-only book shows the master
            // amount. The root's visibility below depends on the master amount in both cases.
            if (_param.userSkillBookData != null)
            {
                _amount.number = _param.userSkillBookData.havingAmount;
            }
            else
            {
                _amount.number = skillbookData.amount;
            }
        }
        if(_amountRoot != null)
        {
            _amountRoot.gameObject.SetActive(skillbookData.amount > 0);
        }
        
		// 説明.
		_descriptionLabel.text = skillbookData.explanation;

        if (_itemIconRoot != null)
        {
            // Lock-changeable dialogs move the item icon up to y 108 instead of 88. They show the
            // lock button only when both the icon root and the lock sprite are assigned.
            if (_param.isCanChangeLock)
            {
                _itemIconRoot.transform.localPosition = new Vector3(-160f, 108f, 0);
                if (_lockButtonSprite != null)
                {
                    _lockButton.gameObject.SetActive(true);
                    _lockButton.IsEnabled = true;
                    UpdateLockButtonSprite();
                }
            }
            else
            {
                _itemIconRoot.transform.localPosition = new Vector3(-160f, 88f, 0);
            }
        }

        // Owned books go through the user-data overload of SetSkillBookData, and master-only books
        // go through the master overload.
        _itemIcon.isDisplayLockIcon = _param.isDisplayLockIcon;
        _itemIcon.isDisplayOffLockIcon = _param.isCanChangeLock;
        if (_param.userSkillBookData != null)
        {
            _itemIcon.SetSkillBookData(_param.userSkillBookData, 1);
        }
        else
        {
            _itemIcon.SetSkillBookData(skillbookData, false, 1, 0);
        }
    }

    /// <summary>
    /// Virtual, so a subclass can change how the title is shown; the base writes the name as given.
    /// </summary>
    protected virtual void SetTitleLabel(string name)
    {
        _titleLabel.text = name;
    }

	private void SkillIconSetting(SkillData skillData)
	{
		if (skillData == null)
		{
			return;
		}

		_skillIcon.gameObject.SetActive(true);
		_skillIcon.SetData(skillData.id);
        // The handler opens the detail window for skillData.id captured here, not for the
        // handler's id argument.
        _skillIcon.OnClickIcon = delegate(int id)
        {
            // Pops this dialog down and marks it so that TryClose refuses to close while the
            // detail window is on top.
            if (popObject != null)
            {
                popObject.PopDown();
                _isPopUp = false;
            }

            // The detail window gets the main player's fielding position, league-synced ability
            // and stamina. Its close callback pops this dialog back up and allows closing again.
            var param = new SkillDetailDialogWindow.Param(
                MyUserData.Instance.mainPlayer.fieldingPositionType,
                MyUserData.Instance.mainPlayer.GetLeagueSyncAbility<PlayerLargeData>(),
                skillData.id,
                true,
                MyUserData.Instance.mainPlayer.stamina,
                () =>
                {
                    if (popObject != null)
                    {
                        popObject.PopUp();
                        _isPopUp = true;
                    }
                });
            Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(sceneParam: param);
        };
	}

    protected override void OnClose()
    {
        base.OnClose();

        // Cancels a LockButtonEnable still pending from a lock success, so it does not run after
        // the dialog has closed.
        CancelInvoke("LockButtonEnable");

        // The callback is cleared after it runs, so a repeated OnClose invokes it at most once.
        if (_param != null && _param.onCloseDelegate != null)
        {
            _param.onCloseDelegate.Invoke();
            _param.onCloseDelegate = null;
        }
    }

    public override bool TryClose()
    {
        // Returning false keeps the dialog open while it sits popped down behind the skill detail
        // window.
        if (_isPopUp)
        {
            Close();
            return true;
        }
        else
        {
            return false;
        }
    }


    void OnTapLockButton()
    {
        // A master-only dialog has no owned copy to lock, so the tap does nothing.
        if(_param.userSkillBookData != null)
        {
            // Disabled until the request finishes, so repeated taps cannot send overlapping
            // toggles.
            _lockButton.IsEnabled = false;
            Obtero.Service.LockerServiceGenerated.New().LockSkillBook(_param.userSkillBookData.id, !_param.userSkillBookData.isLocked,
                () =>
                {
                    // On success the button comes back after 0.25 s. The icon and sprite read
                    // isLocked back from the user data, not from the value that was requested.
                    Invoke("LockButtonEnable", 0.25f);
                    _itemIcon.isLocked = _param.userSkillBookData.isLocked;
                    UpdateLockButtonSprite();
                },
                (Metadata meta) =>
                {
                    // On failure the button is re-enabled at once and the error metadata goes to
                    // the system message manager.
                    LockButtonEnable();
                    Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
                }
            );
        }
    }

    private void UpdateLockButtonSprite()
    {
        if (_param.userSkillBookData != null)
        {
            _lockButtonSprite.spriteName = _param.userSkillBookData.isLocked ? "btn_lock_icon_off" : "btn_lock_icon_on";
            _lockButtonSprite.MakePixelPerfect();
        }
    }

    private void LockButtonEnable()
    {
        _lockButton.IsEnabled = true;
    }
}
