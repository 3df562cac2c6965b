/*
 * Drives the main cutie avatar on the classroom slide: it spawns a pooled avatar, picks and plays
 * its animations, and moves the avatar, desk props and speech balloon to match. UpdateAnimation is
 * the main entry point. It either plays the growth-item training animation or starts a Talk or
 * Sweep idle loop. Touch, ConsumeItem and ConsumeCureItem interrupt that with timed sequences
 * after calling StopAnimationCoroutine, which stops the idle and touch coroutines by name and
 * clears _isPlayingIdle so the next UpdateAnimation restarts the idle. SetupMainAvatar must run
 * before any animation plays, and Format returns the avatar to the pool.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Beltelio.Util;
using static Obtero.Const;
using Beltelio;
using Obtero.Common;

public class CutieAnimationController : CutieSlideComponentBase
{
	/// <summary>
	/// Local offsets. In Move the item-shown offset is added on top of the idle offset, so an idle
	/// cutie with the item shown sits at (0,320,0).
	/// </summary>
	private static readonly Vector3 _itemShowedControllerPosition = new Vector3(0, 220, 0);
	private static readonly Vector3 _avatarScale = new Vector3(1.66f, 1.66f, 1f);
	/// <summary>
	/// _cutieMainPosition is the container position when the desk is shown;
	/// _cutieMainSitDownPosition is used for stat animations where the desk is hidden.
	/// </summary>
	private static readonly Vector3 _cutieMainPosition = new Vector3(0,-252,0);
	private static readonly Vector3 _cutieMainSitDownPosition = new Vector3(14,-161,0);
	private static readonly Vector3 _cutieContainerIdlePosition = new Vector3(0, 100, 0);
	/// <summary>
	/// Balloon heights for _fukidashiRoot: the idle height when the animation name is "Idle", the
	/// item height otherwise.
	/// </summary>
	private static readonly Vector3 _fukidashiIdlePosition = new Vector3(0, 80, 0);
	private static readonly Vector3 _fukidashiItemPosition = new Vector3(0, 165, 0);
	
	/// <summary>
	/// Render depth anchors: the avatar is drawn against the front widget while the desk is shown
	/// and against the back widget otherwise.
	/// </summary>
	[SerializeField]
	private UIWidget _cutieAvatarBackDepth = null;
	[SerializeField]
	private UIWidget _cutieAvatarFrontDepth = null;
	[SerializeField]
	private CutieOnomatopeEffect _cutieMainEffect = null;
	[SerializeField]
	private Transform _cutieMainContainer = null;
	[SerializeField]
	private CutieMobManager _cutieMobManager = null;
	[SerializeField]
	private CutieClassRoomItem _item = null;

	[SerializeField]
	private CutieBackground _background = null;

	[SerializeField]
	private Transform _itemIconMoveContainer = null;

	[SerializeField]
	private CutieFlash _flash = null;

	[SerializeField]
	private GameObject _badConditionParticles = null;

	[SerializeField]
	private GameObject _cureParticles = null;

	[SerializeField]
	private Animation _cureSuccess = null;

	[SerializeField]
	private Animation _cureFail = null;

	[SerializeField]
	private Animation _presentButton = null;

	[SerializeField]
	private ParticleSystem _lightTrail = null;

	[SerializeField]
	private Transform _fukidashiRoot = null;

	[SerializeField]
	private ItemIcon _cureItemIcon = null;

	public override void Awake()
	{
		base.Awake();
		// The scene file's item move container carried the Animation that flies the item.
		if (_itemIconMoveContainer.GetComponent<Animation>() == null) _itemIconMoveContainer.gameObject.AddComponent<Animation>();
	}

	public CutieBackground background
	{
		get { return _background; }
	}

	public CutieFlash flash
	{
		get { return _flash; }
	}

	public GameObject cureParticles
	{
		get { return _cureParticles; }
	}

	public Animation cureSuccess
	{
		get { return _cureSuccess; }
	}

	public Animation cureFail
	{
		get { return _cureFail; }
	}

	/// <summary>
	/// Pooled avatar; null until SetupMainAvatar runs and null again after Format.
	/// </summary>
	private CutieAvatarAnimation _mainCutieAvatarInstance;

	public enum IdleType
	{
        None,
		Talk,
		Sweep,
	}

	/// <summary>
	/// _isPlayingIdle stops repeated UpdateAnimation calls from restarting a running idle loop.
	/// _idleType remembers the last idle choice so it repeats until cleared. _cutieAnimationName is
	/// what Move reads to choose positions.
	/// </summary>
	private bool _isPlayingIdle;
	private IdleType? _idleType;
	private string _cutieAnimationName;
	private bool _isItemShow;
	/// <summary>
	/// Set by UpdateAnimation so its animations still play while a scene change is in progress.
	/// </summary>
	private bool _isForcePlayAnimation;

	/// <summary>
	/// Releases the avatar before the base reset so the next SetupMainAvatar builds a new one.
	/// </summary>
	public override void Format ()
	{
		if (_mainCutieAvatarInstance != null) {
			_mainCutieAvatarInstance.Release();
			_mainCutieAvatarInstance = null;
		}

		base.Format ();
	}

	#region Setup

	/// <summary>
	/// Does nothing while an avatar already exists, so a different cutie only takes effect after
	/// Format. The avatar is parented, scaled by 1.66, faced front-left and drawn against the back
	/// depth before SetUp, then the container is placed at the standing position.
	/// </summary>
	public void SetupMainAvatar(UserCutieLargeData cutie)
	{
		if (_mainCutieAvatarInstance == null)
		{
			_mainCutieAvatarInstance = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();

			CutieAvatarAnimationData animationData = new CutieAvatarAnimationData(cutie);
			_mainCutieAvatarInstance.gameObject.SetActive(true);
			_mainCutieAvatarInstance.transform.parent = _cutieMainContainer.transform;
			_mainCutieAvatarInstance.transform.localScale = _avatarScale;
			_mainCutieAvatarInstance.transform.localPosition = Vector3.zero;
			_mainCutieAvatarInstance.renderQueueAdjuster.targetWidget = _cutieAvatarBackDepth;
			_mainCutieAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
			_mainCutieAvatarInstance.SetUp(animationData);
			_cutieMainContainer.transform.localPosition = _cutieMainPosition;
		}
	}

	#endregion

	#region Animation

	/// <summary>
	/// Only switches the onomatopoeia effect; no avatar animation is played.
	/// </summary>
	public void PlayCutieAnimation(CutieOnomatopeEffect.EffectType effectType)
	{
		CutieOnomatopeEffect effect = _cutieMainEffect;
		effect.effectType = effectType;
	}

	public void PlayCutieAnimation(CutieAvatarAnimation.AnimationName animationName, CutieOnomatopeEffect.EffectType? effectType = null)
	{
		PlayCutieAnimation(animationName.ToString(), effectType);
	}

	/// <summary>
	/// Runs through a coroutine, so the depth and desk changes land at the end of the frame, after
	/// this call returns.
	/// </summary>
	public void PlayCutieAnimation(string animationName, CutieOnomatopeEffect.EffectType? effectType = null)
	{
		StartCoroutine (CoPlayCutieAnimation (animationName, effectType));
	}

	public IEnumerator CoPlayCutieAnimation(string animationName, CutieOnomatopeEffect.EffectType? effectType = null)
	{
		CutieAvatarAnimation instance = _mainCutieAvatarInstance;
		CutieOnomatopeEffect effect = _cutieMainEffect;
		Transform container = _cutieMainContainer;
		Vector3 pos = _cutieMainPosition;
        bool isShowDesk = false;

        // Names are matched by substring in this order. "Chat" shows the desk first, then any name
        // containing a stat word or AbilityComplete hides it, and every other name shows it. For
        // example, "CharmGood" hides the desk and seats the avatar at (14,-161,0), while
        // "Sweeping" or "Idle" keeps the desk.
        if (animationName.IndexOf("Chat") >= 0)
        {
            isShowDesk = true;
        }
        else if (animationName.IndexOf("Vitality") >= 0)
        {
            isShowDesk = false;
        }
		else if (animationName.IndexOf ("Intelligence") >= 0)
		{
			isShowDesk = false;
		}
		else if (animationName.IndexOf ("Charm") >= 0) 
		{
			isShowDesk = false;
		}
		else if (animationName.IndexOf ("Love") >= 0) 
		{
			isShowDesk = false;
		}
		else if (animationName.IndexOf ("AbilityComplete") >= 0) 
		{
			isShowDesk = false;
		}
        else
        {
            isShowDesk = true;
        }

		// During a scene change the avatar is not started unless forced, but the effect, position
		// and desk below are still applied.
		if (!SceneManager.Instance.isChanging || _isForcePlayAnimation)
		{
			if (instance != null)
			{
				instance.Play(animationName);
			}
		}
		
		if (effectType != null)
		{
			effect.effectType = (CutieOnomatopeEffect.EffectType)effectType;
		}

		if (isShowDesk)
		{
			container.transform.localPosition = pos;
		}
		else
		{
			container.transform.localPosition = _cutieMainSitDownPosition;
		}
		
		// The depth and desk switch waits until the end of the frame, after the new animation has
		// started.
		yield return new WaitForEndOfFrame();

		if (isShowDesk)
		{
			_mainCutieAvatarInstance.renderQueueAdjuster.targetWidget = _cutieAvatarFrontDepth;
			_background.ShowDesk();
		}else
		{
			_mainCutieAvatarInstance.renderQueueAdjuster.targetWidget = _cutieAvatarBackDepth;
			_background.HideDesk();
		}
	

		// Desk animations are waited out, then the avatar falls back to Stand. Stand is played on
		// the avatar directly, so this coroutine does not start again.
		if(isShowDesk)
		{
			while (instance.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
			
			if (!SceneManager.Instance.isChanging)
			{
				instance.Play(CutieAvatarAnimation.AnimationName.Stand);
			}
		}

	}

	/// <summary>
	/// Resets the effect and prop, then branches on growth progress. With an active growth item it
	/// shows bad-condition particles unless the condition is Fine, sets the mobs talking, and plays
	/// the ability idle animation while progressing or AbilityComplete once done. Without a growth
	/// item it starts an idle loop only if none is running.
	/// </summary>
	public void UpdateAnimation(UserCutieLargeData cutie, UserCutieGrowthItemProgressData progressData, bool isForcePlay = false)
	{
		_cutieMainEffect.effectType = CutieOnomatopeEffect.EffectType.None;
		_item.itemType = CutieClassRoomItem.ItemType.None;
		_isForcePlayAnimation = isForcePlay;
	
		if (progressData != null && progressData.cutieGrowthItemId != null)
		{
			_badConditionParticles.SetActive(progressData.GetCurrentCondition() != CutieConditionType.Fine);
			
			StopAnimationCoroutine();
			_cutieMobManager.Stop();
			_cutieMobManager.Talk();
			
			if (progressData.IsProgress())
			{
				_background.ShowAllDesk();

				CutieGrowthItemData growthItem = MasterDataManager.GetCutieGrowthItemData((int)progressData.cutieGrowthItemId);
				
				_cutieAnimationName = cutie.IdleAnimation(growthItem.GetAbilityType(), progressData);
				// Move reads _cutieAnimationName, so the name must be set first; a duration of 0
				// snaps into place.
				Move(_isItemShow, 0f);
				PlayCutieAnimation(_cutieAnimationName, CutieOnomatopeEffect.EffectType.None);

			}
			else{

				_cutieAnimationName = CutieAvatarAnimation.AnimationName.AbilityComplete.ToString();
				Move(_isItemShow, 0f);
				PlayCutieAnimation(_cutieAnimationName, CutieOnomatopeEffect.EffectType.None);
				// Clearing _idleType makes the next idle loop pick Talk or Sweep afresh.
				_idleType = null;
			}
		}else {
			_badConditionParticles.SetActive(false);
			if(! _isPlayingIdle)
			{
				StopAnimationCoroutine();
				
				_isPlayingIdle = true;
				_cutieMobManager.Stop();

				// "Idle" here only selects the idle positions in Move; the avatar actually plays
				// Chat or Sweeping.
				_cutieAnimationName = "Idle";
				Move(_isItemShow, 0f);

				if(_idleType != null && _idleType != IdleType.None)
				{
					if(_idleType == IdleType.Talk)
					{
						_cutieMobManager.Talk();
						// Started by name so that StopAnimationCoroutine can stop it by name.
						StartCoroutine("CoIdleTalk");
					}else if(_idleType == IdleType.Sweep)
					{
						_cutieMobManager.Sweep();
						StartCoroutine("CoIdleSweep");
					}
				}
				else
				{
					// The int overload of Random.Range excludes 6. Values 0 to 4 (5 chances in 6)
					// choose Talk and 5 chooses Sweep, and the choice is kept in _idleType for
					// later calls.
					switch (Random.Range(0, 6))
					{
					case 0:
					case 1:
					case 2:
					case 3:
					case 4:
						_idleType = IdleType.Talk;
						_cutieMobManager.Talk();
						StartCoroutine("CoIdleTalk");
						break;
					default:
						_idleType = IdleType.Sweep;
						_cutieMobManager.Sweep();
						StartCoroutine("CoIdleSweep");
						break;
					}
				}
			}
		}
	}

	private IEnumerator CoIdleTalk ()
	{
		// Waits one frame before playing Chat, then shows all desk parts.
		yield return null;
		PlayCutieAnimation(CutieAvatarAnimation.AnimationName.Chat, CutieOnomatopeEffect.EffectType.None);
		_background.ShowAllDesk();
	}
	
	private IEnumerator CoIdleSweep()
	{
		PlayCutieAnimation(CutieAvatarAnimation.AnimationName.Sweeping, CutieOnomatopeEffect.EffectType.None);
		yield return new WaitForEndOfFrame();
		// HideAllDesk sets the background's all-hidden flag. The ShowDesk that
		// CoPlayCutieAnimation issues for Sweeping at the end of the frame therefore cannot bring
		// the desk back, whichever of the two runs first.
		_background.HideAllDesk();
		
		_cutieMainContainer.transform.localPosition = _cutieMainPosition;
	}

	#endregion

	#region Move

	/// <summary>
	/// Tweens this controller to one of four positions, chosen by item visibility and by whether
	/// the animation name is "Idle", and snaps the balloon into place. For example, item shown and
	/// not idle gives (0,220,0); item hidden and idle gives (0,100,0).
	/// </summary>
	public void Move(bool isItemShow, float duration = 0.2f)
	{
		_isItemShow = isItemShow;

		if (isItemShow)
		{
			if (_cutieAnimationName == "Idle")
			{
				TweenTo(gameObject, duration, _itemShowedControllerPosition +  _cutieContainerIdlePosition);
				_fukidashiRoot.localPosition = _fukidashiIdlePosition;
			}
			else
			{
				TweenTo(gameObject, duration, _itemShowedControllerPosition);
				_fukidashiRoot.localPosition = _fukidashiItemPosition;
			}
		}
		else
		{
			if (_cutieAnimationName == "Idle")
			{
				TweenTo(gameObject, duration, _cutieContainerIdlePosition);
				_fukidashiRoot.localPosition = _fukidashiIdlePosition;
			}
			else
			{
				TweenTo(gameObject, duration, Vector3.zero);
				_fukidashiRoot.localPosition = _fukidashiItemPosition;
			}
		}
	}

	#endregion

	#region Action

	/// <summary>
	/// Returns the coroutine so callers can yield on it. It is started by name so
	/// StopAnimationCoroutine can stop it.
	/// </summary>
	public Coroutine Touch(string animationName)
	{
		StopAnimationCoroutine();
		return StartCoroutine("CoTouch", animationName);
	}

	private IEnumerator CoTouch(string animationName)
	{
		//animationNameからアイテムに必要なデータを持ってくる
		PlayCutieAnimation(animationName, CutieOnomatopeEffect.EffectType.None);

		yield return new WaitForEndOfFrame();

		// Uses the animation name passed in to pick the prop shown.
		_item.Setup(animationName);

		// The prop chosen by _item stays until a later Setup or itemType change; after 2.5 s the
		// avatar returns to Stand.
		yield return new WaitForSeconds(2.5f);
		
		PlayCutieAnimation(CutieAvatarAnimation.AnimationName.Stand, CutieOnomatopeEffect.EffectType.None);
	}

	/// <summary>
	/// A clone of the icon is flown instead of the passed icon, so the icon's own window can close.
	/// </summary>
	public void ConsumeItem(UISprite itemIcon, System.Action closeAction, System.Action completeAction)
	{
		//アイコンを複製
		UISprite clone = ObjectUtil.CloneGameObject<UISprite>(itemIcon, _itemIconMoveContainer.transform);

		StopAnimationCoroutine();

		//アクション開始
		StartCoroutine(CoConsumeItem(clone, closeAction, completeAction));
	}

	/// <summary>
	/// Fixed timeline: 0.3 s, open the present button, 0.3 s, sound and launch, 0.2 s, close the
	/// button. It then waits out "ParabolaItem", destroys the clone, waits 0.2 s, calls
	/// completeAction, and waits 0.8 s before turning off the trail.
	/// </summary>
	private IEnumerator CoConsumeItem(UISprite clone, System.Action closeAction, System.Action completeAction)
	{
		//多分ウィンドウの時のアイコンの位置
		_itemIconMoveContainer.transform.position = clone.transform.position;
		_itemIconMoveContainer.transform.localScale = Vector3.one;

		// Kept hidden until launch so it does not show at its start point while the button opens.
		clone.gameObject.SetActive(false);

		//アイテム詳細は消します
		if (closeAction != null)
		{
			closeAction();
		}

		Move(false);

		yield return new WaitForSeconds(0.3f);

		_presentButton.Play("CutiePresentButtonOpen");
		yield return new WaitForSeconds(0.3f);
		SoundManager.Instance.PlaySE(SeId.Present);
		clone.gameObject.SetActive(true);
		// Awake makes sure this Animation component exists.
		_itemIconMoveContainer.GetComponent<Animation>().Play("ParabolaItem");
		_lightTrail.gameObject.SetActive(true);
		// Clearing before Play drops particles left over from a previous flight.
		_lightTrail.Clear();
		_lightTrail.Play();
		yield return new WaitForSeconds(0.2f);

		_presentButton.Play("CutiePresentButtonClose");
		while (_itemIconMoveContainer.GetComponent<Animation>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		Destroy(clone.gameObject);
		yield return new WaitForSeconds(0.2f);

		//アイテムの消費完了
		if (completeAction != null)
		{
			completeAction();
		}

		yield return new WaitForSeconds(0.8f);
		_lightTrail.gameObject.SetActive(false);
	}


	/// <summary>
	/// Always shows an amount of 1 on the icon and resets its colors to white before it is cloned.
	/// </summary>
	public void ConsumeCureItem(UserCutieCureItemData cureItem, System.Action closeAction, System.Action completeAction)
	{
		_cureItemIcon.SetCutieCureItemData(cureItem.cutieCureItemId, 1);
		_cureItemIcon.iconColor = Color.white;
		_cureItemIcon.backgroundColor = Color.white;

		StopAnimationCoroutine();

		//アクション開始
		StartCoroutine(CoConsumeCureItem( closeAction, completeAction));
	}
	
	private IEnumerator CoConsumeCureItem(System.Action closeAction, System.Action completeAction)
	{
		// The clone is taken one frame after the icon data was set in ConsumeCureItem.
		yield return new WaitForEndOfFrame();

		UISprite clone = ObjectUtil.CloneGameObject<UISprite>(_cureItemIcon.iconSprite, _itemIconMoveContainer.transform);
		// Starts from a fixed local point rather than the icon's window position, and skips the
		// present button step.
		_itemIconMoveContainer.transform.localPosition = new Vector3(-200, 0, 0);
		_itemIconMoveContainer.transform.localScale = Vector3.one;
		
		clone.gameObject.SetActive(true);

		//アイテム詳細は消します
		if (closeAction != null)
		{
			closeAction();
		}
		
		Move(false);
		
		yield return new WaitForSeconds(0.3f);
		
		_itemIconMoveContainer.GetComponent<Animation>().Play("ParabolaCureItem");
		_lightTrail.gameObject.SetActive(true);
		_lightTrail.Clear();
		_lightTrail.Play();

		while (_itemIconMoveContainer.GetComponent<Animation>().isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(clone.gameObject);
		
		//アイテムの消費完了
		if (completeAction != null)
		{
			completeAction();
		}

		yield return new WaitForSeconds(0.8f);
		_lightTrail.gameObject.SetActive(false);
	}

	#endregion
	
	#region Private

	/// <summary>
	/// Stops the idle and touch coroutines by name. Only coroutines started with a string can be
	/// stopped this way. Coroutines started from an IEnumerator, such as CoPlayCutieAnimation and
	/// the consume flows, keep running.
	/// </summary>
	private void StopAnimationCoroutine()
	{
		
		_isPlayingIdle = false;
		StopCoroutine ("CoIdleTalk");
		StopCoroutine ("CoIdleSleep");
		StopCoroutine ("CoIdleSweep");
		
		StopCoroutine ("CoTouch");
	}

	#endregion

}
