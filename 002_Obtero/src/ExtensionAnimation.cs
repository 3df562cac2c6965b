/*
 * Plays a timed reveal of an extension being applied to a game item, then offers OK and optional
 * submit buttons. Setup stores the item and extension data and the two callbacks, then resets the
 * scene through ItemSetting. Play resets again and runs CoPlayAnimation, which chains waits,
 * shakes, HOTween tweens and a white-out, then fades in the name, the ability and the buttons.
 * OnWhiteOut switches to the result layout during the flash. SkipAnimation stops the coroutine and
 * every recorded tween, calls OnWhiteOut, and jumps to the same final state. Awake must run before
 * Setup, because it captures the rest positions that ItemSetting restores.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

public class ExtensionAnimation : BaseScript
{
	/// <summary>
	/// Button offsets. With a submit callback, OK sits at (-180,-472) and submit at (180,-472).
	/// Without one, OK sits alone at (0,-472).
	/// </summary>
	private static readonly int _buttonX = 180;
	private static readonly int _buttonY = -472;
	/// <summary>
	/// Avatar scale restored by ItemSetting and OnWhiteOut; it is 1 and nothing here changes it.
	/// </summary>
	private float _avatarScale = 1f;

	[SerializeField]
	private ExtensionThumbnail _thumbnailContainer;

	[SerializeField]
	private ColorObject _thumbnailCoverColor;

	[SerializeField]
	private MotionObject _thumbnailMotion;

	[SerializeField]
	private GameObject _thumbnailAnimationContainer;

	[SerializeField]
	private GameObject _thubnailShadow;

	[SerializeField]
	private MasterAvatarAnimation _masterAvatar;

	[SerializeField]
	private GameObject _avatarContainer;

	[SerializeField]
	private MotionObject _avatarMotion;

	[SerializeField]
	private ExtensionEffect _extensionEffect;

	[SerializeField]
	private ChangeItemLightEffect _changeItemLightEffect;

	[SerializeField]
	private UILabel _extensionLabel;

	[SerializeField]
	private ColorObject _extensitonNameColor;

	[SerializeField]
	private ColorObject _extensionAbilityColor;

	[SerializeField]
	private TrainingRoomAbility _extensionAbility;

	[SerializeField]
	private ExtensionTextAnimation _extensionTextAnimation;

	[SerializeField]
	private ColorObject _okButton;

	[SerializeField]
	private ColorObject _submitButton;

	[SerializeField]
	private GameObject _bg;

	[SerializeField]
	private ColorObject _bgCover;

	[SerializeField]
	private GameObject _skipCollider;

	private UserExtensionLargeData _extensionData;

	private Vector3 _defaultThumbnailPosition;

	private Vector3 _defaultAvatarPosition;

	private ItemIcon _thumbnail;

	private Coroutine _coroutine;

	private SoundManager _soundManager;

	private OnCompleteDelegate _onOkClicked;

	private OnCompleteDelegate _onSubmitClicked;
	/// <summary>
	/// Holds every tweener CoPlayAnimation starts, so SkipAnimation can kill them. It is only
	/// cleared in Format, so entries from earlier plays stay in it until then.
	/// </summary>
	private List<Tweener> _tweenerList;

	public override void Awake()
	{
		base.Awake();
		_soundManager = Singleton<SoundManager>.Instance;
		// These rest positions are read once, before anything moves the containers; ItemSetting
		// and OnWhiteOut put the containers back to them.
		_defaultThumbnailPosition = _thumbnailContainer.transform.localPosition;
		_defaultAvatarPosition = _avatarContainer.transform.localPosition;
		_tweenerList = new List<Tweener>();
		// The prefab's thumbnail container carried an Animation, and the prefab wired the OK and submit buttons and the skip collider.
		_thumbnailAnimationContainer.AddComponent<Animation>();
		WireTaps(new GameObject[] { _okButton.gameObject, _submitButton.gameObject, _skipCollider }, new string[] { "OnOkClick", "OnSubmitClick", "SkipAnimation" });
	}

    /// <summary>
    /// Drops the recorded tweeners; the null check covers a call made before Awake has created the
    /// list.
    /// </summary>
    public override void Format()
    {
        base.Format();
        if (_tweenerList != null)
        {
            _tweenerList.Clear();
        }
    }

	/// <summary>
	/// Callbacks must be stored before ItemSetting runs, because ItemSetting picks the button
	/// layout from whether a submit callback exists.
	/// </summary>
	public void Setup(UserGameItemLargeData itemData, UserExtensionLargeData extentionData, OnCompleteDelegate onOk, OnCompleteDelegate onSubmit)
	{
		_thumbnail = _thumbnailContainer.itemIcon;
		_onOkClicked = onOk;
		_onSubmitClicked = onSubmit;
		_thumbnail.SetGameItemData(itemData, 1);
		_extensionAbility.Setup(extentionData);
		_extensionData = extentionData;
		_extensionLabel.text = _extensionData.elementalAttribute.ExtensionName();
		ItemSetting();
		// The skip collider stays hidden until Play turns it on.
		_skipCollider.SetActive(false);
	}

	/// <summary>
	/// Returns every animated piece to its starting state: texts and buttons hidden at alpha 0,
	/// containers at rest positions, background at 1.2. This lets Play replay the sequence after
	/// Setup or after an earlier run.
	/// </summary>
	private void ItemSetting()
	{
		_avatarContainer.gameObject.SetActive(true);
		_avatarContainer.transform.localPosition = _defaultAvatarPosition;
		_avatarContainer.transform.localScale = Vector3.one * _avatarScale;
		_thumbnailAnimationContainer.transform.localScale = Vector3.one;
		_thumbnailAnimationContainer.transform.localPosition = Vector3.zero;
		_extensitonNameColor.gameObject.SetActive(false);
		_extensitonNameColor.alpha = 0f;
		_extensionAbilityColor.gameObject.SetActive(false);
		_extensionAbilityColor.alpha = 0f;
		_okButton.gameObject.SetActive(false);
		_okButton.alpha = 0f;
		_submitButton.gameObject.SetActive(false);
		_submitButton.alpha = 0f;
		// A null submit callback means a single centred OK button; otherwise the two buttons are
		// split left and right.
		if (_onSubmitClicked != null)
		{
			_okButton.gameObject.transform.localPosition = new Vector3(-_buttonX, _buttonY, 0f);
			_submitButton.gameObject.transform.localPosition = new Vector3(_buttonX, _buttonY, 0f);
		}
		else
		{
			_okButton.gameObject.transform.localPosition = new Vector3(0f, _buttonY, 0f);
		}
		_masterAvatar.gameObject.SetActive(true);
		_extensionTextAnimation.Setup();
		_thumbnailContainer.transform.localPosition = _defaultThumbnailPosition;
		_bg.transform.localScale = Vector3.one * 1.2f;
		_bgCover.gameObject.SetActive(false);
		_bgCover.alpha = 0f;
		_thumbnailCoverColor.gameObject.SetActive(false);
		_thumbnailCoverColor.alpha = 0f;
		_thubnailShadow.gameObject.SetActive(true);
		// Only this object's position is reset here; its scale is left to the tweens and to
		// SkipAnimation.
		base.transform.localPosition = Vector3.zero;
		_thumbnailContainer.Setup();
	}

	/// <summary>
	/// Passing true keeps the skip collider hidden, so the sequence cannot be skipped. The
	/// coroutine handle is kept so SkipAnimation can stop it.
	/// </summary>
	public void Play(bool unableSkip = false)
	{
		ItemSetting();
		_coroutine = StartCoroutine(CoPlayAnimation(unableSkip));
	}

	/// <summary>
	/// The fixed waits before the white-out add up to 2.9s (0.3+0.4+0.6+0.6+0.6+0.3+0.1). After the
	/// white-out completes, another 1.1s (0.3+0.5+0.3) passes before the buttons fade in.
	/// </summary>
	private IEnumerator CoPlayAnimation(bool unableSkip = false)
	{
		_masterAvatar.Play(MasterAvatarAnimation.AnimationName.Stand);
		_thumbnailAnimationContainer.GetComponent<Animation>().Play("TrainingThumbnailShow");
		_skipCollider.SetActive(!unableSkip);
		yield return new WaitForSeconds(0.3f);

        // Slow 2s zoom of the whole view to 1.3. It starts at 0.3s and ends at 2.3s, so it has
        // finished before the 0.2s snap back to 1 begins at 2.8s.
        _tweenerList.Add(
            HOTween.To(
                transform,
                2f,
                new TweenParms().Prop("localScale", Vector3.one * 1.3f).Ease(EaseType.EaseInOutSine)
            )
        );
		_masterAvatar.Play(MasterAvatarAnimation.AnimationName.SoulChange);
		_extensionEffect.Play();
		_thumbnailAnimationContainer.GetComponent<Animation>().Play("SoulChangeItemCharge");
		yield return new WaitForSeconds(0.4f);
		_avatarMotion.Setup();
		_thumbnailMotion.Setup();
		// Shake strength rises 4, 8, then 24, every 0.6s. Shake gives the avatar half the
		// thumbnail's strength, so 24 means 12 for the avatar.
		Shake(4f);
		_bgCover.gameObject.SetActive(true);
		_bgCover.ChangeAlpha(0.6f, 1f);
		yield return new WaitForSeconds(0.6f);
		Shake(8f);
		yield return new WaitForSeconds(0.6f);
		Shake(24f);
		_thumbnailCoverColor.gameObject.SetActive(true);
		_thumbnailCoverColor.ChangeAlpha(1f, 0.9f);
		yield return new WaitForSeconds(0.6f);
		// The looping shakes are stopped before the single strong shake of 50 below, so the two
		// don't overlap.
		_avatarMotion.ShakeStop();
		_thumbnailMotion.ShakeStop();
		yield return new WaitForSeconds(0.3f);
		_changeItemLightEffect.Line();
		_masterAvatar.Play(MasterAvatarAnimation.AnimationName.SoulChangeFinish);
		_avatarMotion.Shake(50f, null, 0.1f);
		_thumbnailMotion.Shake(50f, null, 0.1f);
        // These five 0.2s EaseOutCubic tweens start in the same frame. They snap the view back to
        // 1, zoom the avatar to 2.3 at y -220, scale the thumbnail to 1.5, and push the background
        // and thumbnail container down.
        _tweenerList.Add(
            HOTween.To(
                transform,
                0.2f,
                new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic)
            )
        );

        _tweenerList.Add(
            HOTween.To(
                _avatarContainer.transform,
                0.2f,
                new TweenParms().Prop("localScale", Vector3.one * 2.3f).Prop("localPosition", new Vector3(0f, -220f, 0f)).Ease(EaseType.EaseOutCubic)
            )
        );
        _tweenerList.Add(
            HOTween.To(
                _thumbnailAnimationContainer.transform,
                0.2f,
                new TweenParms().Prop("localScale", Vector3.one * 1.5f).Ease(EaseType.EaseOutCubic)
            )
        );
        _tweenerList.Add(
            HOTween.To(
                _bg.transform,
                0.2f,
                new TweenParms().Prop("localScale", Vector3.one * 1.2f).Prop("localPosition", new Vector3(0f, -200f, 0f)).Ease(EaseType.EaseOutCubic)
            )
        );
        _tweenerList.Add(
            HOTween.To(
                _thumbnailContainer.transform,
                0.2f,
                new TweenParms().Prop("localPosition", new Vector3(0f, -250f, 0f)).Ease(EaseType.EaseOutCubic)
            )
        );

		yield return new WaitForSeconds(0.1f);
		// WhiteOut calls OnWhiteOut and also takes a second callback that sets this flag. The loop
		// checks the flag once per frame; if that callback never runs, the sequence stays here and
		// the buttons never appear.
		bool isComplete = false;
        _changeItemLightEffect.WhiteOut(OnWhiteOut, ()=>
        {
            isComplete = true;
        });
		while(!isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_soundManager.PlaySE(SeId.CompleteExtension);
		_extensionTextAnimation.Play();
		_thumbnailContainer.Light();
		yield return new WaitForSeconds(0.3f);
		_extensitonNameColor.gameObject.SetActive(true);
		_extensitonNameColor.ChangeAlpha(1f, 0.3f);
		yield return new WaitForSeconds(0.5f);
		_extensionAbilityColor.gameObject.SetActive(true);
		_extensionAbilityColor.ChangeAlpha(1f, 0.3f);
		yield return new WaitForSeconds(0.3f);
		// Nothing is left to skip once the buttons appear, so the collider is hidden first.
		_skipCollider.SetActive(false);
		_okButton.gameObject.SetActive(true);
		_okButton.ChangeAlpha(1f, 0.3f);
		_submitButton.gameObject.SetActive(_onSubmitClicked != null);
		// Without a submit callback the button stays inactive and its fade target is 0 instead of
		// 1.
		_submitButton.ChangeAlpha((_onSubmitClicked != null) ? 1 : 0, 0.3f);
	}

	/// <summary>
	/// The null checks make a click without a callback do nothing.
	/// </summary>
	private void OnOkClick()
	{
		if (_onOkClicked != null)
		{
			_onOkClicked();
		}
	}

	private void OnSubmitClick()
	{
		if (_onSubmitClicked != null)
		{
			_onSubmitClicked();
		}
	}

	/// <summary>
	/// Any running loop is stopped before a new one starts, so a stronger shake replaces the weaker
	/// one. The avatar gets half the given strength.
	/// </summary>
	private void Shake(float vibration)
	{
		_avatarMotion.ShakeStop();
		_avatarMotion.ShakeLoop(vibration / 2f);
		_thumbnailMotion.ShakeStop();
		_thumbnailMotion.ShakeLoop(vibration);
	}

	/// <summary>
	/// Builds the result layout while the screen is white: hides the avatar, puts the thumbnail at
	/// (0,50), applies the extension data to the icon and hides the shadow. Both the white-out
	/// callback and SkipAnimation rely on it.
	/// </summary>
	private void OnWhiteOut()
	{
		_avatarContainer.transform.localScale = Vector3.one * _avatarScale;
		_masterAvatar.gameObject.SetActive(false);
		_thumbnailContainer.transform.localPosition = new Vector3(0f, 50f, 0f);
		_thumbnailAnimationContainer.GetComponent<Animation>().Play("TrainingThumbnailShow");
		_bgCover.gameObject.SetActive(false);
		_bg.transform.localPosition = Vector3.zero;
		_thumbnailCoverColor.gameObject.SetActive(false);
		_thumbnail.SetExtensionData(_extensionData);
		_thumbnailAnimationContainer.transform.localScale = Vector3.one;
		_avatarContainer.transform.localPosition = _defaultAvatarPosition;
		_thubnailShadow.gameObject.SetActive(false);
	}

	/// <summary>
	/// The coroutine and tweens are stopped first, so no later step or tween overwrites the final
	/// state set below. After that it repeats OnWhiteOut and the closing fades from
	/// CoPlayAnimation.
	/// </summary>
	private void SkipAnimation()
	{
		_skipCollider.SetActive(false);
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
		}
        if (_tweenerList != null && _tweenerList.Count > 0)
        {
            foreach (Tweener tweener in _tweenerList)
            {
                HOTween.Kill(tweener);
            }
        }
		_soundManager.StopAllSE();
		_changeItemLightEffect.Shade(0.8f, 0.5f);
		OnWhiteOut();
		// A killed tween can leave these scales midway, so they are set directly to 1.
		transform.localScale = Vector3.one;
		_bg.transform.localScale = Vector3.one;
		_extensionTextAnimation.SkipAmination();
		_thumbnailMotion.ShakeStop();
		_thumbnailAnimationContainer.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		_thumbnailContainer.transform.localPosition = new Vector3(0f, 50f, 0f);
		_thumbnailContainer.Light();
		_extensitonNameColor.gameObject.SetActive(true);
		_extensitonNameColor.ChangeAlpha(1f, 0.3f);
		_extensionEffect.gameObject.SetActive(false);
		_extensionAbilityColor.gameObject.SetActive(true);
		_extensionAbilityColor.ChangeAlpha(1f, 0.3f);
		_okButton.gameObject.SetActive(true);
		_okButton.ChangeAlpha(1f, 0.3f);
		_submitButton.gameObject.SetActive(_onSubmitClicked != null);
		_submitButton.ChangeAlpha((_onSubmitClicked != null) ? 1 : 0, 0.3f);
	}

	/// <summary>
	/// Parameterless callback type used for the OK and submit handlers.
	/// </summary>
	public delegate void OnCompleteDelegate();
}
