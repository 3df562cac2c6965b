/*
 * Plays defender movement for a batted ball. Start builds a table from line-work names to line
 * settings, each holding animation patterns. Play or PlayDoublePlay looks up a setting by name,
 * draws a random pattern and starts every mover in it on the avatar found through the player
 * array. Each mover runs its own coroutine on its avatar, tweening scale and position linearly and
 * switching to a waiting animation on arrival. The last chosen pattern is kept so that
 * FixAnimation can jump all of its tweens to their end.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using static Obtero.Const;
using Obtero.Models.Data;

public class GameDefenderMoveController : MonoBehaviour
{
    /// <summary>
    /// Holds the candidate animation patterns for one line-work name; one of them is drawn at
    /// random on each play.
    /// </summary>
    public class _lineSetting
    {
        public string lineName;
        public List<_animationPattern> animationPattern = new List<_animationPattern>();

        /// <summary>
        /// Returns null when no pattern is registered, which makes Play and PlayDoublePlay return
        /// null instead of starting a coroutine. Random.Range with int bounds excludes the upper
        /// bound, so any index from 0 to Count-1 can be drawn.
        /// </summary>
        public _animationPattern GetRandomAnimation()
        {
            if (animationPattern.Count > 0)
            {
                var randIndex = UnityEngine.Random.Range(0, animationPattern.Count);
                return animationPattern[randIndex];
            }
            return null;
        }
    }

    /// <summary>
    /// 打球種類設定
    /// </summary>
    public class _animationPattern
    {
        /// <summary>
        /// キャッチシーンが動き始める番号
        /// </summary>
        public int catchAnimationNumber;

        /// <summary>
        /// キャッチ時の座布団表示タイミング
        /// </summary>
        public float catchSoundShowTime = 0.5f;

        /// <summary>
        /// Defenders moved by this pattern; CoPlay starts each one independently, so they move in
        /// parallel.
        /// </summary>
        public List<_moverSetting> movers = new List<_moverSetting>();
    }

    /// <summary>
    /// 移動選手設定
    /// </summary>
    public class _moverSetting
    {
        /// <summary>
        /// 守備番号
        /// </summary>
        public int positionNumber;

        /// <summary>
        /// 相対位置
        /// </summary>
        public Vector3 relativePosition;

        /// <summary>
        /// スケール
        /// </summary>
        public Vector3 scale;

        /// <summary>
        /// 移動にかける時間
        /// </summary>
        public float moveDuration = 0.2f;

        /// <summary>
        /// 待機中の向き
        /// </summary>
        public BaseAvatarAnimation.Direction direction = BaseAvatarAnimation.Direction.BackLeft;

        /// <summary>
        /// 移動後の待機アニメーション
        /// </summary>
        public string animationName = "GoroCatchPose";

        /// <summary>
        /// 移動中アニメーション
        /// </summary>
        public string runAnimationName = PlayerAvatarAnimation.AnimationName.Run.ToString();

        /// <summary>
        /// Set by Play and cleared by CoPlay when both tweens finish, or at once when the offset is
        /// zero. Mover objects live inside patterns stored in the controller's dictionary, so these
        /// properties are overwritten each time the same pattern plays again.
        /// </summary>
        public bool isPlaying { get; set; }
        public Holoville.HOTween.Tweener scaleTweener { get; set; }
        public Holoville.HOTween.Tweener positionTweener { get; set; }

        /// <summary>
        /// The coroutine runs on the avatar's own MonoBehaviour, so it stops with that avatar, not
        /// with this controller.
        /// </summary>
        public void Play(PlayerAvatarAnimation animation)
        {
            isPlaying = true;
            animation.StartCoroutine(CoPlay(animation));
        }

        IEnumerator CoPlay(PlayerAvatarAnimation animation)
        {
            var offset = relativePosition;
            var avatar       = animation;
            // The target is relative to where the avatar stands when the move starts; for example,
            // a start at (10, 0, 0) with offset (5, 2, 0) tweens to (15, 2, 0).
            var targetPosition = avatar.transform.localPosition + offset;

            // A zero offset means the defender stays put: no direction change, no run animation
            // and no scale tween, and the waiting animation is not played either.
            if (offset != Vector3.zero)
            {
                avatar.direction = direction;
                avatar.Play(runAnimationName);
                // Scale and position share moveDuration and a linear ease, so they finish
                // together.
                scaleTweener = Holoville.HOTween.HOTween.To(avatar.transform, moveDuration, new Holoville.HOTween.TweenParms()
                    .Prop("localScale", scale)
                    .Ease(Holoville.HOTween.EaseType.Linear)
                );
                // The waiting animation is played from the position tween's completion callback,
                // so it also fires when Complete forces the tween to its end.
                positionTweener = Holoville.HOTween.HOTween.To(avatar.transform, moveDuration, new Holoville.HOTween.TweenParms()
                    .Prop("localPosition", targetPosition)
                    .Ease(Holoville.HOTween.EaseType.Linear)
                    .OnComplete(() =>
                    {
                        avatar.Play(animationName);
                    })
                );

                // Polling each frame keeps isPlaying true until both tweens are done, including
                // after an early Complete call.
                while (!scaleTweener.isComplete || !positionTweener.isComplete)
                {
                    yield return 0;
                }
            }
            isPlaying = false;
        }

        /// <summary>
        /// Forces any running tween to its end values; tweens that are already finished or were
        /// never created are skipped, so calling this on an unmoved or finished mover does nothing.
        /// </summary>
        public void Complete()
        {
            if (scaleTweener != null && !scaleTweener.isComplete)
            {
                scaleTweener.Complete();
            }

            if (positionTweener != null && !positionTweener.isComplete)
            {
                positionTweener.Complete();
            }
        }
    }

    /// <summary>
    /// Maps line-work names to their settings. It is filled once in Start, so a Play call before
    /// Start finds no key and returns null.
    /// </summary>
    Dictionary<string, _lineSetting> _dictionary = new Dictionary<string, _lineSetting>();
    /// <summary>
    /// Pattern chosen by the latest Play or PlayDoublePlay; only this one is completed by
    /// FixAnimation, even if an earlier pattern is still moving.
    /// </summary>
    _animationPattern _lastPattern;
    void Start()
    {
        
        // The order of this array matters because the assignments below pick entries by index; for
        // example, index 9 is linework_flyInfield_1 and index 26 is linework_doubleplay_base_2_1.
        var lineNameArray = new string[]
        {
            //ゴロ
            "linework_bounder_1",
            "linework_bounder_2",
            "linework_bounder_3",
            "linework_bounder_4",
            "linework_bounder_5",
            "linework_bounder_6",

            //フライ
            "linework_fly_7",
            "linework_fly_8",
            "linework_fly_9",
            
            //内野フライ
            "linework_flyInfield_1",
            "linework_flyInfield_2",
            "linework_flyInfield_3",
            "linework_flyInfield_4",
            "linework_flyInfield_5",
            "linework_flyInfield_6",

            //長打
            "linework_hitDoubleTriple_7",
            "linework_hitDoubleTriple_8",
            "linework_hitDoubleTriple_9",

            //単打(ヒット)
            "linework_hitSingle_7",
            "linework_hitSingle_8",
            "linework_hitSingle_9",

            //ホームラン
            "linework_homerun_7",
            "linework_homerun_8",
            "linework_homerun_9",

            //バント
            "linework_bunt",
            "linework_safety_bunt",

            //併殺
            "linework_doubleplay_base_2_1",
            "linework_doubleplay_base_2_2",
            "linework_doubleplay_base_2_3",
            "linework_doubleplay_base_2_4",
            "linework_doubleplay_base_2_5",
            "linework_doubleplay_base_2_6",

            "linework_doubleplay_base_3_1",
            "linework_doubleplay_base_3_2",
            "linework_doubleplay_base_3_3",
            "linework_doubleplay_base_3_4",
            "linework_doubleplay_base_3_5",
            "linework_doubleplay_base_3_6",

            "linework_doubleplay_base_4_1",
            "linework_doubleplay_base_4_2",
            "linework_doubleplay_base_4_3",
            "linework_doubleplay_base_4_4",
            "linework_doubleplay_base_4_5",
            "linework_doubleplay_base_4_6",
            
            //バックホーム
            "linework_backhome_7",
            "linework_backhome_8",
            "linework_backhome_9",

            //ファインプレー
            "linework_fineplay_7",
            "linework_fineplay_8",
            "linework_fineplay_9",
        };

        // Every name gets an empty setting first, so each key exists even before the line-work
        // classes are assigned.
        foreach (var lineName in lineNameArray)
        {
            var lineSetting = new _lineSetting();
            lineSetting.lineName = lineName;
            _dictionary[lineName] = lineSetting;
        }

        {
            //仮
            var setting = _dictionary[lineNameArray[0]];
            var pattern = new _animationPattern();
            pattern.catchAnimationNumber = 1;
            pattern.catchSoundShowTime = 0.5f;
            _moverSetting mover;
            {
                mover = new _moverSetting();
                mover.positionNumber = 1;
                mover.moveDuration = 0.2f;
                mover.direction = BaseAvatarAnimation.Direction.FrontLeft;
                mover.animationName = "GoroCatchPose";
                mover.relativePosition = new Vector3(0f, 0f, 0f);
                mover.scale = new Vector3(0f, 0f, 0f);
                pattern.movers.Add(mover);
            }



            setting.animationPattern.Add(pattern);
        }
        // These assignments replace the settings created above with the ones returned by each
        // line-work class. The dictionary key stays the array name, whatever lineName the returned
        // setting carries.
        _dictionary[lineNameArray[0]] = LineWorkBounder_1.GetLineSetting();
        _dictionary[lineNameArray[1]] = LineWorkBounder_2.GetLineSetting();
        _dictionary[lineNameArray[2]] = LineWorkBounder_3.GetLineSetting();
        _dictionary[lineNameArray[3]] = LineWorkBounder_4.GetLineSetting();
        _dictionary[lineNameArray[4]] = LineWorkBounder_5.GetLineSetting();
        _dictionary[lineNameArray[5]] = LineWorkBounder_6.GetLineSetting();

        _dictionary[lineNameArray[6]] = LineWorkFly_7.GetLineSetting();
        _dictionary[lineNameArray[7]] = LineWorkFly_8.GetLineSetting();
        _dictionary[lineNameArray[8]] = LineWorkFly_9.GetLineSetting();

        _dictionary[lineNameArray[9]]  = LineWorkFlyInfield_1.GetLineSetting();
        _dictionary[lineNameArray[10]] = LineWorkFlyInfield_2.GetLineSetting();
        _dictionary[lineNameArray[11]] = LineWorkFlyInfield_3.GetLineSetting();
        _dictionary[lineNameArray[12]] = LineWorkFlyInfield_4.GetLineSetting();
        _dictionary[lineNameArray[13]] = LineWorkFlyInfield_5.GetLineSetting();
        _dictionary[lineNameArray[14]] = LineWorkFlyInfield_6.GetLineSetting();

        _dictionary[lineNameArray[15]] = LineWorkHitDoubleTriple_7.GetLineSetting();
        _dictionary[lineNameArray[16]] = LineWorkHitDoubleTriple_8.GetLineSetting();
        _dictionary[lineNameArray[17]] = LineWorkHitDoubleTriple_9.GetLineSetting();

        _dictionary[lineNameArray[18]] = LineWorkHitSingle_7.GetLineSetting();
        _dictionary[lineNameArray[19]] = LineWorkHitSingle_8.GetLineSetting();
        _dictionary[lineNameArray[20]] = LineWorkHitSingle_9.GetLineSetting();

        _dictionary[lineNameArray[21]] = LineWorkHomerun_7.GetLineSetting();
        _dictionary[lineNameArray[22]] = LineWorkHomerun_8.GetLineSetting();
        _dictionary[lineNameArray[23]] = LineWorkHomerun_9.GetLineSetting();

        _dictionary[lineNameArray[24]] = LineWorkBunt.GetLineSetting();
        _dictionary[lineNameArray[25]] = LineWorkSafetyBunt.GetLineSetting();

        _dictionary[lineNameArray[26]] = LineWorkDoublePlayBase2_1.GetLineSetting();
        _dictionary[lineNameArray[27]] = LineWorkDoublePlayBase2_2.GetLineSetting();
        _dictionary[lineNameArray[28]] = LineWorkDoublePlayBase2_3.GetLineSetting();
        _dictionary[lineNameArray[29]] = LineWorkDoublePlayBase2_4.GetLineSetting();
        _dictionary[lineNameArray[30]] = LineWorkDoublePlayBase2_5.GetLineSetting();
        _dictionary[lineNameArray[31]] = LineWorkDoublePlayBase2_6.GetLineSetting();

        _dictionary[lineNameArray[32]] = LineWorkDoublePlayBase3_1.GetLineSetting();
        _dictionary[lineNameArray[33]] = LineWorkDoublePlayBase3_2.GetLineSetting();
        _dictionary[lineNameArray[34]] = LineWorkDoublePlayBase3_3.GetLineSetting();
        _dictionary[lineNameArray[35]] = LineWorkDoublePlayBase3_4.GetLineSetting();
        _dictionary[lineNameArray[36]] = LineWorkDoublePlayBase3_5.GetLineSetting();
        _dictionary[lineNameArray[37]] = LineWorkDoublePlayBase3_6.GetLineSetting();

        _dictionary[lineNameArray[38]] = LineWorkDoublePlayBase4_1.GetLineSetting();
        _dictionary[lineNameArray[39]] = LineWorkDoublePlayBase4_2.GetLineSetting();
        _dictionary[lineNameArray[40]] = LineWorkDoublePlayBase4_3.GetLineSetting();
        _dictionary[lineNameArray[41]] = LineWorkDoublePlayBase4_4.GetLineSetting();
        _dictionary[lineNameArray[42]] = LineWorkDoublePlayBase4_5.GetLineSetting();
        _dictionary[lineNameArray[43]] = LineWorkDoublePlayBase4_6.GetLineSetting();

        _dictionary[lineNameArray[44]] = LineWorkBackHome_7.GetLineSetting();
        _dictionary[lineNameArray[45]] = LineWorkBackHome_8.GetLineSetting();
        _dictionary[lineNameArray[46]] = LineWorkBackHome_9.GetLineSetting();

        _dictionary[lineNameArray[47]] = LineWorkFinePlay_7.GetLineSetting();
        _dictionary[lineNameArray[48]] = LineWorkFinePlay_8.GetLineSetting();
        _dictionary[lineNameArray[49]] = LineWorkFinePlay_9.GetLineSetting();
    }

    /// <summary>
    /// Builds the key as linework_ plus ScorebookData.GetLineName for the result and course. An
    /// unknown name is logged and returns null, as does a setting with no patterns, so callers must
    /// accept a null Coroutine.
    /// </summary>
    public Coroutine Play(Dictionary<long, PlayerAvatarAnimation> avatarDictionary, long[] players, ScoreBookResult result, int course)
    {

        var lineName = "linework_"+ScorebookData.GetLineName(result, course);
        if (!_dictionary.ContainsKey(lineName))
        {
            Debug.Log("Not Found Line Name :" + lineName);
            return null;
        }

        _lastPattern = _dictionary[lineName].GetRandomAnimation();
        if (_lastPattern != null)
        {
            // The returned coroutine ends one frame after the movers are started, not when they
            // finish; movement still in progress has to be handled through FixAnimation.
            return StartCoroutine(CoPlay(avatarDictionary, players, _lastPattern));
        }
        return null;
    }

    public Coroutine PlayDoublePlay(Dictionary<long, PlayerAvatarAnimation> avatarDictionary, long[] players, ScoreBookResult result, int course, int relayBase)
    {
        // The relay base fills the first slot and the course the second; for example, course 4
        // with relayBase 3 gives linework_doubleplay_base_3_4.
        var lineName = string.Format("linework_doubleplay_base_{1}_{0}",course, relayBase);
        if (!_dictionary.ContainsKey(lineName))
        {
            Debug.Log("Not Found Line Name :" + lineName);
            return null;
        }

        _lastPattern = _dictionary[lineName].GetRandomAnimation();
        if (_lastPattern != null)
        {
            return StartCoroutine(CoPlay(avatarDictionary, players, _lastPattern));
        }
        return null;
    }

    /// <summary>
    /// players is indexed by position number, so it must be longer than the largest positionNumber
    /// in the pattern. An id of zero or less leaves that position unmoved, and any positive id must
    /// be a key of avatarDictionary or the lookup throws.
    /// </summary>
    public IEnumerator CoPlay(Dictionary<long, PlayerAvatarAnimation> avatarDictionary, long[] players, _animationPattern pattern)
    {
        if (pattern.movers != null)
        {
            foreach (var mover in pattern.movers)
            {
                var positionNumber = mover.positionNumber;
                var memberId = players[positionNumber];
                if (memberId > 0)
                {
                    var playerAvatar = avatarDictionary[memberId];
                    mover.Play(playerAvatar);
                }
            }
            // The single frame is yielded only when movers is not null; otherwise the coroutine
            // ends immediately.
            yield return 0;
        }
    }

    /// <summary>
    /// アニメーションを終了位置にスキップする
    /// </summary>
    public void FixAnimation()
    {
        // Before any play, or when the last draw gave no pattern, nothing is completed.
        if (_lastPattern != null && _lastPattern.movers != null)
        {
            foreach (var mover in _lastPattern.movers)
            {
                mover.Complete();
            }
        }
    }
}
