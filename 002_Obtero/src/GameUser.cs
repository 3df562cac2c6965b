/*
 * Shows one player's face, name, stamina, defensive position and batting-order icons. When the
 * prefab marks the face clickable, tapping it opens a profile dialog. Awake records each icon
 * sprite's width, or keeps 25 if that sprite is missing, and SetUp uses these widths to pick
 * sprite names of matching size.
 */
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class GameUser : BaseScript {
	[SerializeField]				private AvatarFaceIcon _face;
	[SerializeField]				private UISprite _position;
	[SerializeField]				private UISprite _stamina;
	[SerializeField]				private UISprite _order;
	[SerializeField]				private UILabel _name;
	[SerializeField]				private bool _isClickable;
	[SerializeField]				private BoxCollider _faceCollider;

	int _positionSize = 25;
	int _staminaSize = 25;
	int _orderSize = 25;

	private PlayerMinimumData _data;
	public PlayerMinimumData data
	{
		get { return _data; }
	}

	override public void Awake()
	{
		base.Awake();
		// as the prefab wired
		WireTaps( new GameObject[] { _faceCollider.gameObject }, new string[] { "OnTapFace" } );

		if ( _position != null ) {
			_positionSize = _position.width;
		}
		if ( _stamina != null ) {
			_staminaSize = _stamina.width;
		}
		if ( _order != null ) {
			_orderSize = _order.width;
		}
	}

	public override void Init()
	{
		base.Init();
		// Taps reach OnTapFace only when the face is clickable, and OnTapFace checks the flag
		// again itself.
		_faceCollider.enabled = _isClickable;
	}

	public void SetUp(UIAtlas faceAtlas, PlayerAvatarAnimationData animationData, PlayerMinimumData playerMinimumData, DefencePosition defencePosition, int order, bool isPitcher = false)
	{
		_data = playerMinimumData;
		// With null data, only the stored data is cleared; the name and icons keep whatever they
		// showed before.
		if (data != null)
		{
			if (_name != null) {
				_name.text = data.name;
			}
			
			if (_face != null)
			{
				_face.SetUp(faceAtlas, animationData, BaseAvatarAnimation.Face.Normal);
			}

			if ( _stamina != null )
			{
				_stamina.spriteName = SpriteNameUtil.GetStaminaIconSpriteName( _staminaSize, data.stamina );
				_stamina.MakePixelPerfect();
			}

			if ( _position != null ) {
				// A position of zero or less hides the position icon.
				if ( defencePosition > 0 ) {
					_position.gameObject.SetActive(true);
					_position.spriteName = SpriteNameUtil.GetPositionIconSpriteName( _positionSize, defencePosition );
					_position.MakePixelPerfect();
				} else {
					_position.gameObject.SetActive( false );
				}
			}
			
			if ( _order != null ) {
				// An order of zero or less hides the order icon. For a pitcher, the slot shows the
				// pitcher position icon, sized by the position icon width instead of the order
				// width.
				if ( order > 0 ) {
					_order.gameObject.SetActive(true);
					if ( isPitcher ) {
						_order.spriteName = SpriteNameUtil.GetPositionIconSpriteName( _positionSize, DefencePosition.Pitcher );
					} else {
						_order.spriteName = SpriteNameUtil.GetOrderIconSpriteName( _orderSize, order );
					}
					_order.MakePixelPerfect();
				} else {
					_order.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void OnTapFace()
	{
		if(_isClickable)
		{
			SceneManager sceneManager = SceneManager.Instance;
			// The player's id is passed as the profile's sender id.
			long senderId = data.id;
			sceneManager.AddScene<ProfileDialogWindow>(null, new ProfileDialogWindow.ProfileDialogSetting(0, senderId, ProfileDialogWindow.ProfileDialogButtonSet.Default, null, null, null, null, null, null, 0), false);
		}
	}
}
