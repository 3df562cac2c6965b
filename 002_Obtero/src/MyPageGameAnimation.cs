/*
 * Plays an idle scene with the main player avatar and a pooled cutie avatar placed side by side.
 * Init moves both avatars under this object, and Play registers PlayerComplete and starts the
 * player on SwingWait and the cutie on Score. The player then cycles through SwingWait, SwingReady
 * and Swing, and both Update and PlayerComplete can leave SwingWait on a coin flip.
 */
using Obtero.Models.Data;
using SmoothMoves;
using UnityEngine;

public class MyPageGameAnimation : BaseGameAnimation
{
  [SerializeField] CutieAvatarAnimation CutiePrefab;

  PlayerAvatarAnimation _player;
  CutieAvatarAnimation _cutie;
  
  PlayerAvatarAnimation.AnimationName _playerAnimationName;
  CutieAvatarAnimation.AnimationName _cutieAnimatioinName;

  // 素振り待機中に一定時間ごとに次のアニメーションを抽選するためのタイマー
  private float _timer = 0f;
  /// <summary>
  /// Seconds spent in SwingWait before Update flips for the next animation.
  /// </summary>
  private readonly float _waitingTime = 1.0f;

  public override void Init()
  {
    // The player is the shared main avatar, moved under this object rather than taken from the
    // pool.
    _player = AvatarManager.Instance.mainPlayerAvatar;
    _player.transform.parent = this.transform;
    _player.transform.localPosition = new Vector3(192.0f, -11.0f,-1f);
    _player.transform.localScale = new Vector3(1.15f,1.15f);
    _player.gameObject.SetActive(true);
    
    _cutie = PoolingManager.Instance.GetPoolingObject<CutieAvatarAnimation>();
    // Set up from the current cutie data before it is placed.
    _cutie.SetUp(MyUserData.Instance.GetCurrentCutieData().avatarAnimationData);
    _cutie.transform.parent = this.transform;
    _cutie.transform.localPosition = new Vector3(-182.0f, 53.0f, -1f);
    _cutie.transform.localScale = new Vector3(1.15f, 1.15f);
    _cutie.direction = BaseAvatarAnimation.Direction.FrontRight;
    _cutie.gameObject.SetActive(true);
    
    base.Init();
  }

  protected override void Preformat()
  {
    // Removes the handler Play registered, so the shared player avatar no longer calls back here.
    _player.UnregisterUserTriggerDelegate(PlayerComplete);
    _player = null;
    _cutie = null;
  }

  void Update()
  {
    if (_playerAnimationName == PlayerAvatarAnimation.AnimationName.SwingWait)
    {
      _timer += Time.deltaTime;
      // Example: after just over 1 second in SwingWait, a roll of 0 moves to SwingReady; a roll of
      // 1 restarts SwingWait and resets the timer.
      if (_timer > _waitingTime)
      {
        // Random.Range with int bounds excludes the upper bound, so this is an even choice between
        // 0 and 1.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
          _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingReady;
        }
        else
        {
          _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingWait;
          _timer = 0f;
        }
        
        if (_player.gameObject.activeInHierarchy)
        {
          _player.Play(_playerAnimationName);
        }
      }
    }
  }

  public override void Play(params object[] args)
  {
    _player.RegisterUserTriggerDelegate(PlayerComplete);
    
    _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingWait;
    _player.Play(_playerAnimationName);

    _cutieAnimatioinName = CutieAvatarAnimation.AnimationName.Score;
    _cutie.Play(_cutieAnimatioinName);
    
    base.Play(args);
  }

  public void PlayerComplete(BaseAvatarAnimation sender, UserTriggerEvent ev)
  {
    if (ev.IsEquals(BaseAvatarAnimation.EventTag.Complete))
    {
      // The cycle is SwingWait, then SwingReady, then Swing, then back to SwingWait with the timer
      // reset.
      switch (_playerAnimationName)
      {
        case PlayerAvatarAnimation.AnimationName.SwingWait:
          if (UnityEngine.Random.Range(0, 2) == 0)
          {
            _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingReady;
          }
          else
          {
            _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingWait;
            _timer = 0f;
          }
          break;
        case PlayerAvatarAnimation.AnimationName.SwingReady:
          _playerAnimationName = PlayerAvatarAnimation.AnimationName.Swing;
          break;
        case PlayerAvatarAnimation.AnimationName.Swing:
          _playerAnimationName = PlayerAvatarAnimation.AnimationName.SwingWait;
          _timer = 0f;
          break;
      }
    }

    if (_player.gameObject.activeInHierarchy)
    {
      _player.Play(_playerAnimationName);
    }
  }
}
