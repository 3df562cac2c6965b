/*
 * Abstract base for mini-game state. It resolves event master data and item counts from eventId,
 * and keeps two lists of timed cheers: team cheers and user cheers. For each list, a lookup by
 * type picks the enabled entry with the highest ratio, and an upsert replaces an entry by id or
 * appends it. Bonus and restart behaviour is exposed through virtual hooks whose defaults mean
 * "none". CanRestartMiniGame combines the mini-game type with those hooks. Members marked
 * JsonIgnore are left out when the state is serialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Models.State
{
    public abstract class MiniGameState : ResumableState
    {
        /// <summary>
        /// A null eventId means there is no event. GetEventData and GetEventItem then return null,
        /// the item amount is 0, and the Has*Cheer checks return false.
        /// </summary>
        public int? eventId;

        [Newtonsoft.Json.JsonIgnore]
        public bool restartMinigame = false;

        [Newtonsoft.Json.JsonIgnore]
        public abstract MiniGameInfo miniGame { get; }

        /// <summary>
        /// The player's own toggle. IsAmuletEnabled also requires at least one owned amulet.
        /// </summary>
        private bool _isAmuletEnabled = true;

        protected MiniGameState()
        {
        }

        [Newtonsoft.Json.JsonIgnore]
        public virtual PlayerAvatarAnimationData playerAvatarAnimationData
        {
            get {
                // Built fresh on every get from the main player with the Normal costume.
                return PlayerAvatarAnimationData.Create(MyUserData.Instance.mainPlayer, PlayerAvatarAnimationData.CostumeType.Normal);
            }
        }

        public virtual List<PlayerAvatarAnimationData> alliesAvatarAnimationData
        {
            // Null in the base class, so callers must handle null.
            get { return null; }
        }

        public EventLargeData GetEventData()
        {
            if(eventId == null) return null;
            return MasterDataManager.GetEvent((int)eventId);
        }

        /// <summary>
        /// 報酬量のアップを視覚的に知らせることのできる吹き出しの有無
        /// </summary>
        public virtual bool IsToShowBonusBalloon()
        {
            // Reads teamEventCheer only when HasEventCheer is true; a multiplier of 1 stands for
            // "no bonus".
            float cheerBonus     = HasEventCheer() ? teamEventCheer.ratio : 1f;  // 応援チャーム
            // miniGame must be non-null here, because its itemRatio is read directly.
            float amuletBonus    = miniGame.itemRatio;                           // アミュレット
            TeamEventCheerDetailData teamEventFevered = GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting);
            float teamEventCheerBonus = teamEventFevered != null ? teamEventFevered.ratio : 1f;                // 得点チャーム

            // Any multiplier above 1 shows the balloon. For example, cheer 1.0, amulet 1.0 and
            // fevered 1.5 give true; all three at 1.0 give false.
            bool isToShow = (cheerBonus > 1.0f || amuletBonus > 1.0f || teamEventCheerBonus > 1.0f );
            return isToShow;
        }

        public float GetChanceAmuletBonus()
        {
            // Returns 1.0 when there is no event or the event defines no chance amulet. Otherwise
            // it returns the ratio from the amulet item's ChanceBallAttrsData effect.
            EventItemLargeData item = GetEventItem(EventItemLargeData.Type.ChanceAmulet);
            if(item != null)
            {
                var itemData = MasterDataManager.GetItem(item.itemId);
                ChanceBallAttrsData ratio = itemData.GetItemEffect<ChanceBallAttrsData>(); 
                return ratio.ratio;
            }
            return 1.0f;
        }

        public int GetChanceAmuletAmount()
        {
            return GetEventItemAmount(EventItemLargeData.Type.ChanceAmulet);
        }

        public int GetTeamEventCheerAmount()
        {
            return GetEventItemAmount(EventItemLargeData.Type.EventCheer);
        }

        public bool IsAmuletEnabled
        {
            get
            {
                // For example, with the toggle on but 0 amulets owned, the result is still false.
                return _isAmuletEnabled && GetChanceAmuletAmount() > 0;
            }
            set
            {
                _isAmuletEnabled = value;
            }
        }

        public EventItemLargeData GetEventItem(EventItemLargeData.Type itemType)
        {
            if (eventId != null) {
                return MasterDataManager.GetEventItem((int)eventId, itemType);
            } else {
                return null;
            }
        }

        public int GetEventItemAmount(EventItemLargeData.Type itemType) 
        {
            var item = GetEventItem(itemType);
            if(item != null)
            {
                // The number of this event item's id that the player owns.
                return MyUserData.Instance.GetItemHavingAmount(item.itemId);
            }
            return 0;
        }

        #region Event Cheer (チーム得点チャーム)
        /// <summary>
        /// Has no JsonIgnore, so it is serialized together with the state.
        /// </summary>
        public List<TeamEventCheerDetailData> teamEventCheers { get; set;}

        [Newtonsoft.Json.JsonIgnore]
        public virtual TeamEventCheerDetailData teamEventCheer
        {
            get
            {
                // Recomputed on every get, so an expired cheer drops out without the list
                // changing.
                return GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer);
            }
        }

        public virtual TeamEventCheerDetailData GetCacheTeamEventCheer()
        {
            return teamEventCheer;
        }

        /// <summary>
        /// 効果のあるチーム得点チャーム情報
        /// noneならnullを返す
        /// </summary>
        public TeamEventCheerDetailData GetEnableTeamEventCheer(TeamEventCheerLargeData.Type type, bool ignoreExpiredAt = false)
        {
            // Keeps the best match seen so far. It stays null when the list is null, empty, or
            // holds no match.
            TeamEventCheerDetailData cache = null;

            if (teamEventCheers != null && teamEventCheers.Count > 0)
            {
                foreach (var data in teamEventCheers)
                {
                    if(data.type == type)
                    {
                        // With ignoreExpiredAt true, cheers that are no longer enabled also count.
                        if(ignoreExpiredAt || data.IsEnable())
                        {
                            if(cache == null)
                            {
                                cache = data;
                            }
                            else
                            {
                                // The strict comparison means ties keep the earlier entry. For
                                // example, ratios 1.5, 2.0, 2.0 select the first 2.0.
                                if (cache.ratio < data.ratio) {cache = data;}
                            }
                        }
                    }
                }
            }

            return cache;
        }

        public void AddOrUpdateTeamEventCheer(TeamEventCheerLargeData teamEventCheer)
        {
            TeamEventCheerDetailData detail = new TeamEventCheerDetailData();
            // Copies the large data into a detail object so it can be stored in teamEventCheers.
            detail.Merge(teamEventCheer);
            AddOrUpdateTeamEventCheerDetail(detail);
        }

        public void AddOrUpdateTeamEventCheerDetail(TeamEventCheerDetailData detailData)
        {
            if(teamEventCheers != null)
            {
                for (int i = 0; i < teamEventCheers.Count; i++) {
                    // Replacing the entry in place keeps the list order, and an id never appears
                    // twice.
                    if(teamEventCheers[i].id == detailData.id)
                    {
                        teamEventCheers[i] = detailData;
                        return;
                    }
                }
                teamEventCheers.Add(detailData);
            }
            else
            {
                // The list is created on first insert.
                teamEventCheers = new List<TeamEventCheerDetailData>();
                teamEventCheers.Add(detailData);
            }
        }
        
        /// <summary>
        /// 指定のイベントでチーム応援チャームアイテムを持っているか
        /// </summary>
        public virtual bool HasEventCheer(bool ignoreExpiredAt = false)
        {
            if(eventId != null)
            {
                // Returns false when the event defines no EventCheer item, even if matching cheers
                // are in the list.
                var itemHave = MasterDataManager.GetEventItem(eventId.Value, EventItemLargeData.Type.EventCheer);
                if(itemHave != null)
                {
                    var cheer = GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer, ignoreExpiredAt);
                    return (cheer != null);
                }
            }

            return false;
        }

        /// <summary>
        /// チーム応援チャームの乗数
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public virtual float eventCheerBonus
        {
            get
            {
                // In this base class, both HasEventCheer and teamEventCheer ignore expired cheers,
                // so teamEventCheer is non-null whenever the check passes.
                return HasEventCheer() ? teamEventCheer.ratio : 1.0f;
            }
        }
     
        #endregion
        
        #region UserEventCheer (ユーザイベントチャーム)
        /// <summary>
        /// Has no JsonIgnore, so it is serialized with the state.
        /// </summary>
        public List<UserEventCheerLargeData> userEventCheers { get; set;}
        
        /// <summary>
        /// 経験値UPチャーム
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public UserEventCheerLargeData userEventCheer
        {
            get
            {
                return GetEnableUserEventCheer(UserEventCheerLargeData.Type.ExperienceImprovement);
            }
        }

        public virtual UserEventCheerLargeData GetCacheUserEventCheer()
        {
            return userEventCheer;
        }

        /// <summary>
        /// 効果のあるユーザーイベントチャーム情報
        /// noneならnullを返す
        /// </summary>
        public UserEventCheerLargeData GetEnableUserEventCheer(UserEventCheerLargeData.Type type, bool ignoreExpiredAt = false)
        {
            // Same selection as GetEnableTeamEventCheer: the highest ratio among matching entries,
            // ties keep the earlier one, and null when nothing matches.
            UserEventCheerLargeData cache = null;

            if (userEventCheers != null && userEventCheers.Count > 0)
            {
                foreach (var data in userEventCheers)
                {
                    if(data.type == type)
                    {
                        if(ignoreExpiredAt || data.IsEnable())
                        {
                            if(cache == null)
                            {
                                cache = data;
                            }
                            else
                            {
                                if (cache.ratio < data.ratio) {cache = data;}
                            }
                        }
                    }
                }
            }

            return cache;
        }
        
        /// <summary>
        /// 指定のイベントで経験値UPチャームアイテムを持っているか
        /// </summary>
        public bool HasUserEventCheer(bool ignoreExpiredAt = false)
        {
            if(eventId != null)
            {
                // Requires the event to define an ExpUpCard item before any experience cheer
                // counts.
                var itemHave = MasterDataManager.GetEventItem(eventId.Value, EventItemLargeData.Type.ExpUpCard);
                if(itemHave != null)
                {
                    var cheer = GetEnableUserEventCheer(UserEventCheerLargeData.Type.ExperienceImprovement, ignoreExpiredAt);
                    return (cheer != null);
                }
            }

            return false;
        }
        
        public void AddOrUpdateUserEventCheer(UserEventCheerLargeData userEventCheer)
        {
            // Unlike the team-cheer upsert, this creates the list first and then applies the same
            // replace-by-id-or-append step.
            if(userEventCheers == null) userEventCheers = new List<UserEventCheerLargeData>();
            for (int i = 0; i < userEventCheers.Count; i++) {
                if(userEventCheers[i].id == userEventCheer.id)
                {
                    userEventCheers[i] = userEventCheer;
                    return;
                }
            }
            userEventCheers.Add(userEventCheer);
        }

        #endregion

        /// <summary>
        /// イベント： ボーナスみたいなものが割り込んでくる可能性のあるミニゲームかどうか
        /// e.g.流星: 突発defence or 突発encount
        /// </summary>
        public virtual bool IsEnableEventUniqueAdditionalBonus()
        {
            // The defaults for these bonus hooks mean "no extra bonus"; subclasses such as the
            // meteor state override them.
            return false;
        }

        /// <summary>
        /// イベント： 臨時ボーナスを得ているかどうか
        /// </summary>
        public virtual bool HasEventUniqueAdditionalBonus()
        {
            return false;
        }

        /// <summary>
        /// イベント: 臨時ボーナスの倍率を取得
        /// </summary>
        public virtual int GetEventUniqueAdditionalBonusValue()
        {
            return 0;
        }

        /// <summary>
        /// イベント： 臨時ボーナスの有効期限
        /// </summary>
        public virtual DateTime EventUniqueAdditionalBonusExpiredAt()
        {
            // The default expiry is simply the current time.
            return Beltelio.Util.DateTimeUtil.Now;
        }

        /// <summary>
        /// 必要スタミナ
        /// </summary>
        public virtual int needPhysical { get; set; }

        /// <summary>
        /// ミニゲームのレイド中のボスが撃破されたので、次のゲームはできない
        /// </summary>
        public virtual bool IsAfterMiniGameRivalDead()
        {
            return false;
        }

        /// <summary>
        /// リスタートが可能な種類のミニゲームかどうか
        /// </summary>
        public bool IsRestartableMiniGame()
        {
            // TeamShowdown, Corps and Duel are the only types that support a restart.
            if (miniGame != null && (
                miniGame.eventMinigameType == Const.EventMinigameType.TeamShowdown ||
                miniGame.eventMinigameType == Const.EventMinigameType.Corps ||
                miniGame.eventMinigameType == Const.EventMinigameType.Duel))
            {
                return true;
            }

            return false;
        }

        public bool CanRestartMiniGame()
        {
            if (miniGame != null) {
                // For TeamShowdown and Corps, a required re-entry or a defeated raid boss blocks
                // the restart. Duel checks only for re-entry. Every other type returns false.
                switch (miniGame.eventMinigameType) {
                case Const.EventMinigameType.TeamShowdown:
                case Const.EventMinigameType.Corps:
                    if (IsReentryRequired())  return false;
                    if (IsAfterMiniGameRivalDead()) {
                        return false;  /* ミニゲームのレイド中のボスが撃破されたので、次のゲームはできない */
                    }
                    return true;
                case Const.EventMinigameType.Duel:
                    if (IsReentryRequired()) return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ミニゲーム側で再入場（リスタートなど）が必要になった
        /// </summary>
        public virtual bool IsReentryRequired()
        {
            return false;
        }
    }
}
