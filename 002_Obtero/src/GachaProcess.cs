/*
 * Wraps the gacha service calls behind callbacks for screens: it fetches and filters gacha groups,
 * fetches and checks the gachas of one group, runs a draw through checks and a confirm window,
 * shows odds, and picks how to go back. Each request makes a new GachaServiceGenerated and calls
 * onSuccess only after sorting and checking. When the data is inconsistent, it calls onFailure
 * instead. StartProcess takes the GachaGroupInfo and GachaInfo built by the two fetch methods and
 * updates them in place from the draw reply before handing them to the draw scene. The only state
 * kept is the single shared instance.
 */
using System;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Logic;
using Obtero.Service;
using Beltelio;
using Beltelio.Scene;

public class GachaProcess
{
    /// <summary>
    /// Callback shapes handed in by callers; the two draw error and purchase callbacks take no
    /// arguments, so callers are expected to reload or refresh on their own.
    /// </summary>
    public delegate void GetGachaGroupInfoListDelegate(GachaGroupData.GachaType gachaType, List<GachaGroupInfo> gachaGroupInfoList);
    public delegate void GetGachaInfoListDelegate(List<GachaInfo> gachaInfoList);
    public delegate void DrawGachaSuccessDelegate(GachaDrawScene.Param Param);
    public delegate void DrawGachaGoldPurchaseCompleteDelegate();
    public delegate void DrawGachaOutOfDateErrorDelegate();

    static private GachaProcess _instanse;

    /// <summary>
    /// Created on first access and reused afterwards; nothing resets it.
    /// </summary>
    static public GachaProcess Instanse
    {
        get
        {
            if (_instanse == null)
            {
                _instanse = new GachaProcess();
            }
            return _instanse;
        }
    }

    /// <summary>
    /// Asks the service for the groups of a type, optionally narrowed to one group id, and reports
    /// them sorted and filtered together with the gacha type the reply carries, which may differ
    /// from the one asked for.
    /// </summary>
    public void GetGachaGroupInfoList(GachaGroupData.GachaType gachaType, int? gachaGroupId, GachaProcess.GetGachaGroupInfoListDelegate onSuccess, AbstractService.OnFailure onFailure)
    {
        var service = GachaServiceGenerated.New();
        service.List(gachaType, gachaGroupId, (newGachaType, gachaGroups, userGachaGroups) =>
        {
            // Orders by higher sort priority first, then by later startAt first, then by lower
            // sort order first; e.g. two groups with equal priority and start time and sort orders
            // 2 and 5 give the group with 2 first.
            gachaGroups.Sort((GachaGroupData a, GachaGroupData b) =>
            {
                var result1 = b.GetSortPriority() - a.GetSortPriority();
                if (result1 != 0) return result1;
                var result2 = b.startAt.CompareTo(a.startAt);
                if (result2 != 0) return result2;
                return a.GetSortOrder() - b.GetSortOrder();
            });

            var gachaGroupInfoList = new List<GachaGroupInfo>();
            foreach (var gachaGroup in gachaGroups)
            {
                // Pairs each group with the user's record for it; Find gives null when the user
                // has none.
                var gachaGroupInfo = new GachaGroupInfo(gachaGroup, userGachaGroups.Find(data => data.gachaGroupId == gachaGroup.id));
                // Closed groups are dropped from the list.
                if (! gachaGroupInfo.IsOpen())
                {
                    continue;
                }
                // A group whose draw limit is used up is kept in the list unless its data asks to
                // hide it in that state.
                if (gachaGroupInfo.IsDrawLimit() && gachaGroupInfo.gachaGroup.drawLimitDisplayType == GachaGroupData.DrawLimitDisplayType.Hide)
                {
                    continue;
                }

                gachaGroupInfoList.Add(gachaGroupInfo);
            }
            onSuccess(newGachaType, gachaGroupInfoList);
        }, onFailure);
    }

    /// <summary>
    /// Fetches the gachas of one group with the user's records, draw actions and item lists, builds
    /// a GachaInfo per gacha in sort order, and reports success only if every entry passes the
    /// checks below.
    /// </summary>
    public void GetGachaInfoList(int gachaGroupId, GachaProcess.GetGachaInfoListDelegate onSuccess, AbstractService.OnFailure onFailure)
    {
        var service = GachaServiceGenerated.New();
        service.Stage(gachaGroupId, (gachas, userGachas, drawActions, fielderGameItems, pitcherGameItems) =>
        {
            var gachaInfoList = new List<GachaInfo>();
            gachas.ExecuteSortByOrder();

            // Missing lists from the reply become empty so the Find calls below yield null rather
            // than failing.
            if (userGachas == null) userGachas = new List<UserGachaData>();
            if (drawActions == null) drawActions = new List<GachaDrawActionData>();
            if (fielderGameItems == null) fielderGameItems = new List<GachaGameItemData>();
            if (pitcherGameItems == null) pitcherGameItems = new List<GachaGameItemData>();

            foreach (var gacha in gachas)
            {
                // Each gacha takes the first record of each kind whose gacha id or item type
                // matches it, or null.
                var gachaInfo = new GachaInfo(gacha, userGachas.Find(data => data.gachaId == gacha.id), drawActions.Find(data => data.gachaId == gacha.id), fielderGameItems.Find(data => data.CheckGachaGameItemType(gacha.gachaGameItemType)), pitcherGameItems.Find(data => data.CheckGachaGameItemType(gacha.gachaGameItemType)));
                gachaInfoList.Add(gachaInfo);
            }

            foreach (var gachaInfo in gachaInfoList)
            {
                // GachaGameItemType.Allのガチャが他のガチャと同時にある
                if (gachaInfo.gachaData.gachaGameItemType == GachaData.GachaGameItemType.All
                    && gachaInfoList.Count != 1)
                {
                    // A gacha of type All must be the only gacha in the group; any other count
                    // fails the whole request and onSuccess is not called.
                    onFailure(Metadata.CreateError());
                    return;
                }

                // データに矛盾がある
                if (gachaInfo.CheckErrorData())
                {
                    onFailure(Metadata.CreateError());
                    return;
                }

                // 同じガチャに複数の引き方がある
                var gachaId = gachaInfo.gachaData.id;
                var drawActionDataList = drawActions.FindAll(data => data.gachaId == gachaId);
                if (1 < drawActionDataList.Count)
                {
                    onFailure(Metadata.CreateError());
                    return;
                }
            }

            onSuccess(gachaInfoList);
        }, onFailure);
    }

    /// <summary>
    /// Checks that the group is open, under its draw limit and that the user has enough draw
    /// points, then opens a confirm window whose OK button sends the draw request. Every failed
    /// check shows a dialog and returns without a request.
    /// </summary>
    public void StartProcess(GachaGroupInfo gachaGroupInfo, GachaInfo gachaInfo,
        GachaProcess.DrawGachaSuccessDelegate onSuccess, GachaProcess.DrawGachaOutOfDateErrorDelegate onOutOfDateError = null, GachaProcess.DrawGachaGoldPurchaseCompleteDelegate onGoldPurchaseComplete = null)
    {
        // Taken before any check and captured by the draw callback, so the draw action id sent is
        // the one shown in the confirm text.
        var gachaDrawActionData = gachaInfo.GetNextDrawActionData();

        var gachaGroupData = gachaGroupInfo.gachaGroup;

        if (! gachaGroupInfo.IsOpen())
        {
            OpenOutOfDateErrorWindow(onOutOfDateError);
            return;
        }
        // drawLimit上限であればエラー
        if (gachaGroupInfo.IsDrawLimit())
        {
            var dialog1Title = Localization.instance.Get("gacha_error_dialog_title");
            var dialog1Message = Localization.instance.Get("gacha_error_draw_limit_dialog_message");
            DialogWindow.Open(dialog1Title, dialog1Message);
            return;
        }

        // The price and draw count may be overridden per gacha, so the shortage check and the
        // confirm text both use these values, not the raw gacha data.
        var havingDrawPoint = gachaGroupData.GetHaveDrawPoint();
        int priceForConfirm;
        int drawNumForConfirm;
        gachaGroupInfo.GetOverridePriceAndDrawNum(gachaInfo, out priceForConfirm, out drawNumForConfirm);

        // チケットが足りなければエラー
        if (havingDrawPoint < priceForConfirm)
        {
            // For gold, the shortage dialog offers a purchase and calls onGoldPurchaseComplete
            // afterwards; for any other draw point a plain error dialog shows the point name,
            // price and amount held.
            if (gachaGroupData.gachaType == GachaGroupData.GachaType.Gold)
            {
                var note = String.Format(Localization.instance.Get("gacha_confirm_gold_purchase_dialog_note"), priceForConfirm, havingDrawPoint);
                PurchaseLogic.Instance.OpenShortageDialog(Localization.instance.Get("gacha_confirm_dialog_title"), Localization.instance.Get("gacha_confirm_gold_purchase_dialog_message"), note, PurchaseLogic.CurrencyType.Gold, () =>
                {
                    if (onGoldPurchaseComplete != null) onGoldPurchaseComplete();
                }, SpriteNameUtil.ColorType.Default);
            }
            else
            {
                var messageV1 = Localization.instance.Get("gacha_error_ticket_shortage_dialog_message");
                var messageV2 = String.Format(messageV1, gachaGroupData.GetDrawPointName());
                var noteV1 = Localization.instance.Get("gacha_error_ticket_shortage_dialog_note");
                var noteV2 = String.Format(noteV1, priceForConfirm, havingDrawPoint);
                DialogWindow.Open(Localization.instance.Get("gacha_error_dialog_title"), messageV2, null, null, null, false, noteV2);
            }
            return;
        }

        // ガチャ確認ダイアログを開く
        // 有効なNextのIDを使用する
        var gachaNamaigV1 = gachaInfo.gachaData.name + Localization.instance.Get("gacha_name_suffix");
        var drawNameV1 = gachaDrawActionData != null ? gachaDrawActionData.name : string.Empty;
        // The multi draw label appears only for more than one draw; e.g. 10 draws give the format
        // filled with 10, a single draw gives an empty string.
        var drawNameV2 = 1 < drawNumForConfirm ? string.Format(Localization.instance.Get("gacha_multi_draw_name_format"), drawNumForConfirm) : string.Empty;
        var gachaConfirmMessageV1 = Localization.instance.Get("gacha_draw_confirm_dialog_message");
        // The message format receives the price text, the draw action name and the multi draw
        // label, in that order.
        var gachaConfirmMessageV2 = string.Format(gachaConfirmMessageV1, gachaGroupData.GetTextDrawPointWithValue(priceForConfirm), drawNameV1, drawNameV2);

        // 引く回数に制限がある場合の表記
        if (gachaGroupData.HasDrawLimit())
        {
            var limitDrawCopyV1 = Localization.instance.Get("gacha_draw_confirm_dialog_message_limit");
            // Appends the remaining draw count when the group has a draw limit at all, even if it
            // is not yet reached.
            gachaConfirmMessageV2 += String.Format(limitDrawCopyV1, gachaGroupInfo.GetRemainDrawCount());
        }

        // Read once when the window opens; the draw callback captures this local, so the request
        // sends this value.
        FieldingPositionType positionType = MyUserData.Instance.gachaDrawPositionType;
        var param = new GachaDrawConfirmWindow.Param(
            gachaNamaigV1,
            gachaConfirmMessageV2,
            positionType,
            () =>
            {
                // 有効なNextのIDを使用する
                GachaServiceGenerated.New().Draw(
                    gachaInfo.gachaData.id,
                    (int)positionType,
                    gachaDrawActionData != null ? (int?)gachaDrawActionData.id : null,
                    (userGameItems, userGifts, ballOdds, userGachaGroup, userGacha, gachaDrawAction, havingLimitMessage) =>
                    {
                        // Read before UpdateUserGacha overwrites the user record, so the draw
                        // scene can compare the count before and after.
                        var beforeDrawActionCount = gachaInfo.userGachaData.drawActionCount;
                        gachaInfo.UpdateUserGacha(userGacha, gachaDrawAction);

                        // データに矛盾がある
                        if (gachaInfo.CheckErrorData())
                        {
                            // The group record is left unchanged and onSuccess is not called when
                            // the updated gacha data is inconsistent.
                            SystemMessageManager.Instance.HandleError(Metadata.CreateError());
                            return;
                        }
                        gachaGroupInfo.UpdateUserGachaGroup(userGachaGroup);

                        // 演出シーンに送る情報を用意する
                        var gachaDrawParam = new GachaDrawScene.Param(
                            gachaGroupInfo, gachaInfo, userGameItems, userGifts, ballOdds, beforeDrawActionCount, havingLimitMessage);

                        // Hands the updated infos and the server's draw results to the caller,
                        // which shows the draw scene.
                        onSuccess(gachaDrawParam);

                    },
                    (metadata) =>
                    {
                        // IDが古かったらガチャ確認ダイアログを閉じて、ロードしなおす
                        if (metadata.error.errorId == ErrorData.ErrorId.GachaOutOfDate)
                        {
                            // An out-of-date reply shows the same dialog as a closed group, so the
                            // caller can reload; other errors go to the shared handler.
                            OpenOutOfDateErrorWindow(onOutOfDateError);
                            return;
                        }
                        SystemMessageManager.Instance.HandleError(metadata);
                    }
                );
            }
        );

        SceneManager.Instance.AddScene<GachaDrawConfirmWindow>(null, param, false);
    }

    /// <summary>
    /// Shows the out-of-date dialog and passes it a callback that calls onOutOfDateError when one
    /// was given.
    /// </summary>
    private void OpenOutOfDateErrorWindow(GachaProcess.DrawGachaOutOfDateErrorDelegate onOutOfDateError = null)
    {
        var dialogTitle = Localization.instance.Get("gacha_error_dialog_title");
        var dialogMessage = Localization.instance.Get("gacha_error_out_of_date_dialog_message");
        DialogWindow.Open(dialogTitle, dialogMessage, null, null, () =>
        {
            if (onOutOfDateError != null)
            {
                onOutOfDateError();
            }
        });
    }

    /// <summary>
    /// Gold groups get the detailed odds window when that function is enabled; every other case
    /// requests the plain odds and shows them as text in a dialog.
    /// </summary>
    public void OpenGachaOddsWindow(GachaGroupInfo gachaGroupInfo)
    {
        // 金ガチャは詳細オッズを表示する
        if (gachaGroupInfo.gachaGroup.gachaType == GachaGroupData.GachaType.Gold && ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Gacha_Group_Odds_Detail))
        {
            GachaServiceGenerated.New().GroupOddsDetail(gachaGroupInfo.gachaGroup.id, GachaGroupOddsWindow.Open, SystemMessageManager.Instance.HandleError);
        }
        else
        {
            GachaServiceGenerated.New().GroupOdds(gachaGroupInfo.gachaGroup.id, gachaGroupOddsList =>
            {
                DialogWindow.Open(Localization.instance.Get("gacha_top_odds_title"), CreateGachaOddsText(gachaGroupOddsList));
            }, SystemMessageManager.Instance.HandleError);
        }
    }

    /// <summary>
    /// Builds the odds text for every category. With more than one category, each gets its name as
    /// a header, its lines indented by one space and a blank line after it. With a single category
    /// there is no header and no indent. Sorts the lists it is given in place.
    /// </summary>
    private string CreateGachaOddsText(List<GachaGroupOddsData> gachaGroupOddsList)
    {
        // gachaOddsListを表示する
        var stringBuilder = new System.Text.StringBuilder();

        var isMultiple = 1 < gachaGroupOddsList.Count;
        var heading = isMultiple ? " " : string.Empty;

        gachaGroupOddsList.ExecuteSortByOrder();
        foreach (var gachaGroupOddsData in gachaGroupOddsList)
        {
            if (isMultiple)
            {
                stringBuilder.Append(gachaGroupOddsData.drawCategoryName);
                stringBuilder.Append("\n");
            }

            gachaGroupOddsData.gachaOddsList.ExecuteSortByOrder();
            foreach (var gachaOddsListData in gachaGroupOddsData.gachaOddsList)
            {
                stringBuilder.Append(heading);
                stringBuilder.Append("【");
                stringBuilder.Append(gachaOddsListData.name);
                stringBuilder.Append("】\n");
                // Each odds list is followed by any optional odds lists, each under its own name
                // and indent.
                stringBuilder.Append(CreateGachaOddsText(gachaOddsListData.oddsList, heading));
                stringBuilder.Append("\n");

                if (gachaOddsListData.optionalOddsList != null)
                {
                    gachaOddsListData.optionalOddsList.ExecuteSortByOrder();
                    foreach (var optionalOdds in gachaOddsListData.optionalOddsList)
                    {
                        stringBuilder.Append(heading);
                        stringBuilder.Append(optionalOdds.name);
                        stringBuilder.Append("\n");
                        stringBuilder.Append(CreateGachaOddsText(optionalOdds.oddsList, heading));
                        stringBuilder.Append("\n");
                    }
                }
            }

            if (isMultiple)
            {
                stringBuilder.Append("\n");
            }
        }


        return stringBuilder.ToString();
    }

    /// <summary>
    /// Renders one line per nonzero odds entry, highest grade first: the indent, nine cells and the
    /// percent text. Cells below the grade are filled stars and the rest are full-width spaces;
    /// e.g. grade 3 at "1.5" gives three stars, six full-width spaces and "1.5%". Grades above nine
    /// show nine stars. Sorts oddsList in place.
    /// </summary>
    private string CreateGachaOddsText(List<GachaOddsData> oddsList, string strIndent)
    {
        const int StarDefaultNum = 9;
        var stringBuilder = new System.Text.StringBuilder();

        oddsList.Sort((GachaOddsData a, GachaOddsData b) => {
            return b.gameItemGrade - a.gameItemGrade;
        });
        
        foreach (var gachaOddsData in oddsList)
        {
            // Entries at 0% are left out. The percent text must parse as a float in the invariant
            // culture, or Parse throws.
            if (float.Parse(gachaOddsData.percent, System.Globalization.CultureInfo.InvariantCulture) == 0f)
            {
                continue;
            }

            stringBuilder.Append(strIndent);

            for (int i = 0; i < StarDefaultNum; i++)
            {
                if (i < gachaOddsData.gameItemGrade)
                {
                    stringBuilder.Append("★");
                }
                else
                {
                    stringBuilder.Append("　");
                }
            }

            stringBuilder.Append(gachaOddsData.percent);
            stringBuilder.Append("%\n");
        }

        return stringBuilder.ToString();
    }

    public void BackScene(GachaGroupInfo gachaGroupInfo)
    {
        // When the previous main scene is one of the three gacha scenes, the group is passed back
        // so that scene can return to it; otherwise it goes back with no argument.
        var beforeMainSceneType = SceneManager.Instance.previousMainScene;

        if (beforeMainSceneType == typeof(GachaTopScene)
         || beforeMainSceneType == typeof(GachaSelectScene)
         || beforeMainSceneType == typeof(GachaDetailScene))
        {
            SceneManager.Instance.BackScene(gachaGroupInfo);
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }
}
