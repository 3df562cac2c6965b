/*
 * Grid item for a player who can receive a yell. It shows a face icon whose tilt and expression
 * follow a stamina level, plus a stamina slider, order and position icons, an infirmary icon and
 * count, a farm icon and a weather icon. Setup stores the parameter, fits the name label and calls
 * UpdateParam, which redraws everything from the player data. A tap only reaches the base click
 * handler while stamina is below maximum.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Util;
using Obtero.Models.Data;
using Holoville.HOTween;
using Obtero.Util;
using Obtero;
using static Obtero.Const;

public class DTFGridItemYell : DTFGridItemBase 
{
	/// <summary>
	/// Passed to the sprite name helper for the order and position icons.
	/// </summary>
	static	private		readonly int	_iconSize			= 25;
	/// <summary>
	/// Names this long or longer are squeezed to 0.9 width, so 7 characters shrink and 5 do not.
	/// </summary>
	static private		readonly int	_nameShrinkLength	= 6;

	public class DTFGridItemYellParam : GridItemParam
	{
		public UIAtlas avatarAtlas { get; set; }
		public PlayerAvatarAnimationData animationData { get; set; }
		public GamePlayerData data { get; set; }

		public DTFGridItemYellParam(UIAtlas avatarAtlas, PlayerAvatarAnimationData animationData, GamePlayerData data, GridItemClickCallback callback)
			: base(callback)
		{
			this.avatarAtlas = avatarAtlas;
			this.animationData = animationData;
			this.data = data;
		}

		/// <summary>
		/// Listed only while stamina is below maximum. Without data the item is not listed.
		/// </summary>
		public override bool IsShow()
		{
			if (data != null)
			{
				return data.stamina < data.maxStamina;
			}
			return false;
		}
	}

	[SerializeField]
	private BoxCollider		_collider;
	[SerializeField]
	private AvatarFaceIcon	_avatarFaceIcon									= null;
	[SerializeField]
	private UISprite		_yellFaceEffect;
	[SerializeField]
	private UILabel			_characterName;
	[SerializeField]
	private StaminaSlider	_staminaSliderPrefab;
	[SerializeField]
	private Transform		_staminaSliderRoot;
	[SerializeField]
	private UISprite		_backgroundSprite;
	[SerializeField]
	private UISprite		_orderSprite;
	[SerializeField]
	private UISprite 		_positionSprite;
	[SerializeField]
	private UISprite 		_frameSprite;
	[SerializeField]
	private UISprite		_infirmaryIcon;
	[SerializeField]
	private	NumberImage		_infirmaryCount;
	[SerializeField]
	private GameObject		_farmIcon;
	[SerializeField]
	private UISprite		_weatherIcon;

	private StaminaSlider _staminaSlider;
	private bool _isEnabled;

	private	DTFGridItemYellParam _yellParam;

	public bool IsEnabled
	{
		get
		{
			return _isEnabled;
		}
		set
		{
			_isEnabled = value;
			// The name label always takes the same text colour, whether the item is enabled or
			// not.
			widgetColor = _isEnabled ? ColorSelector.GetColorByName("btn_default") : ColorSelector.GetColorByName("btn_disable");
			if(_infirmaryCount != null)
			{
				_infirmaryCount.color = _isEnabled ? ColorSelector.GetColorByName("btn_default") : ColorSelector.GetColorByName("btn_disable");
			}
			_characterName.color = ColorSelector.GetColorByName("txt_15");
		}
	}

	public DTFGridItemYellParam yellParam { get { return _yellParam; } }
	/// <summary>
	/// Returns -1 when no parameter or player data has been set.
	/// </summary>
	public long playerId { get{ return (_yellParam != null && _yellParam.data != null) ? _yellParam.data.playerId : -1;} }

	public override void Awake()
	{
		base.Awake();

		// The slider is cloned only once per item. UpdateParam returns at once here unless a
		// parameter is already set.
		if (_staminaSlider == null)
		{
			_staminaSlider = ObjectUtil.CloneGameObject<StaminaSlider>(_staminaSliderPrefab, _staminaSliderRoot);
			_yellFaceEffect.gameObject.SetActive(false);

			UpdateParam();
		}
	}

	public override void Init ()
	{
		base.Init ();
	}



	public override void Setup(GridItemParam param)
	{
		base.Setup(param);

		_yellParam = (DTFGridItemYellParam)param;
		_characterName.text = _yellParam.data.name;

		if(_yellParam.data.name.Length >= _nameShrinkLength)
		{
			_characterName.transform.localScale = new Vector3(0.9f, 1.0f, 1.0f);
		}
		else
		{
			_characterName.transform.localScale = Vector3.one;
		}

		UpdateParam();
	}

	public void UpdateParam()
	{
		if (_yellParam == null)
		{
			return;
		}

		// The stamina level number picks both the effect sprite name and the face case below.
		var spiritTempl = SpriteNameUtil.GetStaminaIconNumber(_yellParam.data.stamina);
		string spriteName = string.Format("img_yell_effects_" + spiritTempl);
		UISpriteData spriteData = _yellFaceEffect.atlas.GetSprite(spriteName);
		// The effect shows only if the atlas holds a sprite with that name.
		if (spriteData != null)
		{
			_yellFaceEffect.gameObject.SetActive(true);
			_yellFaceEffect.spriteName = spriteName;
			_yellFaceEffect.MakePixelPerfect();
		}
		else
		{
			_yellFaceEffect.gameObject.SetActive(false);
		}

		var face = BaseAvatarAnimation.Face.Normal;
		switch (spiritTempl)
		{
		// Levels 1 and 2 force the effect on even when the lookup above hid it. Level 3 keeps the
		// lookup's result. Any other level shows the effect only at full stamina.
		case 1:
			_avatarFaceIcon.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 20.0f);
			face = BaseAvatarAnimation.Face.Sad;
			_yellFaceEffect.gameObject.SetActive(true);
			break;
		case 2:
			_avatarFaceIcon.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 10.0f);
			face = BaseAvatarAnimation.Face.Sad;
			_yellFaceEffect.gameObject.SetActive(true);
			break;
		case 3:
			_avatarFaceIcon.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
			face = BaseAvatarAnimation.Face.Normal;
			break;
		default:
			_avatarFaceIcon.transform.localEulerAngles = new Vector3(0.0f, 0.0f, -20.0f);
			face = BaseAvatarAnimation.Face.Smiley;
			_yellFaceEffect.gameObject.SetActive(_yellParam.data.stamina == _yellParam.data.maxStamina);
			break;
		}
		_avatarFaceIcon.SetUp(_yellParam.avatarAtlas, _yellParam.animationData, face);

		if (_staminaSlider != null)
		{
			// The third argument to SetStamina is always 0 here.
			_staminaSlider.SetStamina(_yellParam.data.stamina, _yellParam.data.maxStamina, 0);
			_staminaSlider.UpdateView();
		}

		// An order number of zero or less hides the order, position and frame sprites together.
		if (_yellParam.data.orderNumber > 0)
		{
			_orderSprite.gameObject.SetActive(true);
			_positionSprite.gameObject.SetActive(true);
			_frameSprite.gameObject.SetActive(true);
			_orderSprite.spriteName = SpriteNameUtil.GetOrderIconSpriteName(_iconSize, _yellParam.data.orderNumber);
			_positionSprite.spriteName = SpriteNameUtil.GetPositionIconSpriteName(_iconSize, _yellParam.data.defencePosition);
		}
		else
		{
			_orderSprite.gameObject.SetActive(false);
			_positionSprite.gameObject.SetActive(false);
			_frameSprite.gameObject.SetActive(false);
		}

		// The remaining stamina-recovery count feeds both the infirmary icon and the number shown
		// next to it.
		int rest	=	_yellParam.data.player.remainStaminaRecoveryCount;

		if(_infirmaryIcon != null)
		{
			_infirmaryIcon.spriteName	=	SpriteNameUtil.GetGameInfirmaryIconName(rest);
			_infirmaryIcon.MakePixelPerfect();
		}

		if(_infirmaryCount != null)
		{
			_infirmaryCount.SetNumber(rest);
		}

		// A null isFarm value counts the same as 0, so the farm icon stays hidden.
		bool issetFarm = _yellParam.data.isFarm.HasValue && _yellParam.data.isFarm.Value != 0;
		if(_farmIcon != null)
		{
			_farmIcon.SetActive(issetFarm);
		}

		//Weather
		if (_weatherIcon != null)
		{
			WeatherAttribute weatherAttribute =  _yellParam.data.player.playerWeatherAttribute;
			Weather.SetWeatherIcon(_weatherIcon,weatherAttribute,Weather.IconSize.Little);
		}
	}


	/// <summary>
	/// Taps on a player at full stamina are ignored, which matches IsShow.
	/// </summary>
	public override void OnClickSelf()
	{
		if(_yellParam.data.stamina < _yellParam.data.maxStamina)
		{
			base.OnClickSelf();
		}
	}
	
	/// <summary>
	/// Lets subclasses reach the base click handler without the stamina check above.
	/// </summary>
	protected void CallBaseOnClickSelf()
	{
		base.OnClickSelf();
	}
}
