/*
 * Represents a user's stack of one skill book as an inventory item. Counts and the removal league
 * come from JSON, while name, grade, personality, skill level and sale coin come from the
 * SkillBookData master, looked up by skillBookId and cached. The sort overrides pass these values
 * to UserItemBase sorting, and canSell consults MyUserData's lock state. GetDisableReason checks,
 * in a fixed order, whether the book can be set on a given player.
 */
using System;
using System.Collections.Generic;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserSkillBookData : UserItemBase, IdentifiableLongEntity, DateModifiedAuditEntity
    {
        /// <summary>
        /// クライアント側に持たせる使用不可理由
        /// </summary>
        public enum DisableReason
        {
            /// <summary>
            /// None is 0, and the rest follow implicitly as 1 to 4, from InvalidLeague to
            /// Personality.
            /// </summary>
            None = 0,
            InvalidLeague,
            LevelLimit,
            Position,
            Personality,
        }

        public UserSkillBookData()
        {
        }

        [JsonProperty("skill_book_id")]
        public int skillBookId;

        [JsonProperty("having_amount")]
        public int havingAmount;

        [JsonProperty("removed_league_id")]
        public int removedLeagueId;

        /// <summary>
        /// Copies only the base item fields. skillBookId, havingAmount, removedLeagueId and the
        /// cached master keep their current values.
        /// </summary>
        public virtual void Merge(UserItemBase data)
        {
            id = data.id;
            createdAt = data.createdAt;
            updatedAt = data.updatedAt;
            userId = data.userId;
            isEquipped = data.isEquipped;
        }

        public override string GetSortName()
        {
            if (master != null)
            {
                return master.name;
            }

            return string.Empty;
        }

        public override int GetSortGrade()
        {
            return this.grade;
        }

        public override int GetSortAmount()
        {
            return this.havingAmount;
        }

        public override DateTime GetSortDate()
        {
            return this.createdAt;
        }

        public override int GetSortSkillLevel()
        {
            return this.skillLevel;
        }

        public override int GetSortPersonality()
        {
            return this.personalityId;
        }

        [JsonIgnore]
        public override int masterId => this.skillBookId;

        [JsonIgnore]
        public override ItemBase masterData => this.master;

        private SkillBookData _master;

        /// <summary>
        /// Cached after the first non-null lookup. A missing entry is looked up again on each read,
        /// and the cache is not reset if skillBookId changes.
        /// </summary>
        [JsonIgnore]
        public SkillBookData master
        {
            get
            {
                if (_master == null)
                {
                    _master = MasterDataManager.GetSkillBookData(skillBookId);
                }

                return _master;
            }
        }

        /// <summary>
        /// Sellable only when the base rule allows it and the book is not locked. The whole stack
        /// is offered, since canSellAmount is havingAmount.
        /// </summary>
        [JsonIgnore]
        public override bool canSell
        {
            get { return base.canSell && !(this.isLocked); }
        }

        /// <summary>
        /// 売却額
        /// </summary>
        public override int GetSaleCoin()
        {
            return this.master.saleCoin;
        }

        /// <summary>
        /// 売却可能数
        /// </summary>
        [JsonIgnore]
        public override int canSellAmount
        {
            get { return this.havingAmount; }
        }

        public int personalityId
        {
            get
            {
                if (this.master != null)
                {
                    return this.master.personalityId;
                }

                return 0;
            }
        }

        public int grade
        {
            get
            {
                if (this.master != null)
                {
                    return this.master.grade;
                }

                return 0;
            }
        }

        public int skillLevel
        {
            get
            {
                if (this.master != null)
                {
                    // A null skill level is read as 0.
                    return MasterDataManager.GetSkillData(this.master.skillId).level.GetValueOrDefault();
                }

                return 0;
            }
        }

        /// <summary>
        /// はめれない理由
        /// </summary>
        public DisableReason GetDisableReason(PlayerLargeData playerData)
        {
            // Checks run in the order personality, position, level limit, league, and the first
            // failure is returned. A null playerData skips all checks and returns None.
            bool canPersonalitySet = false;
            if (playerData != null)
            {
                // The personality check passes when the book has personalityId 0 or less, or the
                // player lacks avatar personality data; otherwise an avatar id must match.
                // Example: book 3 with avatar ids 1 and 3 passes, but with 1 and 2 it returns
                // Personality.
                if (this.personalityId > 0 && playerData.avatar != null && playerData.avatar.personalityIds != null)
                {
                    foreach (int personalityId in playerData.avatar.personalityIds)
                    {
                        if (this.personalityId == personalityId)
                        {
                            // 性格一致
                            canPersonalitySet = true;
                            break;
                        }
                    }
                }
                else
                {
                    canPersonalitySet = true;
                }

                if (canPersonalitySet == false)
                {
                    return DisableReason.Personality;
                }

                SkillBookSeriesData bookSeries = this.master.GetSeriesData();
                if (!bookSeries.playerType.CanUse(playerData.fieldingPositionType))
                {
                    return DisableReason.Position;
                }

                // Applies only when the player already has a skill from this series. If that skill
                // has no next level, LevelLimit is returned.
                PlayerSkillData skillData = playerData.GetPlayerSkillBySeries(this.master.skillBookSeriesId);
                if (skillData != null)
                {
                    SkillData nextSkillData = MasterDataManager.GetNextLevelSkillData(skillData.skillId);
                    if (nextSkillData == null)
                    {
                        return DisableReason.LevelLimit;
                    }
                }

                // Example: removedLeagueId 5 with current league id 4 returns InvalidLeague, while
                // league id 5 or higher passes.
                if (this.removedLeagueId > MyUserData.Instance.league.id)
                {
                    return DisableReason.InvalidLeague;
                }
            }

            return DisableReason.None;
        }

        /// <summary>
        /// Asks MyUserData on every read whether this item's id is locked.
        /// </summary>
        [JsonIgnore]
        public bool isLocked => MyUserData.Instance.IsLockedUserSkillBook(id);
    }
}
