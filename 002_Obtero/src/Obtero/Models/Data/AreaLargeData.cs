/*
 * JSON-mapped area record holding sort order, name, area type, ability types, stage id, optional
 * event and character settings, a line of dialogue, an id and a validity period. Three computed
 * properties read the nullable fields. hasCharacter needs both character values, isEvent needs an
 * event id, and eventData looks the event up in MasterDataManager.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;
using Obtero.Common;

namespace Obtero.Models.Data {
    [Serializable]
    public class AreaLargeData : AbstractEntity,
        IdentifiableEntity,
        TermEntity {
            /// <summary>
            /// The numbers match the values carried by the type field in JSON: 1 is Normal and 2 is
            /// Special.
            /// </summary>
            public enum AreaType {
                Normal = 1,
                Special = 2,
            }
        // 有効期間（開始）
        private System.DateTime _startAt;

        // 有効期間（終了）
        private System.DateTime _endAt;

        private int _id;

        // 並び順
        [JsonProperty("sort_order")]
        public  int  sortOrder;

        // 名称
        [JsonProperty("name")]
        public System.String name;

        // エリア属性
        [JsonProperty("type")]
        public AreaType type;

        // 能力の種類
        [JsonProperty("ability_types")]
        public  List<Const.AbilityType>  abilityTypes;

        // 対象ステージID
        [JsonProperty("stage_id")]
        public  int  stageId;

        // イベントID
        [JsonProperty("event_id")]
        public int? eventId;

        // キャラ種類
        [JsonProperty("character_type")]
        public int? characterType;


        // キャラID
        [JsonProperty("character_id")]
        public int? characterId;


        // セリフ
        [JsonProperty("serif")]
        public string serif;

        public AreaLargeData() {
        }

        // キャラ設定があるかどうか
        public bool hasCharacter {
            // An area with only one of characterId and characterType set counts as having no
            // character.
            get { return this.characterId.HasValue && this.characterType.HasValue; }
        }

        // イベントかどうか
        public bool isEvent {
            get { return this.eventId.HasValue; }
        }

        // イベントマスタ情報
        public EventLargeData eventData {
            get {
                if (this.eventId.HasValue) {
                    // Not cached: each read performs a new lookup, and the result is null whenever
                    // eventId is unset.
                    return MasterDataManager.GetEvent (this.eventId.Value);
                } else {
                    return null;
                }
            }
        }

        [JsonProperty("id")]
        public virtual int id {
            get { return this._id; }
            set { this._id = value; }
        }

        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("start_at")]
        public virtual System.DateTime startAt {
            get { return this._startAt; }
            set { this._startAt = value; }
        }

        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual System.DateTime endAt {
            get { return this._endAt; }
            set { this._endAt = value; }
        }

    }
}
