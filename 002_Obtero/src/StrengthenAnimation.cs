/*
 * Runs the strengthening presentation as one coroutine. The item thumbnail merges in three stages
 * while the avatar recoils, the shake grows each stage and effects build to a white-out; then the
 * completion text, ability panel, optional skill level-up sequence and buttons appear. Setup must
 * come before Play: it stores the button callbacks and level-up flags, resets every visual through
 * ItemSetting and prepares the skill panels. Each HOTween tween the coroutine starts is kept in
 * _tweenerList, so SkipAnimation can kill them, stop the coroutine and jump to the final layout.
 * Whether a retry callback was given decides the button layout and whether the retry button shows.
 */
using DG.Tweening;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 強化演出
/// </summary>
public class StrengthenAnimation : BaseScript
{
    /// <summary>
    /// アイテムサムネイル
    /// </summary>
    [SerializeField]
    private StrengthenThumbnail _thumbnail;

    /// <summary>
    /// アイテムサムネイルのMotion
    /// </summary>
    [SerializeField]
    private MotionObject _thumbnailMotion;

    /// <summary>
    /// メイアバター
    /// </summary>
    [SerializeField]
    private MasterAvatarAnimation _avatar;

    /// <summary>
    /// メイアバターのモーション制御
    /// </summary>
    [SerializeField]
    private MotionObject _avatarMotion;

    /// <summary>
    /// アバターコンテナ
    /// </summary>
    [SerializeField]
    private GameObject _avatarContainer;

    /// <summary>
    /// カバー
    /// </summary>
    [SerializeField]
    private ColorObject _bgCover;

    /// <summary>
    /// 光
    /// </summary>
    [SerializeField]
    private GameObject _bg;

    /// <summary>
    /// アビリティの光エフェクト
    /// </summary>
    [SerializeField]
    private ChangeItemLightEffect _changeItemLightEffect;

    /// <summary>
    /// アビリティ
    /// </summary>
    [SerializeField]
    private TrainingRoomAbility _ability;

    /// <summary>
    /// アビリティの背景
    /// </summary>
    [SerializeField]
    private ColorObject _abilityColor;

    /// <summary>
    /// OKボタン
    /// </summary>
    [SerializeField]
    private ColorObject _okButton;

    /// <summary>
    /// リトライボタン
    /// </summary>
    [SerializeField]
    private ColorObject _retryButton;

    /// <summary>
    /// 3,2,1,完成テキスト
    /// </summary>
    [SerializeField]
    private ExtensionTextAnimation _textAnimation;

    /// <summary>
    /// 強化光
    /// </summary>
    [SerializeField]
    private StrengthenEffect _strengthenEffect;

    /// <summary>
    /// 影
    /// </summary>
    [SerializeField]
    private GameObject _thumbnailShadow;

    /// <summary>
    /// スキルレベルアップテキスト
    /// </summary>
    [SerializeField]
    private GameObject[] _skillLevelUptext;
    /// <summary>
    /// スキルレベルアップパーティクル
    /// </summary>
    [SerializeField]
    private ParticleSystem _SkillUpEffect;
    /// <summary>
    /// 詳細説明
    /// </summary>
    [SerializeField]
    private ColorObject _description;
    /// <summary>
    /// 通常スキル
    /// </summary>
    [SerializeField]
    private LevelUpSkill _normalSkill;

    /// <summary>
    /// アクティブスキル
    /// </summary>
    [SerializeField]
    private LevelUpSkill _activeSkill;

    ///<summary>
    /// スキップ用
    /// </summary>
    [SerializeField]
    private GameObject _skipCollider;

    //----------------------------------------------------------

    /// <summary>
    /// デフォルトのアバター位置
    /// </summary>
    private Vector3 _defaultAvatarPosition;

    /// <summary>
    /// OKボタンの座標
    /// </summary>
    private static readonly int _buttonX = 180;

    /// <summary>
    /// OKボタンの座標
    /// </summary>
    private static readonly int _buttonY = -472;

    /// <summary>
    /// OKボタンのクリックデリゲート
    /// </summary>
    private OnCompleteDelegate _onOkClick;

    /// <summary>
    /// リトライボタンのクリックデリゲート
    /// </summary>
    private OnCompleteDelegate _onRetryClick;
    /// <summary>
    /// Set by Setup, these flags decide which skill panels show and whether the level-up sequence
    /// runs, both in normal play and after a skip.
    /// </summary>
    private bool _isNormalSkillLevelUp;
    private bool _isActiveSkillLevelUp;
    private SoundManager _soundManager;
    /// <summary>
    /// Holds the coroutine from the latest Play so SkipAnimation can stop it.
    /// </summary>
    private Coroutine _coroutine;
    /// <summary>
    /// Format only empties this list; tweens are killed only in SkipAnimation.
    /// </summary>
    private List<Holoville.HOTween.Tweener> _tweenerList;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this._soundManager = Singleton<SoundManager>.Instance;
        // Captured once so ItemSetting can put the avatar back after the play moves and scales it.
        this._defaultAvatarPosition = this._avatarContainer.transform.localPosition;
        this._tweenerList = new List<Holoville.HOTween.Tweener>();
        // The prefab file held the ten level-up letters, each with its Animation, and wired the OK, retry and skip taps.
        if (this._skillLevelUptext.Length == 0)
        {
            // ItemSetting and CoLevelUpAnimation index entries 0 to 9. An empty array is therefore
            // filled with ten child objects that each carry an Animation, and a non-empty one must
            // hold at least ten.
            this._skillLevelUptext = new GameObject[10];
            for (int i = 0; i < 10; i++) { this._skillLevelUptext[i] = new GameObject("_skillLevelUptext" + i); this._skillLevelUptext[i].transform.parent = transform; this._skillLevelUptext[i].AddComponent<Animation>(); }
        }
        GameObject[] buttons = { this._okButton.gameObject, this._retryButton.gameObject, this._skipCollider };
        string[] handlers = { "OnOkClick", "OnRetryClick", "SkipAnimation" };
        // Objects and handler names are paired by index (OK to OnOkClick, retry to OnRetryClick,
        // skip collider to SkipAnimation), so both arrays must keep the same order and length.
        WireTaps(buttons, handlers);
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public override void Format()
    {
        base.Format();
        if (this._tweenerList != null)
        {
            this._tweenerList.Clear();
        }
    }

    /// <summary>
    /// アイテムをセットアップする
    /// </summary>
    /// <param name="itemData">制作に使用したアイテム</param>
    /// <param name="convertData">適用されるExtension</param>
    /// <param name="extensionData">現在適用されているExtension</param>
    public void Setup(Obtero.Models.Data.UserGameItemLargeData itemData, Obtero.Models.Data.UserGameItemLargeData convertData, Obtero.Models.Data.UserExtensionLargeData extensionData, Obtero.Models.Data.UserGameItemLargeData changeItemData,
        OnCompleteDelegate onOkButton, OnCompleteDelegate onRetryButton, bool isNormalSkillLevelUp, bool isActiveSkillLevelUp)
    {
        this._onOkClick = onOkButton;
        this._onRetryClick = onRetryButton;
        this._isNormalSkillLevelUp = isNormalSkillLevelUp;
        this._isActiveSkillLevelUp = isActiveSkillLevelUp;
        // The callbacks are stored first because ItemSetting reads _onRetryClick to lay out the
        // buttons.
        this._thumbnail.Setup(itemData, convertData, extensionData, changeItemData);
        this._ability.Setup(changeItemData);
        ItemSetting();
        LevelUpSkillSetUp(itemData);
        // Taps to skip stay off until the play coroutine turns them on.
        _skipCollider.SetActive(false);
    }

    /// <summary>
    /// データをセットアップする
    /// </summary>
    private void ItemSetting()
    {
        // 背景を薄暗くカバー
        this._bgCover.gameObject.SetActive(false);
        // Alphas start at 0 so the later ChangeAlpha calls fade these in from transparent.
        this._bgCover.alpha = 0;

        this._abilityColor.gameObject.SetActive(false);
        this._abilityColor.alpha = 0;

        // "3"　"2"　"1"　"完成"
        this._textAnimation.gameObject.SetActive(false);

        this._okButton.gameObject.SetActive(false);
        this._okButton.alpha = 0;
        this._retryButton.gameObject.SetActive(false);
        this._retryButton.alpha = 0;

        // Retryが制作された時は、OK と Retry ボタンを表示
        if (this._onRetryClick != null)
        {
            // With a retry callback, OK sits at (-180, -472) and retry at (180, -472); without
            // one, OK is centred at (0, -472).
            this._okButton.gameObject.transform.localPosition = new Vector3(-_buttonX, _buttonY);
            this._retryButton.gameObject.transform.localPosition = new Vector3(_buttonX, _buttonY);
        }
        else
        {
            // それ以外はOKのみ。
            this._okButton.gameObject.transform.localPosition = new Vector3(0, _buttonY);
        }

        // アバター再設定
        this._avatarContainer.gameObject.SetActive(true);
        this._bg.transform.localScale = Vector3.one * 1.2f;
        this._avatarContainer.transform.localPosition = this._defaultAvatarPosition;
        this._avatarContainer.transform.localScale = Vector3.one;

        this._strengthenEffect.gameObject.SetActive(false);
        this._thumbnailShadow.gameObject.SetActive(true);

        this.transform.localPosition = Vector3.zero;

        //レベルアップ関連初期化
        this._SkillUpEffect.Clear();
        this._SkillUpEffect.gameObject.SetActive(false);
        this._description.alpha = 0;
        this._description.gameObject.SetActive(false);
        // Hides the ten level-up letters that CoLevelUpAnimation shows later.
        for (int i = 0; i < 10; ++i)
        {
            this._skillLevelUptext[i].SetActive(false);
        }
    }

    /// <summary>
    /// アイテムの通常スキルとアクティブスキルがレベルアップしているとき
    /// </summary>
    private void LevelUpSkillSetUp(Obtero.Models.Data.UserGameItemLargeData gameItem)
    {
        this._normalSkill.gameObject.SetActive(false);
        this._activeSkill.gameObject.SetActive(false);

        if (_isNormalSkillLevelUp)
        {
            this._normalSkill.gameObject.SetActive(true);
            _normalSkill.SetUp(gameItem.normalSkillData);
        }
        if (_isActiveSkillLevelUp)
        {
            this._activeSkill.gameObject.SetActive(true);
            _activeSkill.SetUp(gameItem.activeSkillData);
        }
        // With both skills raised, the panels are spread to y 20 and y -20; with only one, that
        // panel keeps its existing position.
        if (_isNormalSkillLevelUp && _isActiveSkillLevelUp)
        {
            _normalSkill.transform.localPosition = new Vector3(0, 20, 0);
            _activeSkill.transform.localPosition = new Vector3(0, -20, 0);
        }
    }

    /// <summary>
    /// アニメーションを再生する
    /// </summary>
    /// <param name="unableSkip">スキップ不可か</param>
    public void Play(bool unableSkip = false)
    {
        // Calling Play again starts a second coroutine, and only the newest handle is kept.
        this._coroutine = StartCoroutine(CoPlayAnimation(unableSkip));
    }

    private IEnumerator CoPlayAnimation(bool unableSkip = false)
    {
        // The skip collider is on for the whole play unless skipping is disabled, and it is turned
        // off again once the buttons appear.
        _skipCollider.SetActive(!unableSkip);
        // 制作前
        this._avatar.Play(MasterAvatarAnimation.AnimationName.Stand);
        yield return new WaitForSeconds(0.3f);
        // This tween is not awaited: the root grows to 1.3 over 2 seconds while the merge runs,
        // and it is tweened back to 1 near the white-out.
        _tweenerList.Add(HOTween.To(transform, 2.0f, new TweenParms().Prop("localScale", Vector3.one * 1.3f).Ease(EaseType.EaseInOutSine)));
        

        // 融合開始 (アクション1)
        bool isComplete = false;
        this._thumbnail.Hit(() =>
        {
            isComplete = true;
        });
        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMerge);
        _bgCover.gameObject.SetActive(true);
        this._bgCover.ChangeAlpha(0.6f, 1f);
        yield return new WaitForSeconds(0.45f);
        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMergeLoop);

        this._strengthenEffect.gameObject.SetActive(true);
        this._strengthenEffect.Wave();
        yield return new WaitForSeconds(0.2f);

        this._strengthenEffect.gameObject.SetActive(true);
        this._strengthenEffect.Spark();

        this._avatarMotion.Setup();
        this._thumbnailMotion.Setup();

        // Shake strength rises with each merge stage: 4, then 14, then 30.
        this.Shake(4.0f);

        yield return new WaitForSeconds(0.5f);

        // スパーク演出以外ないので、アニメーション完了の受け取りのみ待つ
        isComplete = false;
        this._thumbnail.Merge(0, () =>
        {
            isComplete = true;
        });
        while (!isComplete) { yield return new WaitForEndOfFrame(); }

        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMergeRight);

        // The avatar jumps to x 100 and slides back to x 0 in 0.2 seconds; the next stage does the
        // same from x -50, so the recoil alternates sides.
        this._avatarContainer.transform.localPosition = new Vector3(100, this._avatarContainer.transform.localPosition.y, this._avatarContainer.transform.localPosition.z);
        _tweenerList.Add(HOTween.To(this._avatarContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0.0f, this._avatarContainer.transform.localPosition.y, this._avatarContainer.transform.localPosition.z)).Ease(EaseType.EaseOutCubic)));

        this.Shake(14.0f);

        isComplete = false;
        this._thumbnail.Merge(1, () =>
        {
            isComplete = true;
        });
        while (!isComplete) { yield return new WaitForEndOfFrame(); }

        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMergeLeft);

        this._avatarContainer.transform.localPosition = new Vector3(-50, this._avatarContainer.transform.localPosition.y, this._avatarContainer.transform.localPosition.z);
        _tweenerList.Add(HOTween.To(this._avatarContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(0.0f, this._avatarContainer.transform.localPosition.y, this._avatarContainer.transform.localPosition.z)).Ease(EaseType.EaseOutCubic)));

        this.Shake(30.0f);

        isComplete = false;
        // The wait for this last stage is deferred until after the burst, so the burst and the
        // avatar motion play while the merge is still running.
        this._thumbnail.Merge(2, () =>
        {
            isComplete = true;
        });

        yield return new WaitForSeconds(0.5f);

        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMergeCenter);
        this._strengthenEffect.Burst();
        yield return new WaitForSeconds(0.2f);

        this._avatar.Play(MasterAvatarAnimation.AnimationName.ItemMergeLoop);
        while (!isComplete) { yield return new WaitForEndOfFrame(); }

        // Both shakes stop only after the third merge has reported completion.
        this._avatarMotion.ShakeStop();
        this._thumbnailMotion.ShakeStop();
        yield return new WaitForSeconds(0.2f);

        this._strengthenEffect.Stop();
        yield return new WaitForSeconds(0.3f);

        this._changeItemLightEffect.Line();

        this._avatar.Play(MasterAvatarAnimation.AnimationName.SoulChangeFinish);

        // The avatar zooms to 2.3 times at (0, -220) while the root returns to scale 1, both over
        // 0.2 seconds.
        _tweenerList.Add(HOTween.To(this._avatarContainer.transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one * 2.3f).Prop("localPosition", new Vector3(0.0f, -220.0f)).Ease(EaseType.EaseOutCubic)));
        _tweenerList.Add(HOTween.To(transform, 0.2f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic)));

        yield return new WaitForSeconds(0.1f);

        //isCompleteをもとに戻しておく。次はホワイトアウト終わりを待つため。終わるとtrueに戻る
        isComplete = false;
        this._changeItemLightEffect.WhiteOut(this.OnWhiteOut, () =>
        {
            isComplete = true;
        });

        while (!isComplete) { yield return new WaitForEndOfFrame(); }

        _soundManager.PlaySE(SeId.CompleteExtension);
        ///レベルアップ表示アニメーション
        this._textAnimation.gameObject.SetActive(true);
        this._textAnimation.Play();

        yield return new WaitForSeconds(0.5f);

        this._abilityColor.gameObject.SetActive(true);
        this._abilityColor.ChangeAlpha(1f, 0.3f);

        //通常スキルかアクティブスキルのどちらかがレベルアップしている場合
        if (_isNormalSkillLevelUp || _isActiveSkillLevelUp)
        {
            // Yielding the IEnumerator runs the level-up sequence inside this coroutine, so the
            // buttons appear only after it ends, which takes at least 3.3 seconds of waits.
            yield return CoLevelUpAnimation();
        }

        yield return new WaitForSeconds(0.3f);
        this._okButton.gameObject.SetActive(true);
        this._okButton.ChangeAlpha(1f, 0.3f);
        this._retryButton.gameObject.SetActive(this._onRetryClick != null);
        // Without a retry callback, the retry button stays inactive and its alpha is faded to 0.
        this._retryButton.ChangeAlpha(this._onRetryClick != null ? 1f : 0f, 0.3f);
        _skipCollider.SetActive(false);
    }

    /// <summary>
    /// OKボタンイメージをクリックしたときに発生
    /// </summary>
    private void OnOkClick()
    {
        if (this._onOkClick != null)
        {
            this._onOkClick();
        }
    }

    /// <summary>
    /// Retryボタンイメージをクリックしたときに発生
    /// </summary>
    private void OnRetryClick()
    {
        if (this._onRetryClick != null)
        {
            this._onRetryClick();
        }
    }

    /// <summary>
    /// 振動させる
    /// </summary>
    private void Shake(float vibration)
    {
        // Stops the running loop first, so each call restarts the thumbnail shake at the new
        // strength.
        this._thumbnailMotion.ShakeStop();
        this._thumbnailMotion.ShakeLoop(vibration, 0.01f);
    }
    /// <summary>
    /// スキルレベルアップ演出
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoLevelUpAnimation()
    {
        // The sequence waits 0.8 s, starts the particles and sound, waits 1.0 s, shows ten letters
        // 0.05 s apart, then waits 1.0 s. The description therefore starts fading in about 3.3
        // seconds after entry.
        yield return new WaitForSeconds(0.8f);
        this._SkillUpEffect.gameObject.SetActive(true);
        this._SkillUpEffect.Play();
        _soundManager.PlaySE(SeId.GaugeUp);
        _thumbnail.LevelUp();
        yield return new WaitForSeconds(1.0f);
        // The completion text is hidden before the level-up letters take its place.
        this._textAnimation.gameObject.SetActive(false);
        //表示した後のちょっと待つとき
        for (int i = 0; i < 10; ++i)
        {
            this._skillLevelUptext[i].SetActive(true);
            this._skillLevelUptext[i].GetComponent<Animation>().Play();
            yield return new WaitForSeconds(0.05f);
        }
        yield return new WaitForSeconds(1.0f);
        //説明文
        this._description.alpha = 0;
        this._description.gameObject.SetActive(true);
        this._description.ChangeAlpha(1f, 0.4f);
        _soundManager.PlaySE(SeId.FacilityLvlup);
    }

    /// <summary>
    /// Jumps straight to the final screen: stops the coroutine and tweens, silences sound effects
    /// and the shake, then applies the same end state that normal play reaches.
    /// </summary>
    private void SkipAnimation()
    {
        // 全タップ抑制
        _skipCollider.SetActive(false);

        // アニメーションが途中の場合、念のため止める
        if (_coroutine != null)
        {
            // Stopping the coroutine means none of its later steps run after the current wait.
            StopCoroutine(_coroutine);
        }
        if (_tweenerList != null && _tweenerList.Count > 0)
        {
            foreach (var item in _tweenerList)
            {
                // Killing tweens leaves objects where they stopped, so the root scale is set back
                // to 1 explicitly below; the avatar needs no reset because OnWhiteOut hides it.
                HOTween.Kill(item);
            }
        }

        _changeItemLightEffect.Shade(0.8f, 0.5f);

        //soundを途中でやめる
        _soundManager.StopAllSE();

        //揺れを終わらせる
        _thumbnailMotion.ShakeStop();

        // Called directly because a skip may happen before the white-out, and the avatar,
        // thumbnail, cover and shadow must end in the post-white-out state.
        OnWhiteOut();
        transform.localScale = Vector3.one;
        _strengthenEffect.gameObject.SetActive(false);
        _textAnimation.gameObject.SetActive(true);
        _textAnimation.SkipAmination();
        _abilityColor.gameObject.SetActive(true);
        _abilityColor.ChangeAlpha(1f, 0.3f);

        if (_isNormalSkillLevelUp || _isActiveSkillLevelUp)
        {
            // Started as a separate coroutine that _coroutine doesn't hold, so the buttons below
            // appear at once instead of after the level-up sequence.
            StartCoroutine(CoLevelUpAnimation());
        }

        _okButton.gameObject.SetActive(true);
        _okButton.ChangeAlpha(1f, 0.3f);
        _retryButton.gameObject.SetActive(this._onRetryClick != null);
        _retryButton.ChangeAlpha(this._onRetryClick != null ? 1f : 0f, 0.3f);
    }

    /// <summary>
    /// WhiteOut中に実行
    /// </summary>
    void OnWhiteOut()
    {
        // Hides the objects used only during the merge and calls the thumbnail's Finish; both the
        // white-out callback and SkipAnimation rely on this.
        this._avatarContainer.gameObject.SetActive(false);
        this._thumbnail.Finish();

        this._bgCover.gameObject.SetActive(false);
        this._thumbnailShadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Signature of the OK and retry callbacks passed to Setup.
    /// </summary>
    public delegate void OnCompleteDelegate();
}
