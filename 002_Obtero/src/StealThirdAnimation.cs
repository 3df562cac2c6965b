/*
 * Plays a cut-in for a steal of third. Setup puts every scene object in a fixed start pose, fills
 * in the commentary text and team backgrounds, and on first use fetches one pooled avatar. Play
 * stores a completion callback and starts CoPlayAnimation, which waits for the avatar's atlas and
 * then runs a timed chain of tweens, sounds and effect toggles. At the end it closes the viewport,
 * hides the scene, calls the callback and releases the avatar. Setup must run before Play, because
 * the coroutine uses _player and the positions Setup sets. Move tweens a transform's localPosition
 * through HOTween.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

public class StealThirdAnimation : BaseScript
{
    
    /// <summary>
    /// Type of the callback that CoPlayAnimation invokes once, after the close tweens have had time
    /// to finish.
    /// </summary>
    public delegate void OnBaseGameAnimationComplete();

    [SerializeField]private PlayerAvatarAnimation    _avatarPrefab;
    [SerializeField]private UIWidget                 _playerDepth;
    [SerializeField]private GameObject               _avatarContainer;
    [SerializeField]private GameObject               _base;
    [SerializeField]private GameObject               _steelThirdFront;
    [SerializeField]private Transform                _viewportTop;
    [SerializeField]private Transform                _viewportBottom;
    [SerializeField]private Transform                _frameTop;
    [SerializeField]private Transform                _frameBottom;
    [SerializeField]private GameObject               _upperThunder;
    [SerializeField]private GameObject               _lowerThunder;
    [SerializeField]private GameObject               _stealThirdText;
    [SerializeField]private GameObject               _serifRoot;
    [SerializeField]private GameObject               _runDustEffect;
    [SerializeField]private GameObject               _slidingDustEffect;
    [SerializeField]private ParticleSystem           _runnerEffect;
    [SerializeField]private UILabel                  _commentary;
    [SerializeField]private UISprite                 _runnerUpperBG;
    [SerializeField]private UISprite                 _runnerLowerBG;
    [SerializeField]private AbilityUpLineController  _lineController;
    
    private PlayerAvatarAnimation                   _player;
    /// <summary>
    /// Play sets this, and it is cleared after it is invoked, so a later Play without a callback
    /// does not run an old one.
    /// </summary>
    private OnBaseGameAnimationComplete             _callback;

    /// <summary>
    /// Serves as both the close tween duration and the wait after it, so the scene is hidden only
    /// once the close tweens have had their full time.
    /// </summary>
    private readonly float _closeTime = 0.15f;
    
    public void Setup(bool isBattingTurn, string runnerName, PlayerAvatarAnimationData defender)
    {

        // The pool is registered and an avatar fetched only while _player is null, so later Setups
        // reuse the same avatar.
        if (_player == null)
        {
            PoolingManager.Instance.AddPoolingObject(_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add);
            _player = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        // Wraps the name in one of two color tags, chosen by isBattingTurn, closes that tag with
        // [-] and opens another color for the template text that follows. string.Format then
        // inserts the result into the localized template.
        runnerName = isBattingTurn ? "[FF0000]" + runnerName + "[-] [000000]" : "[0000FF]" + runnerName + "[-] [000000]";
        string msg = string.Format (Localization.instance.Get ("game_cutin_steal_third_commentary"), runnerName);
        _commentary.text = msg;
        // Both strips take the same sprite choice, so they always show the same side.
        _runnerUpperBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";
        _runnerLowerBG.spriteName = isBattingTurn ? "img_change_bg_myteam" : "img_change_bg_enemy";
        
        // セット
        _viewportTop.localPosition      = new Vector3 (_viewportTop.localPosition.x   , 165, 0);
        // Viewport halves keep their x and take y ±165 and the frames take the same y values. This
        // is the open layout that the end of CoPlayAnimation tweens back to y 0.
        _viewportBottom.localPosition   = new Vector3 (_viewportBottom.localPosition.x, -165, 0);
        _frameTop.localPosition         = new Vector3 (0, 165, 0);
        _frameBottom.localPosition      = new Vector3 (0, -165, 0);
        
        // The base starts 1000 units to the right on the batting turn and 1000 to the left
        // otherwise, keeping its y. CoPlayAnimation slides it to x 0.
        _base.transform.localPosition = isBattingTurn ? new Vector3(1000, _base.transform.localPosition.y, 0) : new Vector3(-1000, _base.transform.localPosition.y, 0);
        
        // The two thunder strips start on opposite sides and meet at the origin during the
        // sequence.
        _upperThunder.transform.localPosition = new Vector3(-1000, 0, 0);
        _lowerThunder.transform.localPosition = new Vector3(1000, 0, 0);
        
        _player.SetUp(defender, null);
        _player.transform.parent = _avatarContainer.transform;
        _player.transform.localPosition = Vector3.zero;
        _player.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        _player.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player.renderQueueAdjuster.targetWidget = _playerDepth;
        _player.isStaticFace = true;
        _player.face = BaseAvatarAnimation.Face.Angry;
        _player.direction = BaseAvatarAnimation.Direction.FrontLeft;
        
        // The sequence moves and rescales this container several times, so each Setup restores
        // (150, -150) at scale 2.
        _avatarContainer.transform.localPosition = new Vector3(150, -150, 0);
        _avatarContainer.transform.localScale = new Vector3(2f, 2f, 1f);
        
        // Clearing particles and stopping the lines drops anything left over from an earlier run.
        _runnerEffect.Clear();
        _lineController.Stop();
        
        // Stays hidden until the atlas update has finished in CoPlayAnimation.
        _avatarContainer.SetActive(false);
        
        _base.SetActive(true);
        _steelThirdFront.gameObject.SetActive(true);
        _stealThirdText.SetActive(false);
        _runnerEffect.gameObject.SetActive(false);
        
        _runDustEffect.SetActive(false);
        _slidingDustEffect.SetActive(false);
        _serifRoot.SetActive(false);
    }

    public void Play(OnBaseGameAnimationComplete callback = null)
    {
        _callback = callback;
        // A second Play before the first run ends starts another coroutine and replaces the stored
        // callback.
        StartCoroutine(CoPlayAnimation());
    }
    
    private IEnumerator CoPlayAnimation()
    {
        var isUpdateAtlas = true;

        // UpdateAtlas reports completion only through this delegate. The loop below checks the
        // flag once per frame, so nothing becomes visible until the delegate fires.
        _player.UpdateAtlas(delegate {
            isUpdateAtlas = false;
        });

        while(isUpdateAtlas) 
        {
            yield return 0;       
        }
        
        _runnerEffect.gameObject.SetActive(true);
        _runnerEffect.Play();

        var baseTarget = new Vector3(0, _base.transform.localPosition.y, 0);
        
        _player.Play(PlayerAvatarAnimation.AnimationName.Stand, BaseAvatarAnimation.Direction.FrontLeft);
        _avatarContainer.SetActive(true);
        
        // From here the waits add up to 3.7 s: 0.15 + 0.5 + 0.2 + 0.4 + 0.6 + 0.2 + 0.2 + 1.3 +
        // 0.15.
        Move(_base.transform       , 0.1f , baseTarget);
        
        yield return new WaitForSeconds(0.15f);
        
        SoundManager.Instance.PlaySE(SeId.BlastOff, 0);
        SoundManager.Instance.PlaySE(SeId.Thunder, 0);
        Move(_upperThunder.transform       , 0.15f , Vector3.zero);
        Move(_lowerThunder.transform       , 0.15f , Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        
        // Drops the standing avatar 350 units over 0.2 s, which matches the wait that follows.
        Move(_avatarContainer.transform    , 0.2f , new Vector3(150, -500, 0));
        
        yield return new WaitForSeconds(0.2f);
        
        _runDustEffect.SetActive(true);
        // Cuts to a small runner at x 750, which runs to x -750 in 0.8 s. The 0.4 s and 0.6 s
        // waits let the run tween finish 0.2 s before the slide replaces it, and the run sound
        // plays at its midpoint.
        _avatarContainer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        _avatarContainer.transform.localPosition = new Vector3(750f, 180f, 0f);
        _player.Play(PlayerAvatarAnimation.AnimationName.Run);
        Move(_avatarContainer.transform    , 0.8f , new Vector3(-750, 180, 0));
        
        yield return new WaitForSeconds(0.4f);
        
        SoundManager.Instance.PlaySE(SeId.GameRunnerRun, 0);
        
        yield return new WaitForSeconds(0.6f);
        _runDustEffect.SetActive(false);
        _slidingDustEffect.gameObject.SetActive(true);
        // The slide goes from (450, 90) at scale 1.1 to (50, 124) over 0.4 s. The sliding sound
        // plays halfway through, and the hit effects start as the tween ends.
        _avatarContainer.transform.localPosition = new Vector3(450f, 90f, 0f);
        _avatarContainer.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
        
        _player.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _player.Play(PlayerAvatarAnimation.AnimationName.Sliding);
        
        Move(_avatarContainer.transform, 0.4f, new Vector3(50, 124, 0));
        
        yield return new WaitForSeconds(0.2f);
        
        SoundManager.Instance.PlaySE(SeId.Sliding, 0);
        
        yield return new WaitForSeconds(0.2f);

        // Plays the default clip of the container's Animation component, added on top of the
        // avatar's own slide animation.
        _avatarContainer.GetComponent<Animation>().Play();
        _lineController.Play(AbilityUpLineController.LineType.Radiation);
        _stealThirdText.SetActive(true);
        _serifRoot.SetActive(true);
        
        // 次のシーン待ち
        yield return new WaitForSeconds(1.3f);
        
        // Closing keeps each viewport's x and takes y to 0, and the frames go to the origin.
        Vector3 viewportTopTarget = new Vector3 (_viewportTop.localPosition.x   , 0 , 0);
        Vector3 viewportBottomTarget = new Vector3 (_viewportBottom.localPosition.x   , 0 , 0);
        Vector3 topTarget = Vector3.zero;
        Vector3 bottomTarget = Vector3.zero;
        // The speech root and the lines are removed before the close starts, so they are not
        // visible while it runs.
        _serifRoot.SetActive(false);
        _lineController.Stop();
        Move(_viewportTop.transform        , _closeTime , viewportTopTarget);
        Move(_viewportBottom.transform     , _closeTime , viewportBottomTarget);
        Move(_frameTop.transform           , _closeTime , topTarget);
        Move(_frameBottom.transform        , _closeTime , bottomTarget);
        
        yield return new WaitForSeconds(_closeTime);

        _base.SetActive (false);
        _runDustEffect.SetActive(false);
        _slidingDustEffect.SetActive(false);
        _stealThirdText.SetActive(false);
        _steelThirdFront.gameObject.SetActive(false);
        
        if(_callback != null)
        {
            _callback();
            _callback = null;
        }
        
        // The avatar is released after the callback has run.
        _player.Release();
    }

    private void Move(Transform target, float duration, Vector3 targetPosition, 
        Holoville.HOTween.EaseType easetype = Holoville.HOTween.EaseType.EaseInCubic)
    {      
        Holoville.HOTween.HOTween.To (target, duration, new Holoville.HOTween.TweenParms ()
                                      .Prop ("localPosition", targetPosition)
                                      .Ease (easetype));
    }

}
