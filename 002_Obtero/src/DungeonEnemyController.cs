/*
 * Places and animates one dungeon enemy's avatar through its Animation component. SetAvatar loads
 * the avatar by id, applies scale and facing, starts the standing loop and marks the enemy
 * initialised, so inspector edits can replay animations. PlayAnimation maps an enum value to a
 * clip named with the suffix Anime, and a coroutine returns the enemy to Stand once clips stop.
 * Die and BlowOff mark the enemy not alive, after which PlayAnimation does nothing.
 */
using UnityEngine;

using System.Collections;

using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;

[DisallowMultipleComponent]
[RequireComponent(typeof(Animation))] // as the prefab carried it: the enemy's clips
public class DungeonEnemyController : BaseScript
{
	/// <summary>
	/// Set by SetAvatar; OnValidate replays the debug animation only after that.
	/// </summary>
	private bool _isInit = false;
	
	// アバター
	[SerializeField] private int _avatarId = 1001;
	[SerializeField] private float _avatarScale = 2f;
	
	[Header("Avatar")]
	[SerializeField] private DungeonEnemyAvatar _avatarRoot;
	/// <summary>
	/// When true, SetScale mirrors the avatar root with an x scale of -1.
	/// </summary>
	[SerializeField] private bool _isReverse = false;
	
	#region アニメーション
	[SerializeField] private bool _isLoop = true;
	[SerializeField] private float _speed = 1f;
	[Header("Animation(debug)")]
	[SerializeField] private DungeonSettings.AnimationName _animation;
	
	private Animation _animCtrl;
	private Animation animCtrl
	{
		get
		{
			if (_animCtrl == null)
			{
				_animCtrl = GetComponent<Animation>();
				if (_animCtrl == null)
				{
					Debug.LogError("Animation component is null: " + name, gameObject);
					_animCtrl = new Animation();
				}
			}
			return _animCtrl;
		}
	}
	
	/// <summary>
	/// Cleared by Die, BlowOff and SetDead; once false, PlayAnimation ignores every request, Stand
	/// included.
	/// </summary>
	private bool _isAlive = true;
	#endregion

	/// <summary>
	/// Child 0 of the avatar root, cached in Awake and resized by SetScale.
	/// </summary>
	private Transform _imageRootTransform;
	
	public int avatarDepth
	{
		get
		{
			return _avatarRoot.depth;
		}
		set
		{
			_avatarRoot.depth = value;
		}
	}

	private MiniGameHitPointMultiLayerGauge _hpGauge;

	public override void Awake()
	{
		base.Awake();
		
		// A serialized avatar takes precedence; otherwise the one on this object is used.
		if (_avatarRoot == null)
		{
			_avatarRoot = GetComponent<DungeonEnemyAvatar>();
			if (_avatarRoot == null)
			{
				Debug.LogError("Avatar is null: " + name, gameObject);
			}
		}
		// The first child of the avatar is the image root that SetScale sizes, as the prefab filled it.
		if (_avatarRoot.transform.childCount == 0) NGUITools.AddChild<UIWidget>(_avatarRoot.gameObject);
		_imageRootTransform = _avatarRoot.transform.GetChild(0);
	}
	
	[ContextMenu("Set Avatar")]
	public void SetAvatar()
	{
		SetAvatar(null, _avatarId);
	}
	
	public void SetAvatar(Transform parent, int avatarId, int depth = -1)
	{
		if (parent != null)
		{
			// Reparenting keeps the local position and resets the local scale to 1, so the enemy
			// keeps its spot under the new parent.
			var pos = transform.localPosition;
			transform.parent = parent;
			transform.localPosition = pos;
			transform.localScale = Vector3.one;
		}
		_avatarId = avatarId;
		
		// A negative depth, the default, leaves the current avatar depth unchanged.
		if (depth >= 0)
		{
			avatarDepth = depth;
		}
		_avatarRoot.SetUpWithAssetBundle(avatarId);
		
		SetScale();
		
		Stand();
		_isInit = true;
	}
	
	private void SetScale()
	{
		// Size goes on the image root and facing on the avatar root, so flipping never changes the
		// size; z stays 1.
		_imageRootTransform.localScale = new Vector3(_avatarScale, _avatarScale, 1f);
		_avatarRoot.transform.localScale = new Vector3(_isReverse ? -1 : 1, 1, 1);
	}

	/// <summary>
	/// isReverse defaults to true, so passing only a scale also mirrors the enemy.
	/// </summary>
	public void SetScale(float scale, bool isReverse = true)
	{
		_avatarScale = scale;
		_isReverse = isReverse;
		SetScale();
	}
	
	public void Attack(float animeSpeed)
	{
		PlayAnimation(DungeonSettings.AnimationName.Attack, false, animeSpeed);
	}
	
	public void GetDamage(float animeSpeed)
	{
		PlayAnimation(DungeonSettings.AnimationName.Damage, false, animeSpeed);
	}

	public void Walk()
	{
		PlayAnimation(DungeonSettings.AnimationName.Walk, true);
	}

	public void Stand()
	{
		PlayAnimation(DungeonSettings.AnimationName.Stand, true);
	}

	public float Die()
	{
		// SetDead runs after PlayAnimation so the die clip itself still plays; the returned length
		// lets callers wait, and Hide fires after it.
		PlayAnimation(DungeonSettings.AnimationName.Die, false);
		var length = GetAnimationLength(DungeonSettings.AnimationName.Die);
		Invoke("Hide", length);
		
		SetDead();

		return length;
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
	
	public void BlowOff()
	{
		// Unlike Die, no Hide is scheduled, so the object stays active.
		PlayAnimation(DungeonSettings.AnimationName.BlowOff, false);
		SetDead();
	}
	
	public void SetDead()
	{
		_isAlive = false;
	}
	
	[ContextMenu("Play Animation")]
	public void PlayAnimation()
	{
		PlayAnimation(_animation, _isLoop, _speed);
	}

	public void PlayAnimation(DungeonSettings.AnimationName animation, bool isLoop = false, float speed = 1f)
	{
		if (!_isAlive)
		{
			return;
		}
		// Clip names are the enum name plus Anime, e.g. Attack becomes AttackAnime.
		string animationName = animation.ToString() + "Anime"; 
		if (animCtrl[animationName] != null)
		{
			animCtrl[animationName].wrapMode = (isLoop) ? WrapMode.Loop : WrapMode.Once;
			animCtrl[animationName].speed = speed;
			animCtrl.Play(animationName);

			StopCoroutine(CoAfterAnimation());
			StartCoroutine(CoAfterAnimation());
		}
		else
		{
			Debug.LogError("Animation clip is null: " + animationName, gameObject);
		}
	}

	private IEnumerator CoAfterAnimation()
	{
		// Waits until no clip plays, then returns to Stand; as Stand loops, the coroutine it
		// starts keeps waiting while it runs.
		yield return new WaitWhile(() => animCtrl.isPlaying);
		Stand();
	}

	public float GetAnimationLength(DungeonSettings.AnimationName animation)
	{
		var animationName = animation.ToString() + "Anime";
		if (animCtrl[animationName] != null)
		{
			return animCtrl[animationName].length;
		}
		Debug.LogError("Animation clip is null: " + animationName, gameObject);
		// A missing clip yields 0, so Die schedules Hide with no delay.
		return 0f;
	}

	[ContextMenu("Reset")]
	public void Spawn()
	{
		gameObject.SetActive(true);
		Stand();
	}
	
	public void OnValidate()
	{
		// Editor callback: after SetAvatar, changing the debug fields replays the chosen
		// animation.
		if (_isInit)
		{
			PlayAnimation();
		}
	}
}
