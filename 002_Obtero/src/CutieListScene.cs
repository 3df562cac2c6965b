/*
 * Drives a list of cutie entries with a detail view for the selected one, from which the user can
 * open awakening and change the current cutie through a confirm dialog. Initialisation loads an
 * atlas first, then sets up the list and awakening controllers and fetches the common serif
 * stories, handing control back to the base scene init whether that fetch succeeds or fails. The
 * _mode field records whether the detail view is open, so the back button and the Android back key
 * first close the detail and only otherwise leave the scene. A change is blocked by an in-progress
 * growth item both when tapped and when the confirmed change runs; on success the scene moves to
 * CutieTopScene with the cutie that was current before the change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

public class CutieListScene : SceneRoot
{
    [SerializeField]
    private CutieListContoller _listContoller;

    [SerializeField]
    private CutieListDetailContoller _detailContoller;

    [SerializeField]
    private CutieListDetailAwakeningController _awakeningController;

    [SerializeField]
    private UIAtlas _dialogButtonAtlas;

    // コンテンツとモード
    private Mode _mode;

    /// <summary>
    /// Stays null until the common serif request succeeds; on a failed request ShowDetail opens
    /// the detail view without a serif line.
    /// </summary>
    private List<StoryData> _stories;

    /// <summary>
    /// Detial is set only by ShowDetail and read by OnGlobalNaviBack; List is set at init and by
    /// ShowList.
    /// </summary>
    private enum Mode
    {
        List,   // リスト
        Detial, // 詳細
    }

    /// <summary>
    /// ShowDetail searches for tap_story_id when the cutie's primary data has didUsed set, and for
    /// select_story_id otherwise.
    /// </summary>
    public static readonly int tap_story_id = 40000;
    public static readonly int select_story_id = 41000;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    /// <summary>
    /// Base InitAsync is reached on both paths, so onComplete is passed on even when the atlas
    /// fails; in that case the error is reported first and the list and awakening controllers are
    /// never set up.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
		this.LoadAssetBundleAtlas((success) =>
		{
            if (success)
            {
                this.InitAfterLoadAtlas(onComplete);
            }
            else
            {
                SystemMessageManager.Instance.HandleError(Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle));
                base.InitAsync(onComplete);
            }
		});
    }
    /// <summary>
    /// Base InitAsync waits for the serif request to answer. On failure it is called before the
    /// error is shown and _stories stays null, which ShowDetail treats as having no serif.
    /// </summary>
    private void InitAfterLoadAtlas(Action onComplete)
    {
        this._mode = Mode.List;

        this._listContoller.isEnableFlick = true;
        this._listContoller.Setup(this);

        this._awakeningController.Initialize(this);

        CutieServiceGenerated.New().CutieCommonSerif((stories) =>
        {
            this._stories = stories;
            base.InitAsync(onComplete);
        },
        (meta) =>
        {
            base.InitAsync(onComplete);
            SystemMessageManager.Instance.HandleError(meta);
        });
    }

    // かわいさチェンジ
    public void OnTapChangeCutie()
    {
        // A growth item in progress blocks the change here: only a single OK dialog opens and the
        // confirm dialog is skipped.
        var pro = MyUserData.Instance.userCutieGrowthItemProgress;
        if(pro != null && pro.cutieGrowthItemId.HasValue)
        {
            DialogWindow.Open(
                        title : Localization.instance.Get("cutie_change_fail_title")
                    ,	body : Localization.instance.Get("cutie_change_fail_message_progressed_item")
                    ,	buttonParams1: new Button.ButtonParams(
                            Button.CommonButtonSpriteName.OkPink,
                            null,
                            SeId.Button,
                            false,
                            this._dialogButtonAtlas,
                            "btn_l_pink",
                            this._dialogButtonAtlas
                    )
                );
            return;
        }

        // Only the Yes button acts, and it reads SelectedCutieId at the moment of the tap, so it
        // changes whichever cutie the detail view shows then.
        DialogWindow.Open(
            title							: Localization.instance.Get("cutie_change_confirm_title")
		,	body							: Localization.instance.Get("cutie_change_confirm_message")
		,	buttonParams1					: new Button.ButtonParams(
													Button.CommonButtonSpriteName.NoPink
												,	null
												,   SeId.Cancel
                                                ,   false
                                                ,   this._dialogButtonAtlas
                                                ,   "btn_l_pink"
                                                ,   this._dialogButtonAtlas
											)
		,	buttonParams2					: new Button.ButtonParams(
													Button.CommonButtonSpriteName.Yes
												,	() =>
													{
														this.ExecuteChangeCutie(this._detailContoller.SelectedCutieId);
													}
												,	SeId.OK
											)
		// The change runs once this dialog has closed, so the result dialog it opens is not the closing one.
		,	isDelayButtonEvent				: true
        );
    }

    /// <summary>
    /// The detail is rebuilt from itemData instead of being updated in place, and the list entry is
    /// refreshed only after the detail is shown.
    /// </summary>
    public void OnTapAwakeningButton(CutieListItemPairData itemData)
    {
        // いったん詳細を閉じてから開く
        this._detailContoller.Hide();
        this.ShowDetail(itemData);
        // 詳細表示した後のリフレッシュを必要とする表現あり
        this._listContoller.Refresh(itemData);
    }


    /// <summary>
    /// Repeats the growth item check from OnTapChangeCutie, so the change request is not sent while
    /// a growth item is in progress, whichever path calls this method.
    /// </summary>
    public void ExecuteChangeCutie(int cutieId)
    {
        var pro = MyUserData.Instance.userCutieGrowthItemProgress;
        if (pro != null && pro.cutieGrowthItemId.HasValue)
        {
            DialogWindow.Open(
                        title : Localization.instance.Get("cutie_change_fail_title")
                    , body : Localization.instance.Get("cutie_change_fail_message_progressed_item")
                    , buttonParams1 : new Button.ButtonParams(
                            Button.CommonButtonSpriteName.OkPink,
                            null,
                            SeId.Button,
                            false,
                            null,
                            "btn_l_pink"
                        )
                );
            return;
        }

        var oldCutie = MyUserData.Instance.GetCurrentUserCutie();
        // 現在のデータの取得（ホームに戻った際に遷移元ページに戻すため、変更前の華押情報を渡す必要がある）
        // 華押変更
        Debug.Log("ChangeCutie:" + cutieId);
        // On success the last history entry is removed and the scene switches to CutieTopScene,
        // both only after the success dialog has finished closing. On failure the shared error
        // handler runs and this scene stays.
        CutieServiceGenerated.New().Change(cutieId, () =>
        {
            DialogWindow.Open(
                        title :
                        Localization.instance.Get("cutie_change_success_title")
                    , body :
                        Localization.instance.Get("cutie_change_success_message")
                    , buttonParams1 : new Button.ButtonParams(
                               Button.CommonButtonSpriteName.OkPink,
                               null,
                               SeId.Button,
                               false,
                               this._dialogButtonAtlas,
                               "btn_l_pink",
                               this._dialogButtonAtlas
                      )
                    , onCloseComplete : new DialogWindowParamsBase.OnCloseComplete(() =>
						{
					    		SceneManager.Instance.RemoveLastHistory();
					    		SceneManager.Instance.ChangeScene<CutieTopScene>(oldCutie);
                        }
                      )
                );
        },
        (metadata) =>
        {
            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    public void OnTapListItem(CutieListItemPairData itemData)
    {
        this.ShowDetail(itemData);
    }

    private void ShowList()
    {
        this._mode = Mode.List;
        this._listContoller.isEnableFlick = true;
        this._detailContoller.Hide();
    }

    private void ShowDetail(CutieListItemPairData itemData)
    {
        StorySerifLargeData serifData = null;
        var cutiePrimeData = itemData.primaryData;

        // Worked case: for a cutie with didUsed set, 40000 is searched; the first story with that
        // id ends the loop, and the serif whose storyId and characterId match is used, or null if
        // none does, so the detail opens without a line.
        if (this._stories != null && this._stories.Count > 0)
        {
            var id = cutiePrimeData.didUsed ? tap_story_id : select_story_id;
            foreach (var itStory in this._stories)
            {
                if (itStory.id == id)
                {
                    serifData = itStory.storySerifs.Find(
                        m => m.storyId == id && m.characterId == cutiePrimeData.cutieData.id);
                    break;
                }
            }
        }

        this._mode = Mode.Detial;

        // Flicking stays off while the detail is open; ShowList turns it back on.
        this._listContoller.isEnableFlick = false;

        this._detailContoller.SetUp(
            unlockData: cutiePrimeData.userUnlockedCutieData,
            userCutieData : cutiePrimeData.userCutieData,
            cutie    : cutiePrimeData.cutieData,
            onTapSpeciality      : null);

        this._detailContoller.Show(serifData);

        // 華押解放
        this._awakeningController.Setup(itemData);
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_cutie_list");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override bool triggerGC
    {
        get
        {
            return true;
        }
    }

	protected override CommonScene.NaviType GetNaviType ()
	{
    	return CommonScene.NaviType.OnlyBack;
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
    	return CommonScene.NaviTab.MyPage;
	}


    /// <summary>
    /// In Detial mode back only returns to the list and the scene stays. Otherwise it goes back in
    /// history, and opens MyPageScene when BackScene returns false.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        // 詳細表示中に戻ってきた場合
        if (this._mode == Mode.Detial)
        {
            this.ShowList();
        }
        else
        {
            if (!Beltelio.Singleton<SceneManager>.Instance.BackScene())
            {
                SceneManager.Instance.ChangeScene<MyPageScene>();
            }
        }
    }

    /// <summary>
    /// The Android back key follows the same two-step path as the header back button.
    /// </summary>
    public override void OnAndroidBackButton()
    {
        this.OnGlobalNaviBack();
    }

    public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
    {
        return SpriteNameUtil.ColorType.Pink;
    }
}
