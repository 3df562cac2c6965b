/*
 * Places and moves the player's avatar on the practice board, plus an optional pair avatar that
 * follows it in pair training. SetUp must run first: it builds the holder transform, takes an
 * animation object from the pool and, when the practice state says pair training, calls
 * SetPairPlayer. SetPosition or PlayEntryAnimation then records the current square, which MoveTo
 * needs for its depth comparison. MoveTo tweens both avatars with HOTween; when the main tween
 * ends, it clears isMoving, resets the draw depth and raises onMoveFinished. Depth changes are
 * deferred to the end of the frame by a coroutine.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;
using Beltelio.Scene;
using static Obtero.Const;
using HOTween = Holoville.HOTween.HOTween;
using EaseType = Holoville.HOTween.EaseType;

public class PracticeAvatar : BaseScript {
    public enum RunMode {
        Normal, Fast
    }

    public delegate void OnMoveFinished();
    public delegate void OnComplete();

    // オプションアバターの位置
    public const RuntimeSquareBase.Side optionAvatarSide = RuntimeSquareBase.Side.Left;
    // メインアバターの位置
    public const RuntimeSquareBase.Side mainAvatarSide = RuntimeSquareBase.Side.Right;

    public event OnMoveFinished onMoveFinished;

    public RunMode runMode; //設定でこれを切り替えたときは直ちに走行時間に反映
    /// <summary>
    /// Read at each MoveTo, so a mode change applies to the next move. MoveTo multiplies it by the
    /// step count, e.g. 3 steps in Fast take 0.3 s.
    /// </summary>
    public float runTime {
        get {
            return runMode == RunMode.Fast ? _runTimeFast : _runTimeNormal;
        }
    }

    [SerializeField]
    private UIWidget _mainAvatarRenderQueueTarget;
    [SerializeField]
    private UIWidget _optionAvatarRenderQueueTarget;

    private float _runTimeNormal = 0.25f;
    private float _runTimeFast = 0.1f;
    private BaseGameAnimation.OnBaseGameAnimationComplete _onDownComplete;
    private PlayerAvatarAnimation playerAvatar;
    private Transform playerAvatarTransform;

    // Pair Avatar の初期化は遅延して行われる
    private PlayerAvatarAnimation _pairAvatar;
    private Transform _pairAvatarTransform;

    private RuntimeSquareBase currentSquare;

    public bool isMoving { get; private set; }
    public bool isPlaying {
        // Reads the pooled avatar, so SetUp must have run and Preformat must not have cleared it.
        get { return playerAvatar.isPlaying; }
    }

    public bool hasOptionAvatar {
        get { return _pairAvatar != null; }
    }

    // ペアアバターがいれば同時に向きを変える
    public BaseAvatarAnimation.Direction direction {
        get {
            return playerAvatar.direction;
        }
        set {
            playerAvatar.direction = value;
            if (_pairAvatar != null) _pairAvatar.direction = value;
        }
    }

    public PlayerAvatarAnimation avatar {
        get { return this.playerAvatar; }
    }

    public int avatarRenderQueueAdjusterDepth  {
        get {
            return playerAvatar.renderQueueAdjuster.targetWidget.depth;
        }
    }

    private bool _isRightLeg;

    private EaseType _runEaseType;

    public void SetUp(PracticeController practiceController, Vector3 position, BaseAvatarAnimation.Direction direction) {
        _isRightLeg = true;

        PracticeState practiceState = PracticeServiceGenerated.New().GetState();

        // The holder transform is kept across repeated SetUp calls, but a new avatar is taken from
        // the pool each time.
        if(playerAvatarTransform == null) {
            playerAvatarTransform = new GameObject("PlayerAvatar").transform;
        }
        playerAvatarTransform.parent = this.transform;
        playerAvatarTransform.localScale = Vector3.one;
        playerAvatarTransform.localPosition = Vector3.zero;

        playerAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();

        PlayerAvatarAnimationData animationData = PlayerAvatarAnimationData.Create(practiceState.player, PlayerAvatarAnimationData.CostumeType.Normal);

        playerAvatar.SetUp(animationData);
        playerAvatar.gameObject.SetActive(true);
        playerAvatar.transform.parent = playerAvatarTransform;
        // Same scale and offset as the pair avatar gets in SetPairPlayer.
        playerAvatar.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        playerAvatar.transform.localPosition = new Vector3(0, -40, 0);
        // The main avatar's draw order follows this widget, whose depth CoSetAvatarDepth rewrites.
        playerAvatar.renderQueueAdjuster.targetWidget = _mainAvatarRenderQueueTarget;
        playerAvatar.direction = direction;

        // The holder is placed after the child is attached; the child keeps its -40 offset inside
        // it.
        playerAvatarTransform.localPosition = position;

        // PairTraining時の処理
        if (practiceState.isPairTraining) {
            SetPairPlayer(practiceState.pairTrainingPlayer);
        }
    }

    /**
      * 現在のスクエアをセットしアバターの位置をそのスクエアに移動させる
      */
    public void SetPosition(RuntimeSquareBase square) {
        currentSquare = square;
        // The coroutine waits for the end of the frame, so it runs after the direction below is
        // applied, which the checked branch relies on.
        SetAvatarDepth(square);

        playerAvatar.direction = square.nextDirection;
        // The argument is the isStop flag that MoveTo also passes: the main avatar uses the stop
        // position and the pair avatar the non-stop one.
        playerAvatarTransform.localPosition = square.GetAvatarPosition(true);

        if (_pairAvatar != null) {
            _pairAvatar.direction = square.nextDirection;
            _pairAvatarTransform.localPosition = square.GetOptionAvatarPosition(false);
        }
    }

    public void FixPosition(RuntimeSquareBase square, OnComplete onComplete = null) {
        playerAvatar.direction = square.nextDirection;
        Vector3 mainPosition = square.GetAvatarPosition(true);
        // A 0.1 s snap to the square. onComplete is tied to the main avatar's tween only; the pair
        // tween has no callback.
        HOTween.To(
                playerAvatarTransform, 0.1f,
                new Holoville.HOTween.TweenParms().
                    Prop("localPosition", mainPosition).
                    OnComplete(() => {
                        if (onComplete != null) onComplete();
                    })
                );

        if (_pairAvatar != null) {
            _pairAvatar.direction = square.nextDirection;
            Vector3 pairPosition = square.GetOptionAvatarPosition(false);
            HOTween.To(
                    _pairAvatarTransform, 0.1f,
                    new Holoville.HOTween.TweenParms().
                        Prop("localPosition", pairPosition)
                    );
        }
    }

    public void RegisterUserTriggerDelegate(BaseAvatarAnimation.OnUserTriggerDelegate triggerDelegate) {
        playerAvatar.RegisterUserTriggerDelegate(triggerDelegate);
    }

    public void PlayAnimation(PlayerAvatarAnimation.AnimationName animationName, bool isHardReset = false) {
        // A hard reset stops the current animation before the new one plays.
        if(isHardReset) {
            playerAvatar.Stop();
        }
        playerAvatar.Play(animationName);
        // The pair avatar gets a mapped animation, not always the same one.
        if (_pairAvatar != null) PlayPairAnimation(animationName);
    }

    public void PlayEntryAnimation(RuntimeSquareBase square) {
        this.SetPosition(square);
        playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Entry);

        // エントリーアニメーションを外野から見ると違和感があったのでディレイさせる
        if (_pairAvatar != null) {
            // The pair avatar is parked at y 2000 and put back after 0.2 s by the coroutine, so
            // its entry starts later than the main avatar's.
            Vector3 originPosition = _pairAvatarTransform.localPosition;
            _pairAvatarTransform.localPosition = new Vector3(0, 2000, 0);
            StartCoroutine(CoPlayPairEntryAniamtion(originPosition));
        }
    }

    private System.Collections.IEnumerator CoPlayPairEntryAniamtion(Vector3 position) {
        yield return new WaitForSeconds(0.2f);
        _pairAvatarTransform.localPosition = position;
        _pairAvatar.Play(PlayerAvatarAnimation.AnimationName.Entry);
    }

    public void PlayGameContinueAnimation() {
        PlayAnimation(PlayerAvatarAnimation.AnimationName.Continue);
    }

    private void PlayPairAnimation(PlayerAvatarAnimation.AnimationName animationName) {
        // Only HighJump, Joy, Run and Skip are mirrored; any other name, e.g. Continue, makes the
        // pair avatar stand.
        var ani = PlayerAvatarAnimation.AnimationName.Stand;
        switch (animationName) {
            case PlayerAvatarAnimation.AnimationName.HighJump:
            case PlayerAvatarAnimation.AnimationName.Joy:
            case PlayerAvatarAnimation.AnimationName.Run:
            case PlayerAvatarAnimation.AnimationName.Skip:
                ani = animationName;
                break;
            default:
                break;
        }
        _pairAvatar.Play(ani);
    }

    public void MoveTo(RuntimeSquareBase square, bool isStop, int runStep = 1) {
        // Requires currentSquare to be set by SetPosition or PlayEntryAnimation. Depth is changed
        // before the move only when the target square is deeper, using the branch that keeps the
        // avatars' current left/right order. The checked depths follow in OnAvatarMoveFinished.
        if (square.depth > currentSquare.depth) {
            SetAvatarDepth(square, false);
        }
        currentSquare = square;

        isMoving = true;

        // The whole move's duration, shared by both avatars so they arrive together.
        float runTime = this.runTime * runStep;
        Vector3 avatarPosition = square.GetAvatarPosition(isStop);

        // Only this tween reports completion; the pair tween, with the same duration and ease, has
        // no callback.
        HOTween.To(
            playerAvatarTransform, runTime,
            new Holoville.HOTween.TweenParms().
                Prop("localPosition", avatarPosition).
                Ease(_runEaseType).
                OnComplete(OnAvatarMoveFinished)
        );
        PlayRunAnimation();

        // 同時に相方も移動させる
        if (_pairAvatar != null) {
            MoveOptionAvatar(square, _pairAvatarTransform, runTime, isStop);
            _pairAvatar.Play(PlayerAvatarAnimation.AnimationName.Skip);
        }
    }

    private void SetAvatarDepth(RuntimeSquareBase square, bool checkDirection = true) {
        StartCoroutine(CoSetAvatarDepth(square, checkDirection));
    }

    /// <summary>
    /// SetPosition メソッドと同時に実行すると想定した depth に正しく設定できないので
    /// EndOfFrame 後に実行する
    /// </summary>
    private System.Collections.IEnumerator CoSetAvatarDepth(RuntimeSquareBase square, bool checkDirection) {
        yield return new WaitForEndOfFrame();

        if (checkDirection) {
            // direction の設定後に実行している前提のメソッド
            _mainAvatarRenderQueueTarget.depth = square.GetAvatarDepth();
            _optionAvatarRenderQueueTarget.depth = square.GetOptionAvatarDepth();
        } else {
            // direction の設定前に実行しているので変わり得る
            // MainAvatar が右側なら、より大きい値を割り当てなければならない
            bool isMainAvatarRight = _mainAvatarRenderQueueTarget.depth > _optionAvatarRenderQueueTarget.depth;
            int frontDepth = square.GetFrontAvatarDepth();
            int backDepth = square.GetBackAvatarDepth();
            _mainAvatarRenderQueueTarget.depth = isMainAvatarRight ? frontDepth : backDepth;
            _optionAvatarRenderQueueTarget.depth = isMainAvatarRight ? backDepth : frontDepth;
        }
    }

    private void PlayRunAnimation() {
        PlayerAvatarAnimation.AnimationName animationName = PlayerAvatarAnimation.AnimationName.Skip;
        playerAvatar.Play(animationName);
        _isRightLeg = !_isRightLeg;
    }

    /// <summary>
    /// Player のコントローラが自分自身をリスナーとして登録されているので
    /// こちらはイベントをディスパッチするだけでいい
    /// </summary>
    private void OnAvatarMoveFinished() {
        // The avatar now stands on currentSquare, so depth is reset through the direction-checked
        // branch.
        isMoving = false;
        SetAvatarDepth(currentSquare);
        if (onMoveFinished != null) onMoveFinished();
    }

    protected override void Preformat() {
        // Afterwards isPlaying, direction and the other members that use playerAvatar need SetUp
        // again.
        playerAvatar = null;
        base.Preformat();
    }

    private void MoveOptionAvatar(RuntimeSquareBase square, Transform avatarTransform, float duration, bool isStop) {
        Vector3 avatarPosition = square.GetOptionAvatarPosition(isStop);
        HOTween.To(
            avatarTransform, duration,
            new Holoville.HOTween.TweenParms().
                Prop("localPosition", avatarPosition).
                Ease(_runEaseType)
        );
    }

    /// <summary>
    /// PairTraining時の情報をアバターに反映する
    /// </summary>
    public void SetPairPlayer(PairTrainingPlayerData pairPlayer) {
        // When a pair avatar already exists, its holder and pooled object are reused and only the
        // animation data is replaced.
        if (_pairAvatarTransform == null) {
            _pairAvatarTransform = new GameObject("PairAvatar").transform;
        }
        _pairAvatarTransform.parent = this.transform;
        // The holder's position is not set here; SetPosition or FixPosition puts it on a square.
        _pairAvatarTransform.localScale = Vector3.one;

        if(_pairAvatar == null) {
            _pairAvatar = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }

        PlayerAvatarAnimationData pairAnimationData = PlayerAvatarAnimationData.Create(pairPlayer, PlayerAvatarAnimationData.CostumeType.Normal);

        _pairAvatar.SetUp(pairAnimationData);

        _pairAvatar.gameObject.SetActive(true);
        _pairAvatar.transform.parent = _pairAvatarTransform;
        _pairAvatar.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
        _pairAvatar.transform.localPosition = new Vector3(0, -40, 0);
        // The pair avatar's draw order follows the option widget, the counterpart of the main
        // widget set in SetUp.
        _pairAvatar.renderQueueAdjuster.targetWidget = _optionAvatarRenderQueueTarget;
    }

    /// <summary>
    /// ダウン時のアニメーションを再生し、完了時にコールバックを呼ぶ
    /// </summary>
    public void PlayDownAnimation(BaseGameAnimation.OnBaseGameAnimationComplete onComplete = null) {
        this._onDownComplete = onComplete;
        // Completion is detected through the avatar's user trigger events, handled in
        // OnDownComplete.
        this.playerAvatar.RegisterUserTriggerDelegate(this.OnDownComplete);
        this.playerAvatar.Play(PlayerAvatarAnimation.AnimationName.Stand);
    }

    private void OnDownComplete(BaseAvatarAnimation sender, SmoothMoves.UserTriggerEvent ev) {
        // Other trigger events are ignored. On Complete the callback runs once and the handler
        // removes itself, so later triggers do not reach it.
        if(ev.IsEquals(BaseAvatarAnimation.EventTag.Complete)) {
            if(this._onDownComplete != null) {
                this._onDownComplete();
            }
            this.playerAvatar.UnregisterUserTriggerDelegate(this.OnDownComplete);
        }
    }
}
