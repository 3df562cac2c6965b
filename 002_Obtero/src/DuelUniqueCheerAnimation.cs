/*
 * Drives the unique cheer NPC in a duel. An avatar taken from the pool runs in from the left edge
 * to the centre, loops a left-and-right cheer, and can later run off to the right edge and be
 * released. Play initialises the avatar when none is held, then either snaps it to the centre or
 * starts the run-in coroutine. AvatarLeave stops the run-in, the cheer loop and any move in
 * progress before leaving. _avatarData doubles as the initialised flag, and _tweener is non-null
 * while a move tween runs, which is what IsMoving reports.
 */
using UnityEngine;
using System;
using System.Collections;
using Beltelio;
using Obtero.Common;
using Obtero.Models.State;
using Obtero.Models.Data;
using Holoville.HOTween;

public class DuelUniqueCheerAnimation : DuelSingleAnimation
{
    #region Inspectorからセットする

    // アバターのポジションを更新するスクリプト
    [SerializeField]
    private DuelAvatarPosition _position = null;

    // マウスイベントに反応する当たり判定collider
    [SerializeField]
    private Collider _rectMessage = null;

    // 名前
    [SerializeField]
    private DuelPlayerName _playerName = null;

    #endregion

    #region フィールド

    /// <summary>
    /// Handle of the current cheer loop cycle. Each cycle replaces it, so stopping it ends the
    /// loop.
    /// </summary>
    private Coroutine _cheerCoroutine = null;

    private NpcAvatarAnimation _avatarData = null;

    // 移動中のTweener
    private Tweener _tweener = null;

    /// <summary>
    /// The three positions share y and z and differ only in x, so every move is a straight
    /// horizontal run of 500 units.
    /// </summary>
    private readonly Vector3 InitPosition = new Vector3(-500f, -125f, -150f);   // 左端
    private readonly Vector3 CheerPosition = new Vector3(0f, -125f, -150f); 　　          // 中央
    private readonly Vector3 LeavePosition = new Vector3(500f, -125f, -150f);    // 右端

    /// <summary>
    /// Duration of each run, and also part of each cheer step's wait.
    /// </summary>
    private readonly float AnimTime = 1.2f;

    #endregion

    #region 初期化設定

    /// <summary>
    /// Takes an avatar from the pool only when none is held, so repeated calls reuse it. The NPC
    /// comes from the cheer NPC id in the duel state. When the master data has no such NPC, the
    /// name and look are left as they were, and only the position, depth target and stand pose are
    /// set. onComplete runs synchronously at the end.
    /// </summary>
    private void Initiation(Action onComplete = null)
    {
        // Stateにユニーク応援団データがある場合のみ
        DuelState state = DuelLogic.GetState();
        NpcData npc = MasterDataManager.GetNpc(state.cheerNpcId);

        if (_avatarData == null)
        {
            _avatarData = Singleton<PoolingManager>.Instance.GetPoolingObject<NpcAvatarAnimation>();
            _avatarData.transform.parent = _avatarContainer1.transform;
            _avatarData.transform.localScale = Vector3.one;
            _avatarData.transform.localPosition = Vector3.zero;
        }

        if (npc != null)
        {
            _playerName.SetName(npc.name);

            NpcAvatarAnimationData npcAvatarData = new NpcAvatarAnimationData(npc);
            _avatarData.SetUp(npcAvatarData, null);
        }

        _avatarData.renderQueueAdjuster.targetWidget = _position.avatarDepth;

        // 左側に配置
        _avatarContainer1.transform.localPosition = InitPosition;

        // 直立で待機
        _avatarData.Play(NpcAvatarAnimation.AnimationName.Stand.ToString());

        if (onComplete != null)
        {
            onComplete();
        }
    }

    #endregion

    #region アニメーション再生

    public void Play(bool isImmediate)
    {
        // 初期化されていない場合、初期化してから再生する
        if (_avatarData == null)
        {
            // Initiation calls back before returning, so both branches behave the same whether or
            // not the avatar was just created.
            Initiation(() =>
            {
                if (isImmediate)
                {
                    _avatarContainer1.transform.localPosition = CheerPosition;
                    PlayCheer();
                }
                else
                {
                    StartCoroutine("CoAvatarAnimation");
                }
            });
        }
        else
        {
            if (isImmediate)
            {
                _avatarContainer1.transform.localPosition = CheerPosition;
                PlayCheer();
            }
            else
            {
                StartCoroutine("CoAvatarAnimation");
            }
        }
    }

    #endregion

    #region アニメーション初期化設定

    /// <summary>
    /// Kill, unlike Complete, leaves the container where the tween stopped. The handles are cleared
    /// so IsMoving reports false and AvatarLeave does not try to stop them again.
    /// </summary>
    protected override void FormatAnimation()
    {
        base.FormatAnimation();

        // コルーチンの中にあるHOTweenを止める
        HOTween.Kill(_avatarContainer1.transform);

        //　エラー回避
        _cheerCoroutine = null;
        _tweener = null;
    }

    #endregion

    #region アニメーション開始

    protected override IEnumerator CoAvatarAnimation()
    {
        // Waits one frame first.
        yield return 0;

        float waitTime = 1.5f;

        // 左側から中央へと移動する準備
        CanShowName(false);
        _playerName.Hide();
        _avatarData.direction = BaseAvatarAnimation.Direction.FrontRight;			    // 向きは右側へ
        _avatarContainer1.transform.localPosition = InitPosition;
        _avatarData.Play(NpcAvatarAnimation.AnimationName.Run.ToString());

        // 足跡se再生
        Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Footprint);

        // 左側から中央へと移動
        _tweener = HOTween.To(_avatarContainer1.transform, AnimTime, new TweenParms().Prop("localPosition", CheerPosition).Ease(EaseType.Linear).OnComplete(() =>
        {
            // When the run ends, the footstep loop stops, the cheer pose starts, the name collider
            // turns on and IsMoving becomes false.
            Singleton<SoundManager>.Instance.StopLoopSE();

            _avatarData.Play("Cheer");
            CanShowName(true);

            _tweener = null;
        }));

        // 1.2 + 1.5 = 2.7 seconds after the run starts, the cheer loop takes over.
        yield return new WaitForSeconds(AnimTime);
        yield return new WaitForSeconds(waitTime);

        // 応援演出スタート
        PlayCheer();
    }

    #endregion

    #region アニメーション終了

    /// <summary>
    /// Does nothing when no avatar is held. The coroutine started by name is stopped by name, and a
    /// running move is killed together with its footstep sound, so two moves never drive the
    /// container at once. If not immediate, the avatar runs to the right edge and is released when
    /// the run ends; otherwise it is placed there and released at once. Either way _avatarData ends
    /// up null, so the next Play initialises again.
    /// </summary>
    public void AvatarLeave(bool isImmediate)
    {
        if (_avatarData == null)
        {
            return;
        }

        // 終了処理
        StopCoroutine("CoAvatarAnimation");
        if (_cheerCoroutine != null)
        {
            StopCoroutine(_cheerCoroutine);
        }

        // 移動中の場合2重で表示させないようにストップする
        if (_tweener != null)
        {
            HOTween.Kill(_tweener);
            _tweener = null;
            Singleton<SoundManager>.Instance.StopLoopSE();
        }

        // 初期設定
        CanShowName(false);
        _playerName.Hide();

        if (isImmediate == false)
        {
            _avatarData.direction = BaseAvatarAnimation.Direction.FrontRight;			    // 向きは右側へ
            _avatarData.Play(NpcAvatarAnimation.AnimationName.Run.ToString());

            // 足跡se再生
            Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Footprint);

            // 右側へ移動
            _tweener = HOTween.To(_avatarContainer1.transform, AnimTime, new TweenParms().Prop("localPosition", LeavePosition).Ease(EaseType.Linear).OnComplete(() =>
            {
                Singleton<SoundManager>.Instance.StopLoopSE();

                // 衣装を消して待機状態にする。
                _avatarData.Release();
                _avatarData = null;

                _tweener = null;
            }));
        }
        else
        {
            _avatarContainer1.transform.localPosition = LeavePosition;

            // 衣装を消して待機状態にする。
            _avatarData.Release();
            _avatarData = null;
        }
    }

    #endregion

    #region Cheerアニメーション再生

    public void PlayCheer()
    {
        CanShowName(true);
        // Started by name and stored, so Stand and AvatarLeave can stop this cycle.
        _cheerCoroutine = StartCoroutine("CoPlayCheer");
    }

    /// <summary>
    /// One cycle faces left, waits 2.7 seconds, faces right, waits 2.7 seconds and calls PlayCheer
    /// again, so a full cycle is 5.4 seconds. The null checks end the loop once AvatarLeave has
    /// released the avatar.
    /// </summary>
    private IEnumerator CoPlayCheer()
    {
        if (_avatarData == null)
        {
            yield break;
        }

        float waitTime = 1.5f;

        // 左向きのアニメーション
        _avatarData.direction = BaseAvatarAnimation.Direction.FrontLeft;
        _avatarData.Play("Cheer");

        yield return new WaitForSeconds(AnimTime + waitTime);

        if (_avatarData == null)
        {
            yield break;
        }

        // 右向きのアニメーション
        _avatarData.direction = BaseAvatarAnimation.Direction.FrontRight;
        _avatarData.Play("Cheer");

        yield return new WaitForSeconds(AnimTime + waitTime);

        // ループ
        PlayCheer();
    }

    #endregion

    #region アバター操作に関するメソッド

    /// <summary>
    /// Stand状態にする
    /// </summary>
    public void Stand()
    {
        if (_avatarData == null)
        {
            return;
        }

        // The loop is stopped after the stand pose is set, so a later cheer step does not
        // overwrite the pose.
        _avatarData.Play(NpcAvatarAnimation.AnimationName.Stand.ToString());

        if (_cheerCoroutine != null)
        {
            StopCoroutine(_cheerCoroutine);
        }
    }

    /// <summary>
    /// 指定した座標に対して斜め上を向く
    /// </summary>
    /// <param name="targetPosition"></param>
    public void TurnToPositon(Vector3 targetPosition)
    {
        if (_avatarData == null)
        {
            return;
        }

        // Picks one of four facings. It faces front when the target is level with or below the
        // avatar in world y, and back when the target is above. It faces right when the avatar is
        // further right than the target, and left otherwise. For example, an avatar at x 1, y 0
        // with a target at x 0, y 2 gets BackRight.
        if (_avatarData.transform.position.y >= targetPosition.y)
        {
            _avatarData.direction = (_avatarData.transform.position.x > targetPosition.x) ?
                                     BaseAvatarAnimation.Direction.FrontRight :
                                     BaseAvatarAnimation.Direction.FrontLeft;
        }
        else
        {
            _avatarData.direction = (_avatarData.transform.position.x > targetPosition.x) ?
                                     BaseAvatarAnimation.Direction.BackRight :
                                     BaseAvatarAnimation.Direction.BackLeft;
        }
    }

    #endregion

    #region ユーティリティメゾット

    public bool IsMoving()
    {
        return _tweener != null;
    }

    public void ShowAvatar()
    {
        _avatarContainer1.SetActive(true);
    }

    public void HideAvatar()
    {
        _avatarContainer1.SetActive(false);
    }

    /// <summary>
    /// 名前の当たり判定を呼び出し
    /// </summary>
    /// <param name="canShow"></param>
    private void CanShowName(bool canShow)
    {
        // Only enables or disables the collider; the name label itself is hidden separately with
        // _playerName.Hide.
        _rectMessage.enabled = canShow;
    }

    /// <summary>
    /// DuelPlayerNameのSlideIn
    /// </summary>
    private void ShowName()
    {
        _playerName.Play();
    }

    #endregion
}
