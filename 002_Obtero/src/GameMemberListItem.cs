/*
 * Fills one row of an in-game member list from a GamePlayerData and the flags carried by the
 * nested param class. SetUp stores the param and calls UpdateView. UpdateView can be called again
 * later to redraw the row from the stored param, but it reads _param, so it must not run before
 * SetUp. Optional widgets are null-checked so a prefab may leave them out, and a click hands the
 * row itself to the param's callback.
 */
using UnityEngine;
using Beltelio;
using Obtero.Assets;
using Obtero.Models.Data;
using Obtero.Logic;


public class GameMemberListItem : ListItemBase {

	#region UI
	[SerializeField]
	UISprite _nextBatter;

	[SerializeField]
	GameObject _iconRoot;

	[SerializeField]
	UILabel _name;

	[SerializeField]
	UISprite _position;

	[SerializeField]
	NumberImage _order;

	[SerializeField]
	StaminaSlider _staminaSlider;

	[SerializeField]
	UISprite _avatarFace;

	[SerializeField]
	UISprite _faceBackground;

	[SerializeField]
	UISprite _background;

	[SerializeField]
	UISprite _yellIcon;

	[SerializeField]
	NumberImage _yellCount;

	[SerializeField]
	UISprite _infirmaryIcon;
	
	[SerializeField]
	NumberImage _infirmaryCount;

	[SerializeField]
	GameObject _farmIcon;

	[SerializeField]
	GameObject _benchLabel;

	[SerializeField]
	UISprite _weatherIcon;

	#endregion
	
	/// <summary>
	/// Set by SetUp and null until then, which is the case OnClick checks for.
	/// </summary>
	GameMemberListItemParam _param = null;

	readonly int _positionIconSize = 35;
	/// <summary>
	/// When the infirmary and yell count display is disabled, a next batter row moves the icon and
	/// name 6 units down (y is -6 instead of 0), while x stays at -175 for the icon and -144 for
	/// the name.
	/// </summary>
	readonly Vector3 _iconPositionNextBatter = new Vector3(-175, -6, 0);
	readonly Vector3 _iconPositionNotNextbatter = new Vector3(-175, 0, 0);
	readonly Vector3 _namePositionNextBatter = new Vector3(-144, -6, 0);
	readonly Vector3 _namePositionNotNextbatter = new Vector3(-144, 0, 0);

	public GameMemberListItem()
	{
	}
	
	public delegate void OnSelectGameMemberListItem(GameMemberListItem item);
	
	public class GameMemberListItemParam : ListItemParam
	{
		/// <summary>
		/// valReturnWhenClick goes to the base param, and the other two base arguments are passed
		/// as null.
		/// </summary>
		public GameMemberListItemParam(GamePlayerData data, bool isMyTeam, bool isNextBatter, OnSelectGameMemberListItem onClick, object valReturnWhenClick)
				: base(valReturnWhenClick, null, null)
		{
			this.callback = onClick;
			this.data = data;
			this.isMyTeam = isMyTeam;
			this.isNextBatter = isNextBatter;
		}


		public OnSelectGameMemberListItem callback { get; set; }

		public GamePlayerData data { get; set; }

		public bool isMyTeam { get; set; }

		public bool isNextBatter { get; set; }
	}

	public GameMemberListItemParam param
	{
		get { return _param; }
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
	
		// The cast throws if a different ListItemParam subclass is passed in.
		_param = (GameMemberListItemParam)listItemParam;
	
		UpdateView();
	}

	public void UpdateView()
	{
		GamePlayerData data = _param.data;
		_nextBatter.gameObject.SetActive(_param.isNextBatter);
		// When the feature is enabled, the icon and name positions are not touched here, so they
		// keep the prefab's layout.
		bool enableInfirmaryAndYellCount =
			ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Game_Infirmary_And_Yell_Count_Display);
		if (!enableInfirmaryAndYellCount)
		{
			_iconRoot.gameObject.transform.localPosition = _param.isNextBatter ? _iconPositionNextBatter : _iconPositionNotNextbatter;
			_name.transform.localPosition = _param.isNextBatter ? _namePositionNextBatter : _namePositionNotNextbatter;
		}
		
		//名前
		_name.text = data.name;

		//スタミナ
		if (_staminaSlider != null)
		{
			_staminaSlider.SetStamina(data.stamina, data.maxStamina);
			_staminaSlider.UpdateView();
		}

		//選手アバター
		AssetInfo assetInfo = AssetInfo.GetActivityListIconAssetInfo();
		// The sprite loads asynchronously from the activity list icon bundle. It is made pixel
		// perfect only after a successful load, so a failed load leaves its size as it was.
		_avatarFace.Show(assetInfo.AssetBundleName, assetInfo.AssetName, SpriteNameUtil.GetActivityCharacterIconSpriteName(data.avatarId)).OnCompleted(operation =>
		{
			if (operation.Success)
			{
				_avatarFace.MakePixelPerfect();
			}
		});
		
		//背景
		_faceBackground.spriteName = _param.isMyTeam ? "icon_base_myteam" : "icon_base_opponentteam";
		
		// An order number of 0 or below marks a bench player. For example, orderNumber 0 hides the
		// position and the batting order and shows the bench label, while orderNumber 3 shows the
		// position icon and the number 3.
		bool isBench = data.orderNumber <= 0;
		if (_benchLabel != null)
		{
			_benchLabel.SetActive(isBench);
		}
		
		//守備位置
		_position.gameObject.SetActive(!isBench);
		
		//打順
		_order.gameObject.SetActive(!isBench);
		if (!isBench)
		{
			_position.spriteName = SpriteNameUtil.GetPositionIconSpriteName(_positionIconSize, data.defencePosition);
			_position.MakePixelPerfect();
			
			_order.SetNumber(data.orderNumber);
		}

		//声援回数
		int remainYellCount = data.player.remainYellCount;
		if (_yellIcon != null)
		{
			_yellIcon.spriteName = SpriteNameUtil.GetGameYellIconName(remainYellCount);
			_yellIcon.MakePixelPerfect();
		}
		if (_yellCount != null)
		{
			_yellCount.SetNumber(remainYellCount);
		}

		//保健室利用回数
		int remainStaminaRecoveryCount = data.player.remainStaminaRecoveryCount;
		if (_infirmaryIcon != null)
		{
			_infirmaryIcon.spriteName = SpriteNameUtil.GetGameInfirmaryIconName(remainStaminaRecoveryCount);
			_infirmaryIcon.MakePixelPerfect();
		}
		if (_infirmaryCount != null)
		{
			_infirmaryCount.SetNumber(remainStaminaRecoveryCount);
		}

		// This is true only when isFarm has a value and that value is nonzero, so a null or 0
		// hides the farm icon.
		bool isFarmThis = data.isFarm.HasValue && (data.isFarm.Value != 0 || !data.isFarm.HasValue);
		if (_farmIcon != null)
		{
			_farmIcon.SetActive(isFarmThis);
		}

		if (_weatherIcon != null)
		{
			Weather.SetWeatherIcon(_weatherIcon, data.player.playerWeatherAttribute, Weather.IconSize.Little);
		}
	}
	
	public override void OnClick()
	{
		if (_param != null)
		{
			// The row passes itself, so the handler can read param back from it.
			_param.callback(this);
		}
	}
}
