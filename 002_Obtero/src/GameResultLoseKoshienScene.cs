/*
 * Plays the Koshien loss result: twelve player avatars sit in scene containers, all turn
 * front-right and play SoilCollect, and each seeks to a random point in its animation. After that
 * the result text and effect appear and the close callback fires. Call order matters:
 * InitWithParam stores the player list and callback, and Init pulls avatars from the pool only
 * when that list is still null. StartScene launches the timed coroutine. EndAnimation hands
 * control back through the stored callback at most once.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Obtero.Logic;
using UnityEngine;
using static Obtero.Const;
using Obtero.Service;

/// <summary>
/// 負け演出（甲子園仕様）
/// </summary>
public class GameResultLoseKoshienScene : GameAdditionalEffectScene
{
    #region Constants

    #endregion

    #region Variables

    /// <summary>
    /// Template registered with the pool when no PlayerAvatarAnimation pool exists yet. Avatars
    /// come from it only in Init, and only when no player list was passed in.
    /// </summary>
    [SerializeField]
	private PlayerAvatarAnimation _avatarPrefab;

    /// <summary>選手コンテナ</summary>
    [SerializeField]
    private List<GameAdditionalEffectMember> _avatarContainers;

    /// <summary>メインコンテナ</summary>
    [SerializeField]
    private MotionObject _mainContainer;

	/// <summary>
	/// Hidden in Init and shown 0.5 seconds into the coroutine's timeline.
	/// </summary>
	[SerializeField]
	private GameObject _resultText;

	/// <summary>
	/// Starts inactive at alpha 0, is activated together with the result text, then has its alpha
	/// changed toward 1 over 0.6 seconds.
	/// </summary>
	[SerializeField]
	private MotionObject _effect;

	/// <summary>
	/// Bench background whose asset bundle name Init picks from the weather attribute.
	/// </summary>
	[SerializeField]
    private AssetBundleSprite _fieldBackgroundSprite;

    #region Private

    /// <summary>
    /// The {0} slot takes the lowercased weather attribute name; WeatherAttribute.None, for
    /// example, becomes background_game_bench_none.
    /// </summary>
    private const string fieldBackgroundABNameBase = "background_game_bench_{0}";
    private const string fieldBackgroundAtlas = "GameBenchBgCompressedAtlas";
    private const string fieldBackgroundSpriteName = "bench_bg";

    /// <summary>
    /// Avatars in container order, either taken from the parameter or drawn from the pool in Init
    /// when none were given.
    /// </summary>
    private List<PlayerAvatarAnimation> _players;

    private Param _param;

    /// <summary>パネル演出シーンから返ってきた時の処理</summary>
    private System.Action _onCloseAction;

    #endregion

    #endregion

    #region Initialize

    /// <summary>コンストラクタ</summary>
    public GameResultLoseKoshienScene(){}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
        
		// A parameter of any other type casts to null, so the callback stays unset and the player
		// list stays null, and Init then falls back to pooled avatars.
		_param = sceneParam as Param;

		if(_param != null)
        {
			_onCloseAction = _param.onClose;
			_players = _param.players;

		}
	}

	public override void Init()
	{
		base.Init();
		// as the scene file filled: the twelve players' containers
		GameAdditionalEffectMember.Fill(_avatarContainers, transform, 12);

		// Fills the list only when InitWithParam supplied none, taking one pooled avatar per
		// container.
		if(_players == null)
		{
			_players = new List<PlayerAvatarAnimation>();

			for (int i = 0; i < _avatarContainers.Count; i++)
			{
				// On the first pass this registers a pool holding one instance with
				// ShortageBehaviour.Add. Later passes find the pool already registered and only
				// take objects from it.
				if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
				{
					PoolingManager.Instance.AddPoolingObject(_avatarPrefab,1,PoolingManager.ShortageBehaviour.Add,true);
				}
				
				var malling = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
				_players.Add(malling);
            }
		}

        // Hides the text and effect so the coroutine can reveal them on its schedule.
        _resultText.SetActive(false);
        _effect.alpha = 0;
        _effect.gameObject.SetActive(false);

        // Weather stays None unless the weather function is enabled; in that case the selected
        // game's attribute chooses the background.
        var weatherAttribute = WeatherAttribute.None;

        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            weatherAttribute = GameServiceGenerated.New().GetState().selectedGame.data.weatherAttribute;
        }

        string fieldBackgroundABName = string.Format(fieldBackgroundABNameBase, weatherAttribute.ToString().ToLower());
        _fieldBackgroundSprite.UpdateSpriteName(fieldBackgroundABName, fieldBackgroundAtlas, fieldBackgroundSpriteName);
    }

	public override void StartScene()
	{
		base.StartScene();
		StartCoroutine(CoStartAnimation());
	}

	#endregion

	#region Method

	private IEnumerator CoStartAnimation()
	{
		// Pairs avatars with containers by index. Containers beyond the player count keep whatever
		// playerAvatar they already held.
		int containerCount = _avatarContainers.Count;

        for (int i = 0; i < containerCount; i++)
		{
			if(i < _players.Count)
			{
				_avatarContainers[i].playerAvatar = _players[i];
			}
		}

        // Indexes 0 through 11 directly, so the container list must hold at least twelve entries.
        // Slots without an avatar are skipped, and every filled slot faces FrontRight and plays
        // SoilCollect.
        if (_avatarContainers[0].playerAvatar != null)
        {
            _avatarContainers[0].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[0].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[1].playerAvatar != null)
        {
            _avatarContainers[1].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[1].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[2].playerAvatar != null)
        {
            _avatarContainers[2].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[2].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[3].playerAvatar != null)
        {
            _avatarContainers[3].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[3].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[4].playerAvatar != null)
        {
            _avatarContainers[4].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[4].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[5].playerAvatar != null)
        {
            _avatarContainers[5].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[5].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[6].playerAvatar != null)
        {
            _avatarContainers[6].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[6].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[7].playerAvatar != null)
        {
            _avatarContainers[7].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[7].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[8].playerAvatar != null)
        {
            _avatarContainers[8].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[8].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[9].playerAvatar != null)
        {
            _avatarContainers[9].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[9].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[10].playerAvatar != null)
        {
            _avatarContainers[10].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[10].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        if (_avatarContainers[11].playerAvatar != null)
        {
            _avatarContainers[11].playerAvatar.direction = PlayerAvatarAnimation.Direction.FrontRight;
            _avatarContainers[11].playerAvatar.Play(PlayerAvatarAnimation.AnimationName.SoilCollect);
        }

        // The two end-of-frame waits let the Play calls run for two frames before the random seek.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // Seeks each avatar to a random time between 0 and 1 so the twelve loops do not move in
        // step.
        for (int i = 0; i < _players.Count; i++)
        {
            if (i < _avatarContainers.Count)
            {
                _avatarContainers[i].playerAvatar.GotoTime(UnityEngine.Random.Range(0f, 1f));
            }
        }


		// Timeline after the seek: the text and effect appear at 0.5 seconds, and the alpha change
		// starts at 1.3 seconds.
		yield return new WaitForSeconds(0.5f);

		_resultText.SetActive(true);
        _effect.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.8f);

		_effect.ChangeAlpha(1,0.6f);

		// The callback fires right after ChangeAlpha is called, with no wait after it.
		EndAnimation();
    }

	/// <summary>終了時</summary>
	public void EndAnimation()
	{
		// Invoked at most once, because clearing the field makes any later call, including one
		// from outside, do nothing.
		if (_onCloseAction != null) 
		{
			_onCloseAction();
			_onCloseAction = null;
		}
	}

	#endregion
}
