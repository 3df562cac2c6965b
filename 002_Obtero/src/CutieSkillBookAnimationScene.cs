/*
 * Plays the scene in which the current cutie hands the player a skill book, optionally followed by
 * a love-rank-up. The static Play overloads pack their arguments into a SceneParam and add the
 * scene through SceneManager. InitWithParam stores that param and takes both avatars from the
 * pool, InitAsync raises a white alpha shield, and StartScene fills in the item and rank-up
 * dialogs. StartAnimation then runs CoPlayAnimation; the next button leads to
 * CoCheckAndPlayRankUp, and the complete button fades out and removes the scene. Background taps
 * skip to the end of the running stage, and Format calls onComplete and returns the avatars to the
 * pool.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// スキルの本画面.
/// </summary>
public class CutieSkillBookAnimationScene : SceneRoot
{
	/// <summary>
	/// Both avatars use this scale. The cutie stays at cutiePosition, while the player starts at
	/// playerPosition.
	/// </summary>
	private static readonly Vector3 avatarScale = new Vector3(1.9f, 1.9f, 1f);
	private static readonly Vector3 cutiePosition = new Vector3(218, -300f, -1f);
	private static readonly Vector3 playerPosition = new Vector3(-150f, -300f, -1f);
	/// <summary>
	/// CoPlayAnimation moves the player from here to playerPosition, 400 units along x.
	/// </summary>
	private static readonly Vector3 playerHidePosition = new Vector3(-550f, -300f, -1f);

	public delegate void OnComplete();

	[SerializeField]
	private PlayerAvatarAnimation _playerAvatarAnimationPrefab;

	[SerializeField]
	private CutieAvatarAnimation _cutieAvatarAnimationPrefab;

	[SerializeField]
	private Transform _playerContainer;

	[SerializeField]
	private Transform _cutieContainer;

	[SerializeField]
	private UITexture _avatarDepth;

	[SerializeField]
	private Transform _cutieEffect;

	[SerializeField]
	private Transform _playerEffect;

	[SerializeField]
	private Transform _itemIconParent;

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private ItemInfoDialog _itemInfoDialog;

	[SerializeField]
	private LoveRankRankupDialog _loveRankRankupDialog;

	[SerializeField]
	private ParticleSystem _loveRankupLoopEffect;

	[SerializeField]
	private ParticleSystem _loveRankupStartEffect;

	[SerializeField]
	private GameObject _nextButton;

	[SerializeField]
	private GameObject _completeButton;

	private PlayerAvatarAnimation _playerInstance;

	private CutieAvatarAnimation _cutieInstance;

	private SceneParam _sceneParam;

	private Tweener _tweener;

	private bool _isShowedItem;

	private bool _isShowedRankup;

	private bool _isShielded;

	/// <summary>
	/// スキル本獲得の演出シーンをプレイする.
	/// </summary>
	/// <param name="onLoadComplete">ロード完了時のコールバック.</param>
	/// <param name="userSkillBookData">キュウリが獲得したスキル本.</param>
	/// <param name="oldRank">親密度ゲージ演出前のランク.</param>
	/// <param name="newRank">演出ゲージ演出後のランク.</param>
	/// <param name="onComplete">演出終了時のコールバック.</param>
	public static void Play(SceneManager.OnFinishLoadingOnce onLoadComplete, UserSkillBookData userSkillBookData,
	                        LoveRankData oldRank, LoveRankData newRank, OnComplete onComplete)
	{
		// Builds avatar data from MyUserData's main player in the normal costume and from the
		// current cutie, then passes it to the full overload.
		var playerData = PlayerAvatarAnimationData.CreateFromAvatar(MyUserData.Instance.mainPlayer.avatar,
		                                                            PlayerAvatarAnimationData.CostumeType.Normal);
		var cutieData = new CutieAvatarAnimationData(MyUserData.Instance.GetCurrentCutieData());
		Play(onLoadComplete, userSkillBookData, playerData, cutieData, oldRank, newRank, onComplete);
	}

	/// <summary>
	/// スキル本獲得の演出シーンをプレイする.
	/// </summary>
	/// <param name="onLoadComplete">ロード完了時のコールバック.</param>
	/// <param name="userSkillBookData">キュウリが獲得したスキル本.</param>
	/// <param name="playerAvatarAnimationData">プレイヤーアバターデータ.</param>
	/// <param name="cutieAvatarAnimationData">キュウリアバターデータ.</param>
	/// <param name="oldRank">親密度ゲージ演出前のランク.</param>
	/// <param name="newRank">演出ゲージ演出後のランク.</param>
	/// <param name="onComplete">演出終了時のコールバック.</param>
	public static void Play(SceneManager.OnFinishLoadingOnce onLoadComplete, UserSkillBookData userSkillBookData,
	                        PlayerAvatarAnimationData playerAvatarAnimationData,
	                        CutieAvatarAnimationData cutieAvatarAnimationData,
	                        LoveRankData oldRank, LoveRankData newRank, OnComplete onComplete)
	{
		SceneParam sceneParam = new SceneParam();
		sceneParam.userSkillBookData = userSkillBookData;
		sceneParam.playerAvatarAnimationData = playerAvatarAnimationData;
		sceneParam.cutieAvatarAnimationData = cutieAvatarAnimationData;
		sceneParam.oldRank = oldRank;
		sceneParam.newRank = newRank;
		sceneParam.onComplete = onComplete;
		
		// Only the SceneParam reaches the scene instance, arriving in InitWithParam.
		Singleton<SceneManager>.Instance.AddScene<CutieSkillBookAnimationScene>(onLoadComplete, sceneParam);
	}

	public void Update()
	{
		// Escape acts as the complete button, but only once the item stage has finished; it closes
		// the scene even if a pending rank-up has not been played.
		if (this._isShowedItem == false)
		{
			return;
		}
		
		if (Input.GetKeyDown (KeyCode.Escape) == false)
		{
			return;
		}
		
		this.OnTapComplete ();
	}

	public override void Awake()
	{
		base.Awake();
		// The scene file wired the next and complete buttons and the background's tap.
		GameObject background = new GameObject("_background");
		background.transform.parent = this.transform;
		GameObject[] buttons = { this._nextButton, this._completeButton, background };
		string[] handlers = { "OnTapNext", "OnTapComplete", "OnBackgroundClick" };
		WireTaps(buttons, handlers);
	}

	public override void Init()
	{
		base.Init();
		
		this.ResetAnimation();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		
		// Throws InvalidCastException if the object is not this class's SceneParam.
		this._sceneParam = (SceneParam)sceneParam;

		// Avatars are taken from the pool only when none is held. Format releases them and nulls
		// these fields, so the next run fetches new ones.
		if (this._playerInstance == null)
		{
			this._playerInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			this._playerInstance.gameObject.SetActive(true);
			this._playerInstance.transform.parent = this._playerContainer;
			this._playerInstance.transform.localScale = avatarScale;
			this._playerInstance.transform.localPosition = playerPosition;
			this._playerInstance.renderQueueAdjuster.targetWidget = this._avatarDepth;
			this._playerInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
			this._playerInstance.SetUp(this._sceneParam.playerAvatarAnimationData);
			this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);
		}

		if (this._cutieInstance == null)
		{
			this._cutieInstance = Singleton<PoolingManager>.Instance.GetPoolingObject<CutieAvatarAnimation>();
			this._cutieInstance.gameObject.SetActive(true);
			this._cutieInstance.transform.parent = this._cutieContainer;
			this._cutieInstance.transform.localScale = avatarScale;
			this._cutieInstance.transform.localPosition = cutiePosition;
			this._cutieInstance.renderQueueAdjuster.targetWidget = this._avatarDepth;
			this._cutieInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
			this._cutieInstance.SetUp(this._sceneParam.cutieAvatarAnimationData);
			this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Stand);
		}

		if (this._itemIcon != null && this._sceneParam != null && this._sceneParam.userSkillBookData != null)
		{
			this._itemIcon.SetSkillBookData(this._sceneParam.userSkillBookData);
		}

		// Buttons and rank-up effects stay hidden until the animation decides which of them to
		// show.
		this._nextButton.SetActive(false);
		this._completeButton.SetActive(false);
		this._loveRankupStartEffect.gameObject.SetActive(false);
		this._loveRankupLoopEffect.gameObject.SetActive(false);
	}
	
	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);

		// レベルアップダイアログのカットインの後にタブバーが見えてしまうため、タブバーより手前に表示する.
		var shield = Singleton<ShieldManager>.Instance.alphaShield;
		shield.colors = Color.white;
		// CoPlayAnimation fades this shield out after its first half second.
		Singleton<ShieldManager>.Instance.DisplayAlphaShield(1f, 0f);
	}

	public override void StartScene()
	{
		// Only the dialog content is prepared here; the animation waits until StartAnimation is
		// called.
		if (this._sceneParam != null)
		{
			this.InitAnimation();
		}
		else
		{
			Debug.LogError("SceneParam is null.");
		}

		base.StartScene();
	}

	public void StartAnimation()
	{
		if (this._sceneParam != null)
		{
			this.PlayAnimation();
		}
		else
		{
			Debug.LogError("SceneParam is null.");
		}
	}

	/// <summary>
	/// Puts the icon back under _itemIconParent and hides the dialogs, buttons and effects, so each
	/// run starts from the same state.
	/// </summary>
	private void ResetAnimation()
	{
		if (this._itemIcon != null)
		{
			this._itemIcon.transform.SetParent(this._itemIconParent);
			this._itemIcon.gameObject.SetActive(false);
		}
		this._itemInfoDialog.gameObject.SetActive(false);
		this._loveRankRankupDialog.gameObject.SetActive(false);
		this._nextButton.SetActive(false);
		this._completeButton.SetActive(false);
		this._loveRankupStartEffect.gameObject.SetActive(false);
		this._loveRankupLoopEffect.gameObject.SetActive(false);
	}

	private void InitAnimation()
	{
		if (this._sceneParam.userSkillBookData != null)
		{
			var param = new ItemInfoDialog.Param();
			param.fieldingPositionType = MyUserData.Instance.mainPlayer.fieldingPositionType;
			param.incentive = this._sceneParam.userSkillBookData.master;
			this._itemInfoDialog.Setup(param);
			this._itemInfoDialog.skillBookMessage.text = string.Format(Localization.instance.Get("cutie_skillbook_get_message"), MyUserData.Instance.GetCurrentCutieData().name);
		}

		if (this._sceneParam.oldRank != null && this._sceneParam.newRank != null)
		{
			var cutieData = MyUserData.Instance.GetCurrentCutieData();
			this._loveRankRankupDialog.Setup(cutieData, this._sceneParam.oldRank, this._sceneParam.newRank);
		}
	}

	private void PlayAnimation()
	{
		this._isShowedItem = false;
		// With no rank pair, or an unchanged rank id, the rank-up stage counts as already shown.
		// CompleteItemIconShow then offers the complete button directly instead of next.
		if (this._sceneParam.oldRank == null || this._sceneParam.newRank == null
		    || this._sceneParam.oldRank.id == this._sceneParam.newRank.id)
		{
			this._isShowedRankup = true;
		}
		else
		{
			this._isShowedRankup = false;
		}

		// Started by name so that OnBackgroundClick can stop it; Unity's StopCoroutine with a
		// string only stops coroutines started by that string.
		this.StartCoroutine("CoPlayAnimation");
	}

	private IEnumerator CoPlayAnimation()
	{
		// Set before the shield fade and cleared by its callback. While it is true, the loop below
		// waits and OnTapComplete ignores taps.
		this._isShielded = true;

		// キューティのエフェクトを再生.
		this._cutieEffect.gameObject.SetActive(true);
		this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Shy);

		// プレイヤーが走って登場する.
		this._playerInstance.transform.localPosition = playerHidePosition;
		this._playerInstance.direction = BaseAvatarAnimation.Direction.FrontRight;
		this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.Run);

		// シールドを削除する.
		yield return new WaitForSeconds(0.5f);
		Singleton<ShieldManager>.Instance.HideAlphaShield(0.1f, () =>
		{
			this._isShielded = false;
		});
		while (this._isShielded == true)
		{
			yield return 0;
		}

		// A one-second linear tween brings the player into place. _tweener is kept so a background
		// tap can Complete it.
		this._tweener = HOTween.To(this._playerInstance.transform, 1f, new TweenParms()
		                                                               .Prop("localPosition", playerPosition)
		                                                               .Ease(EaseType.Linear));
		while (this._tweener.isComplete == false)
		{
			yield return new WaitForEndOfFrame();
		}

		this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.Stand);

		// キューティがプレゼントを渡す.
		yield return new WaitForSeconds(0.3f);
		this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.PresentBefore);
		// Waits for the PresentBefore clip to finish before switching to PresentAfter.
		while (this._cutieInstance.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		this._cutieEffect.gameObject.SetActive(false);
		this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.PresentAfter);

		// プレイヤーはための構え.
		this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.ItemReceiveReadyShy);

		// スキル本アイコンをプレイヤーアバターの装備ポイントにつける.
		this.CompleteItemIcon();

		// 1.5秒待機.
		yield return new WaitForSeconds(1.5f);

		// スキル本獲得ルーチン.
		this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Shy);
		if (this._sceneParam.userSkillBookData != null)
		{
			// The callback checks _isShowedItem again because a background tap may already have
			// called CompleteItemIconShow. It also does nothing if the scene object is inactive.
			this._itemInfoDialog.Show(onComplete: () =>
			{
			    if (this.gameObject.activeSelf == true && this._isShowedItem == false)
					{
						this.CompleteItemIconShow();
					}
				});
		}
		else
		{
			this.CompleteItemIconShow();
		}
	}

	/// <summary>
	/// Parents the skill book icon to the player's "ItemR" bone with fixed rotation, position and
	/// scale offsets; the negative x scale mirrors the icon horizontally.
	/// </summary>
	private void CompleteItemIcon()
	{
		// 装備を配置
		this._itemIcon.gameObject.SetActive(true);
		this._playerInstance.AttachObjectToBone("ItemR", this._itemIcon.gameObject);
		this._playerInstance.AttachObjectToBoneRotation(new Vector3(0f, 0f, 4.7f), this._itemIcon.gameObject);
		this._playerInstance.AttachObjectToBonePosition(new Vector3(-49f, 41.3f, 1f), this._itemIcon.gameObject);
		this._playerInstance.AttachObjectToBoneScale(new Vector3(-0.52f, 0.52f, 1f), this._itemIcon.gameObject);
	}

	/// <summary>
	/// Ending the item stage enables Escape and sends later background taps to the rank-up branch.
	/// The complete button appears when no rank-up is pending, the next button otherwise.
	/// </summary>
	private void CompleteItemIconShow()
	{
		this._isShowedItem = true;

		// ボタン表示
		if (this._isShowedRankup == true)
		{
			this._completeButton.SetActive(true);
		}
		else
		{
			this._nextButton.SetActive(true);
		}
	}

	/// <summary>
	/// Started by name from OnTapNext so that a background tap can stop it.
	/// </summary>
	private IEnumerator CoCheckAndPlayRankUp()
	{
		// With an unchanged rank, this shows the item dialog again if it was closed and then
		// finishes at once.
		if (this._sceneParam.oldRank.id == this._sceneParam.newRank.id)
		{
			if (this._sceneParam.userSkillBookData != null && this._itemInfoDialog.gameObject.activeSelf == false)
			{
				this._itemInfoDialog.Show(null);
			}
			this._isShowedRankup = true;
			this._completeButton.SetActive(true);
		}
		else
		{
			// ランクアップがある.
			if (this._itemIcon != null)
			{
				// The icon returns under _itemIconParent and is hidden, so the rank-up dialog is
				// shown on its own.
				this._itemIcon.transform.SetParent(this._itemIconParent);
				this._itemIcon.gameObject.SetActive(false);
			}
			this._itemInfoDialog.gameObject.SetActive(false);

			// Waits 0.3 seconds before the sound and dialog, then 0.6 more before the avatars
			// react. A background tap during either wait jumps to the same final state.
			yield return new WaitForSeconds(0.3f);

			Singleton<SoundManager>.Instance.PlaySE(SeId.LoveGaugeMax, 0);

			this._loveRankRankupDialog.gameObject.SetActive(true);
			this._loveRankRankupDialog.Show();
			this._loveRankupStartEffect.gameObject.SetActive(true);
			this._loveRankupLoopEffect.gameObject.SetActive(true);

			yield return new WaitForSeconds(0.6f);
			this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Happy);
			this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.Joy);
			this._isShowedRankup = true;
			this._completeButton.SetActive(true);
		}
	}

	/// <summary>
	/// Before the item stage ends, this jumps to that stage's end; afterwards it jumps to the end
	/// of the rank-up. Once both are shown it does nothing.
	/// </summary>
	private void OnBackgroundClick()
	{
		if (this._isShowedItem == false)
		{
			// スキュウリが恥ずかしがるまでの画面構成にする.
			Singleton<ShieldManager>.Instance.DisplayClearShield();
			this.StopCoroutine("CoPlayAnimation");
			this._cutieEffect.gameObject.SetActive(false);
			// Setting the position and completing the tween both leave the player at
			// playerPosition, even if the tween never started.
			this._playerInstance.transform.localPosition = playerPosition;
			if (this._tweener != null)
			{
				this._tweener.Complete();
			}
			this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.ItemReceiveReadyShy);
			this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Shy);
			// GotoEndFrame shows the receive pose at its last frame at once.
			this._playerInstance.GotoEndFrame();

			this.CompleteItemIcon();
			if (this._sceneParam.userSkillBookData != null)
			{
				this._itemInfoDialog.Show(onComplete:() =>
				                          {
												if (this.gameObject.activeSelf == true && this._isShowedItem == false)
												{
													this.CompleteItemIconShow();
												}
												Singleton<ShieldManager>.Instance.HideClearShield();
											});
			}
			else
			{
				this.CompleteItemIconShow();
				Singleton<ShieldManager>.Instance.HideClearShield();
			}
		}
		else
		{
			// ランクアップまでの画面構成にする.
			if (this._isShowedRankup == false)
			{
				// Stops a rank-up sequence already under way and sets every element to the state
				// CoCheckAndPlayRankUp ends in, using the dialog's Complete instead of Show. This
				// branch also runs before next is tapped, so a background tap can stand in for the
				// next button.
				this.StopCoroutine("CoCheckAndPlayRankUp");
				this._itemInfoDialog.gameObject.SetActive(false);
				this._nextButton.SetActive(false);
				this._loveRankRankupDialog.gameObject.SetActive(true);
				this._loveRankRankupDialog.Complete();
				this._loveRankupStartEffect.gameObject.SetActive(true);
				this._loveRankupLoopEffect.gameObject.SetActive(true);
				this._cutieInstance.Play(CutieAvatarAnimation.AnimationName.Happy);
				this._playerInstance.Play(PlayerAvatarAnimation.AnimationName.Joy);
				this._isShowedRankup = true;
				this._completeButton.SetActive(true);
			}
		}
	}
	
	private void OnTapNext()
	{
		// The button is hidden first so the rank-up cannot be started twice.
		this._nextButton.SetActive(false);
		this.StartCoroutine("CoCheckAndPlayRankUp");
	}
	
	private void OnTapComplete()
	{
		// Taps are ignored while any shield fade is running, including the opening fade and an
		// earlier complete tap.
		if (this._isShielded == true)
		{
			return;
		}
		this._isShielded = true;
		
		var shield = Singleton<ShieldManager>.Instance.alphaShield;
		shield.colors = Color.white;
		// The screen first fades to white. Only in the callback is the icon detached from the
		// bone, returned to _itemIconParent, and the scene removed.
		Singleton<ShieldManager>.Instance.DisplayAlphaShield(1f, 1f, () =>
		                                                     {
			if (this._itemIcon != null)
			{
				if (this._playerInstance != null)
				{
					this._playerInstance.DetachObjectToBone(this._itemIcon.gameObject);
				}
				this._itemIcon.transform.SetParent(this._itemIconParent);
				this._itemIcon.gameObject.SetActive(false);
			}
			
			this.Remove(false);
			this._isShielded = false;
			Singleton<ShieldManager>.Instance.HideAlphaShield(1f);
		});
	}
	
	public override void Format()
	{
		// onComplete is called and cleared before the param is dropped, so it runs at most once
		// per Play.
		if (this._sceneParam != null && this._sceneParam.onComplete != null)
		{
			this._sceneParam.onComplete();
			this._sceneParam.onComplete = null;
		}
		this._sceneParam = null;
		
		if (this._cutieInstance != null)
		{
			// Each avatar is released and returned to the pool it was taken from in InitWithParam.
			this._cutieInstance.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<CutieAvatarAnimation>(this._cutieInstance);
			this._cutieInstance = null;
		}
		
		if(this._playerInstance != null)
		{
			this._playerInstance.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(this._playerInstance);
			this._playerInstance = null;
		}
		
		base.Format();
	}
	
	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Pink;
	}

	/// <summary>
	/// Carries Play's arguments to InitWithParam; Format clears onComplete after calling it.
	/// </summary>
	private class SceneParam
	{
		public Obtero.Models.Data.UserSkillBookData userSkillBookData { get; set; }
		public Obtero.Models.Data.PlayerAvatarAnimationData playerAvatarAnimationData { get; set; }
		public Obtero.Models.Data.CutieAvatarAnimationData cutieAvatarAnimationData { get; set; }
		public Obtero.Models.Data.LoveRankData oldRank { get; set; }
		public Obtero.Models.Data.LoveRankData newRank { get; set; }
		public OnComplete onComplete { get; set; }
	}
}
