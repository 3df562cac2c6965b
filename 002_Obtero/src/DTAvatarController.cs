/*
 * Moves the player avatars shown in the game view between a left root, a right root and an
 * off-screen x position, and reports back when the movement ends. Avatars come from the scene
 * root's avatar dictionary, which Awake resolves before any coroutine runs. The start-up and reset
 * coroutines both go through CoScreenOutAvatars, which counts down one per avatar and waits for
 * the count to reach zero before calling back. TweenToAvatarSetting moves one avatar under a
 * chosen root and tweens its position and scale, calling back once both tweens finish.
 */
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DTAvatarController : GameMainContent
{
	/// <summary>
	/// Only the x value is used; CoScreenOutAvatars keeps each avatar's own y and z.
	/// </summary>
	public static readonly Vector3 ScreenOutPosition = new Vector3 (-600.0f, 0.0f, 0.0f);

	/// <summary>
	/// Target position and scale that the private TweenToAvatarSetting overload unpacks.
	/// </summary>
	public class DTAvatarSetting
	{
		public Vector3 position { get; set; }
		public Vector3 scale { get; set; }

		public DTAvatarSetting(Vector3 position, Vector3 scale)
		{
			this.position = position;
			this.scale = scale;
		}
	}

	public delegate void DTAvatarCallback();

	/// <summary>
	/// Pairs an avatar's animation component with the player data it shows.
	/// </summary>
	public class _timelineAvatar
	{
		public PlayerAvatarAnimation anime { get; set; }
		public GamePlayerData data { get; set; }

		public _timelineAvatar(PlayerAvatarAnimation anime, GamePlayerData data)
		{
			this.anime = anime;
			this.data = data;
		}
	}

	[SerializeField]
	protected GameMainViewBase _sceneRoot;

	[SerializeField]
	private Transform _leftRoot;

	[SerializeField]
	private Transform _rightRoot;

	/// <summary>
	/// Read from the same GameObject in Awake, so it is null when no DTFooter sits next to this
	/// controller.
	/// </summary>
	protected DTFooter _dtFooter;

	public Transform rightRoot { get { return _rightRoot; } }

	public override void Awake()
	{
		base.Awake();
		// The scene file pointed the scene root at the game view this controller sits in.
		_sceneRoot = GameMainViewBase.Around(_sceneRoot, this);

		_dtFooter = gameObject.GetComponent<DTFooter>();
	}

	/// <summary>
	/// Looks up both teams of the selected game from the current inning side and its reverse. Only
	/// when both lists exist are the avatars sent off-screen at once (duration 0). onComplete runs
	/// in either case.
	/// </summary>
	public IEnumerator CoStartUpAvatars(Action onComplete, bool isMoveAvatar)
	{
		GameState.GameDetailData detail = GameServiceGenerated.New().GetSelectedGameDetail();
		List<GamePlayerData> myTeam = detail.GetMember(detail.identityGameInningType);
		List<GamePlayerData> enemyTeam = detail.GetMember(detail.identityGameInningType.Reverse());

		if (myTeam != null && enemyTeam != null)
		{
			yield return StartCoroutine(CoScreenOutAvatars(0f, null));
		}

		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// The flag loop keeps the callback from running until the screen-out callback has fired.
	/// </summary>
	public IEnumerator CoResetTimelineAvatarPosition(float screenOutDuration, float screenInDuration, DTAvatarCallback callback = null, bool isPlayAnimation = true)
	{
		var isCompleteScreenOut = false;
		yield return StartCoroutine(CoScreenOutAvatars(screenOutDuration, () =>
		{
			isCompleteScreenOut = true;
		}));
		while (!isCompleteScreenOut)
		{
			yield return 0;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void TweenToAvatarSetting(Action callback, bool isLeft, Transform target, float duration, DTAvatarSetting targetSetting, Holoville.HOTween.EaseType easeType = Holoville.HOTween.EaseType.EaseInOutCubic)
	{
		TweenToAvatarSetting(callback, isLeft, target, duration, targetSetting.position, targetSetting.scale, easeType);
	}

	public void TweenToAvatarSetting(Action callback, bool isLeft, Transform target, float duration, Vector3 position, Vector3 scale, Holoville.HOTween.EaseType easeType = Holoville.HOTween.EaseType.EaseInOutCubic, Holoville.HOTween.EaseType scaleEaseType = Holoville.HOTween.EaseType.EaseInOutCubic)
	{
		// Reparenting keeps the avatar's local position, scale and rotation rather than its world
		// placement, because the old local values are written back after the parent changes.
		var root = isLeft ? _leftRoot : _rightRoot;
		if (target.transform.parent != root)
		{
			var tmpPos = target.transform.localPosition;
			var tmpScale = target.transform.localScale;
			var tmpAngle = target.transform.localEulerAngles;
			target.transform.parent = root;
			target.transform.localPosition = tmpPos;
			target.transform.localScale = tmpScale;
			target.transform.localEulerAngles = tmpAngle;
		}
		// A zero duration snaps to the target and calls back in the same call, with no tween.
		if (duration == 0f)
		{
			target.transform.localPosition = position;
			target.transform.localScale = scale;
			if (callback != null)
			{
				callback();
			}
			return;
		}
		// position
		var tweenCnt = 2;
		TweenToPosition(target, duration, position, () =>
		{
			--tweenCnt;
			if (tweenCnt <= 0 && callback != null)
			{
				callback();
			}
		}, easeType);
		// scale
		TweenToScale(target, duration, scale, () =>
		{
			--tweenCnt;
			if (tweenCnt <= 0 && callback != null)
			{
				callback();
			}
		}, scaleEaseType);
	}

	/// <summary>
	/// With a null dictionary no avatar moves and the callback runs at once.
	/// </summary>
	public IEnumerator CoScreenOutAvatars(float moveDuration, DTAvatarCallback callback = null)
	{
		var dict = _sceneRoot.GetAvatarDictinary();
		if (dict != null)
		{
			// One count per avatar. For example, three avatars with a 0.5 duration start at 3,
			// each tween completion takes one off, and the wait loop ends at 0.
			var tweenCnt = dict.Values.Count;
			foreach (var anime in dict.Values)
			{
				// Avatars under neither root are moved to the left root with their local values
				// kept, and turned to face front-right.
				if (anime.transform.parent != _leftRoot && anime.transform.parent != _rightRoot)
				{
					var tmpPos = anime.transform.localPosition;
					var tmpScale = anime.transform.localScale;
					var tmpAngle = anime.transform.localEulerAngles;
					anime.transform.parent = _leftRoot;
					anime.transform.localPosition = tmpPos;
					anime.transform.localScale = tmpScale;
					anime.transform.localEulerAngles = tmpAngle;
					anime.direction = BaseAvatarAnimation.Direction.FrontRight;
				}
				// A zero duration snaps x and releases the bone animation at once. Otherwise both
				// happen in the tween's completion callback.
				if (moveDuration == 0f)
				{
					anime.transform.localPosition = new Vector3(ScreenOutPosition.x, anime.transform.localPosition.y, anime.transform.localPosition.z);
					anime.ReleaseBoneAnimation();
					--tweenCnt;
				}
				else
				{
					TweenToPosition(anime.transform, moveDuration, new Vector3(ScreenOutPosition.x, anime.transform.localPosition.y, anime.transform.localPosition.z), () =>
					{
						anime.ReleaseBoneAnimation();
						--tweenCnt;
					}, Holoville.HOTween.EaseType.EaseInOutCubic);
				}
			}

			while (tweenCnt > 0)
			{
				yield return 0;
			}
			// After the count reaches zero, one more frame passes before the callback runs.
			yield return 0;
		}
		if (callback != null)
		{
			callback();
		}
	}
}
