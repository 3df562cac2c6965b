/*
 * Excellent result panel. It adds an optional raid face clone to the character container, sizes
 * the avatar larger, and on Show plays a FeelDown animation and shakes the character, text and
 * number into view. The face is cloned once from the prefab when the base class asks for the
 * character picture. Assigning a different prefab destroys the clone, so the next call builds a
 * new one. Hide also clears the hard mode icon.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;

public class MiniGameCutinExcellent : MiniGameCutinItem
{
	[SerializeField]
	private Transform					_characterContainer = null;
	[SerializeField]
	private MotionObject				_textMotionObejct = null;

	[SerializeField] 
	private GameObject					_iconHardMode = null;
	
	private GameObject					_raidFaceExcellentPrefab;
	private Transform					_faceContainer = null;
 
	private MotionObject				_charaMotionObejct = null;
	
	[HideInInspector]
	public GameObject raidFaceExcellentPrefab
	{
		set
		{
			// Assigning the same prefab again keeps the existing clone.
			if (_raidFaceExcellentPrefab != value)
			{
				_raidFaceExcellentPrefab = value;
				if (_faceContainer != null)
				{
					Debug.Log("Destroy Prefab");
					Object.Destroy(_faceContainer.gameObject);
					_faceContainer = null;
				}
			}
		}
		get
		{
			return _raidFaceExcellentPrefab;
		}
	}
	
	public override void Awake()
	{
		base.Awake();
		
		_charaMotionObejct = _chara.gameObject.GetComponent<MotionObject>();
	}
	
	protected override void SetCharacterPicture()
	{
		base.SetCharacterPicture();
		// Clones only once; later calls reuse the existing face until the prefab changes.
		if (_faceContainer == null && raidFaceExcellentPrefab != null)
		{
			_faceContainer = ObjectUtil.CloneGameObject(raidFaceExcellentPrefab, _characterContainer).transform;
			_faceContainer.localPosition = Vector3.zero;
			_faceContainer.localScale = Vector3.one;
		}
	}
	
	protected override void SetPlayerAvatar()
	{
		base.SetPlayerAvatar();
		
		if (_playerAvatar != null) {
			// The scale here is 2, against 1.4 in the Good and Miss panel; the -66 offset is the
			// same in both.
			_playerAvatar.transform.localScale = new Vector3(2, 2, 1);
			_playerAvatar.transform.localPosition = new Vector3(0, -66, 0);
		} else {
			_npcIdAvatar.transform.localScale = new Vector3(2, 2, 1);
			_npcIdAvatar.transform.localPosition = new Vector3(0, -66, 0);
		}
	}
	
	public void Show(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int score, int additionalValue, float doubleValue, bool isChargePointUse, bool showText = true)
	{
		base.Show(resultType, actionResultType, score, additionalValue, doubleValue, isChargePointUse, showText);
		if (_faceContainer != null)
		{
			_faceContainer.gameObject.SetActive(true);
		}
		
		if (_playerAvatar != null) {
			_playerAvatar.Play(PlayerAvatarAnimation.AnimationName.FeelDown);
		} else if (_npcIdAvatar != null) {
			_npcIdAvatar.Play(NpcAvatarAnimation.AnimationName.FeelDown);
		}

		if (IsShowCharacter())
		{
			// Each animated part is reset to scale one and set up again before it shakes, so a
			// repeated Show starts from the same state.
			_charaMotionObejct.transform.localScale = Vector3.one;
			_charaMotionObejct.gameObject.SetActive(true);
			_charaMotionObejct.Setup();
			_charaMotionObejct.Shake(40, null, 0.1f);
		}
		
		_text.gameObject.SetActive(true);
		_textMotionObejct.transform.localScale = Vector3.one;
		_textMotionObejct.gameObject.SetActive(true);
		_textMotionObejct.Setup();
		_textMotionObejct.Shake(40, null, 0.1f);
		
		_numberMotionObject.transform.localScale = Vector3.one;
		_numberMotionObject.gameObject.SetActive(true);
		_numberMotionObject.Setup();
		_numberMotionObject.Shake(40, null, 0.1f);
	}

	public void ShowHardModeIcon()
	{
		_iconHardMode.SetActive(true);
	}

	public override void Hide()
	{
		base.Hide();
		_iconHardMode.SetActive(false);
	}
}
