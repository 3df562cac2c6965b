/*
 * Plays a timed exchange scene on a UI stage. The player avatar offers goods, the gramma avatar is
 * startled and runs off behind a door while the room shakes and dust plays, then she returns
 * holding the reward icon and hands it over. Setup puts every object in its start state and must
 * run before Play. Play may first wait for an explanation board, then starts the coroutine, whose
 * handle and tweens are kept so SkipAnimation can stop them and jump to the same final pose. Both
 * the normal end and the skip end invoke the callback given to Play.
 */
using Holoville.HOTween;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コレクション交換演出
/// </summary>
public class CollectionExchangeAnimation : BaseGameAnimation {

    /// <summary>
    /// 景品アイコン
    /// </summary>
    [SerializeField] private ItemIcon[] _goodsIcons;

    /// <summary>
    /// プレイヤーコンテナ（位置調整用）
    /// </summary>
    [SerializeField] private GameObject _playerContainer;

    /// <summary>
    /// プレイヤー深度
    /// </summary>
    [SerializeField] private UIWidget _playerDepth;

    /// <summary>
    /// もらうアイテムアイコン
    /// </summary>
    [SerializeField] private ItemIcon _itemIcon;

    /// <summary>
    /// もらうアイテムアイコンターゲットオブジェクト
    /// </summary>
    [SerializeField] private GameObject _itemIconTarget;

    /// <summary>
    /// ばあちゃんのアニメーションプレハブ
    /// </summary>
    [SerializeField] private GrammaAvatarAnimation _grammaAvatarPrefab;

    /// <summary>
    /// ばあちゃんアニメーションコンテナ
    /// </summary>
    [SerializeField] private GameObject _grammaContainer;

    /// <summary>
    /// ばあちゃん動く用
    /// </summary>
    [SerializeField] private MotionObject _grammaMover;

    /// <summary>
    /// アイテムを投げた時に出るアイテム
    /// </summary>
    [SerializeField] private GameObject _itemThrow;

    /// <summary>
    /// 完了時のライン演出オブジェ
    /// </summary>
    [SerializeField] private GameObject _lineEffect;

    /// <summary>
    /// ばあちゃんの前に出す砂埃
    /// </summary>
    [SerializeField] private ParticleSystem _runDirtFront;

    /// <summary>
    /// ばあちゃんの後ろに出す砂埃
    /// </summary>
    [SerializeField] private ParticleSystem _runDirtBack;

    /// <summary>
    /// 画面ゆれアニメ
    /// </summary>
    [SerializeField] private Animation _roomShake;

    /// <summary>
    /// ドア
    /// </summary>
    [SerializeField] private GameObject _door;

    /// <summary>
    /// シャンデリア
    /// </summary>
    [SerializeField] private Animation _chandelier;

    /// <summary>
    /// 獲得アイテム
    /// </summary>
    [SerializeField] private MotionObject _goods;

    /// <summary>
    /// アイテムアイコン演出コンテナ
    /// </summary>
    [SerializeField] private GameObject _iconsAnim;

    /// <summary>
    /// 砂埃（煙）
    /// </summary>
    [SerializeField] private ParticleSystem _dust;

    /// <summary>
    /// 砂埃
    /// </summary>
    [SerializeField] private ParticleSystem _dustSmoke;

    /// <summary>
    /// エフェクトオブジェクト
    /// </summary>
    [SerializeField] private MotionObject _surprise;

    /// <summary>
    /// Owning scene, stored by Setup. It is used to flip the scene's skip flags and to tween its
    /// white shield during a skip.
    /// </summary>
    private CollectionExchangeAnimationScene _collectionAnimationScene;

    /// <summary>
    /// Handle of the running main sequence. CoSkipAnimation stops it so its remaining timed steps
    /// cannot overwrite the final pose written by the skip.
    /// </summary>
    private Coroutine _coroutine;

    /// <summary>
    /// Taken from the pool on the first Setup only. Later Setups reuse the same avatar and reparent
    /// and reset it under _playerContainer each time.
    /// </summary>
    private PlayerAvatarAnimation _player;

    /// <summary>
    /// Parent of _itemIconTarget, captured in Setup before either avatar attaches the target to a
    /// bone. DetachItem puts the target back under it.
    /// </summary>
    private Transform _itemIconTargetOriginParent;

    private SoundManager _soundManager;

    /// <summary>
    /// Callback given to Play. It is invoked once at the end of CoPlayAnimation or at the end of
    /// CoSkipAnimation, whichever path finishes the run.
    /// </summary>
    private OnBaseGameAnimationComplete _onCompleteCallback;

    //スキップ時間
    private const float SkipDuration = 0.6f;

    /// <summary>
    /// Every tween the sequence starts is added here so a skip can kill each one before writing
    /// final values.
    /// </summary>
    private List<Tweener> _tweenerList;

    public delegate void OnCompleteDelegane();

    private delegate IEnumerator OnExplanationBoardFinish();

    /// <summary>
    /// Runs before Setup and Play, so the tween list already exists when the sequence first adds to
    /// it. The Animation component ensured below is the one CoPlayAnimation fetches with
    /// GetComponent to play the goods icon clips.
    /// </summary>
    public override void Awake() {
        base.Awake();
        _soundManager = Beltelio.Singleton<SoundManager>.Instance;
        _tweenerList = new List<Tweener>();
        // The prefab's goods icons carried their animation.
        if (_iconsAnim.GetComponent<Animation>() == null) _iconsAnim.AddComponent<Animation>();
    }

    /// <summary>
    /// Emptying the list means a later skip kills only tweens started by the current run.
    /// </summary>
    public override void Format() {
        base.Format();

        _tweenerList?.Clear();
    }

    /// <summary>
    /// セットアップをします
    /// </summary>
    public void Setup(
        // アバターアニメーション
        PlayerAvatarAnimationData playerAvatarData,
        // アイテム指定時に使うアイテムIDリスト
        List<int> itemIds,
        // メダル指定があるなら、使う
        bool itemIsMedal,
        //報酬
        ProductEntity incentive,
        //アニメーションシーン
        CollectionExchangeAnimationScene collectionAnimationScene) {

        // プレイヤー
        if (_player == null) {
            // The null check means the pool is asked once per component, not once per Setup.
            _player = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
        }
        _player.SetUp(playerAvatarData);
        _player.transform.parent = _playerContainer.transform;
        _player.transform.localPosition = Vector3.zero;
        _player.transform.localScale = Vector3.one;
        _player.transform.localRotation = Quaternion.Euler(Vector3.zero);
        _player.renderQueueAdjuster.targetWidget = _playerDepth;
        _player.direction = BaseAvatarAnimation.Direction.FrontRight;
        _player.Play(PlayerAvatarAnimation.AnimationName.Stand);

        _collectionAnimationScene = collectionAnimationScene;

        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaStandFront);

        // Start layout: player at 1.9 scale, gramma at 0.85 scale at (250,-300). CoPlayAnimation
        // writes the same values again at its start, and 0.85 is the scale she tweens back to
        // after running off.
        _playerContainer.transform.localScale = new Vector3(1.9f, 1.9f, 1f);
        _playerContainer.transform.localPosition = new Vector3(-185f, -300f, 0f);

        _grammaMover.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        _grammaMover.gameObject.transform.localPosition = new Vector3(250f, -300f, 0f);

        //もらえるアイテムは3つを表示する
        for (int i = 0; i < _goodsIcons.Length; i++) {
            ItemIcon icon = _goodsIcons[i];
            // A slot is shown only when an id exists at its index. For example, with five slots
            // and three ids, slots 0–2 are filled and slots 3–4 are hidden. Ids beyond the slot
            // count are ignored.
            if (i < itemIds.Count) {
                icon.gameObject.SetActive(true);
                // In medal mode the id values are ignored and each shown slot gets medal data 1.
                // The scene's medal overload passes a one-entry list, so only the first slot
                // shows.
                if (itemIsMedal) {
                    icon.SetMedalData(1);
                }
                else {
                    icon.SetItemData(itemIds[i]);
                }
            }
            else {
                icon.gameObject.SetActive(false);
            }
        }

        // The reward icon is filled now but stays hidden until it appears in the gramma's hand.
        // Its depth of 50 is raised to 60 at the handover.
        _itemIcon.SetData(incentive);
        _itemIcon.gameObject.SetActive(false);
        _itemIcon.depth = 50;
        _itemIcon.transform.localRotation = Quaternion.Euler(0f, 0f, 100f);

        //空エレベーターを閉じる
        _door.SetActive(true);

        //アイテム投げをオフにする
        _itemThrow.SetActive(false);

        //エフェクトをオフにする
        _lineEffect.SetActive(false);

        // Particle systems are hidden and cleared so that particles left from a previous run do
        // not appear when the scene is replayed.
        _runDirtBack.gameObject.SetActive(false);
        _runDirtBack.Clear();

        _runDirtFront.gameObject.SetActive(false);
        _runDirtFront.Clear();

        _dust.gameObject.SetActive(false);
        _dust.Clear();
        _dustSmoke.gameObject.SetActive(false);
        _dustSmoke.Clear();

        _goods.gameObject.SetActive(false);
        // The goods start at y = -240 and are tweened to -215 when they appear, a 25-unit rise
        // over 0.1 s.
        _goods.gameObject.transform.localPosition = new Vector3(-130f, -240f, 0f);

        //ゆれアニメをとめる
        _roomShake.Stop();

        //アイテムを投げる位置
        _itemThrow.transform.localPosition = new Vector3(0f, 0f, 0f);

        //アイコン演出の親をとっておく
        _itemIconTargetOriginParent = _itemIconTarget.transform.parent;

        //アイコン演出の画面外位置を格納
        _iconsAnim.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        // The surprise effect starts hidden at 0.3 scale and pops to 1.5 with EaseInBack when it
        // is shown.
        _surprise.gameObject.SetActive(false);
        _surprise.gameObject.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
    }

    /// <summary>
    /// 交換演出を始動する
    /// </summary>
    public override void Play(OnBaseGameAnimationComplete onCompleteCallback, params object[] args) {
        _onCompleteCallback = onCompleteCallback;
        // The coroutine is not started here directly. It goes through the explanation board check,
        // which may delay it until the board closes.
        ShowExplanationBoard(CoPlayAnimation);
    }

    /// <summary>
    /// 説明板の表示。
    /// </summary>
    /// <param name="onComplete">説明板を表示し終わったら呼ばれるコールバック</param>
    private void ShowExplanationBoard(OnExplanationBoardFinish onComplete) {
        TutorialManager.Explanation explanationType = TutorialManager.Explanation.AnimationSkip;
        bool hasRedRexplanation = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(explanationType);

        // The skip explanation opens only when it is unread and the user is outside the first
        // tutorial. In that case the sequence starts from the board's close callback, and the
        // return below stops a second start. In every other case it starts at once.
        if (!hasRedRexplanation && !MyUserData.Instance.IsInFirstTutorial()) {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(
                explanationType,
                () => {
                    InitCollider();
                    // InitCollider runs just before the coroutine starts in both branches. While
                    // the board is open, the scene's flags are still the reset values, so
                    // background taps do nothing.
                    _coroutine = StartCoroutine(onComplete());
                },
                0.1f);

            ExplanationBoardScene.Open(param);
            return;
        }

        InitCollider();
        _coroutine = StartCoroutine(onComplete());
    }

    /// <summary>
    /// コライダーの初期化。説明板表示時と説明板表示無しのときに使う
    /// </summary>
    private void InitCollider() {
        // With isAnimationFinish false, background taps call SkipAnimation. isCanSkip stays true
        // after the sequence finishes, which lets the next tap close the scene.
        _collectionAnimationScene.isCanSkip = true;
        _collectionAnimationScene.isAnimationFinish = false;
    }

    /// <summary>
    /// 動かしたいオブジェクトとかの動作なんかの指定をまとめておいた部分
    /// </summary>
    private IEnumerator CoPlayAnimation() {
        //ばあちゃんの位置
        _grammaMover.gameObject.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        // Repeats the start layout from Setup so the sequence always begins from these poses.
        _grammaMover.gameObject.transform.localPosition = new Vector3(250f, -300f, 0f);
        _playerContainer.transform.localScale = new Vector3(1.9f, 1.9f, 1f);
        _playerContainer.transform.localPosition = new Vector3(-185f, -300f, 0f);

        // スキップされた時のためにアバターの調整と差し出し演出
        _player.Play(PlayerAvatarAnimation.AnimationName.ItemHold);

        //アイテムを持っている経過時間のスキップとアイテムを出す条件待ち
        _soundManager.PlayLoopSE(SeId.GlobalMenu, 0, 2f);
        // SkipDuration (0.6 s) is also used as the line-effect time at the end and as the shield
        // fade time in a skip.
        yield return new WaitForSeconds(SkipDuration);

        _soundManager.StopLoopSE();
        _goods.gameObject.SetActive(true);
        _tweenerList.Add(HOTween.To(_goods.gameObject.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-130f, -215f, 0f)).Ease(EaseType.EaseInCubic)));

        _soundManager.PlaySE(SeId.GetDicePopup);
        yield return new WaitForSeconds(0.4f);

        //ばあちゃんのアニメーションを終了して走りモーションへ
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaSurpriseFront);

        _soundManager.PlaySE(SeId.CollectionRequest);
        yield return new WaitForSeconds(0.1f);
        _surprise.gameObject.SetActive(true);
        _tweenerList.Add(HOTween.To(_surprise.gameObject.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.5f, 1.5f, 1f)).Ease(EaseType.EaseInBack)));

        //アニメーションが終わるまで待っておく
        while (_grammaAvatarPrefab.isPlaying) {
            // Polls once per frame until the surprise clip stops playing. The sequence does not
            // advance until it does.
            yield return new WaitForEndOfFrame();
        }

        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaRunBack);

        _surprise.gameObject.SetActive(false);

        _soundManager.PlaySE(SeId.GameDefenseCatchError);
        _runDirtBack.gameObject.SetActive(true);
        _runDirtBack.Play();
        // Over 0.2 s the gramma shrinks from 0.85 to 0.4 while moving to (0,-95). The door is
        // deactivated 0.1 s in, and the whole gramma container is hidden 0.1 s after that.
        _tweenerList.Add(HOTween.To(_grammaMover.transform, 0.2f, new TweenParms().Prop("localScale", new Vector3(0.4f, 0.4f, 1f)).Prop("localPosition", new Vector3(0f, -95f, 1f)).Ease(EaseType.EaseOutQuad)));
        yield return new WaitForSeconds(0.1f);
        _door.SetActive(false);

        _soundManager.PlaySE(SeId.GameCatcherMittShort);
        yield return new WaitForSeconds(0.1f);
        _grammaContainer.SetActive(false);

        _soundManager.PlayLoopSE(SeId.CollectionSearch, 0, 1f);
        yield return new WaitForSeconds(0.1f);
        _roomShake.Play();

        _itemThrow.SetActive(true);
        _runDirtBack.gameObject.SetActive(false);
        _runDirtBack.Stop();

        _chandelier.Play();

        _dust.gameObject.SetActive(true);
        _dust.Play();
        _dustSmoke.gameObject.SetActive(true);
        _dustSmoke.Play();

        // The shake, chandelier, dust and item throw run together for 1.5 s, then each is stopped
        // or hidden below.
        yield return new WaitForSeconds(1.5f);

        _soundManager.StopLoopSE();

        _dust.gameObject.SetActive(false);
        _dustSmoke.gameObject.SetActive(false);

        _roomShake.Stop();
        // Stopping the Animation leaves the last sampled offset in place, so the shaken object is
        // put back at its origin explicitly.
        _roomShake.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        _itemThrow.SetActive(false);

        _runDirtFront.gameObject.SetActive(true);
        _runDirtFront.Play();
        _grammaContainer.SetActive(true);

        //手にアイテムを持たせる
        _grammaAvatarPrefab.AttachObjectToBone("ForeArmR", _itemIconTarget, true);
        // The shared icon target now follows the gramma's forearm bone. It moves to the player's
        // forearm at the handover and only goes back to its saved parent in DetachItem.
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaRunFront);
        _itemIcon.gameObject.SetActive(true);
        _itemIcon.transform.localPosition = new Vector3(0f, 0f, 1f);
        _itemIcon.transform.localScale = new Vector3(1.1f, 1.1f, 0f);

        _soundManager.PlaySE(SeId.GameDefenseCatchError);
        yield return new WaitForSeconds(0.1f);
        // She returns to 0.85 scale at x = 205, which is 45 units left of her starting x of 250,
        // in 0.1 s.
        _tweenerList.Add(HOTween.To(_grammaMover.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(0.85f, 0.85f, 1f)).Prop("localPosition", new Vector3(205f, -300f, 1f)).Ease(EaseType.EaseInCubic)));
        yield return new WaitForSeconds(0.2f);
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaStandFront);
        _runDirtFront.gameObject.SetActive(false);
        _runDirtFront.Stop();

        _itemIcon.transform.localPosition = new Vector3(0, -70f, 1f);
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaGiveFront);

        yield return new WaitForSeconds(0.1f);

        // Depth rises from 50 to 60 for the handover. The skip path sets the same 60.
        _itemIcon.depth = 60;
        _itemIconTarget.transform.localPosition = new Vector3(-25f, 5f, 1f);

        _itemIcon.transform.localPosition = new Vector3(-90, -60, 1);
        _itemIcon.transform.localRotation = Quaternion.Euler(0f, 0f, 55f);

        yield return new WaitForSeconds(0.3f);

        _player.Play(PlayerAvatarAnimation.AnimationName.ItemExchange);
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaExchangeFront);
        // Plays a clip by name on the Animation component ensured in Awake.
        _iconsAnim.GetComponent<Animation>().Play("GoodsIconsAnimaiton");

        _soundManager.PlaySE(SeId.UseDiceGetCard);
        yield return new WaitForSeconds(0.5f);

        _itemIcon.transform.localPosition = new Vector3(-21f, -55f, 1f);
        _itemIcon.transform.localRotation = Quaternion.Euler(0f, 0f, 85f);
        // Moves the icon target from the gramma's hand to the player's forearm, so either avatar
        // may hold it when DetachItem runs.
        _player.AttachObjectToBone("ForeArmR", _itemIconTarget, true);

        // The negative x scale mirrors the icon horizontally while it sits in the player's hand.
        _itemIcon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);

        _soundManager.PlaySE(SeId.PairTrainingUpdateSquare);
        yield return new WaitForSeconds(0.3f);

        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaHappyFront);
        _iconsAnim.GetComponent<Animation>().Play("GoodsIconsStayAnimaiton");

        // These gramma (175,-320) and goods (-65,-255) positions match the ones CoSkipAnimation
        // writes, so a skipped run ends in the same layout.
        _grammaMover.transform.localPosition = new Vector3(175f, -320f, 0f);
        _goods.gameObject.transform.localPosition = new Vector3(-65f, -255f, 0f);

        yield return new WaitForSeconds(0.3f);

        _player.Play(PlayerAvatarAnimation.AnimationName.ItemExchangeJump);
        // The icon tweens to its final pose, (-25,-75) at 108 degrees, which is the same pose the
        // skip writes directly.
        _tweenerList.Add(HOTween.To(_itemIcon.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-25f, -75f, 1f)).Prop("localRotation", Quaternion.Euler(0f, 0f, 108f)).Ease(EaseType.EaseInCubic)));
        yield return new WaitForSeconds(0.3f);

        _lineEffect.SetActive(true);
        _soundManager.PlaySE(SeId.CollectionResult);
        yield return new WaitForSeconds(SkipDuration);
        _lineEffect.SetActive(false);

        _player.Play(PlayerAvatarAnimation.AnimationName.ItemExchangeStand);

        // Waits frame by frame for the stand clip to end before switching to the stay clip.
        while (_player.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        _player.Play(PlayerAvatarAnimation.AnimationName.ItemExchangeStay);
        yield return new WaitForSeconds(.5f);

        // Normal end. The scene's callback shows the result dialog and marks the run finished.
        _onCompleteCallback?.Invoke();
    }

    /// <summary>
    /// 演出スキップ
    /// アニメーション中、白フェーズに入ってからコルーチンを作動させるためにコール
    /// </summary>
    public void SkipAnimation() {
        // Sets the shield to 0.8 alpha with zero duration. The skip coroutine starts from that
        // tween's completion callback, so the jump to the final pose happens behind the white.
        _collectionAnimationScene.ChangeWhiteShieldAlpha(0.8f, 0f, () => {
            StartCoroutine(CoSkipAnimation());
        });
    }

    /// <summary>
    /// スキップ演出
    /// </summary>
    private IEnumerator CoSkipAnimation() {
        // Kills each tracked tween so none keeps moving objects after the final values are written
        // below.
        if (_tweenerList != null && _tweenerList.Count > 0) {
            foreach (var tweener in _tweenerList) {
                HOTween.Kill(tweener);
            }
        }

        if (_coroutine != null) {
            // _coroutine is null if the sequence never started, and then nothing is stopped.
            StopCoroutine(_coroutine);
        }
        if (_soundManager.isPlayingLoopSE) {
            _soundManager.StopLoopSE();
        }
        _soundManager.StopAllSE();
        yield return null;

        // Fades the shield from 0.8 to 0 over SkipDuration (0.6 s) while the final state is
        // written below it.
        _collectionAnimationScene.ChangeWhiteShieldAlpha(0f, SkipDuration, null);

        if (_chandelier.isPlaying) {
            _chandelier.Stop();
        }

        if (_roomShake.isPlaying) {
            _roomShake.Stop();
        }

        // Attaches the icon target to the player's forearm, because a skip can arrive before the
        // handover step that does this.
        _player.AttachObjectToBone("ForeArmR", _itemIconTarget, true);
        _player.Play(PlayerAvatarAnimation.AnimationName.ItemExchangeStay);

        _grammaContainer.SetActive(true);
        _grammaMover.transform.localPosition = new Vector3(175f, -320f, 0f);
        _grammaMover.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
        _grammaAvatarPrefab.Play(GrammaAvatarAnimation.AnimationName.GrammaHappyFront);

        _goods.gameObject.SetActive(true);
        _goods.gameObject.transform.localPosition = new Vector3(-65f, -255f, 0f);

        _itemIcon.depth = 60;
        _itemIcon.transform.localPosition = new Vector3(-25f, -75f, 1f);
        _itemIcon.transform.localRotation = Quaternion.Euler(0f, 0f, 108f);
        _itemIcon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
        _itemIcon.gameObject.SetActive(true);

        // Instead of playing the goods icon clips, the container is placed directly at (350,0).
        _iconsAnim.transform.localPosition = new Vector3(350f, 0f, 0f);

        _door.SetActive(false);
        _itemThrow.SetActive(false);
        _runDirtFront.gameObject.SetActive(false);
        _runDirtFront.Stop();
        _runDirtBack.gameObject.SetActive(false);
        _runDirtBack.Stop();
        _dust.gameObject.SetActive(false);
        _dustSmoke.gameObject.SetActive(false);
        _surprise.gameObject.SetActive(false);

        _lineEffect.SetActive(false);

        // Invokes the same callback as the normal end, so the scene shows its result dialog
        // whichever path finishes the run.
        _onCompleteCallback?.Invoke();
    }

    /// <summary>
    /// Asks both avatars to release the target because either one may hold it at this point, then
    /// reparents it under the parent saved in Setup. The scene calls this before removing itself.
    /// </summary>
    public void DetachItem() {
        _player.DetachObjectToBone(_itemIconTarget);
        _grammaAvatarPrefab.DetachObjectToBone(_itemIconTarget);
        _itemIconTarget.transform.parent = _itemIconTargetOriginParent;
    }
}
