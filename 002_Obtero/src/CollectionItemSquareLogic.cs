/*
 * Awards a square's collection items one at a time, then checks for newly completed collection
 * tasks and ends the stop through callbacks from its owner. SetUp must run first; it stores the
 * square index, the controller, the item's master data and the amount. StartGetCollectionItems
 * shows the shield and starts a loop in which each goods-get animation calls back into
 * AddCollectionItemOrFinishStop until the count runs out. The finishing path turns the square
 * normal, records completed tasks, saves resume data, and runs a coroutine that may play a
 * completion animation before the talk and finish callbacks.
 */
using System;
using System.Collections;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class CollectionItemSquareLogic : MonoBehaviour
{
    public delegate void OnComplete();

    protected ItemData _itemData;
    private int _itemAmount;
    /// <summary>
    /// Counts down by one on each call and is reset only in SetUp.
    /// </summary>
    private int _remainAmount;

    private int _squareIndex;

    private OnComplete _onTalkPlay;
    private OnComplete _onGetComplete;

    private PracticeController _practiceController;

    public void SetUp(int squareIndex, PracticeController practiceController, CollectionItemSquareAttrsData squareAttrs)
    {
        _squareIndex = squareIndex;
        _practiceController = practiceController;
        _itemData = MasterDataManager.GetItem(squareAttrs.itemId);
        _itemAmount = squareAttrs.amount;
        _remainAmount = _itemAmount;
    }

    public void StartGetCollectionItems(OnComplete onTalkPlay, OnComplete onGetComplete)
    {
        _onTalkPlay = onTalkPlay;
        _onGetComplete = onGetComplete;

        _practiceController.ShowShield(10);

        AddCollectionItemOrFinishStop();
    }

    // コレクションアイテムを増やすか、もうもらえるものがなくなったのでストップ処理を終了する
    private void AddCollectionItemOrFinishStop()
    {
        var state = PracticeServiceGenerated.New().GetState();
        // The decrement comes first. With an amount of 2, the calls see 1 and 0 and each adds an
        // item, and the third call sees -1 and finishes, so exactly amount items are added. A null
        // item goes straight to finishing.
        if (_itemData != null && --_remainAmount >= 0)
        {
            state.collectionItemIds.Add(_itemData.id);
            // The method itself is passed as the animation's next step, so each animation chains
            // back here for the next item.
            _practiceController.PlayGoodsGetAnimation(_itemData, OnShowComplete, AddCollectionItemOrFinishStop);
        }
        else
        {
            // アイテムを全部もらったらこのマスを通常マスにしておく
            state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());

            // コンプリートしたタスクを取得し、そのタスクを状態に保存する
            int? completeCollectionTask = null;
            var logic = new PracticeCollectionLogic();
            var result = logic.GetAllCompleteTasks();
            // Only the first task in result that is missing from the saved list is reported, and
            // when one is found the saved list is replaced by the full result. If no task is new,
            // the saved list stays as it was.
            foreach (var t in result)
            {
                if (!state.completeCollectionTasks.Contains(t))
                {
                    completeCollectionTask = t;
                    state.completeCollectionTasks = result;
                    break;
                }
            }
            state.SaveResumeData();

            StartCoroutine(CoCheckCollectionCompleteThenFinish(completeCollectionTask));
        }
    }

    // コレクションタスクをコンプリートしているか見てストップ処理を終了する
    IEnumerator CoCheckCollectionCompleteThenFinish(int? completeCollectionTask)
    {
        if (completeCollectionTask.HasValue)
        {
            CollectionTaskData collectionTask = MasterDataManager.GetCollectionTask(completeCollectionTask.Value);
            yield return new WaitForSeconds(0.4f);
            var completeAnimation = (CollectionCompleteAnimation)_practiceController.collectionCompleteAP.animation;
            bool isAnimationPlaying = true;
            // The animation's callback clears the flag, and the loop below polls it once per
            // frame.
            completeAnimation.Play(completeCollectionTask.Value, null, () => { isAnimationPlaying = false; });
            while (isAnimationPlaying)
            {
                yield return null;
            }
            _practiceController.HideShield();
            yield return new WaitForSeconds(0.2f);
            string serif = Localization.instance.Get("practice_collection_complete_serif");
            // The task's amount fills the format placeholder in the localized line.
            serif = string.Format(serif, collectionTask.amount);
            var storyData = StoryData.CreateStory(serif, 201, CharacterType.Cutie, CharacterStanding.Left, CharacterExpression.Normal);
            // This branch plays the completion line through the controller, and the owner's talk
            // callback is not called.
            _practiceController.TalkPlay(storyData);
        }
        else
        {
            _practiceController.HideShield();
            yield return new WaitForSeconds(0.2f);
            OnGetCompleteTalkPlay();
        }
        // Both animations are destroyed on either branch before the finish callback runs.
        _practiceController.collectionCompleteAP.DestroyAnimation();
        _practiceController.goodsGetAnimationPrefab.DestroyAnimation();
        OnGetCollectionItemsComplete();
    }

    void OnShowComplete()
    {
        Singleton<SoundManager>.Instance.PlaySE(SeId.GetItem);
    }

    void OnGetCompleteTalkPlay()
    {
        if (_onTalkPlay != null) { _onTalkPlay(); }
    }

    void OnGetCollectionItemsComplete()
    {
        if (_onGetComplete != null) { _onGetComplete(); }
    }
}
