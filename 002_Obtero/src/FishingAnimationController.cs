/*
 * Drives a fishing round's animation and then plays its result sequence: earned-point objects fly
 * to the header gauges, the header counters update, item and collection effects play, and a
 * rank-up popup may open. Setup must run first to supply the controller and the two completion
 * callbacks. StartFishing runs CoFishing, which subclasses override. FishingAnimationComplete and
 * CompleteFishing stop every coroutine on this component before calling their callback, so a
 * result sequence still running is cut short.
 */
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FishingAnimationController : BaseScript
{
    /// <summary>
    /// Parameterless callback type used for both the animation-complete and fishing-complete
    /// notifications.
    /// </summary>
    public delegate void CompleteDelegate();

    [SerializeField]
    protected Transform _bpEffectRoot;

    /// <summary>
    /// None of these three point objects is assigned here; CoShowResult tweens them, destroys them
    /// and sets each back to null.
    /// </summary>
    protected GameObject _gotBpObjectForPlayer;
    protected GameObject _gotBpObjectForTeam;
    protected GameObject _gotBpObjectForFever;
    protected FishingController _fishingController;
    protected CompleteDelegate _onAnimationComplete;
    protected CompleteDelegate _onFishingComplete;

    public virtual void Setup(FishingController fishingController, CompleteDelegate onAnimationComplete, CompleteDelegate onFishingComplete)
    {
        _fishingController = fishingController;
        _onAnimationComplete = onAnimationComplete;
        _onFishingComplete = onFishingComplete;
    }

    /// <summary>
    /// Returns the Coroutine so a caller can yield on it until CoFishing finishes.
    /// </summary>
    public virtual Coroutine StartFishing()
    {
        Debug.LogWarning("StartFishing");
        return StartCoroutine(CoFishing());
    }

    protected virtual IEnumerator CoFishing()
    {
        // The base version only waits one frame, so a subclass must override it to show an actual
        // animation.
        yield return 0;
    }

    protected virtual void FishingAnimationComplete()
    {
        // Stops every coroutine started on this component, including a running ShowResult, before
        // notifying the owner.
        this.StopAllCoroutines();
        if(_onAnimationComplete != null)
        {
            _onAnimationComplete();
        }
    }

    public virtual Coroutine ShowResult() { return StartCoroutine(CoShowResult()); }
    /// <summary>
    /// Runs its stages in a fixed order (point objects, header counters, items, collection
    /// complete, rank-up), with a short wait after each stage that played.
    /// </summary>
    protected virtual IEnumerator CoShowResult()
    {
        var state = FishingLogic.GetState();

        {
            // If the header is hidden, no tweening or wait happens, and the next block destroys
            // the point objects at once.
            if(_fishingController.header.isShowing)
            {
                // The wait below uses this same duration, so the tweens have finished before the
                // objects are destroyed.
                float bpMovingTime = 0.4f;
                
                if(_gotBpObjectForPlayer != null)
                {
                    HOTween.To(_gotBpObjectForPlayer.transform, bpMovingTime, new TweenParms().Prop("position", _fishingController.header.playerBattlePointTransform.position).Ease(EaseType.EaseInBack));
                }
                
                if(_gotBpObjectForTeam != null)
                {
                    HOTween.To(_gotBpObjectForTeam.transform, bpMovingTime, new TweenParms().Prop("position", _fishingController.header.teamBattlePointTransform.position).Ease(EaseType.EaseInBack));
                }
                
                if(_gotBpObjectForFever != null)
                {
                    var isRunning = false;
                    // In fever mode the fever object is not tweened and is destroyed straight
                    // away.
                    if(_fishingController.header.isFeverMode == false)
                    {
                        var feverPointTweener = _gotBpObjectForFever.GetComponentInChildren<NumberImageTweener>();
                        if(feverPointTweener != null)
                        {
                            isRunning = true;
                            feverPointTweener.depth = feverPointTweener.depth - 1;
                            feverPointTweener.number = state.receivedFeverPoint;
                            HOTween.To(_gotBpObjectForFever.transform, bpMovingTime, new TweenParms().Prop("position", _fishingController.header.feverGaugeTransform.position).Ease(EaseType.EaseInBack));
                        }
                    }

                    // Also false when no NumberImageTweener was found, so an object that cannot
                    // show the fever number is destroyed.
                    if(isRunning == false)
                    {
                        Destroy(_gotBpObjectForFever);
                        _gotBpObjectForFever = null;
                    }
                }
                
                yield return new WaitForSeconds(bpMovingTime);
            }
        }

        //Since BatlePoint is the animation, the UI is updated on the script side
        {
            // The real header values update only after the flying objects are gone; the player
            // point update passes no animate argument, unlike the team and fever updates.
            if(_gotBpObjectForPlayer != null)
            {
                Destroy(_gotBpObjectForPlayer);
                _gotBpObjectForPlayer = null;
            }
            _fishingController.header.UpdatePlayerBattlePoint();

            if(_gotBpObjectForTeam != null)
            {
                Destroy(_gotBpObjectForTeam);
                _gotBpObjectForTeam = null;
            }
            _fishingController.header.UpdateTeamBattlePoint(animate : true);

            if(_gotBpObjectForFever != null)
            {
                Destroy(_gotBpObjectForFever);
                _gotBpObjectForFever = null;
            }
            _fishingController.header.UpdateTeamFeverPoint(animate : true);

            yield return new WaitForSeconds(0.2f);
        }

        //=============================================================================================================================
        // Receive items
        var collectionItems = state.GetReceivedCollectionItems();
        // A null or empty list skips the whole item stage, including the collection-complete
        // effect and the player cleanup.
        if(collectionItems != null && 0 < collectionItems.Count)
        {
            // play acquisition effect
            if(state.IsResultInBossTime() == true)
            {
                // The acquisition effect plays only in boss time and shows the first item along
                // with the total item count.
                var goodsGetAnimation = (GoodsGetAnimation)_fishingController.goodsGetAP.animation;
                bool isPlayingGoodsGet = true;
                goodsGetAnimation.Play(collectionItems[0].item,
                    () => { Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem); },
                    () => { isPlayingGoodsGet = false; },
                    null, null, false, collectionItems.Count
                );
                // Polls once per frame until the completion callback clears the flag; if that
                // callback never fires, this waits until the coroutine is stopped.
                while(isPlayingGoodsGet == true){ yield return null; }
            }

            // play collection complete effect
            if(state.completedCollectionTask != null)
            {
                yield return new WaitForSeconds(0.4f);

                var completeAnimation = (CollectionCompleteAnimation)_fishingController.collectionCompleteAP.animation;
                bool isPlayingCollectionComplete = true;
                completeAnimation.Play(state.completedCollectionTask.id, null, () => { isPlayingCollectionComplete = false; });
                while(isPlayingCollectionComplete == true){ yield return null; }
            }

            // Both animation players are destroyed whichever of the two effects actually played.
            _fishingController.collectionCompleteAP.DestroyAnimation();
            _fishingController.goodsGetAP.DestroyAnimation();
            yield return new WaitForSeconds(0.2f);
        }

        //=============================================================================================================================
        // Rank up popup
        if(state.isRankup == true)
        {
            bool isPlayingRankup = true;
            // The result coroutine waits until the popup's callback clears the flag.
            PlayerRankupPopupWindow.Open(state.beforePlayer, state.player, () =>
            {
                isPlayingRankup = false;
            });
            while(isPlayingRankup == true) { yield return null; }

            yield return new WaitForSeconds(0.2f);
        }
    }

    //=============================================================================================================================
    protected void CompleteFishing()
    {
        Debug.LogWarning("CompleteFishing <-----");
        // Like FishingAnimationComplete, this halts any sequence still running on this component
        // before the owner is told fishing is done.
        this.StopAllCoroutines();
        if(_onFishingComplete != null)
        {
            _onFishingComplete();
        }
    }

    public override void Format()
    {
        // Clearing the controller and callbacks stops a reused instance from calling a previous
        // owner; base.Format runs last.
        _fishingController = null;
        _onFishingComplete = null;
        _onAnimationComplete = null;

        base.Format();
    }
}
