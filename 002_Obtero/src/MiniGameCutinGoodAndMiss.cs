/*
 * Good and Miss result panel. The same layout serves both results, and Show switches the
 * background tint, the raid face clone and the avatar's face and animation by result type. The
 * Miss and Good prefabs are each cloned once into the character container when the base class asks
 * for the character picture. Replacing either prefab destroys its clone, so it is rebuilt on the
 * next call. After that, the character, text and number are activated and shaken into view.
 */
using UnityEngine;
using Beltelio.Util;

public class MiniGameCutinGoodAndMiss : MiniGameCutinItem
{
	[SerializeField]
	private Transform		_characterContainer = null;
	[SerializeField]
	private UISprite		_bgSprite = null;

	private GameObject		_raidFaceMissPrefab;
	private GameObject		_raidFaceGoodPrefab;
	[SerializeField]
	private MotionObject		_txtMotionObject= null;

	private Transform						_missFaceContainer = null;
	private Transform						_goodFaceContainer = null;

	private MotionObject					_characterMotionObejct = null;
	
	public GameObject raidFaceMissPrefab
	{
		set
		{
			// A changed prefab discards the old clone, while the same prefab keeps it.
			if (_raidFaceMissPrefab != value)
			{
				_raidFaceMissPrefab = value;
				if (_missFaceContainer != null)
				{
					Debug.Log("Destroy Prefab");
					Object.Destroy(_missFaceContainer.gameObject);
					_missFaceContainer = null;
				}
			}
		}
		get
		{
			return _raidFaceMissPrefab;
		}
	}

	[HideInInspector]
	public GameObject raidFaceGoodPrefab
	{
		set
		{
			if (_raidFaceGoodPrefab != value)
			{
				_raidFaceGoodPrefab = value;
				if (_goodFaceContainer != null)
				{
					Debug.Log("Destroy Prefab");
					Object.Destroy(_goodFaceContainer.gameObject);
					_goodFaceContainer = null;
				}
			}
		}
		get
		{
			return _raidFaceGoodPrefab;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		_characterMotionObejct = _chara.gameObject.GetComponent<MotionObject>();
	}
	
	protected override void SetCharacterPicture()
	{
		base.SetCharacterPicture();
		// Each face is cloned on its own, so one may exist while the other prefab is still unset.
		if (_missFaceContainer == null && raidFaceMissPrefab != null)
		{
			_missFaceContainer = ObjectUtil.CloneGameObject(raidFaceMissPrefab, _characterContainer).transform;
			_missFaceContainer.transform.localPosition = Vector3.zero;
			_missFaceContainer.transform.localScale = Vector3.one;
		}
		
		if (_goodFaceContainer == null && raidFaceGoodPrefab != null)
		{
			_goodFaceContainer = ObjectUtil.CloneGameObject(raidFaceGoodPrefab, _characterContainer).transform;
			_goodFaceContainer.transform.localPosition = Vector3.zero;
			_goodFaceContainer.transform.localScale = Vector3.one;
		}
	}
	
	protected override void SetPlayerAvatar()
	{
		base.SetPlayerAvatar();
		
		if (_playerAvatar != null) {
			// The 1.4 scale is smaller than the Excellent panel's 2; the -66 offset matches it.
			_playerAvatar.transform.localScale = new Vector3(1.4f, 1.4f, 1);
			_playerAvatar.transform.localPosition = new Vector3(0, -66, 0);
		} else {
			_npcIdAvatar.transform.localScale = new Vector3(1.4f, 1.4f, 1);
			_npcIdAvatar.transform.localPosition = new Vector3(0, -66, 0);
		}
	}
	
	public void Show(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int score, int additionalValue, float doubleValue, bool isChargePointUse, bool showText = true)
	{
		base.Show(resultType, actionResultType, score, additionalValue, doubleValue, isChargePointUse, showText);
		// Only Good and Miss set a tint; any other type keeps the previous sprite color.
		switch (resultType)
		{
		case MiniGameCutin.ResultType.Good:
			_bgSprite.color = ColorUtil.HexToColor("ffaa33");
			break;
		case MiniGameCutin.ResultType.Miss:
			_bgSprite.color = ColorUtil.HexToColor("0022ee");
			break;
		}
		// Resizes the background sprite to its native pixel size after the tint change.
		_bgSprite.MakePixelPerfect();
		
		// Faces switch only when both clones exist; if either prefab is missing, neither face is
		// touched.
		if (_goodFaceContainer != null && _missFaceContainer != null)
		{
			// Both faces are turned off first, then at most the one matching the result is turned
			// back on.
			_goodFaceContainer.gameObject.SetActive(false);
			_missFaceContainer.gameObject.SetActive(false);
			
			switch (resultType)
			{
			case MiniGameCutin.ResultType.Good:
				_goodFaceContainer.gameObject.SetActive(true);
				break;
			case MiniGameCutin.ResultType.Miss:
				_missFaceContainer.gameObject.SetActive(true);
				break;
			}
		}
		
		// The player avatar takes priority over the NPC avatar, and each result sets a face before
		// playing its animation.
		if (_playerAvatar != null) {
			switch (resultType)
			{
				case MiniGameCutin.ResultType.Good:
				_playerAvatar.face = BaseAvatarAnimation.Face.Angry;
				_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Tired);
				break;
				case MiniGameCutin.ResultType.Miss:
				_playerAvatar.face = BaseAvatarAnimation.Face.Smiley;
				_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Joy);
				break;
			}
		} else if (_npcIdAvatar != null) {
			switch (resultType)
			{
				case MiniGameCutin.ResultType.Good:
				_npcIdAvatar.face = BaseAvatarAnimation.Face.Angry;
				_npcIdAvatar.Play(NpcAvatarAnimation.AnimationName.Tired);
				break;
				case MiniGameCutin.ResultType.Miss:
				_npcIdAvatar.face = BaseAvatarAnimation.Face.Smiley;
				_npcIdAvatar.Play(NpcAvatarAnimation.AnimationName.Joy);
				break;
			}
		}
		
		if (IsShowCharacter())
		{
			// Character, text and number each get Setup before Shake, so the motion restarts from
			// its set-up state; unlike in the Excellent panel, the text and number keep their
			// current scale.
			_characterMotionObejct.transform.localScale = Vector3.one;
			_characterMotionObejct.gameObject.SetActive(true);
			_characterMotionObejct.Setup();
			_characterMotionObejct.Shake(40, null, 0.1f);
		}
		
		_text.gameObject.SetActive(true);
		_txtMotionObject.gameObject.SetActive(true);
		_txtMotionObject.Setup();
		_txtMotionObject.Shake(40, null, 0.1f);
		
		_numberMotionObject.gameObject.SetActive(true);
		_numberMotionObject.Setup();
		_numberMotionObject.Shake(40, null, 0.1f);
	}
	
	public override void Hide()
	{
		base.Hide();
	}
}
