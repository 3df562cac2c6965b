using System.Collections;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.State;
using Holoville.HOTween;
using Obtero.Common;
using static Obtero.Const;

/// <summary>
/// カットイン表示アイテム.
/// </summary>
public class MiniGameCutinItem : BaseScript
{
	[SerializeField]
	private Transform _textContainer;

	[SerializeField]
	protected Transform _number;

	[SerializeField]
	protected Transform _chara;

	[SerializeField]
	protected Transform _double;

	[SerializeField]
	protected Transform _additional;

	[SerializeField]
	protected NumberImage _scoreNumberImage;

	[SerializeField]
	protected NumberImage _doubleNumberImage;

	[SerializeField]
	protected ParticleSystem _doubleEffect;

	[SerializeField]
	protected NumberImage _additionalNumberImage;

	[SerializeField]
	protected ParticleSystem _additionalEffect;

	[SerializeField]
	protected SparkEffect _sparkEffect;

	[SerializeField]
	private UILabel _avatarNameLabel;

	[SerializeField]
	private GameObject _avatarName;

	[SerializeField]
	protected UISprite _text;

	[SerializeField]
	private Transform _scoreTransform;

	[SerializeField]
	private PlayerAvatarAnimation _playerAvatarPrefab;

	[SerializeField]
	private NpcAvatarAnimation _npcIdAvatarPrefab;

    [SerializeField]
    private UIWidget _playerAvatarDepth; // アバターデプス

	protected MiniGameState _state;

	protected PlayerAvatarAnimation _playerAvatar;

	protected NpcAvatarAnimation _npcIdAvatar;

	protected MotionObject _numberMotionObject;

	// HOTweenオブジェクト.
	private Tweener _tweener;
	private static readonly Vector3 _specialCutinOffset = new Vector3(36f, 73f, 0f);
	// スコア数値(Tween用)
	private int _scoreNumber;
	/// <summary>
	/// Public wrapper so HOTween can tween the score by property name; every step pushes the new
	/// value into the number image.
	/// </summary>
	public int scoreNumber
	{
		get
		{
			return _scoreNumber;
		}
		set
		{
			_scoreNumber = value;
			_scoreNumberImage.SetNumber(_scoreNumber);
		}
	}
	// 加算値
	private int _additionalNumber;

	/// <summary>
	/// Awake.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		_text.gameObject.SetActive(false);
		_number.gameObject.SetActive(false);
		_chara.gameObject.SetActive(false);
		_double.gameObject.SetActive(false);
		if(_additional != null) {
			_additional.gameObject.SetActive(false);
		}
		// Cached here because ChangeScore drives the number's shake through this component.
		// The number's object carried that MotionObject, as the prefab file built it.
		if (_number.GetComponent<MotionObject>() == null) _number.gameObject.AddComponent<MotionObject>();
		_numberMotionObject = _number.gameObject.GetComponent<MotionObject>();
	}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="minigameType">データ</param>
	public void Setup(MinigameType minigameType)
	{
		// The state is cached for subclasses and cleared again in Format when the item returns to
		// the pool.
		_state = MiniGameHelper.GetMiniGameState();
		CharacterType type = _state.miniGame.characterType;
		switch (type)
		{
		// Only the avatar type shows the rival's name; other types hide it and draw a character
		// picture instead.
		case CharacterType.Avatar:
			SetPlayerAvatar();
			_avatarName.SetActive(true);
			break;
		default:
			_avatarName.SetActive(false);
			SetCharacterPicture();
			break;
		}
	}

	/// <summary>
	/// 表示用アトラスを変更（リザルトカットインの見た目上）.
	/// </summary>
	public virtual void SetTextResultAtlas(UIAtlas atlas)
	{
		if (atlas == null || _text == null)
		{
			return;
		}
		_text.atlas = atlas;
	}

	/// <summary>
	/// キャラ画像の指定.
	/// </summary>
	protected virtual void SetCharacterPicture()
	{
	}

	/// <summary>
	/// アバターの指定.
	/// </summary>
	protected virtual void SetPlayerAvatar()
	{
		MiniGameState state = MiniGameHelper.GetMiniGameState();
		if(state.miniGame.isUsingNpcId)
		{
			if(_npcIdAvatar == null)
			{
				// The pool is created lazily with one instance and grows on shortage, so the first
				// cut-in does not depend on an earlier setup.
				if(!Singleton<PoolingManager>.Instance.IsPooling<NpcAvatarAnimation>())
				{
					Singleton<PoolingManager>.Instance.AddPoolingObject<NpcAvatarAnimation>(_npcIdAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
				}
				_npcIdAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
				// Sorting follows the depth widget so the avatar draws at the cut-in's layer.
				_npcIdAvatar.renderQueueAdjuster.targetWidget = _playerAvatarDepth;
				_npcIdAvatar.transform.parent = _chara;
				_npcIdAvatar.transform.localPosition = Vector3.zero;
				_npcIdAvatar.transform.localScale = Vector3.one;
			}
			// Only one kind of avatar is kept at a time; the other kind is released back to its
			// pool so repeated setups do not leak pooled objects.
			if(_playerAvatar != null)
			{
				_playerAvatar.Release();
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<PlayerAvatarAnimation>(_playerAvatar);
				_playerAvatar = null;
			}
			// SetUp runs on every call, even when the avatar is reused, so a new rival replaces
			// the previous one's look and name.
			_npcIdAvatar.SetUp(state.miniGame.npcIdRivalAnimationData, null);
			_avatarNameLabel.text = state.miniGame.rivalName;
		}
		else
		{
			if(_playerAvatar == null)
			{
				if(!Singleton<PoolingManager>.Instance.IsPooling<PlayerAvatarAnimation>())
				{
					Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(_playerAvatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
				}
				_playerAvatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
				_playerAvatar.renderQueueAdjuster.targetWidget = _playerAvatarDepth;
				_playerAvatar.transform.parent = _chara;
				_playerAvatar.transform.localPosition = Vector3.zero;
				_playerAvatar.transform.localScale = Vector3.one;
			}
			if(_npcIdAvatar != null)
			{
				_npcIdAvatar.Release();
				Singleton<PoolingManager>.Instance.ReleasePoolingObject<NpcAvatarAnimation>(_npcIdAvatar);
				_npcIdAvatar = null;
			}
			// Same as the NPC branch, but driven by the rival's own animation data.
			_playerAvatar.SetUp(state.miniGame.rivalAnimationData, null);
			_avatarNameLabel.text = state.miniGame.rivalName;
		}
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public virtual void Show(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int score, int additionalValue, float doubleValue, bool isChargePointUse, bool isShowText = true)
	{
		string text = SpriteNameUtil.GetMiniGameCutinActionResult(actionResultType);
		if (isChargePointUse)
		{
			// Charge-point results use a separate sprite named with this suffix and are shifted by
			// the special offset below.
			text += "_special";
		}
		_text.enabled = true;
		_text.spriteName = text;
		_text.MakePixelPerfect();
		if (isChargePointUse)
		{
			_text.transform.localPosition = _specialCutinOffset;
		}
		else
		{
			_text.transform.localPosition = Vector3.zero;
		}
		// The text is shown at double scale after MakePixelPerfect has set its native size.
		_text.transform.localScale = Vector3.one * 2f;
		gameObject.SetActive(true);
		_scoreNumberImage.gameObject.SetActive(true);
		// The sprite is set up first and hidden only afterwards, so a later re-enable finds the
		// right sprite and position.
		_text.enabled = isShowText;
		// The backing field is written directly so no tween is involved and the displayed number
		// jumps straight to the score.
		_scoreNumber = score;
		_scoreNumberImage.SetNumber(score);
		// The multiplier is written only when above 1, so a value of 1 or less leaves the previous
		// text in the image.
		if (doubleValue > 1f)
		{
			_doubleNumberImage.SetNumberFormat(doubleValue.ToString());
		}
		if (_additionalNumberImage != null)
		{
			// Stored even when zero, since CoAdditional adds it to the score; only positive values
			// are drawn.
			_additionalNumber = additionalValue;
			if (additionalValue > 0)
			{
				_additionalNumberImage.SetNumber(additionalValue);
			}
		}
	}

	/// <summary>
	/// スコアの変化.
	/// </summary>
	/// <param name="num">表示するスコアの数値.</param>
	public void ChangeScore(int num)
	{
		// A running count-up is killed first so two tweens never write scoreNumber at once.
		if (_tweener != null)
		{
			_tweener.Kill();
		}
		_numberMotionObject.Setup();
		_numberMotionObject.Shake(20f, null, 0.1f);
		_sparkEffect.Play();
		// Tweens the public property, so the number image is refreshed on every step of the 0.3
		// second count-up.
		_tweener = HOTween.To(this
			, 0.3f
			, new TweenParms()
				.Prop("scoreNumber", num)
		);
		Singleton<SoundManager>.Instance.PlaySE(SeId.GaugeUp, 0);
	}

	protected IEnumerator CoDouble(int score, float doubleValue)
	{
		yield return null;
	}

	/// <summary>
	/// アイテム効果による追加表示.
	/// </summary>
	public Coroutine ShowAdditional(Transform bonusRoot)
	{
		return StartCoroutine(CoAdditional(bonusRoot));
	}

	/// <summary>
	/// 追加表示.
	/// </summary>
	protected IEnumerator CoAdditional(Transform bonusTransform)
	{
		if (_additional == null)
		{
			yield break;
		}
		// The bonus starts at the caller's world position and then flies to the score number.
		_additional.transform.position = bonusTransform.position;
		_additional.gameObject.SetActive(true);
		// One frame passes after activation before the tween starts.
		yield return null;
		Tweener tweener = HOTween.To(_additional.transform
			, 0.3f
			, new TweenParms()
				.Prop("position", _scoreNumberImage.transform.position)
				.Ease(EaseType.EaseInBack)
		);
		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}
		_additional.gameObject.SetActive(false);
		// The count-up starts from the current displayed score, so an unfinished earlier tween's
		// value becomes the new base.
		ChangeScore(scoreNumber + _additionalNumber);
	}

	/// <summary>
	/// カットイン非表示.
	/// </summary>
	public virtual void Hide()
	{
		_number.gameObject.SetActive(false);
		_text.gameObject.SetActive(false);
		_chara.gameObject.SetActive(false);
		_double.gameObject.SetActive(false);
		if(_additional != null)
		{
			_additional.gameObject.SetActive(false);
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// スコア数値のTransformを取得.
	/// </summary>
	/// <returns>スコア数値のTransform.</returns>
	public Vector3 GetNumberPosition()
	{
		return _scoreNumberImage.transform.position;
	}

	/// <summary>
	/// 数値のスケールを取得.
	/// </summary>
	/// <returns>数値のスケール.</returns>
	public Vector3 GetNumberScale()
	{
		return _scoreNumberImage.transform.localScale;
	}

	/// <summary>
	/// レイドスコアの座標を設定する.
	/// </summary>
	/// <param name="position">ポジション値.</param>
	public void SetScorePosition(Vector3 position)
	{
		_scoreTransform.position = position;
	}

	/// <summary>
	/// レイドスコアの座標と拡大率を設定する.
	/// </summary>
	/// <param name="marginY">Y座標マージン.</param>
	/// <param name="scale">拡大率.</param>
	public void SetScoreMarginAndScale(float marginY, float scale)
	{
		_scoreNumberImage.transform.localPosition = new Vector3(0f, marginY, 0f);
		_scoreNumberImage.transform.localScale = Vector3.one * scale;
	}

	/// <summary>
	/// Hidden for snowball fights, home-run derbies and non-boss corps enemies; a corps game with
	/// no enemy also hides it.
	/// </summary>
	public bool IsShowCharacter()
	{
		MiniGameState state = MiniGameHelper.GetMiniGameState();
		bool isShow = true;
		if (state.miniGame.IsCorps())
		{
			CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
			isShow = (corpsInfo.teamCorpsRaidEnemy != null && corpsInfo.teamCorpsRaidEnemy.IsBoss());
		}
		return state.miniGame.miniGameType != MinigameType.SnowBallFight &&
			state.miniGame.eventMinigameType != EventMinigameType.HomerunDerby && isShow;
	}

	/// <summary>
	/// プーリング時のフォーマット.
	/// </summary>
	public override void Format()
	{
		_state = null;
		base.Format();
	}
}
