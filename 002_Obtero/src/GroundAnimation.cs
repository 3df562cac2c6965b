/*
 * Drives a set of avatar animations on a ground scene, switching between a practice mode, a
 * game-wait mode with one NPC avatar and an interleague mode. Setup fills a list of ten player
 * avatars, taken from the caller or from the pool, which Play hands out by fixed index to the
 * knock, pitching, running and toss batting animations. SetupGameWait or SetupInterleagueSeason
 * fetch the NPC avatar that PlayGameWait uses. Init subscribes to the start of scene changes so
 * the objects in _hideObjectsWhenChangeScene are hidden, each Setup method shows them again, and
 * Format unsubscribes and releases every avatar.
 */
using Obtero.Assets;
using Obtero.Models.Data;
using System.Collections.Generic;
using UnityEngine;

public class GroundAnimation : Beltelio.Scene.BaseScript
{
  public enum AnimationType
  {
    Knock,
    Picthing,
    TossBatting,
    Running,
    GameWait,
  }

  private class AvatarPosition
  {
    public Vector3 position;
    public Vector3 scale;

    public AvatarPosition(Vector3 position,Vector3 scale)
    {
      this.position = position;
      this.scale = scale;
    }
  }
  
  [SerializeField] private KnockAnimation _knockAnimation;
  [SerializeField] private PitchingAnimation _pitchingAnimation;
  [SerializeField] private TossBattingAnimation _tossBattingAnimation;
  [SerializeField] private RunningAnimation _runningAnimation;
  [SerializeField] private GameWaitAnimation _gameWaitAnimatioin;
  [SerializeField] private GameWaitKoshienAnimation _gameWaitKoshienAnimatioin;
  [SerializeField] private GameWaitInterleagueAnimation _gameWaitInterleagueAnimatioin;
  /// <summary>
  /// Depth widgets matched to the generated avatars by index; Setup pads this to ten entries when
  /// it builds its own avatars.
  /// </summary>
  [SerializeField] List<UIWidget> _avatarDepth;
  [SerializeField] PlayerAvatarAnimation _prefab;
  [SerializeField] NpcAvatarAnimation _npcPrefab;
  /// <summary>
  /// Play uses fixed indexes: 0-1 knock, 2-3 pitching, 4-7 running, 8-9 toss batting.
  /// </summary>
  List<PlayerAvatarAnimation> _avatars;
  /// <summary>
  /// Null until SetupGameWait or SetupInterleagueSeason; Format resets it to null so the next setup
  /// fetches a new one.
  /// </summary>
  NpcAvatarAnimation _npcAvatar;
  [SerializeField] UIWidget _npcAvatarDepth;

  [SerializeField] GameObject _interleaguePair;
  
  /// <summary>
  /// Hidden when a scene change starts and shown again by each Setup method.
  /// </summary>
  [SerializeField] List<GameObject> _hideObjectsWhenChangeScene = new List<GameObject>();

  public override void Init()
  {
    base.Init();
    // Format removes this handler, so each Init must be paired with a Format.
    SceneManager.Instance.AddOnStartChangeScene(OnStartChangeScene);    
  }

  private void OnStartChangeScene()
  {
    SetActiveHideObjects(false);
  }

  private void SetActiveHideObjects(bool b)
  {
    foreach (var o in _hideObjectsWhenChangeScene)
    {
      o.SetActive(b);
    }
  }

  public void Setup(List<PlayerAvatarAnimation> avatars = null)
  {
    // A passed list is kept by reference, so Format later releases its avatars and clears that
    // same list.
    _avatars = avatars;
    
    if (_avatars == null)
    {
      _avatars = new List<PlayerAvatarAnimation>();

      // The pool is created only once, with ten objects and ShortageBehaviour.Add for requests
      // beyond that.
      if (!PoolingManager.Instance.IsPooling<PlayerAvatarAnimation>())
      {
        PoolingManager.Instance.AddPoolingObject(_prefab, 10, PoolingManager.ShortageBehaviour.Add);
      }
      // The scene file gives one depth widget per avatar; a ground built without them gets blank ones.
      while (_avatarDepth.Count < 10) _avatarDepth.Add(NGUITools.AddChild<UIWidget>(gameObject));
      // Avatar i draws at depth widget i.
      for (int i = 0; i < 10; i++)
      {
        PlayerAvatarAnimation anim = CreateAvatar();
        anim.renderQueueAdjuster.targetWidget = _avatarDepth[i];
        _avatars.Add(anim);
      }
    }
    
    SetActiveHideObjects(true);
  }

  public void SetupGameWait()
  {
    // Only the first setup fetches the NPC avatar; later calls reuse it until Format.
    if (_npcAvatar == null)
    {
      if (!PoolingManager.Instance.IsPooling<NpcAvatarAnimation>())
      {
        PoolingManager.Instance.AddPoolingObject(_npcPrefab, 1, PoolingManager.ShortageBehaviour.Add);
      }

      _npcAvatar = PoolingManager.Instance.GetPoolingObject<NpcAvatarAnimation>();
      _npcAvatar.renderQueueAdjuster.targetWidget = _npcAvatarDepth;  
    }
    
    SetActiveHideObjects(true);
  }
  
  /// <summary>
  /// Same NPC fetch as SetupGameWait; PlayInterleagueSeason itself does not use the NPC avatar.
  /// </summary>
  public void SetupInterleagueSeason()
  {
    if (_npcAvatar == null)
    {
      if (!PoolingManager.Instance.IsPooling<NpcAvatarAnimation>())
      {
        PoolingManager.Instance.AddPoolingObject(_npcPrefab, 1, PoolingManager.ShortageBehaviour.Add);
      }

      _npcAvatar = PoolingManager.Instance.GetPoolingObject<NpcAvatarAnimation>();
      _npcAvatar.renderQueueAdjuster.targetWidget = _npcAvatarDepth;  
    }
    
    SetActiveHideObjects(true);
  }

  private PlayerAvatarAnimation CreateAvatar()
  {
    PlayerAvatarAnimation avatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
    return avatar;
  }

  /// <summary>
  /// Needs Setup first; for each animation not listed in dontUseAnimations, the avatars at its
  /// fixed indexes must exist in _avatars.
  /// </summary>
  public void Play(List<AnimationType> dontUseAnimations)
  {
    // Game-wait and interleague objects are hidden first so only the practice animations can show.
    _gameWaitAnimatioin.gameObject.SetActive(false);
    _gameWaitKoshienAnimatioin.gameObject.SetActive(false);
    _gameWaitInterleagueAnimatioin.gameObject.SetActive(false);
    _interleaguePair.SetActive(false);

    // An excluded animation is only hidden; its avatars are left untouched.
    if (dontUseAnimations.Contains(AnimationType.Knock))
    {
      _knockAnimation.gameObject.SetActive(false);
    }
    else
    {
      _knockAnimation.gameObject.SetActive(true);
      _knockAnimation.Setup(_avatars[0], _avatars[1]);
      _knockAnimation.Play();
    }
    if (dontUseAnimations.Contains(AnimationType.Picthing))
    {
      _pitchingAnimation.gameObject.SetActive(false);
    }
    else
    {
      _pitchingAnimation.gameObject.SetActive(true);
      _pitchingAnimation.Setup(_avatars[2], _avatars[3]);
      _pitchingAnimation.Play();
    }
    if (dontUseAnimations.Contains(AnimationType.Running))
    {
      _runningAnimation.gameObject.SetActive(false);
    }
    else
    {
      _runningAnimation.gameObject.SetActive(true);
      _runningAnimation.Setup(_avatars[4], _avatars[5], _avatars[6], _avatars[7]);
      _runningAnimation.Play();
    }
    if (dontUseAnimations.Contains(AnimationType.TossBatting))
    {
      _tossBattingAnimation.gameObject.SetActive(false);
    }
    else
    {
      _tossBattingAnimation.gameObject.SetActive(true);
      _tossBattingAnimation.Setup(_avatars[8],_avatars[9] );
      _tossBattingAnimation.Play();
    }
  }
  
  /// <summary>
  /// Needs _npcAvatar from SetupGameWait or SetupInterleagueSeason, since the chosen animation is
  /// set up with it.
  /// </summary>
  public void PlayGameWait(GameData.GameType gameType)
  {
    _knockAnimation.gameObject.SetActive(false);
    _pitchingAnimation.gameObject.SetActive(false);
    _runningAnimation.gameObject.SetActive(false);
    _tossBattingAnimation.gameObject.SetActive(false);
    _interleaguePair.SetActive(false);

    // 通常
    _gameWaitAnimatioin.gameObject.SetActive(gameType == GameData.GameType.Normal);
    _gameWaitKoshienAnimatioin.gameObject.SetActive(gameType.IsKoshienType());
    _gameWaitInterleagueAnimatioin.gameObject.SetActive(gameType.IsInterleagueType());
    
    // A type that is not Normal and matches neither helper leaves every game-wait animation hidden
    // and plays nothing.
    if (gameType == GameData.GameType.Normal)
    {
      _gameWaitAnimatioin.Setup(_npcAvatar, gameType);
      _gameWaitAnimatioin.Play();
    }
    else if (gameType.IsKoshienType())
    {
      _gameWaitKoshienAnimatioin.Setup(_npcAvatar, gameType);
      _gameWaitKoshienAnimatioin.Play();
    }
    else if (gameType.IsInterleagueType())
    {
      _gameWaitInterleagueAnimatioin.Setup(_npcAvatar, gameType);
      _gameWaitInterleagueAnimatioin.Play();
    }
  }
  
  public void PlayInterleagueSeason()
  {
    _knockAnimation.gameObject.SetActive(false);
    _pitchingAnimation.gameObject.SetActive(false);
    _runningAnimation.gameObject.SetActive(false);
    _tossBattingAnimation.gameObject.SetActive(false);
    // Only the interleague pair object is shown; no avatar animation is started.
    _interleaguePair.SetActive(true);

    _gameWaitAnimatioin.gameObject.SetActive(false);
    _gameWaitKoshienAnimatioin.gameObject.SetActive(false);
    _gameWaitInterleagueAnimatioin.gameObject.SetActive(false);
  }

  public override void Format()
  {
    // Unsubscribes first so a later scene change no longer toggles these objects.
    SceneManager.Instance.RemoveOnStartChangeScene(OnStartChangeScene);
    
    if (_avatars != null)
    {
      foreach (var avatar in _avatars)
      {
        avatar.Release();
      }
      // Clearing also empties a list that was passed into Setup, since it is the same instance.
      _avatars.Clear();
    }

    if (_npcAvatar != null)
    {
      _npcAvatar.Release();
      _npcAvatar = null;
    }
    base.Format();
  }
}
