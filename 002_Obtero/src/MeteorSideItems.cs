/*
 * Plays the four side displays after a battle: user ranking, team ranking, player rank and reward
 * items. MeteorSideItems.CoPlay starts each display 0.2 seconds after the previous one, skipping
 * the delay for any display that has nothing to show, and then waits for all of them. The
 * isPlaying flag queues overlapping calls. The point and rank widgets fade in while a number
 * counts from its old value to its new one, and the reward widget shows each newly reached reward
 * one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;

/// <summary>
/// Its alpha setter also forwards the value to _number. Because the tweens animate the alpha
/// property, every step of a fade reaches the number image too.
/// </summary>
public class MeteorSidePoint : ColorGroupWidget
{
    [SerializeField]
    private NumberImage _number;

    public override float alpha
    {
        set
        {
            base.alpha = value;

            if(_number != null)
            {
                _number.alpha = value;
            }
        }

        get
        {
            return base.alpha;
        }
    }

    /// <summary>
    /// Returns null when the value did not change. The caller then skips its 0.2 second stagger,
    /// and yielding the null later just waits one frame.
    /// </summary>
    public Coroutine Play(int eventId, long beforePoint, long afterPoint)
    {
        if(beforePoint != afterPoint)
        {
            return StartCoroutine(CoPlay(eventId, beforePoint, afterPoint));
        }
        return null;
    }

    private IEnumerator CoPlay(int eventId, long beforePoint, long afterPoint)
    {
        alpha = 0;
        // The fade-in is awaited together with the number count below.
        Tweener tweener = HOTween.To(this, MeteorConst.SideSlideItemsDisplayTime, new TweenParms().Prop("alpha", 1f));

        Tweener numberTweener = null;
        // The display counts up only from a positive starting value. A start of 0, for example a
        // rank that was missing, shows the new value at once.
        if(beforePoint > 0)
        {
            _number.number = beforePoint;
            numberTweener = HOTween.To(
                _number,
                MeteorConst.SideSlideItemsDisplayTime,
                new TweenParms().Prop("number", new PlugLong(afterPoint))
                                .Ease(EaseType.Linear)
            );
        }
        else
        {
            _number.number = afterPoint;
        }

        while(!tweener.isComplete || (numberTweener != null && !numberTweener.isComplete))
        {
            yield return null;
        }

        yield return new WaitForSeconds(1.2f);

        // The fade-out is started but not awaited, so the coroutine ends as soon as the fade-out
        // begins.
        tweener = HOTween.To(this, MeteorConst.SideSlideItemsDisplayTime, new TweenParms().Prop("alpha", 0f));
    }
}

/// <summary>
/// Also drives the _tweens from the alpha. Each tween pulses from value down to value minus
/// alphaDiff, with a floor of 0. For example, with alphaDiff 0.5, alpha 1 gives a pulse from 1 to
/// 0.5, alpha 0.3 gives 0.3 to 0, and alpha 0 gives 0 to 0, which disables that tween.
/// </summary>
public class MeteorSideRank : MeteorSidePoint
{
    [SerializeField]
    private TweenAlpha[] _tweens;

    [SerializeField]
    private float alphaDiff = 0.5f;

    public override float alpha
    {
        set
        {
            base.alpha = value;

            for(int index = 0; index < _tweens.Length; index++)
            {
                TweenAlpha tween = _tweens[index];
                if(tween != null)
                {
                    tween.from = value;
                    tween.to = value > alphaDiff ? value - alphaDiff : 0;
                    if(tween.from == tween.to)
                    {
                        tween.enabled = false;
                    }
                }
            }
        }

        get
        {
            return base.alpha;
        }
    }
}

/// <summary>
/// Shows, one at a time, each reward product whose point threshold was crossed. The alpha setter
/// feeds the item icon and the pulse _tweens in the same way as MeteorSideRank.
/// </summary>
public class MeteorSideRewardItem : ColorGroupWidget
{
    [SerializeField]
    private Transform _itemIconRoot;
    private ItemIcon _itemIcon;

    [SerializeField]
    private TweenAlpha[] _tweens;
    /// <summary>
    /// Non-null while a reward sequence is running, so a later CoPlay can wait for the current fade
    /// first.
    /// </summary>
    private Tweener _alphaTweener;

    [SerializeField]
    private float alphaDiff = 0.5f;

    public override float alpha
    {
        set
        {
            base.alpha = value;

            if(_itemIcon != null)
            {
                _itemIcon.alpha = value;
            }

            for(int index = 0; index < _tweens.Length; index++)
            {

                TweenAlpha tween = _tweens[index];
                if(tween != null)
                {
                    tween.from = value;
                    tween.to = value > alphaDiff ? value - alphaDiff : 0;
                    if(tween.from == tween.to)
                    {
                        tween.enabled = false;
                    }
                }
            }
        }

        get
        {
            return base.alpha;
        }
    }

    public Coroutine Play(int eventId, long beforePoint, long afterPoint)
    {
        if(beforePoint != afterPoint)
        {
            return StartCoroutine(CoPlay(eventId, beforePoint, afterPoint));
        }
        return null;
    }

    private IEnumerator CoPlay(int eventId, long beforePoint, long afterPoint)
    {
        // Holds a new run back until the previous run's current fade has finished.
        if(_alphaTweener != null)
        {
            while(_alphaTweener != null && !_alphaTweener.isComplete)
            {
                yield return null;
            }
        }

        List<EventPointIncentiveSectionLargeData> sections = MasterDataManager.GetEventPointIncentiveSections(eventId, EventPointType.BP);
        if(sections != null)
        {
            List<EventPointIncentiveSectionProductLargeData> products = new List<EventPointIncentiveSectionProductLargeData>();

            for(int index = 0; index < sections.Count; index++)
            {
                EventPointIncentiveSectionLargeData section = sections[index];

                // A section counts only when the points move past its threshold, that is before <
                // point <= after. For example, going from 100 to 350 over sections at 100, 200,
                // 300 and 400 collects 200 and 300, skips 100, and stops at 400.
                if(beforePoint < section.point && section.point <= afterPoint)
                {
                    products.AddRange(section.GetProducts());
                }
                else if(afterPoint < section.point)
                {
                    // Breaking here assumes the sections come in ascending point order.
                    break;
                }
            }

            if(products.Count > 0)
            {
                // The icon is created once, when it is first needed, and reused for every later
                // product.
                if(_itemIcon == null)
                {
                    _itemIcon = ItemIcon.CreateItemIcon(_itemIconRoot);
                }

                foreach(EventPointIncentiveSectionProductLargeData product in products)
                {
                    _itemIcon.SetData(product);

                    // Each product is faded in, held for 1.2 seconds and faded out, and each fade
                    // is awaited before the next product starts.
                    alpha = 0;
                    _alphaTweener = HOTween.To(this, MeteorConst.SideSlideItemsDisplayTime, new TweenParms().Prop("alpha", 1f));
                    while(!_alphaTweener.isComplete)
                    {
                        yield return null;
                    }

                    yield return new WaitForSeconds(1.2f);

                    _alphaTweener = HOTween.To(this, MeteorConst.SideSlideItemsDisplayTime, new TweenParms().Prop("alpha", 0f));
                    while(!_alphaTweener.isComplete)
                    {
                        yield return null;
                    }
                }

                // Cleared so that the next CoPlay does not wait on an old tween.
                _alphaTweener = null;
            }
        }
    }
}

public class MeteorSideItems : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private MeteorSidePoint _userRanking;
    [SerializeField]
    private MeteorSidePoint _teamRanking;
    [SerializeField]
    private MeteorSideRank _playerRank;
    [SerializeField]
    private MeteorSideRewardItem _rewardItem;

    /// <summary>
    /// Makes Play calls run one after another. A second Play waits inside its own coroutine until
    /// the running one clears this flag.
    /// </summary>
    private bool isPlaying = false;

    public override void Init()
    {
        base.Init();

        // All four displays start invisible until their Play fades them in.
        _userRanking.alpha = 0;
        _teamRanking.alpha = 0;
        _playerRank.alpha = 0;
        _rewardItem.alpha = 0;
    }

    public Coroutine Play(long beforePoint, long afterPoint, EventUserRankingLargeData beforeUserRanking, EventUserRankingLargeData afterUserRanking, EventTeamRankingLargeData beforeTeamRanking, EventTeamRankingLargeData afterTeamRanking, PlayerLargeData beforePlayer, PlayerLargeData afterPlayer)
    {
        // this == null uses Unity's destroyed-object equality, and isDestroiedObject comes from
        // the base class.
        if(this == null || isDestroiedObject)
        {
            return null;
        }

        return StartCoroutine(CoPlay(beforePoint, afterPoint, beforeUserRanking, afterUserRanking, beforeTeamRanking, afterTeamRanking, beforePlayer, afterPlayer));
    }

    private IEnumerator CoPlay(long beforePoint, long afterPoint, EventUserRankingLargeData beforeUserRanking, EventUserRankingLargeData afterUserRanking, EventTeamRankingLargeData beforeTeamRanking, EventTeamRankingLargeData afterTeamRanking, PlayerLargeData beforePlayer, PlayerLargeData afterPlayer)
    {
        while(isPlaying)
        {
            // Yielding 0 waits one frame.
            yield return 0;
        }

        isPlaying = true;

        MeteorState state = MeteorLogic.GetState();
        // Without an event id there is nothing to look up, so the flag is released before stopping
        // so that queued calls can run.
        if(this == null || isDestroiedObject || state.eventId == null)
        {
            isPlaying = false;
            yield break;
        }

        // A ranking that is null on either side is passed as 0. If both sides are null, 0 equals 0
        // and this display does not play.
        Coroutine ranking = _userRanking.Play(state.eventId.Value, beforeUserRanking != null ? beforeUserRanking.rank : 0, afterUserRanking != null ? afterUserRanking.rank : 0);
        if(ranking != null)
        {
            yield return new WaitForSeconds(0.2f);
        }

        Coroutine teamRanking = _teamRanking.Play(state.eventId.Value, beforeTeamRanking != null ? beforeTeamRanking.rank : 0, afterTeamRanking != null ? afterTeamRanking.rank : 0);
        if(teamRanking != null)
        {
            yield return new WaitForSeconds(0.2f);
        }

        Coroutine playerRank = _playerRank.Play(state.eventId.Value, beforePlayer.rank, afterPlayer.rank);
        if(playerRank != null)
        {
            yield return new WaitForSeconds(0.2f);
        }

        Coroutine reward = _rewardItem.Play(state.eventId.Value, beforePoint, afterPoint);
        if(reward != null)
        {
            yield return new WaitForSeconds(0.2f);
        }

        // Waits for each display in turn. Yielding a null Coroutine only waits a frame.
        yield return ranking;
        yield return teamRanking;
        yield return playerRank;
        yield return reward;

        isPlaying = false;
    }
}
