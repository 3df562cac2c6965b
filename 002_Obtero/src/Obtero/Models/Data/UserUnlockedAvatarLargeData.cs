/*
 * Represents one avatar the user has unlocked, keyed by avatarId, and lets shared sorting code
 * handle it through SortItemDataEntity. Only GetSortUniqueId returns record data. The other sort
 * keys return fixed values, so sorting by them leaves these entries tied. The JsonIgnore
 * properties look up the avatar's master record and the user's player for that avatar on each
 * access.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class UserUnlockedAvatarLargeData : AbstractEntity, IdentifiableLongEntity, SortItemDataEntity {
		[JsonProperty("id")]
		public virtual long id { get; set; }

		[Obsolete]
		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("avatar_id")]
		public int avatarId;

		[Obsolete]
		[JsonProperty("is_received")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isReceived;

		public long GetSortUniqueId() {
			return this.id;
		}

		public string GetSortName() {
			return string.Empty;
		}

		public int GetSortPrice() {
			return 0;
		}

		public int GetSortAmount() {
			return 0;
		}

		public int GetSortPower() {
			return 0;
		}

		public int GetSortMeet() {
			return 0;
		}

		public int GetSortRun() {
			return 0;
		}

		public int GetSortFielding() {
			return 0;
		}
		
		public int GetSortVelocity() {
			return 0;
		}

		public int GetSortControl() {
			return 0;
		}

		public int GetSortBreakingBall() {
			return 0;
		}

		public int GetSortGrade() {
			return 0;
		}

		public int GetSortExperiencePoint() {
			return 0;
		}
		
		public int GetSortSkillNormal() {
			return 0;
		}
		
		public int GetSortSkillActive() {
			return 0;
		}

		public DateTime GetSortDate() {
			// Returns the current time on every call, so this key changes between calls and is not
			// taken from the record.
			return DateTime.Now;
		}
		
		public int GetSortSkillLevel() {
			return 0;
		}
		
		public int GetSortPersonality() {
			return 0;
		}

		public int GetSortWeather() {
			return 0;
		}

		[JsonIgnore]
		public PlayerLargeData player { get {
			// Searches MyUserData.Instance.players in order on every access; the first player
			// whose avatarId matches wins, and null comes back if none does.
			return MyUserData.Instance.players.Find(
				delegate (PlayerLargeData m) {
					return m.avatarId == this.avatarId;
				}
			);
		}}
		
		[JsonIgnore]
		public long playerId { get {
			// Reads player once for the check and again for the id, so the search runs twice; 0 is
			// returned when no player matches.
			if (this.player != null) {
				return this.player.id;
			}
			return 0;
		}}
		
		[JsonIgnore]
		public AvatarData avatar { get { return MasterDataManager.GetAvatar(this.avatarId); } }

	}
}
