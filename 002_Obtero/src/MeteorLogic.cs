/*
 * Runs the client side of a brick-breaking event mini-game that keeps a single MeteorState in
 * StateManager and syncs it with the server. Entry goes through Setup, then Enter, which rebuilds
 * state from resume data or starts fresh, calls the server, and reconciles boss status and drops
 * with the reply. During play, drops sit in currentDrops, move to collectedDrops when a request is
 * built, are grouped per brick mk, and leave collectedDrops only after the server confirms their
 * mks. The static isRequestedSupply flag keeps background collect requests from overlapping.
 * Normal drops are always sent before boss drops, and each request is capped at
 * sendableMaxBrickCount bricks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Obtero;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;
using Beltelio.Util;
using System;
using System.Linq;

/// <summary>
/// Holds no instance state. Every member is static and reads or writes the shared MeteorState
/// through GetState, so calls from any scene see the same data.
/// </summary>
public class MeteorLogic
{

    /// <summary>
    /// Receives the Metadata that carries the error when a request or client-side check fails.
    /// </summary>
    public delegate void FailureDelegate(Metadata meta);

    /// <summary>
    /// beforePoint is the BP total taken before the request is sent, so callers can compare it with
    /// the new total. destroyedBrickNumbers holds the mks the server accepted. isSkip is true, with
    /// beforePoint 0 and a null list, when no request was sent at all.
    /// </summary>
    public delegate void SuccessCollect(long beforePoint, bool reinitRequired,
                                        List<long> destroyedBrickNumbers, bool isSkip);

    public delegate void SuccessDelegate();

    /// <summary>
    /// Receives the refill ball id to refill once stamina is enough for that ball's needPhysical.
    /// </summary>
    public delegate void OnRefillBallAfterRecoveryPhysical(int refillBallId);

    /// <summary>
    /// Set true just before a collect request is sent and reset in both its success and failure
    /// callbacks. While it is set, any Supply or BossSupply call with showLoading false returns at
    /// once with isSkip true, so background collects never overlap. Calls that show loading ignore
    /// the flag.
    /// </summary>
    public static bool isRequestedSupply = false;

    /// <summary>
    /// The event id is written both to the state (as a nullable) and to its miniGame part, because
    /// Enter and every request read state.eventId while the mini-game data keeps its own copy.
    /// </summary>
    public static void Setup(int eventId, PlayerLargeData playerData)
    {
        MeteorState state = MeteorLogic.GetState();
        state.eventId = new int?(eventId);
        state.miniGame.eventId = eventId;
        state.player = playerData;
    }

    /// <summary>
    /// Creates and registers an empty MeteorState on first use, so callers never get null. Because
    /// StateManager.Clear discards it, the next call after Clear makes a fresh state.
    /// </summary>
    public static MeteorState GetState()
    {
        MeteorState meteorState = StateManager.Instance.GetState<MeteorState>();
        if (meteorState == null)
        {
            meteorState = new MeteorState();
            StateManager.Instance.SetState(meteorState);
        }
        return meteorState;
    }

    /// <summary>
    /// Empties the whole StateManager, not only the meteor state.
    /// </summary>
    public static void Clear()
    {
        StateManager.Instance.Clear();
    }

    /// <summary>
    /// Without an error the resume data is always deleted. With an error it is deleted only when
    /// the error's actionType is ApplicationDecide; any other action type keeps the save so play
    /// can resume later.
    /// </summary>
    public static void DeleteResumeData(ErrorData error = null)
    {
        if (error == null || error.actionType == ErrorData.ActionType.ApplicationDecide)
        {
            MeteorState.DeleteResumeData();
        }
    }

    /// <summary>
    /// A null previous scene, or one that is this meteor scene itself, goes back to MyPage. A
    /// previous practice selection opens it again on the Special area with a reset list. Any other
    /// scene uses the scene manager's normal back step. State is cleared first on every path.
    /// </summary>
    public static void BackScene()
    {
        Type previousMainScene = SceneManager.Instance.previousMainScene;
        if (previousMainScene == null || previousMainScene == typeof(MeteorScene))
        {
            MeteorLogic.Clear();
            SceneManager.Instance.ChangeScene<MyPageScene>(null, true);
        }
        else if (previousMainScene == typeof(PracticeSelectScene))
        {
            MeteorLogic.Clear();
            PracticeListScene.SceneParam sceneParam = new PracticeListScene.SceneParam();
            sceneParam.areaType = new AreaLargeData.AreaType?(AreaLargeData.AreaType.Special);
            sceneParam.isResetList = true;
            SceneManager.Instance.ChangeScene<PracticeSelectScene>(sceneParam, true);
        }
        else
        {
            MeteorLogic.Clear();
            SceneManager.Instance.BackScene();
        }
    }

    /// <summary>
    /// Returns true after raising an InvalidClientData error (sent without an error report) when
    /// the state is flagged as needing client data, so the caller can stop.
    /// </summary>
    public static bool CheckRequiredClientData()
    {
        MeteorState state = MeteorLogic.GetState();
        if (state.requiredClientData)
        {
            Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.InvalidClientData);
            metadata.errorReportRequired = false;
            SystemMessageManager.Instance.HandleError(metadata);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false when there is no error or the error id is not one of the three listed, so
    /// HandleError can pass it on to the generic handler. For event expired, event under
    /// maintenance or mini-game expired, it opens an OK dialog whose button first collects every
    /// pending drop and only then leaves the scene, so earned drops are reported before exit.
    /// </summary>
    public static bool CheckError(Metadata meta)
    {
        if (meta.error == null)
        {
            return false;
        }

        Action action = null;
        switch (meta.error.errorId)
        {
            case ErrorData.ErrorId.EventOutOfDate:
            case ErrorData.ErrorId.EventUnderMaintenance:
            case ErrorData.ErrorId.MiniGameExpired:
                action = delegate
                {
                    MeteorLogic.CollectAllDrops(delegate
                    {
                        MeteorLogic.BackScene();
                    });
                };
                break;
            default:
                return false;
        }

        SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("error_title"), meta.message, SystemMessageManager.DialogButtonType.Ok, action, SeId.Button, SystemMessageManager.DialogButtonType.None, null, SeId.Button, null, null);
        return true;
    }

    public static void HandleError(Metadata meta)
    {
        if (!MeteorLogic.CheckError(meta))
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    /// <summary>
    /// Loads the saved state and, when it passes the checks, replaces everything in StateManager
    /// with it. The saved state takes the current eventId only when it has none of its own. It
    /// always takes the current player when one is set, then playerId is derived from that player.
    /// Returns false when there is no save or the save is discarded.
    /// </summary>
    public static bool RestoreStateFromResumeData()
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorState meteorState = MeteorState.RestoreFromResumeData();
        if (meteorState == null)
        {
            Debug.Log("State無法被Resume作用");
            return false;
        }

        // A save of a different event is discarded, expired or not, so the event entered is the one played.
        if (meteorState.eventId != null && state.eventId != null && meteorState.eventId.Value != state.eventId.Value)
        {
            MeteorState.DeleteResumeData();
            Debug.Log("以前的咚的情報被完整移除了");
            return false;
        }
        if (meteorState.eventId == null && state.eventId != null)
        {
            meteorState.eventId = state.eventId;
        }
        if (state.player != null)
        {
            meteorState.player = state.player;
        }
        if (meteorState.player != null)
        {
            meteorState.playerId = new long?(meteorState.player.id);
        }
        // Clear runs before SetState so the freshly restored object becomes the only registered
        // state. Holders of the old object from GetState must fetch it again, as Enter does.
        StateManager.Instance.Clear();
        StateManager.Instance.SetState(meteorState);
        // Registers the state type with the mini-game helper.
        MiniGameHelper.SetMinigameStateType(typeof(MeteorState));
        return true;
    }

    /// <summary>
    /// Three paths lead to the server call. A successful resume is checked against expiredAt. A
    /// failed resume starts fresh from the API data. isResumeData false keeps the current state as
    /// it is. All three then pass the same eventId/playerId check. onFailure may be null and is
    /// then skipped.
    /// </summary>
    public static void Enter(bool isResumeData, SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        if (isResumeData)
        {
            if (MeteorLogic.RestoreStateFromResumeData())
            {
                Debug.Log("Init With ResumeData");
                // Must fetch again because RestoreStateFromResumeData put a new object into
                // StateManager, and the local variable still points at the old one.
                state = MeteorLogic.GetState();
                // Expiry is checked on the client only for restored saves, and the expired save is
                // deleted so it won't be tried again.
                if (DateTimeUtil.Now >= state.expiredAt)
                {
                    MeteorLogic.DeleteResumeData(null);
                    MeteorLogic.Clear();
                    if (onFailure != null)
                    {
                        Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.EventOutOfDate);
                        onFailure(metadata);
                    }
                    return;
                }
            }
            else
            {
                Debug.Log("Init With API");
                // A fresh start has no playerId yet, so it is derived from the player Setup
                // stored.
                if (state.player != null)
                {
                    state.playerId = new long?(state.player.id);
                }
                if (state.eventId == null || state.playerId == null)
                {
                    MeteorLogic.DeleteResumeData(null);
                    MeteorLogic.Clear();
                    Metadata apiInitError = Metadata.CreateError(ErrorData.ErrorId.ClientError);
                    if (onFailure != null)
                    {
                        onFailure(apiInitError);
                    }
                    return;
                }

                if (state.GetEventData() != null)
                {
                    // On a fresh start the expiry is the event's end time. Without event data,
                    // expiredAt stays at whatever the new state holds.
                    state.expiredAt = state.GetEventData().endAt;
                }
                // Saving the initial resume data here means a crash before the first sync can
                // still resume. The two flags ask the server to treat this as a re-entry with
                // sync, and they are cleared only after Enter succeeds.
                state.SaveResumeInitialData();
                state.reentryRequired = true;
                state.nextEnterWithSync = true;
            }
        }

        // Also catches restored saves that lack an event or player id. The case is reported, the
        // save deleted and the state cleared, so the bad save can't loop on the next entry.
        if (state.eventId == null || state.playerId == null)
        {
            ErrorServiceGenerated errorServiceGenerated = ErrorServiceGenerated.New();
            errorServiceGenerated.Report("invalid user resume data : eventId has value =" + state.eventId.HasValue + ", playerId has value =" + state.playerId.HasValue, null, "invalid user resume data : eventId has value =" + state.eventId.HasValue + ", playerId has value =" + state.playerId.HasValue, null, null, new long?(MyUserData.Instance.id), delegate
            {
            }, delegate(Metadata metadata)
            {
            });
            MeteorLogic.DeleteResumeData(null);
            MeteorLogic.Clear();
            Metadata invalidResumeError = Metadata.CreateError(ErrorData.ErrorId.ClientError);
            if (onFailure != null)
            {
                onFailure(invalidResumeError);
            }
            return;
        }

        MeteorServiceGenerated meteorServiceGenerated = MeteorServiceGenerated.New();
        // On success the server reply is expected to be in state.meteorInfo already, since the
        // callback reads it without taking arguments.
        meteorServiceGenerated.Enter(state.eventId.Value, state.playerId.Value, state.reentryRequired, state.nextEnterWithSync, delegate
        {
            state.reentryRequired = false;
            state.nextEnterWithSync = false;
            // Game status must agree with whether a user boss exists. A boss with Default status
            // becomes BossDefault, and BossDefault with no boss becomes Default. Each mismatch is
            // reported, and the server's boss data is the one kept.
            if (state.meteorInfo.boss.userBoss != null && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default)
            {
                state.meteorInfo.meteorGameStatus = MeteorInfo.MeteorGameStatus.BossDefault;
                ErrorServiceGenerated serverBossErrorService = ErrorServiceGenerated.New();
                serverBossErrorService.Report("invalid game status : user boss only server", null, "invalid game status : user boss only server", null, null, new long?(MyUserData.Instance.id), delegate
                {
                }, delegate(Metadata metadata)
                {
                });
            }
            else if (state.meteorInfo.boss.userBoss == null && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault)
            {
                state.meteorInfo.meteorGameStatus = MeteorInfo.MeteorGameStatus.Default;
                ErrorServiceGenerated clientBossErrorService = ErrorServiceGenerated.New();
                clientBossErrorService.Report("invalid game status : user boss only client", null, "invalid game status : user boss only client", null, null, new long?(MyUserData.Instance.id), delegate
                {
                }, delegate(Metadata metadata)
                {
                });
            }
            // Drops that do not fit the mode are collected and then removed from both lists. In
            // Default mode boss drops go; in BossDefault mode normal drops go. For example, 3
            // normal and 2 boss drops in BossDefault leave only the 2 boss drops and report
            // "remove drops count:3".
            if (state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default || state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault)
            {
                List<MeteorDropData> list = new List<MeteorDropData>();
                // Items are gathered into a separate list first, because removing from
                // currentDrops or collectedDrops while looping over them would break the
                // enumeration.
                foreach (MeteorDropData currentDrop in state.meteorInfo.currentDrops)
                {
                    if ((currentDrop.IsBossDrop() && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default) || (!currentDrop.IsBossDrop() && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault))
                    {
                        list.Add(currentDrop);
                    }
                }
                foreach (MeteorDropData collectedDrop in state.meteorInfo.collectedDrops)
                {
                    if ((collectedDrop.IsBossDrop() && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.Default) || (!collectedDrop.IsBossDrop() && state.meteorInfo.meteorGameStatus == MeteorInfo.MeteorGameStatus.BossDefault))
                    {
                        list.Add(collectedDrop);
                    }
                }
                if (list.Count > 0)
                {
                    foreach (MeteorDropData item in list)
                    {
                        state.meteorInfo.currentDrops.Remove(item);
                        state.meteorInfo.collectedDrops.Remove(item);
                    }
                    Debug.Log("已同步:" + state.meteorInfo.currentDrops.Count + "," + state.meteorInfo.collectedDrops.Count);
                    ErrorServiceGenerated dropErrorService = ErrorServiceGenerated.New();
                    dropErrorService.Report("invalid drop datas", null, string.Format("remove drops count:{0}", list.Count), null, null, new long?(MyUserData.Instance.id), delegate
                    {
                    }, delegate(Metadata metadata)
                    {
                    });
                }
            }
            if (onSuccess != null)
            {
                onSuccess();
            }
        }, delegate(Metadata meta)
        {
            if (onFailure != null)
            {
                onFailure(meta);
            }
        });
    }

    public static bool IsBossMeteorAppeared()
    {
        MeteorState state = MeteorLogic.GetState();
        // True only when boss info exists and holds a user boss. Whether the fight has started is
        // not checked.
        return state.meteorInfo.boss != null && state.meteorInfo.boss.userBoss != null;
    }

    /// <summary>
    /// Sends the current result and the drops that are ready, to the boss service when a boss has
    /// appeared and to the normal service otherwise. The boss call adds its token and remaining
    /// life. Building the result also moves currentDrops into collectedDrops.
    /// </summary>
    public static void UpdateInfo(bool showLoading, SuccessDelegate onSuccess, FailureDelegate onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
        if (MeteorLogic.IsBossMeteorAppeared())
        {
            // Requires eventId to be set and onSuccess/onFailure to be non-null; the wrappers call
            // them directly.
            MeteorBossServiceGenerated.New().UpdateInfo(meteorResultWithDestoryedBricks, state.meteorInfo.boss.token, state.meteorInfo.boss.userBoss.remainLife, state.eventId.Value, showLoading, delegate
            {
                onSuccess();
            }, delegate(Metadata meta)
            {
                onFailure(meta);
            });
        }
        else
        {
            MeteorServiceGenerated.New().UpdateInfo(meteorResultWithDestoryedBricks, state.eventId.Value, showLoading, delegate
            {
                onSuccess();
            }, delegate(Metadata meta)
            {
                onFailure(meta);
            });
        }
    }

    /// <summary>
    /// Routed the same way as UpdateInfo. The eventId parameter is not used; the state's eventId is
    /// sent instead.
    /// </summary>
    public static void RefillChance(int eventId, MeteorServiceGenerated.OnSuccessRefillChanceBall onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
        if (MeteorLogic.IsBossMeteorAppeared())
        {
            MeteorBossServiceGenerated.New().RefillChanceBall(meteorResultWithDestoryedBricks, state.meteorInfo.boss.token, state.meteorInfo.boss.userBoss.remainLife, state.eventId.Value, delegate
            {
                onSuccess();
            }, delegate(Metadata meta)
            {
                onFailure(meta);
            });
        }
        else
        {
            MeteorServiceGenerated.New().RefillChanceBall(meteorResultWithDestoryedBricks, state.eventId.Value, delegate
            {
                onSuccess();
            }, delegate(Metadata meta)
            {
                onFailure(meta);
            });
        }
    }

    /// <summary>
    /// Always goes to the normal service, even while a boss is present; MeteorBossConsumeItem is
    /// the boss version. The eventId parameter is not read.
    /// </summary>
    public static void ConsumeItem(int eventId, int itemId, MeteorServiceGenerated.OnSuccessConsumeItem onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
        MeteorServiceGenerated.New().ConsumeItem(meteorResultWithDestoryedBricks, state.eventId.Value, itemId, delegate(object cardResult)
        {
            onSuccess(cardResult);
        }, delegate(Metadata meta)
        {
            onFailure(meta);
        });
    }

    /// <summary>
    /// Reads the boss token and userBoss remaining life without null checks, so it expects a boss
    /// to have appeared.
    /// </summary>
    public static void MeteorBossConsumeItem(int eventId, int itemId, MeteorBossServiceGenerated.OnSuccessConsumeItem onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
        MeteorBossServiceGenerated.New().ConsumeItem(meteorResultWithDestoryedBricks, state.meteorInfo.boss.token, state.meteorInfo.boss.userBoss.remainLife, state.eventId.Value, itemId, delegate(object cardResult)
        {
            onSuccess(cardResult);
        }, delegate(Metadata meta)
        {
            onFailure(meta);
        });
    }

    public static void OpenHelpWindow(bool isShowButton, BaseHelpWindow.CompleteDelegate onClose = null)
    {
        MeteorHelpWindow.Open(isShowButton, onClose);
    }

    public static void OpenRefillWindow(MeteorRefillBallWindow.OnSelect onSelect, MeteorRefillBallWindow.OnCloseWindow onClose = null)
    {
        MeteorRefillBallWindow.Open(onSelect, onClose);
    }

    /// <summary>
    /// With an eventId the call goes through the normal service. Without one, onFailure gets a
    /// ClientError right away and no request is made.
    /// </summary>
    public static void RefillBall(int rifillBallId, MeteorServiceGenerated.OnSuccessRefillBall onSuccess, AbstractService.OnFailure onFailure)
    {
        int? eventId = MeteorLogic.GetState().eventId;
        if (eventId != null)
        {
            MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
            MeteorServiceGenerated.New().RefillBall(meteorResultWithDestoryedBricks, eventId.Value, rifillBallId, onSuccess, onFailure);
            return;
        }
        onFailure(Metadata.CreateError(ErrorData.ErrorId.ClientError));
    }

    /// <summary>
    /// With no eventId this returns without calling either callback. It reads the boss token and
    /// userBoss life directly, so a boss must be present.
    /// </summary>
    public static void MeteorBossRefillBall(int rifillBallId, MeteorBossServiceGenerated.OnSuccessRefillBall onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        if (state.eventId != null)
        {
            MeteorResultData meteorResultWithDestoryedBricks = MeteorLogic.GetMeteorResultWithDestoryedBricks();
            MeteorBossServiceGenerated.New().RefillBall(meteorResultWithDestoryedBricks, state.meteorInfo.boss.token, state.meteorInfo.boss.userBoss.remainLife, state.eventId.Value, rifillBallId, onSuccess, onFailure);
        }
    }

    public static void OpenRefillBallSuccessDialog(MeteorRefillBallData refillBallData)
    {
        MeteorRefillBallCompleteWindow.Open(refillBallData);
    }

    /// <summary>
    /// The refill path is on only with a positive ball id and a callback, which also picks the
    /// combined recover-and-refill title. Using an item recovers stamina through RecoveryPysical.
    /// Other items opens the drink locker. Shop opens the event shop when recovery items are
    /// listed, otherwise the drink shop.
    /// </summary>
    public static void OpenRecoveryPhysicalWindow(OnRefillBallAfterRecoveryPhysical onRefillBall, int refillBallId)
    {
        bool withRefill = refillBallId > 0 && onRefillBall != null;
        string text = (!withRefill) ? Localization.instance.Get("recovery_physical_window_title") : Localization.instance.Get("meteor_recover_physical_window_title_recover_and_refill");
        RecoveryPhysicalWindow.Open(text, delegate(RecoveryPhysicalWindow.ButtonType button, object obj)
        {
            switch (button)
            {
                case RecoveryPhysicalWindow.ButtonType.UseItem:
                    // The window is expected to pass the chosen item id as obj for UseItem; it is
                    // cast straight to int.
                    MeteorLogic.RecoveryPysical((int)obj, refillBallId, onRefillBall);
                    break;
                case RecoveryPhysicalWindow.ButtonType.OtherItem:
                    LockerOtherScene.OpenOther(ItemListSceneBase.ListType.Drink);
                    break;
                case RecoveryPhysicalWindow.ButtonType.Shop:
                {
                    List<ShopItemDataEntity> allShopItems = MasterDataManager.GetAllShopItems(ItemData.Category.RecoveryItem, true);
                    if (allShopItems != null && allShopItems.Count > 0)
                    {
                        ShopOtherScene.OpenEvent();
                    }
                    else
                    {
                        ShopOtherScene.OpenOther(ItemListSceneBase.ListType.Drink);
                    }
                    break;
                }
            }
        }, SpriteNameUtil.ColorType.Blue, delegate
        {
            // In the window's final callback, stamina is checked against the ball's needPhysical
            // again, so a refill happens only when enough stamina is left. For example, with
            // needPhysical 10 and physical 12 the refill runs; with 8 it does nothing.
            int physical = MyUserData.Instance.physical;
            MeteorRefillBallData meteorRefillBall = MasterDataManager.GetMeteorRefillBall(refillBallId);
            if (meteorRefillBall != null && physical >= meteorRefillBall.needPhysical && onRefillBall != null)
            {
                onRefillBall(refillBallId);
            }
        });
    }

    /// <summary>
    /// Consumes exactly one recovery item. When the new stamina covers the chosen ball's cost, the
    /// refill runs instead of the success dialog. Otherwise, and also when refillBallId doesn't
    /// match a ball, the result dialog is shown.
    /// </summary>
    public static void RecoveryPysical(int recovryItemId, int refillBallId, OnRefillBallAfterRecoveryPhysical onRefillBall)
    {
        LockerServiceGenerated.New().RecoveryItemConsume(recovryItemId, new int?(1), delegate(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem)
        {
            int physical = user.physical;
            MeteorRefillBallData meteorRefillBall = MasterDataManager.GetMeteorRefillBall(refillBallId);
            if (meteorRefillBall != null && physical >= meteorRefillBall.needPhysical && onRefillBall != null)
            {
                onRefillBall(refillBallId);
            }
            else
            {
                MeteorLogic.OpenRecoveryPhysicalSuccessDialog(user, player, userItem);
            }
        }, new AbstractService.OnFailure(MeteorLogic.OnFailureRecoveryPhysical));
    }

    /// <summary>
    /// Always shows the amount still held. The stamina row and the recovery message are added only
    /// when the item restores stamina, using the stamina values now in MyUserData. When the refill
    /// window is open, closing this dialog refreshes its stamina display.
    /// </summary>
    private static void OpenRecoveryPhysicalSuccessDialog(UserLargeData user, PlayerLargeData player, UserItemLargeData userItem)
    {
        RecoveryItemEffectData recoverItemEffect = userItem.item.GetRecoverItemEffect();
        ItemParameterDialogWindow.WindowParam param = new ItemParameterDialogWindow.WindowParam(SpriteNameUtil.ColorType.Blue);
        param.item = userItem.item;
        param.windowTitle = Localization.instance.Get("item_use_complete_title");
        List<ItemParameterDialogWindow.DictionaryParam> dictionaryParams = param.dictionaryParams;
        ItemParameterDialogWindow.DictionaryParam dictionaryParam = new ItemParameterDialogWindow.DictionaryParam();
        dictionaryParam.titleText = Localization.instance.Get("having_amount");
        dictionaryParam.valueText = userItem.havingAmount.ToString();
        dictionaryParam.parameterType = ItemParameterDialogWindow.ParameterType.None;
        dictionaryParams.Add(dictionaryParam);
        if (recoverItemEffect.physical > 0)
        {
            MyUserData instance = MyUserData.Instance;
            dictionaryParam = new ItemParameterDialogWindow.DictionaryParam();
            dictionaryParam.titleText = Localization.instance.Get("physical");
            dictionaryParam.valueText = string.Format("{0}/{1}", instance.physical, instance.maxPhysical);
            dictionaryParam.parameterType = ItemParameterDialogWindow.ParameterType.Physical;
            ItemParameterDialogWindow.DictionaryParam item = dictionaryParam;
            param.message = Localization.instance.Get("item_use_recovery_physical_complete_message");
            param.dictionaryParams.Add(item);
        }
        MeteorRefillBallWindow scene = SceneManager.Instance.GetScene<MeteorRefillBallWindow>();
        if (scene != null)
        {
            param.onCloseWindow = new Action(scene.UpdatePhysical);
        }
        SceneManager.Instance.AddScene<ItemParameterDialogWindow>(null, param, false);
    }

    /// <summary>
    /// Errors with DialogAlert or ApplicationDecide action types show a plain closable dialog and
    /// leave the scene as it is. Any other error goes to the system handler.
    /// </summary>
    private static void OnFailureRecoveryPhysical(Metadata meta)
    {
        if ((meta.error != null && meta.error.actionType == ErrorData.ActionType.DialogAlert) || (meta.error != null && meta.error.actionType == ErrorData.ActionType.ApplicationDecide))
        {
            DialogWindow.Open(Localization.instance.Get("error_title"), meta.message, new Button.ButtonParams("btn_txt_close_blue", null, SeId.Button, false, null, "btn_l_priority", null, null), null, delegate()
            {
            }, false, null, SpriteNameUtil.ColorType.Blue);
        }
        else
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }

    /// <summary>
    /// Returns null and records nothing when no ability type is set. Otherwise the new drop, which
    /// carries the current ability type, is appended to currentDrops and sent with the next
    /// request.
    /// </summary>
    public static MeteorDropData CreateDropItem(long mk, bool isInUserFever, float? cheerRatio, int playerNum, MeteorData.MeteorSubType meteorType, MeteorDropData.Type dropType, int point, int value, int rawPoint)
    {
        if (MeteorLogic.GetState().abilityType == null)
        {
            return null;
        }
        MeteorDropData meteorDropData = new MeteorDropData(mk, isInUserFever, cheerRatio, playerNum, meteorType, dropType, point, value, MeteorLogic.GetState().abilityType.Value, rawPoint);
        MeteorLogic.GetState().meteorInfo.currentDrops.Add(meteorDropData);
        return meteorDropData;
    }

    /// <summary>
    /// Collects repeatedly until no drop is left, since each request sends at most
    /// sendableMaxBrickCount bricks. If a round is skipped because boss drops are held back, the
    /// loop stops there and completes.
    /// </summary>
    public static void CollectAllDrops(SuccessDelegate onComplete)
    {
        // meteorInfo is captured once, so every recursive round uses the same info object.
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        if (meteorInfo.HasDrop())
        {
            MeteorLogic.CollectDrops(delegate(long beforePoint, bool reinitRequired, List<long> destroyedBrickNumbers, bool isSkip)
            {
                if (destroyedBrickNumbers != null)
                {
                    // Removes the accepted mks at once, before deciding whether to loop, so
                    // HasDrop reflects what is still unsent. Supply removes them again after this
                    // callback, which then finds nothing.
                    meteorInfo.collectedDrops.RemoveAll((MeteorDropData m) => destroyedBrickNumbers.Exists((long n) => m != null && n == m.mk));
                }
                if (!isSkip && meteorInfo.HasDrop())
                {
                    MeteorLogic.CollectAllDrops(onComplete);
                }
                else if (onComplete != null)
                {
                    onComplete();
                }
            }, delegate(Metadata meta)
            {
                // A failure stops the loop and onComplete is never called; the error goes to the
                // system handler.
                SystemMessageManager.Instance.HandleError(meta);
            }, true);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Works out, without changing any state, which drops every brick on the board would give, for
    /// the boss lottery request. Each brick gives up to two drops: a BP drop when the lottery has a
    /// bonus, and one typed by sub type. Drops with the same mk are merged into one entry. Requires
    /// abilityType to be set.
    /// </summary>
    public static List<DestroyedMeteorBrickData> GetReservedDestoryedMeteorDataList()
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        List<MeteorBrickData> currentBricks = meteorInfo.currentBricks;
        MeteorInfo.CurrentShotStatus shotStatus = meteorInfo.shotStatus;
        List<MeteorDropData> list = new List<MeteorDropData>();
        using (List<MeteorBrickData>.Enumerator brickEnumerator = currentBricks.GetEnumerator())
        {
            while (brickEnumerator.MoveNext())
            {
                MeteorBrickData meteorBrickData = brickEnumerator.Current;
                MeteorDropData meteorDropData = null;
                MeteorDrawnLotsData lotsData = meteorBrickData.GetLotsData(shotStatus.isInUserFever);
                MeteorData.MeteorSubType meteorSubType = meteorBrickData.GetMeteorSubType(shotStatus.isInUserFever);
                // The bonus is multiplied by the cheer and item ratios only when each is above 1,
                // then rounded up. For example, bonus 3 with cheer 2 and item ratio 1.25 gives
                // 3×2×1.25 = 7.5, sent as 8; the raw 3 is kept as rawPoint.
                if (lotsData.bonusPoint > 0)
                {
                    float scaledBonus = (float)lotsData.bonusPoint;
                    if (shotStatus.cheerRatio != null)
                    {
                        int? shotCheerRatio = shotStatus.cheerRatio;
                        float? cheerRatioValue = (shotCheerRatio == null) ? null : new float?((float)shotCheerRatio.GetValueOrDefault());
                        if (cheerRatioValue != null && cheerRatioValue.GetValueOrDefault() > 1f)
                        {
                            scaledBonus *= shotStatus.cheerRatio.Value;
                        }
                    }
                    if (shotStatus.itemRatio != null)
                    {
                        float? itemRatio = shotStatus.itemRatio;
                        if (itemRatio != null && itemRatio.GetValueOrDefault() > 1f)
                        {
                            scaledBonus *= shotStatus.itemRatio.Value;
                        }
                    }
                    int value = Mathf.CeilToInt(scaledBonus);
                    long mk = meteorBrickData.mk;
                    bool isInUserFever = shotStatus.isInUserFever;
                    int? cheerRatio = shotStatus.cheerRatio;
                    float? bonusDropCheerRatio = (cheerRatio == null) ? null : new float?((float)cheerRatio.GetValueOrDefault());
                    meteorDropData = new MeteorDropData(mk, isInUserFever, bonusDropCheerRatio, shotStatus.friendNum, meteorSubType, MeteorDropData.Type.BP, value, 0, state.abilityType.Value, lotsData.bonusPoint);
                    list.Add(meteorDropData);
                }
                MeteorDropData.Type type = MeteorDropData.Type.None;
                int value2 = 0;
                // Only the drop matching the brick's sub type counts, and only with a positive
                // amount. For Goods the value is the item id, not a count. Any other sub type adds
                // no typed drop.
                switch (meteorSubType)
                {
                    case MeteorData.MeteorSubType.Ability:
                        if (lotsData.ability > 0)
                        {
                            type = MeteorDropData.Type.Ability;
                            value2 = lotsData.ability;
                        }
                        break;
                    case MeteorData.MeteorSubType.Ball:
                        if (lotsData.ball > 0)
                        {
                            type = MeteorDropData.Type.Ball;
                            value2 = lotsData.ball;
                        }
                        break;
                    case MeteorData.MeteorSubType.Coin:
                        if (lotsData.coin > 0)
                        {
                            type = MeteorDropData.Type.Coin;
                            value2 = lotsData.coin;
                        }
                        break;
                    case MeteorData.MeteorSubType.Goods:
                        if (lotsData.item != null && lotsData.item.id > 0)
                        {
                            type = MeteorDropData.Type.Goods;
                            value2 = lotsData.item.id;
                        }
                        break;
                }
                if (type != MeteorDropData.Type.None)
                {
                    long mk = meteorBrickData.mk;
                    bool isInUserFever = shotStatus.isInUserFever;
                    int? cheerRatio = shotStatus.cheerRatio;
                    float? subTypeDropCheerRatio = (cheerRatio == null) ? null : new float?((float)cheerRatio.GetValueOrDefault());
                    meteorDropData = new MeteorDropData(mk, isInUserFever, subTypeDropCheerRatio, shotStatus.friendNum, meteorSubType, type, 0, value2, state.abilityType.Value, 0);
                    list.Add(meteorDropData);
                }
            }
        }
        // Merges per mk with a linear Find, so each brick appears once and SetData adds both of
        // its drops to that entry.
        List<DestroyedMeteorBrickData> destroyedBricks = new List<DestroyedMeteorBrickData>();
        if (list.Count > 0)
        {
            using (List<MeteorDropData>.Enumerator dropEnumerator = list.GetEnumerator())
            {
                while (dropEnumerator.MoveNext())
                {
                    MeteorDropData drop = dropEnumerator.Current;
                    DestroyedMeteorBrickData destroyedMeteorBrickData = destroyedBricks.Find((DestroyedMeteorBrickData m) => m.mk == drop.mk);
                    if (destroyedMeteorBrickData == null)
                    {
                        destroyedMeteorBrickData = new DestroyedMeteorBrickData();
                        destroyedBricks.Add(destroyedMeteorBrickData);
                    }
                    destroyedMeteorBrickData.SetData(drop);
                }
            }
        }
        return destroyedBricks;
    }

    /// <summary>
    /// Side effect: moves currentDrops into collectedDrops before filtering, so drops are taken out
    /// of currentDrops even when only boss drops exist. Returns null when there are no normal
    /// drops. Nothing is removed from collectedDrops here.
    /// </summary>
    public static List<DestroyedMeteorBrickData> GetNormalCollectedDrops()
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        List<MeteorDropData> currentDrops = meteorInfo.currentDrops;
        foreach (MeteorDropData item in currentDrops)
        {
            meteorInfo.collectedDrops.Add(item);
        }
        currentDrops.Clear();
        List<DestroyedMeteorBrickData> list = null;
        if (meteorInfo.collectedDrops.Count > 0)
        {
            using (List<MeteorDropData>.Enumerator dropEnumerator = meteorInfo.collectedDrops.GetEnumerator())
            {
                while (dropEnumerator.MoveNext())
                {
                    MeteorDropData drop = dropEnumerator.Current;
                    if (!drop.IsBossDrop())
                    {
                        if (list == null)
                        {
                            list = new List<DestroyedMeteorBrickData>();
                        }
                        DestroyedMeteorBrickData destroyedMeteorBrickData = list.Find((DestroyedMeteorBrickData m) => m.mk == drop.mk);
                        if (destroyedMeteorBrickData == null)
                        {
                            destroyedMeteorBrickData = new DestroyedMeteorBrickData();
                            list.Add(destroyedMeteorBrickData);
                        }
                        destroyedMeteorBrickData.SetData(drop);
                    }
                }
            }
        }
        // Capped to the first sendableMaxBrickCount groups in collectedDrops order. For example,
        // 30 bricks with a limit of 20 sends the first 20, and the other 10 stay for a later
        // request.
        if (list != null && list.Count > meteorInfo.sendableMaxBrickCount)
        {
            list = list.GetRange(0, meteorInfo.sendableMaxBrickCount);
        }
        return list;
    }

    /// <summary>
    /// Mirrors GetNormalCollectedDrops but keeps only boss drops. It has the same move of
    /// currentDrops into collectedDrops, the same null result when there are none, and the same
    /// cap.
    /// </summary>
    public static List<DestroyedMeteorBrickData> GetBossCollectedDrops()
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        List<MeteorDropData> currentDrops = meteorInfo.currentDrops;
        foreach (MeteorDropData item in currentDrops)
        {
            meteorInfo.collectedDrops.Add(item);
        }
        currentDrops.Clear();
        List<DestroyedMeteorBrickData> list = null;
        if (meteorInfo.collectedDrops.Count > 0)
        {
            using (List<MeteorDropData>.Enumerator dropEnumerator = meteorInfo.collectedDrops.GetEnumerator())
            {
                while (dropEnumerator.MoveNext())
                {
                    MeteorDropData drop = dropEnumerator.Current;
                    if (drop.IsBossDrop())
                    {
                        if (list == null)
                        {
                            list = new List<DestroyedMeteorBrickData>();
                        }
                        DestroyedMeteorBrickData destroyedMeteorBrickData = list.Find((DestroyedMeteorBrickData m) => m.mk == drop.mk);
                        if (destroyedMeteorBrickData == null)
                        {
                            destroyedMeteorBrickData = new DestroyedMeteorBrickData();
                            list.Add(destroyedMeteorBrickData);
                        }
                        destroyedMeteorBrickData.SetData(drop);
                    }
                }
            }
        }
        if (list != null && list.Count > meteorInfo.sendableMaxBrickCount)
        {
            list = list.GetRange(0, meteorInfo.sendableMaxBrickCount);
        }
        return list;
    }

    /// <summary>
    /// Moves pending drops into collectedDrops and splits them per mk into normal and boss groups.
    /// Normal drops win: boss drops are sent only when no normal drop is left. With no drops at
    /// all, Supply still runs with an empty list, so the current result is synced.
    /// </summary>
    public static void CollectDrops(SuccessCollect onCompleteCollect, FailureDelegate onFailure, bool showLoading)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        List<MeteorDropData> currentDrops = meteorInfo.currentDrops;
        foreach (MeteorDropData item in currentDrops)
        {
            meteorInfo.collectedDrops.Add(item);
        }
        currentDrops.Clear();
        List<DestroyedMeteorBrickData> list = null;
        List<DestroyedMeteorBrickData> bossBricks = null;
        if (meteorInfo.collectedDrops.Count > 0)
        {
            using (List<MeteorDropData>.Enumerator dropEnumerator = meteorInfo.collectedDrops.GetEnumerator())
            {
                while (dropEnumerator.MoveNext())
                {
                    MeteorDropData drop = dropEnumerator.Current;
                    if (drop.IsBossDrop())
                    {
                        if (bossBricks == null)
                        {
                            bossBricks = new List<DestroyedMeteorBrickData>();
                        }
                        DestroyedMeteorBrickData bossBrick = bossBricks.Find((DestroyedMeteorBrickData m) => m.mk == drop.mk);
                        if (bossBrick == null)
                        {
                            bossBrick = new DestroyedMeteorBrickData();
                            bossBricks.Add(bossBrick);
                        }
                        bossBrick.SetData(drop);
                    }
                    else
                    {
                        if (list == null)
                        {
                            list = new List<DestroyedMeteorBrickData>();
                        }
                        DestroyedMeteorBrickData normalBrick = list.Find((DestroyedMeteorBrickData m) => m.mk == drop.mk);
                        if (normalBrick == null)
                        {
                            normalBrick = new DestroyedMeteorBrickData();
                            list.Add(normalBrick);
                        }
                        normalBrick.SetData(drop);
                    }
                }
            }
        }
        if (list != null)
        {
            MeteorLogic.Supply(onCompleteCollect, onFailure, showLoading, list);
        }
        else if (bossBricks != null)
        {
            // While the boss is alive but its fight has not started, boss drops are held back. The
            // callback reports isSkip so CollectAllDrops stops instead of looping on drops it
            // can't send.
            if (meteorInfo.boss != null && meteorInfo.boss.userBoss != null && !meteorInfo.isBossStarted)
            {
                Debug.Log("不會讓頭目明明還存活的情況下讓玩家搶先回收");
                onCompleteCollect(0L, false, null, true);
                return;
            }
            MeteorLogic.BossSupply(onCompleteCollect, onFailure, showLoading, bossBricks);
        }
        else
        {
            MeteorLogic.Supply(onCompleteCollect, onFailure, showLoading, null);
        }
    }

    /// <summary>
    /// Sends up to sendableMaxBrickCount bricks to the normal collect service. The server's
    /// accepted mks are removed from collectedDrops only after success, so failed or skipped drops
    /// stay for a retry. Requires eventId to be set.
    /// </summary>
    public static void Supply(SuccessCollect onCompleteCollect, FailureDelegate onFailure, bool showLoading, List<DestroyedMeteorBrickData> destroyedMeteorBricks = null)
    {
        if (!showLoading && MeteorLogic.isRequestedSupply)
        {
            onCompleteCollect(0L, false, null, true);
            return;
        }
        MeteorState state = MeteorLogic.GetState();
        MeteorResultData sendData = MeteorLogic.GetMeteorResult();
        MeteorInfo info = state.meteorInfo;
        // Lists larger than the limit are cut again here, because callers such as CollectDrops
        // pass uncapped lists.
        if (destroyedMeteorBricks != null && destroyedMeteorBricks.Count <= info.sendableMaxBrickCount)
        {
            sendData.destroyedMeteorBricks = destroyedMeteorBricks;
        }
        else if (destroyedMeteorBricks != null && destroyedMeteorBricks.Count > info.sendableMaxBrickCount)
        {
            sendData.destroyedMeteorBricks = destroyedMeteorBricks.GetRange(0, info.sendableMaxBrickCount);
        }
        else
        {
            sendData.destroyedMeteorBricks = new List<DestroyedMeteorBrickData>();
        }
        Debug.Log("RequestBricksCount:" + sendData.destroyedMeteorBricks.Count);
        // A brick's friend count is added to its point in place, on the same objects in the
        // caller's list. For example, point 10 with friend 3 is sent as 13. A null point stays
        // null.
        foreach (DestroyedMeteorBrickData destroyedMeteorBrickData in sendData.destroyedMeteorBricks)
        {
            if (destroyedMeteorBrickData.friend > 0)
            {
                DestroyedMeteorBrickData boostedBrick = destroyedMeteorBrickData;
                int? oldPoint = boostedBrick.point;
                int? newPoint = (oldPoint == null) ? null : new int?(oldPoint.GetValueOrDefault() + destroyedMeteorBrickData.friend);
                boostedBrick.point = newPoint;
            }
        }
        MeteorLogic.isRequestedSupply = true;
        // Taken before the request so the callback can report the BP total as it was before this
        // collect.
        long beforePoint = state.meteorInfo.GetTotalPoint(EventPointType.BP);
        MeteorServiceGenerated meteorServiceGenerated = MeteorServiceGenerated.New();
        meteorServiceGenerated.Collect(sendData, state.eventId.Value, showLoading, delegate(List<long> mks, bool reinitRequired)
        {
            info.lastCollectMetadata = null;
            StringBuilder stringBuilder = new StringBuilder();
            for (int brickIndex = 0; brickIndex < sendData.destroyedMeteorBricks.Count; brickIndex++)
            {
                DestroyedMeteorBrickData brick = sendData.destroyedMeteorBricks[brickIndex];
                // Find returns 0 when an mk is missing, so any sent mk the server did not return
                // is added to a comma list, which is stored as a MeteorInvalidMkClientError in
                // lastCollectMetadata. This assumes real mks are positive.
                if (mks.Find((long m) => m == brick.mk) <= 0L)
                {
                    stringBuilder.Append(brick.mk.ToString() + ",");
                }
            }
            if (!string.IsNullOrEmpty(stringBuilder.ToString()))
            {
                info.lastCollectMetadata = Metadata.CreateError(ErrorData.ErrorId.MeteorInvalidMkClientError);
                if (info.lastCollectMetadata.error != null)
                {
                    info.lastCollectMetadata.error.message = stringBuilder.ToString();
                }
            }
            if (onCompleteCollect != null)
            {
                // The callback runs before the local removal, so during the callback
                // collectedDrops still holds the accepted drops unless the callback removes them
                // itself.
                onCompleteCollect(beforePoint, reinitRequired, mks, false);
            }
            if (mks != null)
            {
                info.collectedDrops.RemoveAll((MeteorDropData m) => mks.Exists((long n) => m != null && n == m.mk));
            }
            MeteorLogic.isRequestedSupply = false;
        }, delegate(Metadata meta)
        {
            // The failure is kept in lastCollectMetadata, and the flag is cleared so the next
            // background collect can go ahead.
            info.lastCollectMetadata = meta;
            if (onFailure != null)
            {
                onFailure(meta);
            }
            MeteorLogic.isRequestedSupply = false;
        });
    }

    /// <summary>
    /// Same flow as Supply but through the boss service, with the boss token and the remaining
    /// life, which is 0 when no user boss exists. reinitRequired is always reported as false. Drops
    /// with invalid mks are not logged here. info.boss must not be null.
    /// </summary>
    public static void BossSupply(SuccessCollect onCompleteCollect, FailureDelegate onFailure, bool showLoading, List<DestroyedMeteorBrickData> destroyedMeteorBricks = null)
    {
        if (!showLoading && MeteorLogic.isRequestedSupply)
        {
            onCompleteCollect(0L, false, null, true);
            return;
        }
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo info = state.meteorInfo;
        MeteorResultData sendData = MeteorLogic.GetMeteorResult();
        if (destroyedMeteorBricks != null && destroyedMeteorBricks.Count <= info.sendableMaxBrickCount)
        {
            sendData.destroyedMeteorBricks = destroyedMeteorBricks;
        }
        else if (destroyedMeteorBricks != null && destroyedMeteorBricks.Count > info.sendableMaxBrickCount)
        {
            sendData.destroyedMeteorBricks = destroyedMeteorBricks.GetRange(0, info.sendableMaxBrickCount);
        }
        else
        {
            sendData.destroyedMeteorBricks = new List<DestroyedMeteorBrickData>();
        }
        Debug.Log("RequestBricksCount:" + sendData.destroyedMeteorBricks.Count);
        foreach (DestroyedMeteorBrickData destroyedMeteorBrickData in sendData.destroyedMeteorBricks)
        {
            if (destroyedMeteorBrickData.friend > 0)
            {
                DestroyedMeteorBrickData boostedBrick = destroyedMeteorBrickData;
                int? oldPoint = boostedBrick.point;
                int? newPoint = (oldPoint == null) ? null : new int?(oldPoint.GetValueOrDefault() + destroyedMeteorBrickData.friend);
                boostedBrick.point = newPoint;
            }
        }
        MeteorLogic.isRequestedSupply = true;
        long beforePoint = state.meteorInfo.GetTotalPoint(EventPointType.BP);
        MeteorBossServiceGenerated meteorBossServiceGenerated = MeteorBossServiceGenerated.New();
        meteorBossServiceGenerated.Collect(sendData, info.boss.token, (info.boss.userBoss == null) ? 0 : info.boss.userBoss.remainLife, state.eventId.Value, showLoading, delegate(List<long> mks)
        {
            info.lastCollectMetadata = null;
            if (onCompleteCollect != null)
            {
                onCompleteCollect(beforePoint, false, mks, false);
            }
            if (mks != null)
            {
                // Fetches the state again instead of using info, so the removal reaches whatever
                // state is registered when the reply comes.
                MeteorLogic.GetState().meteorInfo.collectedDrops.RemoveAll((MeteorDropData m) => mks.Exists((long n) => m != null && n == m.mk));
            }
            MeteorLogic.isRequestedSupply = false;
        }, delegate(Metadata meta)
        {
            info.lastCollectMetadata = meta;
            if (onFailure != null)
            {
                onFailure(meta);
            }
            MeteorLogic.isRequestedSupply = false;
        });
    }

    /// <summary>
    /// Snapshot of the run with no destroyed bricks attached. A missing ability type is sent as
    /// None and a missing fever as point 0. The fever expiry text is sent only after fever has
    /// started, otherwise null.
    /// </summary>
    public static MeteorResultData GetMeteorResult()
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        MeteorResultData meteorResult = new MeteorResultData
        {
            abilityType = (int)((state.abilityType == null) ? AbilityType.None : state.abilityType.Value),
            currentUserEventFeverPoint = ((meteorInfo.userEventFeverPoint == null) ? 0 : meteorInfo.userEventFeverPoint.point),
            totalConsumedBall = meteorInfo.totalConsumeCount,
            userEventFeverExpireAt = ((meteorInfo.userEventFeverPoint == null || !meteorInfo.isStartedFever) ? null : meteorInfo.userEventFeverPoint.GetExpiredAtText()),
            clearBonus = meteorInfo.currentClearBonus,
            chanceCount = meteorInfo.chanceCount
        };
        // validMks lists every non-null board brick first, then every non-null supply brick, so
        // the server can check which mks still exist.
        meteorResult.validMks = new List<long>();
        for (int i = 0; i < meteorInfo.currentBricks.Count; i++)
        {
            MeteorBrickData boardBrick = meteorInfo.currentBricks[i];
            if (boardBrick != null)
            {
                meteorResult.validMks.Add(boardBrick.mk);
            }
        }
        for (int j = 0; j < meteorInfo.supplyBricks.Count; j++)
        {
            MeteorBrickData supplyBrick = meteorInfo.supplyBricks[j];
            if (supplyBrick != null)
            {
                meteorResult.validMks.Add(supplyBrick.mk);
            }
        }
        return meteorResult;
    }

    /// <summary>
    /// Boss drops are attached only while a user boss exists and its fight has started; otherwise
    /// normal drops are. An empty list takes the place of null, so the server always gets a list.
    /// Both helpers also move currentDrops into collectedDrops.
    /// </summary>
    public static MeteorResultData GetMeteorResultWithDestoryedBricks()
    {
        MeteorInfo meteorInfo = MeteorLogic.GetState().meteorInfo;
        MeteorResultData meteorResult = MeteorLogic.GetMeteorResult();
        if (meteorInfo.boss != null && meteorInfo.boss.userBoss != null && meteorInfo.isBossStarted)
        {
            meteorResult.destroyedMeteorBricks = MeteorLogic.GetBossCollectedDrops();
        }
        else
        {
            meteorResult.destroyedMeteorBricks = MeteorLogic.GetNormalCollectedDrops();
        }
        if (meteorResult.destroyedMeteorBricks == null)
        {
            meteorResult.destroyedMeteorBricks = new List<DestroyedMeteorBrickData>();
        }
        return meteorResult;
    }

    /// <summary>
    /// Sends the normal drops ready so far together with what the current board would drop. The
    /// clear bonus comes from the initial constants and is zeroed when the board would drop
    /// nothing. Fever expiry is sent as an empty string, not null, when fever has not started.
    /// </summary>
    public static void BossLots(int lotCount, MeteorBossServiceGenerated.OnSuccessLot onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        MeteorResultData meteorResult = MeteorLogic.GetMeteorResult();
        meteorResult.destroyedMeteorBricks = MeteorLogic.GetNormalCollectedDrops();
        if (meteorResult.destroyedMeteorBricks == null)
        {
            meteorResult.destroyedMeteorBricks = new List<DestroyedMeteorBrickData>();
        }
        List<DestroyedMeteorBrickData> reservedDestoryedMeteorDataList = MeteorLogic.GetReservedDestoryedMeteorDataList();
        meteorResult.clearBonus = meteorInfo.meteorInitialConsts.clearBonus;
        if (reservedDestoryedMeteorDataList == null || reservedDestoryedMeteorDataList.Count == 0)
        {
            meteorResult.clearBonus = 0;
        }
        MeteorBossServiceGenerated.New().Lot(meteorResult, MeteorLogic.GetState().eventId.Value, lotCount, (meteorInfo.userEventFeverPoint == null) ? 0 : meteorInfo.userEventFeverPoint.point, (meteorInfo.userEventFeverPoint == null || !meteorInfo.isStartedFever) ? string.Empty : meteorInfo.userEventFeverPoint.GetExpiredAtText(), reservedDestoryedMeteorDataList, onSuccess, onFailure);
    }

    /// <summary>
    /// Needs boss info with a token and an eventId; both are read without checks.
    /// </summary>
    public static void BossStart(MeteorBossServiceGenerated.OnSuccessStart onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        MeteorBossInfo boss = meteorInfo.boss;
        MeteorBossServiceGenerated.New().Start(MeteorLogic.GetState().eventId.Value, boss.token, onSuccess, onFailure);
    }

    /// <summary>
    /// Sends the boss drops ready so far, or an empty list, with the boss token. Remaining life is
    /// sent as 0 when the user boss is already gone.
    /// </summary>
    public static void BossComplete(MeteorBossServiceGenerated.OnSuccessComplete onSuccess, AbstractService.OnFailure onFailure)
    {
        MeteorState state = MeteorLogic.GetState();
        MeteorInfo meteorInfo = state.meteorInfo;
        MeteorBossInfo boss = meteorInfo.boss;
        MeteorResultData meteorResult = MeteorLogic.GetMeteorResult();
        meteorResult.destroyedMeteorBricks = MeteorLogic.GetBossCollectedDrops();
        if (meteorResult.destroyedMeteorBricks == null)
        {
            meteorResult.destroyedMeteorBricks = new List<DestroyedMeteorBrickData>();
        }
        MeteorBossServiceGenerated.New().Complete(meteorResult, boss.token, (meteorInfo.boss.userBoss == null) ? 0 : meteorInfo.boss.userBoss.remainLife, state.eventId.Value, onSuccess, onFailure);
    }
}
