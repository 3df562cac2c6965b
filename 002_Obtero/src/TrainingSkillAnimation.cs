/*
 * Plays the skill-book use sequence: the player runs in, the book is absorbed through timed
 * effects, shakes and flashes, and then the detail panel and a level-up or new-skill effect play
 * before an OK button appears. Setup has to run first, because it stores the parameters and the
 * completion callback, creates the avatar and resets every effect to its starting state. Play then
 * drives CoPlayAnimation, which records each tween it starts in _tweenerList. A tap on the skip
 * collider calls SkipAnimation, which kills those tweens, stops the coroutine, moves objects to
 * their end positions and runs a shortened tail. The OK button, or Escape while the button shows,
 * invokes the callback.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Models.State;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Models;

public class TrainingSkillAnimation : Beltelio.Scene.BaseScript
{
	public delegate void OnCompleteDelegate();

	[SerializeField]
	private ColorObject _okButton;
	[SerializeField]
	private MasterAvatarAnimation _master = null;
	[SerializeField]
	private PlayerAvatarAnimation _playerPrefab = null;
	[SerializeField]
	private UIWidget _playerContainer = null;
	[SerializeField]
	private ColorObject _alphaBlack = null;
	[SerializeField]
	private ColorObject _alphaWhite = null;
	[SerializeField]
	private ItemIcon _itemIcon= null;
	[SerializeField]
	private ParticleSystem _shineEffect = null;
	[SerializeField]
	private ParticleSystem _soulEffect = null;
	[SerializeField]
	private Transform _skillNoteContainer = null;
	[SerializeField]
	private UISprite _boneTexture = null;
	[SerializeField]
	private ChangeItemLightEffect _changeLight = null;
	[SerializeField]
	private ColorObject _upEffect = null;
	[SerializeField]
	private UseSkillEffect _skillLevelUpEffect = null;
	[SerializeField]
	private ParticleSystem _skillUpEffect = null;
	[SerializeField]
	private SpriteAnimationObject _skillNoteDust = null;
	[SerializeField]
	private TrainingSkillPlayerAnimationDetailPanel _playerAnimationDetailPanel = null;
	[SerializeField]
	private GameObject _lineEffect = null;
	[SerializeField]
	private TrainingSkillTextAnimation _text = null;
	[SerializeField]
	private GameObject _skipCollider = null;

	/// <summary>
	/// Invoked by OnOkClick and set in Setup; when it is null, pressing OK does nothing.
	/// </summary>
	private OnCompleteDelegate _callback = null;
	private PlayerAvatarAnimation _player = null;
	private TrainingSkillAnimationScene.Param _param = null;
	/// <summary>
	/// Handle of the running CoPlayAnimation, kept so SkipAnimation can stop it midway.
	/// </summary>
	private Coroutine _coroutine = null;
	private SoundManager _soundManager = null;
	/// <summary>
	/// Each tween started by CoPlayAnimation is added here so SkipAnimation can kill it; Format
	/// empties the list.
	/// </summary>
	private List<Tweener> _tweenerList = null;

	public override void Awake()
	{
		base.Awake();

		_soundManager = SoundManager.Instance;
		_tweenerList = new List<Tweener>();
		// The scene file's item icon carried a ColorObject and the player's container a MotionObject.
		_itemIcon.gameObject.AddComponent<ColorObject>();
		// CoPlayAnimation and SkipAnimation fetch these two components with GetComponent, so they
		// must be added before any playback.
		_playerContainer.gameObject.AddComponent<MotionObject>();
		// The scene file wired the OK button and the skip collider.
		UIButtonMessage ok = _okButton.gameObject.AddComponent<UIButtonMessage>(); ok.target = gameObject; ok.functionName = "OnOkClick";
		// Taps call the private OnOkClick and SkipAnimation on this object by name, so renaming
		// either method breaks these buttons.
		UIButtonMessage skip = _skipCollider.AddComponent<UIButtonMessage>(); skip.target = gameObject; skip.functionName = "SkipAnimation";
	}

	public override void Format()
	{
		base.Format();

		if (_tweenerList != null)
		{
			_tweenerList.Clear();
		}
	}

	/// <summary>
	/// アニメーションパネルの設定を行う
	/// </summary>
	/// <param name="param">Parameter.</param>
	public void AnimationPanelSetup(TrainingSkillAnimationScene.Param param)
	{
		// Reads the _param field, not its argument, so _param must already be stored when this
		// runs.
		_playerAnimationDetailPanel.Setup(_param.beforePlayerData);
	}

	/// <summary>
	/// アニメーションのセットアップを行う
	/// </summary>
	/// <param name="param">Parameter.</param>
	/// <param name="callback">Callback.</param>
	public void Setup(TrainingSkillAnimationScene.Param param, OnCompleteDelegate callback)
	{
		_callback = callback;
		// Stored before AnimationPanelSetup, which reads this field.
		_param = param;

		AnimationPanelSetup(param);
		AvatarSetup(param.beforePlayerData);

		_master.gameObject.SetActive(true);
		_shineEffect.gameObject.SetActive(false);
		_soulEffect.gameObject.SetActive(false);
		_alphaBlack.gameObject.SetActive(false);
		_alphaBlack.alpha = 0f;
		_alphaWhite.gameObject.SetActive(false);
		// x = 1000 parks the bone texture off screen; Blink moves it between this spot and (-12,
		// 10).
		_boneTexture.transform.localPosition = new Vector3(1000, 0, 0);
		_boneTexture.gameObject.SetActive(false);
		_upEffect.gameObject.SetActive(false);
		_skillLevelUpEffect.gameObject.SetActive(false);
		_skillUpEffect.gameObject.SetActive(false);
		_lineEffect.gameObject.SetActive(false);
		_itemIcon.SetData(_param.useSkillBookData.master);
		_changeLight.gameObject.SetActive(false);
		_okButton.gameObject.SetActive(false);
		_skipCollider.SetActive(false);
		_playerAnimationDetailPanel.gameObject.SetActive(false);
		// The player starts 350 units to the left; the first tween in CoPlayAnimation walks it to
		// 0 in 0.7 s.
		_playerContainer.transform.localPosition = new Vector3(-350, 0, 0);
		_skillNoteContainer.localPosition = Vector3.zero;
		_skillNoteContainer.gameObject.SetActive(true);
	}

	/// <summary>
	/// アバターセットアップ
	/// </summary>
	/// <param name="playerData">Player data.</param>
	private void AvatarSetup(PlayerLargeData playerData)
	{
		// The avatar is created once and reused by later Setup calls; its pool is registered with
		// one object and is allowed to grow when short.
		if (_player == null)
		{
			if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
			{
				PoolingManager.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerPrefab, 1, PoolingManager.ShortageBehaviour.Add);
			}
			_player = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}

		PlayerAvatarAnimationData data = PlayerAvatarAnimationData.Create(playerData, PlayerAvatarAnimationData.CostumeType.Normal);

		// The icon and the avatar become visible only from the callback passed to SetUp.
		_player.SetUp(data, () =>
		{
			_itemIcon.gameObject.SetActive(true);
			_player.gameObject.SetActive(true);
		});
		_player.transform.parent = _playerContainer.transform;
		_player.renderQueueAdjuster.targetWidget = _playerContainer;
		_player.transform.localScale = Vector3.one;
		_player.transform.localPosition = new Vector3(0, 0, -1);
		_player.direction = BaseAvatarAnimation.Direction.FrontRight;
	}

	/// <summary>
	/// アニメーションの開始
	/// </summary>
	public void Play(bool unableSkip = false)
	{
		// Kept in _coroutine so a skip can stop this run.
		_coroutine = StartCoroutine(CoPlayAnimation(unableSkip));
	}

	private IEnumerator CoPlayAnimation(bool unableSkip)
	{
		// When unableSkip is true the collider stays off, so taps cannot reach SkipAnimation.
		_skipCollider.SetActive(!unableSkip);
		_okButton.gameObject.SetActive(false);
		// Waits one frame before anything moves.
		yield return 0;

		_player.Play(global::PlayerAvatarAnimation.AnimationName.Run);

		// Runs the player from x = -350 to 0 over 0.7 s and switches it to standing when the tween
		// ends.
		_tweenerList.Add(HOTween.To(_playerContainer.transform, 0.7f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.Linear).OnComplete(() =>
		{
			_player.Play(global::PlayerAvatarAnimation.AnimationName.Stand);
		})));

		_master.Play(global::MasterAvatarAnimation.AnimationName.Stand);

		yield return new WaitForSeconds(0.4f);

		// SE
		_soundManager.PlaySE(SeId.SubmitExtension);

		_itemIcon.gameObject.GetComponent<ColorObject>().ChangeColor(Color.black, 0.3f);

		yield return new WaitForSeconds(0.6f);

		_alphaBlack.ChangeAlpha(0.4f, 0.3f);

		_itemIcon.gameObject.SetActive(false);
		_skillNoteDust.gameObject.SetActive(true);
		_skillNoteDust.Play();
		_shineEffect.gameObject.SetActive(true);
		_shineEffect.Play();

		yield return new WaitForSeconds(0.2f);

		// 技書を見せる
		_soulEffect.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.6f);

		_master.Play(global::MasterAvatarAnimation.AnimationName.ItemMerge);

		yield return new WaitForSeconds(0.4f);

		_player.Play(global::PlayerAvatarAnimation.AnimationName.Pull);

		_tweenerList.Add(HOTween.To(_skillNoteContainer.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(30, 0, 0)).Ease(EaseType.EaseInOutSine)));

		yield return new WaitForSeconds(0.2f);

		// The player dashes to x = 237 while the book container moves to x = -280; both tweens
		// take 0.2 s with cubic ease-in.
		_tweenerList.Add(HOTween.To(_playerContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(237, 0, 0)).Ease(EaseType.EaseInCubic)));

		_tweenerList.Add(HOTween.To(_skillNoteContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(-280, 0, 0)).Ease(EaseType.EaseInCubic)));

		yield return new WaitForSeconds(0.2f);

		_soundManager.PlaySE(SeId.Thunder);

		_soulEffect.gameObject.SetActive(false);
		// Snapped to 232 as the thunder pose starts; SkipAnimation uses the same end position.
		_playerContainer.transform.localPosition = new Vector3(232, 0, 0);

		_player.Play(global::PlayerAvatarAnimation.AnimationName.ThunderPose);

		_boneTexture.gameObject.SetActive(true);
		_lineEffect.gameObject.SetActive(true);

		_playerContainer.gameObject.GetComponent<MotionObject>().Setup();
		_playerContainer.gameObject.GetComponent<MotionObject>().ShakeLoop(50, 0.01f);
		CameraManager.Instance.ShakeLoop(20f, 0.01f);

		// Five cycles, each a 0.1 s black avatar with the white overlay and the bone texture
		// shown, then 0.1 s white with both hidden: one second of flicker in total.
		for (int i = 0; i < 5; i++)
		{
			// 電撃エフェクトの演出
			Blink(Color.black, true);

			yield return new WaitForSeconds(0.1f);

			Blink(Color.white, false);

			yield return new WaitForSeconds(0.1f);
		}

		_changeLight.gameObject.SetActive(true);

		_changeLight.Line();
		_changeLight.WhiteOut(null, null);

		yield return new WaitForSeconds(0.2f);

		Blink(Color.white, false);

		// 技の取得
		_master.gameObject.SetActive(false);
		_boneTexture.gameObject.SetActive(false);
		_playerAnimationDetailPanel.gameObject.SetActive(true);
		_lineEffect.gameObject.SetActive(false);

		CameraManager.Instance.ShakeStop();
		_playerContainer.gameObject.GetComponent<MotionObject>().ShakeStop();

		_player.Play(global::PlayerAvatarAnimation.AnimationName.ActiveSkillCharge);

		yield return new WaitForSeconds(0.7f);

		// From here a tap no longer skips; the panel and the skill-up effects play out in full.
		_skipCollider.SetActive(false);

		// Yields the panel's Play result, so the flags below are computed after it.
		yield return _playerAnimationDetailPanel.Play(_param.status, _param.useSkillBookData, _param.afterSkillData, _param.overrideIndex);

		// Example: status Update with afterSkillData for a skill id that beforePlayerData lacks
		// gives isLevelUp true and isNewSkill false; any status other than Update gives isNewSkill
		// true.
		bool isLevelUp = false;
		bool isNewSkill = false;

		// レベルアップしているかどうか
		if (_param.status == Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus.Update)
		{
			if (_param.afterSkillData != null)
			{
				int skillId = _param.afterSkillData.skillId;

				PlayerSkillData beforeSkill = _param.beforePlayerData.GetPlayerSkill(skillId);
				if (beforeSkill == null)
				{
					isLevelUp = true;
				}
			}
		}
		else
		{
			isNewSkill = true;
		}

		_soundManager.PlaySE(SeId.GameAddScore);

		// CoSkillUp's own waits add up to 0.6 s before the OK button is shown.
		yield return SkillUp(isLevelUp, isNewSkill);

		_okButton.gameObject.SetActive(true);
	}

	public Coroutine SkillUp(bool isLevelup, bool isNewSkill)
	{
		return StartCoroutine(CoSkillUp(isLevelup, isNewSkill));
	}

	/// <summary>
	/// Shared by the full path and the skipped path: shakes the camera, plays the level-up sound
	/// and effect, shows the text after 0.4 s and starts fading the up effect 0.2 s later.
	/// </summary>
	private IEnumerator CoSkillUp(bool isLevelup, bool isNewSkill)
	{
		Beltelio.Singleton<CameraManager>.Instance.Shake();

		_soundManager.PlaySE(SeId.SkillLevelUp);

		_player.Play(global::PlayerAvatarAnimation.AnimationName.ActiveSkill);
		_upEffect.gameObject.SetActive(true);
		_upEffect.alpha = 1f;

		// Only a level-up uses the UseSkillEffect; every other case, new skills included, plays
		// the particle effect.
		if (isLevelup)
		{
			_skillLevelUpEffect.gameObject.SetActive(true);
			_skillLevelUpEffect.Play(6);
		}
		else
		{
			_skillUpEffect.gameObject.SetActive(true);
			_skillUpEffect.Play();
		}

		yield return new WaitForSeconds(0.4f);

		_text.Play(isNewSkill);

		yield return new WaitForSeconds(0.2f);

		_upEffect.ChangeAlpha(0f, 0.3f);
	}

	/// <summary>
	/// 電撃エフェクトの点滅と、キャラクターのフラッシュ
	/// </summary>
	private void Blink(Color avatarColor, bool white)
	{
		// Tints the avatar; ApplyColor is called right after so the new color is shown.
		_player.color = avatarColor;
		_player.ApplyColor();

		// When white is true the overlay shows and the bone texture moves into view at (-12, 10);
		// when false the overlay hides and the texture is parked at x = 1000.
		_alphaWhite.gameObject.SetActive(white);

		if (white)
		{
			_boneTexture.transform.localPosition = new Vector3(-12, 10, 0);
		}
		else
		{
			_boneTexture.transform.localPosition = new Vector3(1000, 0, 0);
		}
		
	}

	private void OnOkClick()
	{
		if (_callback != null)
		{
			_callback();
		}
	}

	/// <summary>
	/// タップアニメーションスキップ用関数
	/// </summary>
	private void SkipAnimation()
	{			
		_skipCollider.SetActive(false);

		// Kills every recorded tween so none keeps moving objects after the jump to the end state
		// below.
		if (_tweenerList != null && _tweenerList.Count > 0)
		{
			foreach (var tweener in _tweenerList)
			{
				HOTween.Kill(tweener);
			}
		}

		// Null when Play was never called.
		if (_coroutine != null)
		{
			StopCoroutine(_coroutine);
		}

		_soundManager.StopAllSE();

		// Leaves a white avatar with the overlay and the bone texture hidden, as at the end of the
		// flicker.
		Blink(Color.white, false);

		CameraManager.Instance.ShakeStop();
		_playerContainer.gameObject.GetComponent<MotionObject>().ShakeStop();
		_skillNoteContainer.gameObject.SetActive(false);
		_master.gameObject.SetActive(false);
		_boneTexture.gameObject.SetActive(false);
		_playerAnimationDetailPanel.gameObject.SetActive(true);
		// The same end position that CoPlayAnimation snaps the player to.
		_playerContainer.transform.localPosition = new Vector3(232, 0, 0);
		_changeLight.gameObject.SetActive(false);
		_lineEffect.gameObject.SetActive(false);

		// CoPlayAnimation has been stopped, so from now on only this tail shows the OK button.
		StartCoroutine(CoSkipAnimation());
	}

	private IEnumerator CoSkipAnimation()
	{

		yield return new WaitForSeconds(0.2f);

		// The result is not yielded here; the fixed wait after SkillUp gives the panel its time
		// instead.
		_playerAnimationDetailPanel.Play(_param.status, _param.useSkillBookData, _param.afterSkillData, _param.overrideIndex);

		// Same flag rule as in CoPlayAnimation.
		bool isLevelUp = false;
		bool isNewSkill = false;

		// レベルアップしているかどうか
		if (_param.status == Obtero.Models.State.PlayerSkillState.SkillNoteUseStatus.Update)
		{
			if (_param.afterSkillData != null)
			{
				int skillId = _param.afterSkillData.skillId;

				PlayerSkillData beforeSkill = _param.beforePlayerData.GetPlayerSkill(skillId);
				if (beforeSkill == null)
				{
					isLevelUp = true;
				}
			}
		}
		else
		{
			isNewSkill = true;
		}

		_soundManager.PlaySE(SeId.GameAddScore);

		yield return SkillUp(isLevelUp, isNewSkill);

		float duration;

		// Example: a level-up waits 1.7 s and a new skill 1.0 s; an Update whose skill id already
		// existed, or one with no afterSkillData, waits 1.3 s.
		if (isLevelUp)
		{
			duration = 1.7f;
		}
		else if (isNewSkill)
		{
			duration = 1f;
		}
		else
		{
			duration = 1.3f;
		}

		// 技経験値アニメーションが終わるまで待つ
		yield return new WaitForSeconds(duration);

		_okButton.gameObject.SetActive(true);
	}


	/// <summary>
	/// Escape acts like the OK button, but only while that button is active.
	/// </summary>
	private void Update()
	{

		if (Input.GetKeyDown(KeyCode.Escape) && _okButton.gameObject.activeSelf)
		{
			OnOkClick();
		}
	}
}
