/*
 * Shows one drawn item after a gacha draw: its name, its current stats and its experience and
 * skill parameters, followed by a star animation picked from the item's grade. Call Prepare to
 * hide everything, Setup to fill the views and choose the animation, and then Play or PlaySkip.
 * Both play paths run the chosen animation's coroutine and call onPlay when it ends. Play first
 * scales the panel up from nothing, while PlaySkip shows it at full size at once.
 */
using System.Collections;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using UnityEngine;

public class GachaResultScene : SceneRoot {
    public delegate void AnimationDelegate();

    [SerializeField]
    private UILabel _nameLabel;

    [SerializeField]
    private GameObject _animObj;

    [SerializeField]
    private EquipStatusView _equipStatusView;

    [SerializeField]
    private ExperiencedItemParameters _expParameters;

    [SerializeField]
    private GachaResultGradeStarAnimationBase[] _gradeAnimations;

    /// <summary>
    /// Index into _gradeAnimations; it stays 0 until Setup sets it.
    /// </summary>
    private int _currentGradeIndex = 0;

    public override void Awake()
    {
        // The scene file held a star animation for each grade, 1 to 6.
        if (_gradeAnimations.Length == 0)
        {
            // With no animations assigned, six are loaded from Resources and parented under
            // _animObj, numbered 1 to 6 to match index plus one.
            _gradeAnimations = new GachaResultGradeStarAnimationBase[6];
            for (int i = 0; i < 6; i++) _gradeAnimations[i] = Instantiate(Resources.Load<GachaResultGradeStarAnimationBase>("GachaResultGradeStarAnimation_" + (i + 1)), _animObj.transform);
        }
        base.Awake();
    }

    public void Prepare()
    {
        _animObj.SetActive(false);
        foreach (var anim in _gradeAnimations)
        {
            anim.gameObject.SetActive(false);
        }
    }

    public void Setup(GachaGameItemData gameItemData)
    {
        var itemData = gameItemData.GetGameItemData();

        _nameLabel.text = itemData.name;
        _equipStatusView.ShowCurrentParams(MyUserData.Instance.gachaDrawPositionType, itemData);
        _expParameters.SetParameter(FieldingPositionType.None, null, itemData, gameItemData.normalSkillId, gameItemData.activeSkillId, 0, 0, SpriteNameUtil.ColorType.Default);

        // Grade counts from 1, so grade 3 picks index 2; grades above the array length use the
        // last animation.
        _currentGradeIndex = Mathf.Min(itemData.grade, _gradeAnimations.Length) - 1;
    }

    public void Play(AnimationDelegate onPlay)
    {
        _animObj.SetActive(true);
        _animObj.transform.localScale = Vector3.zero;
        StartCoroutine(CoPlayAniamtion(onPlay));
    }

    private IEnumerator CoPlayAniamtion(AnimationDelegate onPlay)
    {
        // Half-second overshooting scale-up; the loop waits frame by frame until it ends before
        // the star animation starts.
        var tween = HOTween.To(_animObj.transform, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
        while (! tween.isComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        var anim = _gradeAnimations[_currentGradeIndex];
        anim.gameObject.SetActive(true);
        yield return StartCoroutine(anim.CoRouteAnimation());

        if (onPlay != null) onPlay();
    }

    public void PlaySkip(AnimationDelegate onPlay)
    {
        _animObj.SetActive(true);
        _animObj.transform.localScale = Vector3.one;
        StartCoroutine(CoPlaySkipAnimation(onPlay));
    }

    private IEnumerator CoPlaySkipAnimation(AnimationDelegate onPlay)
    {
        var anim = _gradeAnimations[_currentGradeIndex];
        anim.gameObject.SetActive(true);
        yield return StartCoroutine(anim.CoRouteAnimation());

        if (onPlay != null) onPlay();
    }
}
