/*
 * Shows a modal dialog for one equippable game item: name, description, icon, parameters,
 * extension slots, experience bar and up to two skills, plus close, optional extra-action and lock
 * buttons. Callers pass a parameter object or a comma-separated string to InitWithParam, which
 * stores it and wires the buttons through InitWithParamInternal. StartScene then resets every
 * widget and fills it from either the user's owned item or the master item record. A button tap
 * records which caller callback to run and closes the window, and OnClose invokes that callback
 * once. Tapping a skill hides this dialog and opens a skill detail window; when that window
 * returns, this dialog is restored and its buttons are wired again.
 */
using System;
using UnityEngine;

public class EquipItemDialogWindow : WindowSceneRoot
{
	/// <summary>
	/// 純粋に必要パラメータのみを扱う個別化したウィンドウ
	/// </summary>
	public abstract class WindowParamBase
	{
		/// <summary>
		/// The parameterless form leaves the position as None and every reference null, and the
		/// close button still gets its default params from the main constructor.
		/// </summary>
		public WindowParamBase() : this(Obtero.Const.FieldingPositionType.None, null, null, null)
		{
		}

		public WindowParamBase(Obtero.Const.FieldingPositionType positionType, Obtero.Models.Data.AbilityEntity ability, Obtero.Models.Data.PlayerNormalData player, Button.ButtonParams closeButtonParams = null,
			SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default, bool isDisplayLockIcon = false, bool isCanChangeLock = false)
		{
			this.positionType = positionType;
			this.ability = ability;
			this.player = player;
			// A missing close button description becomes the default close button with the button
			// sound, so closeButtonParams is never null after construction.
			this.closeButtonParams = closeButtonParams ?? new Button.ButtonParams("btn_txt_close", null, SeId.Button);
			this.colorType = colorType;
			this.isDisplayLockIcon = isDisplayLockIcon;
			this.isCanChangeLock = isCanChangeLock;
		}

		public Obtero.Const.FieldingPositionType positionType
		{
			get;
			protected set;
		}

		public Obtero.Models.Data.AbilityEntity ability
		{
			get;
			private set;
		}

		public Obtero.Models.Data.PlayerNormalData player
		{
			get;
			private set;
		}

		public Button.ButtonParams closeButtonParams
		{
			get;
			private set;
		}

		public Button.ButtonParams actionButtonParams
		{
			get;
			set;
		}

		public SpriteNameUtil.ColorType colorType
		{
			get;
			set;
		}

		public bool isDisplayLockIcon
		{
			get;
			private set;
		}

		public bool isCanChangeLock
		{
			get;
			private set;
		}
	}
	/// <summary>
	/// ゲーム内でのパラメータの受け渡しに用いる
	/// </summary>
	public class WindowParams : WindowParamBase
	{
		public WindowParams(Obtero.Const.FieldingPositionType positionType,
		                    Obtero.Models.Data.AbilityEntity abiity,
		                    int gameItemId,
		                    int? normalSkillId,
		                    int? activeSkillId,
		                    int? gameItemTypeImageNumber,
		                    Obtero.Models.Data.PlayerNormalData player = null,
		                    Button.ButtonParams closeButtonParams = null,
		                    Button.ButtonParams actionButtonParams = null,
		                    SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default,
		                    bool isDisplayLockIcon = false,
		                    bool isCanChangeLock = false)
			: base(positionType, abiity, player, closeButtonParams, colorType, isDisplayLockIcon, isCanChangeLock)
		{
			this.gameItemId = gameItemId;
			this.normalSkillId = normalSkillId;
			this.activeSkillId = activeSkillId;
			this.gameItemTypeImageNumber = gameItemTypeImageNumber;
			this.actionButtonParams = actionButtonParams;
			// The weather attribute stays None unless the game item id resolves to a master
			// record, in which case the master item's value replaces it.
			this.weatherAttribute = Obtero.Const.WeatherAttribute.None;

			var gameItem = Obtero.Common.MasterDataManager.GetGameItem(gameItemId);
			if (gameItem != null) {
				this.weatherAttribute = gameItem.weatherAttribute;
			}
		}

		public int gameItemId
		{
			get;
			private set;
		}

		public int? normalSkillId
		{
			get;
			private set;
		}

		public int? activeSkillId
		{
			get;
			private set;
		}

		public int? gameItemTypeImageNumber
		{
			get;
			private set;
		}

		public Obtero.Const.WeatherAttribute weatherAttribute
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Variant for an item the user owns: the ids and type image number are copied from the owned
	/// item data, and the colour is fixed at Default.
	/// </summary>
	public class GameItemWindowParams : WindowParams
	{
		public GameItemWindowParams(Obtero.Const.FieldingPositionType positionType,
		                            Obtero.Models.Data.AbilityEntity abiity,
		                            Obtero.Models.Data.UserGameItemLargeData userGameItemData,
		                            Obtero.Models.Data.PlayerNormalData player = null,
		                            Button.ButtonParams closeButtonParams = null,
		                            Button.ButtonParams actionButtonParams = null,
		                            bool isDisplayLockIcon = false,
		                            bool isCanChangeLock = false)
			: base(positionType, abiity, userGameItemData.gameItemId, userGameItemData.normalSkillId, userGameItemData.activeSkillId, userGameItemData.typeImageNumber, player, closeButtonParams, actionButtonParams, SpriteNameUtil.ColorType.Default, isDisplayLockIcon, isCanChangeLock)
		{
			this.userGameItemData = userGameItemData;
		}

		public Obtero.Models.Data.UserGameItemLargeData userGameItemData
		{
			get;
			private set;
		}
	}

	[SerializeField]
	private UILabel _nameLabel;
	[SerializeField]
	private GameObject _itemIconRoot;
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private EquippedItemParameters _itemParameterView;
	[SerializeField]
	private UILabel _descriptionLabel;
	[SerializeField]
	private Button _closeActionButton;
	[SerializeField]
	private Button _anotherActionButton;
	[SerializeField]
	private UITable _buttonsTable;
	[SerializeField]
	private ThumbExtensionIcon[] _thumbExtensions;
	[SerializeField]
	private UILabel _haveExtensionsLabel;
	[SerializeField]
	private UILabel _noneExtensionsLabel;
	[SerializeField]
	private UISlider _experienceSlider;
	[SerializeField]
	private UILabel _experienceValueLabel;
	[SerializeField]
	private UISprite _experienceSliderSprite;
	[SerializeField]
	private SkillIcon _skillIcon1;
	[SerializeField]
	private SkillEmpty _skillEmpty1;
	[SerializeField]
	private SkillIcon _skillIcon2;
	[SerializeField]
	private SkillEmpty _skillEmpty2;
	[SerializeField]
	private UISprite _background;
	[SerializeField]
	private UISprite _skillIconHeadLine;
	[SerializeField]
	private GameItemExtensionPercentInfo _extensionPercent;
	[SerializeField]
	private Button _lockButton;
	[SerializeField]
	private UISprite _lockButtonSprite;

	/// <summary>
	/// Set by InitWithParam. Init does not clear it.
	/// </summary>
	private WindowParamBase _params;
	/// <summary>
	/// InitWithParamInternal fills _userGameItemData for GameItemWindowParams and _gameItemData
	/// otherwise. StartScene picks its display path by which of the two is non-null.
	/// </summary>
	private Obtero.Models.Data.GameItemData _gameItemData;
	private int? _normalSkillId;
	private int? _activeSkillId;
	private int? _gameItemTypeImageNumber;
	private Obtero.Models.Data.UserGameItemLargeData _userGameItemData;
	private Obtero.Const.WeatherAttribute _weatherAttribute;
	/// <summary>
	/// False while the skill detail window is open and this dialog is popped down, and TryClose
	/// ignores back requests during that time.
	/// </summary>
	private bool _isPopUp = true;
	/// <summary>
	/// Callback chosen by the last tapped button. OnClose runs it and then clears it.
	/// </summary>
	private Action _onCloseAction;
	/// <summary>
	/// The caller's callbacks are saved here before the button params' onClicked is replaced with
	/// this class's handlers.
	/// </summary>
	private Action _onTapClose;
	private Action _onTapAnother;
	private Obtero.Models.Data.PlayerNormalData _mainPlayer;

	public override void Awake()
	{
		base.Awake();
		// as the prefab wired: the lock button
		WireTaps(new GameObject[] { _lockButton.gameObject }, new string[] { "OnTapLockButton" });
	}

	/// <summary>
	/// Clears the callbacks, texts, icon and item data, and hides the button table until
	/// InitWithParamInternal repositions it and shows it.
	/// </summary>
	public override void Init()
	{
		base.Init();
		this._onCloseAction = null;
		this._onTapAnother = null;
		this._onTapClose = null;
		this._nameLabel.text = string.Empty;
		this._descriptionLabel.text = string.Empty;
		this._buttonsTable.gameObject.SetActive(false);
		this._itemIcon.FormatData();
		this._gameItemData = null;
		this._userGameItemData = null;
		this._weatherAttribute = Obtero.Const.WeatherAttribute.None;
	}

	private static readonly string[] seperators = new string[] { "," };
	/// <summary>
	/// A string parameter is read as position, game item id, normal skill id, active skill id and
	/// an optional type image number. For example, "3,1001,0,25" gives skill ids 0 and 25 and no
	/// type image. Fewer than four fields leaves _params unchanged, and a non-numeric field is
	/// logged instead of thrown.
	/// </summary>
	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		if (sceneParam is string) {
			try {
				var splits = ((string)sceneParam).Split(seperators, StringSplitOptions.None);
				if (splits != null && 4 <= splits.Length) {
					var position = (Obtero.Const.FieldingPositionType)int.Parse(splits[0]);
					var ability = int.Parse(splits[1]);
					int? normalSkillId = int.Parse(splits[2]);
					int? activeSkillId = int.Parse(splits[3]);
					int? gameItemTypeImageNumber = null;
					if (4 < splits.Length) {
						gameItemTypeImageNumber = int.Parse(splits[4]);
					}
					// The second field goes to the game item id, while ability and player stay
					// null.
					this._params = new WindowParams(position, null, ability, normalSkillId, activeSkillId, gameItemTypeImageNumber, null);
				}
			}
			catch (Exception) {
				Debug.LogError("錯誤的參數:" + (string)sceneParam);
			}
		}
		else {
			// A null parameter leaves _params null, which skips the setup below.
			this._params = ((WindowParamBase)sceneParam);
		}
		if (this._params != null) {
			// The background and headline sprites share a base name with a colour suffix taken
			// from the params' colour type.
			_background.spriteName = "window_bg_panel" + SpriteNameUtil.GetColorSuffix(this._params.colorType);
			_skillIconHeadLine.spriteName = "window_bg_headline" + SpriteNameUtil.GetColorSuffix(this._params.colorType);
			this.InitWithParamInternal();
		}
	}

	/// <summary>
	/// Copies the skill ids, type image number and weather attribute out of the params, then wires
	/// the buttons. It runs again when the skill detail window closes, so the wiring must cope with
	/// params whose onClicked already points at this window's handlers.
	/// </summary>
	private void InitWithParamInternal()
	{
		if (this._params is GameItemWindowParams) {
			var param = this._params as GameItemWindowParams;
			this._userGameItemData = param.userGameItemData;
			this._normalSkillId = this._userGameItemData.normalSkillId;
			this._activeSkillId = this._userGameItemData.activeSkillId;
			this._gameItemTypeImageNumber = this._userGameItemData.typeImageNumber;
			this._weatherAttribute = this._userGameItemData.gameItem.itemWeatherAttribute;
		}
		else {
			var param = this._params as WindowParams;
			this._gameItemData = Obtero.Common.MasterDataManager.GetGameItem(param.gameItemId);
			this._normalSkillId = param.normalSkillId;
			this._activeSkillId = param.activeSkillId;
			this._gameItemTypeImageNumber = param.gameItemTypeImageNumber;
			this._weatherAttribute = param.weatherAttribute;
		}

		if (this._params != null) {
			var closeButtonParams = this._params.closeButtonParams;
			var actionButtonParams = this._params.actionButtonParams;
			// The extra action button appears only when it has both a callback and a sprite name.
			// Otherwise it is hidden and no callback is kept.
			if (actionButtonParams == null || actionButtonParams.onClicked == null || string.IsNullOrEmpty(actionButtonParams.spriteName)) {
				this._onTapAnother = null;
				this._anotherActionButton.gameObject.SetActive(false);
			}
			else {
				// This comparison keeps the caller's original callback on a second run. A delegate
				// made from the same method on this instance compares equal, so the wrapper is not
				// saved over the original.
				if (actionButtonParams.onClicked != this.OnTapAnother) {
					this._onTapAnother = actionButtonParams.onClicked;
					actionButtonParams.onClicked = this.OnTapAnother;
				}
				this._anotherActionButton.gameObject.SetActive(true);
				this._anotherActionButton.SetUp(actionButtonParams);
			}
			// The same guard applies to the close button, so on a rerun the stored _onTapClose is
			// still the caller's callback.
			if (closeButtonParams.onClicked != this.OnTapClose) {
				this._onTapClose = closeButtonParams.onClicked;
			}
			closeButtonParams.onClicked = this.OnTapClose;
			this._closeActionButton.SetUp(closeButtonParams);

			if (this._itemIconRoot != null) {
				// When the lock can be changed, the item icon sits 20 units higher, at y 84
				// instead of 64.
				if (this._params.isCanChangeLock) {
					this._itemIconRoot.transform.localPosition = new Vector3(-160f, 84f, 0f);
				}
				else {
					this._itemIconRoot.transform.localPosition = new Vector3(-160f, 64f, 0f);
				}
			}
		}

		this._itemIcon.isDisplayLockIcon = this._params.isDisplayLockIcon;
		this._itemIcon.isDisplayOffLockIcon = this._params.isCanChangeLock;

		// Asks the table to lay its buttons out again, because the extra button may just have been
		// shown or hidden.
		this._buttonsTable.repositionNow = true;
		this._buttonsTable.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets the extension, experience, skill and lock widgets to their empty state first, so each
	/// branch below only enables what applies. With no params the dialog stays empty.
	/// </summary>
	public override void StartScene()
	{
		base.StartScene();

		if (this._thumbExtensions != null) {
			for (int i = 0; i < this._thumbExtensions.Length; i++) {
				this._thumbExtensions[i].gameObject.SetActive(false);
			}
		}
		this._haveExtensionsLabel.gameObject.SetActive(false);
		this._noneExtensionsLabel.gameObject.SetActive(true);
		this._experienceValueLabel.text = "無";
		this._experienceSlider.gameObject.SetActive(false);
		this._experienceSliderSprite.gameObject.SetActive(false);
		this._skillIcon1.gameObject.SetActive(false);
		this._skillIcon2.gameObject.SetActive(false);
		if (_lockButton != null) {
			this._lockButton.gameObject.SetActive(false);
		}
		if (this._params == null) {
			return;
		}
		// Owned item path, which uses the user's extension slots, experience and lock state.
		if (this._userGameItemData != null) {
			this.IniGameItemParams(this._params.positionType, this._params.ability, this._userGameItemData.gameItem, this._normalSkillId, this._activeSkillId, this._userGameItemData);
			this._itemIcon.SetGameItemData(this._userGameItemData);
			var gameItemData = this._userGameItemData.gameItem;
			this._nameLabel.text = gameItemData.name;
			this._descriptionLabel.text = gameItemData.explanation;
			this._itemParameterView.SetParameter(this._params.positionType, this._userGameItemData);
			// The lock button appears only for owned items, and only when its sprite is assigned
			// and the params allow changing the lock.
			if (_lockButtonSprite != null && this._params.isCanChangeLock) {
				this._lockButton.gameObject.SetActive(true);
				this._lockButton.IsEnabled = true;
				this.UpdateLockButtonSprite();
			}
		}
		else if (this._gameItemData != null) {
			// Master data path: there is no owned instance, so filled slots and experience count
			// as zero and the type image number comes from the params.
			this.IniGameItemParams(this._params.positionType, this._params.ability, this._gameItemData, this._normalSkillId, this._activeSkillId);
			this._itemIcon.SetGameItemData(this._gameItemData, this._gameItemTypeImageNumber);
			this._nameLabel.text = this._gameItemData.name;
			this._descriptionLabel.text = this._gameItemData.explanation;
			this._itemParameterView.SetParameter(this._params.positionType, this._gameItemData);
		}
	}

	/// <summary>
	/// The sprite name follows the owned item's current lock flag, and MakePixelPerfect then
	/// resizes the widget to that sprite.
	/// </summary>
	private void UpdateLockButtonSprite()
	{
		_lockButtonSprite.spriteName = this._userGameItemData.isLocked ? "btn_lock_icon_off" : "btn_lock_icon_on";
		_lockButtonSprite.MakePixelPerfect();
	}

	/// <summary>
	/// Without user data, filled slots and experience are zero. Example with a maximum of three
	/// slots, one filled slot and four thumbs: thumb 0 gets the item's element, thumbs 1 and 2 get
	/// None, and thumb 3 stays hidden from StartScene.
	/// </summary>
	private void IniGameItemParams(Obtero.Const.FieldingPositionType positionType,
	                               Obtero.Models.Data.AbilityEntity ability,
	                               Obtero.Models.Data.GameItemData gameItemData,
	                               int? normalSkillId,
	                               int? activeSkillId,
	                               Obtero.Models.Data.UserGameItemLargeData userGameItemData = null)
	{
		int extensionSlot = userGameItemData != null ? userGameItemData.extensionSlot : 0;
		int experiencePoint = userGameItemData != null ? userGameItemData.experiencePoint : 0;
		if (gameItemData != null) {
			var element = gameItemData.elementalAttribute;
			var maxExperiencePoint = gameItemData.maxExperiencePoint;
			
			this._haveExtensionsLabel.gameObject.SetActive(true);
			this._noneExtensionsLabel.gameObject.SetActive(false);
			if (gameItemData.maxExtensionSlot > 0) {
				for (int i = 0; i < gameItemData.maxExtensionSlot; i++) {
					// Slots beyond the number of thumbs are skipped.
					if (i < this._thumbExtensions.Length) {
						this._thumbExtensions[i].gameObject.SetActive(true);
						if (i < extensionSlot) {
							this._thumbExtensions[i].Setup(element);
						}
						else {
							this._thumbExtensions[i].Setup(Obtero.Const.ElementalAttribute.None);
						}
					}
				}
			}
			else {
				this._haveExtensionsLabel.gameObject.SetActive(false);
				this._noneExtensionsLabel.gameObject.SetActive(true);
			}
			this._extensionPercent.Setup(gameItemData);
			
			// Example: 30 of 120 points shows "30/120" and sets the slider to 0.25. At 0 points
			// the fill sprite is hidden.
			if (maxExperiencePoint > 0) {
				this._experienceValueLabel.text = experiencePoint + "/" + maxExperiencePoint;
				this._experienceSlider.gameObject.SetActive(true);
				this._experienceSlider.value = (float)experiencePoint / (float)maxExperiencePoint;
				this._experienceSliderSprite.gameObject.SetActive(!(this._experienceSlider.value == 0.0f));
			}
			else {
				this._experienceValueLabel.text = "無";
				this._experienceSlider.gameObject.SetActive(false);
			}

			// Index 0 shows the normal skill and index 1 the active skill. A missing or
			// non-positive id shows the empty placeholder instead.
			for (int i = 0; i < 2; i++) {
				var skillIcon = i == 0 ? this._skillIcon1 : this._skillIcon2;
				var skillEmpty = i == 0 ? this._skillEmpty1 : this._skillEmpty2;
				var skillId = i == 0 ? (normalSkillId.HasValue ? normalSkillId.Value : 0) : (activeSkillId.HasValue ? activeSkillId.Value : 0);
				if (skillId > 0) {
					skillEmpty.gameObject.SetActive(false);
					skillIcon.gameObject.SetActive(true);
					skillIcon.SetData(skillId, true, SkillIcon.CheckIsGrayoutSkill(skillId, positionType, ability), Obtero.Const.WeatherAttribute.None);
					// Tapping a skill pops this dialog down and blocks TryClose, then opens the
					// skill detail window.
					skillIcon.OnClickIcon = (id) => {
						if (this.popObject != null) {
							this.popObject.PopDown();
							this._isPopUp = false;
						}
						var isSelf = true;
						// isSelf is false when no player was passed, even though the main player
						// is then used for the detail window. Otherwise it compares the player's
						// user id with the own user id.
						var player = this._params.player ?? Obtero.Models.Data.MyUserData.Instance.mainPlayer;
						if (this._params.player == null)
							isSelf = false;
						else
							isSelf = (player.userId == Obtero.Models.Data.MyUserData.Instance.id);
						// For a PlayerLargeData player the ability comes from the league sync
						// helper, and any other player uses the params' ability. The return
						// callback pops this dialog back up and rewires its buttons.
						Beltelio.Singleton<SceneManager>.Instance.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(this._params.positionType, player as Obtero.Models.Data.PlayerLargeData != null ? Obtero.Models.Data.LeagueSyncPlayerExt.GetLeagueSyncAbility(player as Obtero.Models.Data.PlayerLargeData) : this._params.ability, id, isSelf, player.stamina, delegate {
							if (this.popObject != null) {
								this.popObject.PopUp();
								this._isPopUp = true;
							}
							this.InitWithParamInternal();
						}, false, null));
					};
				}
				else {
					skillEmpty.gameObject.SetActive(true);
					skillIcon.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Records the close callback so that OnClose runs it after the window closes.
	/// </summary>
	private void OnTapClose()
	{
		this._onCloseAction = this._onTapClose;
		this.Close();
	}

	private void OnTapAnother()
	{
		this._onCloseAction = this._onTapAnother;
		this.Close();
	}

	/// <summary>
	/// Disables the button while the request is pending and asks for the opposite of the current
	/// lock state. On success the button comes back after 0.25 s, and the icon and sprite are read
	/// back from the item data. On failure the button comes back at once and the error metadata
	/// goes to the system message handler.
	/// </summary>
	private void OnTapLockButton()
	{
		this._lockButton.IsEnabled = false;
		Obtero.Service.LockerServiceGenerated.New().LockGameItem(this._userGameItemData.id, !this._userGameItemData.isLocked, delegate () {
			Invoke("LockButtonEnable", 0.25f);
			_itemIcon.isLocked = this._userGameItemData.isLocked;
			this.UpdateLockButtonSprite();
		}, delegate (Obtero.Models.Data.Metadata meta) {
			this.LockButtonEnable();
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
		});
	}

	void LockButtonEnable()
	{
		this._lockButton.IsEnabled = true;
	}

	/// <summary>
	/// Cancels any pending re-enable so it cannot fire after closing, then runs the recorded tap
	/// callback once.
	/// </summary>
	protected override void OnClose()
	{
		base.OnClose();
		CancelInvoke("LockButtonEnable");
		if (this._onCloseAction != null) {
			this._onCloseAction();
			this._onCloseAction = null;
		}
	}

	/// <summary>
	/// A back request closes the dialog as the close button does, but only while this dialog is
	/// popped up.
	/// </summary>
	public override bool TryClose()
	{
		if (this._isPopUp) {
			this.OnTapClose();
			return true;
		}
		return false;
	}


	public Transform GetItemIconTransform()
	{
		return this._itemIcon.transform;
	}

	public Button GetAnotherActionButton()
	{
		return this._anotherActionButton;
	}
}
