/*
 * Holds one team's corps raid enemy as read from JSON, with its id, level, remaining life, status,
 * expiry and speciality, and resolves the matching enemy, level, speciality and CorpsBossSerifData
 * records from MasterDataManager on first access, caching each. Derived values build on those
 * caches: maxLife comes from the level record, and the life rate, face status and remaining-time
 * text are computed from remainLife, maxLife and expiredAt against DateTimeUtil.Now.
 */
using Newtonsoft.Json;
using Beltelio;
using Obtero.Models.Data.Response;
using Beltelio.Util;
using Obtero.Common;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;
using UnityEngine;
using System;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamCorpsRaidEnemyData : AbstractEntity , IdentifiableLongEntity , DateModifiedAuditEntity
    {
		
		private long
			_id;
		
		private System.DateTime
			_createdAt,
			_updatedAt;

		/// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")     ]
public virtual long id
        {
            get { return this._id; }
			set { this._id = value; }
        }
		
		/// <summary>
        /// 作成日時
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("created_at")     ]
public virtual System.DateTime createdAt
        {
            get { return this._createdAt; }
			set { this._createdAt = value; }
        }
		
		/// <summary>
        /// 更新日時
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("updated_at")     ]
public virtual System.DateTime updatedAt
        {
            get { return this._updatedAt; }
			set { this._updatedAt = value; }
        }

        /// <summary>
        /// 体力の表示用の単位
        /// </summary>
        const int _lifeUnit = 5;

        /// <summary>コーアグ世代</summary>
        [JsonProperty("generation") ] public int generation;
        /// <summary>存在する敵</summary>
        [JsonProperty("corps_enemy_id")] public int corpsEnemyId;
        /// <summary> イベント状態 </summary>
        [JsonProperty("status") ] public CorpsEnemyData.Status    status;
        /// <summary> 敵レベル </summary>
        [JsonProperty("level") ] public int    level;
        /// <summary> 残り体力 </summary>
        [JsonProperty("remain_life") ] public int    remainLife;
        /// <summary> 有効期限 </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("expired_at")   ] public System.DateTime expiredAt;
        /// <summary>特性ID</summary>
        [JsonProperty("corps_enemy_speciality_id") ] public int    corpsEnemySpecialityId;

        /// <summary>
        /// These caches are filled by the lookup properties below and have no JSON key. They are
        /// never cleared, so each keeps its first value even if corpsEnemyId, level or
        /// corpsEnemySpecialityId change later.
        /// </summary>
        CorpsEnemyData _enemyData;
        CorpsEnemyLevelData _levelData;
        CorpsEnemySpecialityData _specialityData;


        /// <summary>
        /// These hold the serif records, one per CorpsBossSerifData type, each loaded on the first
        /// read of the matching string property.
        /// </summary>
        CorpsBossSerifData _waitSerif = null;
        CorpsBossSerifData _prepareBattleSerif = null;
        CorpsBossSerifData _timeUpSerif = null;

        /// <summary> 敵データ </summary>
        [JsonIgnore] public CorpsEnemyData enemyData
        {
            get
            {
                // A null result is not remembered, so a missing master entry is looked up again on
                // every access.
                if (_enemyData == null)
                {
                    _enemyData = MasterDataManager.GetCorpsEnemy(corpsEnemyId);
                }
                return _enemyData;
            }
        }
        /// <summary> 敵レベルデータ </summary>
        [JsonIgnore] public CorpsEnemyLevelData levelData
        {
            get
            {
                if ( _levelData == null ) 
                {
                    // The level record is keyed by the enemy's event id, this record's level and
                    // the enemy type, so it needs enemyData to resolve first.
                    _levelData = MasterDataManager.GetCorpsEnemyLevel( enemyData.eventId , level , enemyData.type );
                }
                return _levelData;
            }
        }
        /// <summary> 特性データ </summary>
        [JsonIgnore] public CorpsEnemySpecialityData specialityData
        {
            get
            {
                if ( _specialityData == null ) 
                {
                    _specialityData = MasterDataManager.GetCorpsSpeciality( corpsEnemySpecialityId );
                }
                return _specialityData;
            }
        }
        /// <summary> 敵種別 </summary>
        [JsonIgnore] public CorpsEnemyData.Type type
        {
            get
            {
                // type and name read enemyData directly, so they need a master entry for
                // corpsEnemyId.
                return enemyData.type;
            }
        }
        /// <summary> 名前 </summary>
        [JsonIgnore] public string name { get { return enemyData.name; } }
        /// <summary> 最大体力 </summary>
        [JsonIgnore] public int maxLife
        {
            get
            {
                // When no level record is found, an error is logged and 5000 is used, so the life
                // rate and face status still get a nonzero divisor.
                if ( levelData == null )
                {
                    Debug.LogError( "no level data" );
                    return 5000;
                }
                return levelData.life;
            }
        }
        /// <summary> ボスかどうか </summary>
        public bool IsBoss()
        {
            return enemyData.IsBoss();
        }
        /// <summary> 有効期限切れ判定 </summary>
        public bool IsExpired()
        {
            // The record counts as expired only once expiredAt is strictly earlier than
            // DateTimeUtil.Now; at the exact instant it still counts as live.
            return this.expiredAt < DateTimeUtil.Now;
        }
        /// <summary>残り時間</summary>
        public TimeSpan GetRemainTime()
        {
            var remainTime = TimeSpan.Zero;
            var now = DateTimeUtil.Now;
            // Returns zero at or after expiry instead of a negative span.
            if(now < this.expiredAt) {
               remainTime = this.expiredAt - now;
            }
            return remainTime;
        }

        /// <summary>
        /// 残り時間(テキスト) 
        /// </summary>
        public string GetRemainTimeText()
        {
            var remainTime = GetRemainTime();
            var zeroTS = new TimeSpan(0,0,0);
            if(remainTime < zeroTS) remainTime = zeroTS;

            // Minutes are total minutes once an hour or more remains, so 1 h 5 m 7 s shows as
            // 65:07 rather than 05:07; under an hour, 4 m 3 s shows as 04:03.
            return string.Format("{0:00}:{1:00}",
                ((60.0 <= remainTime.TotalMinutes) ? (int)remainTime.TotalMinutes : remainTime.Minutes),
                remainTime.Seconds);
        }
        /// <summary> 敵の残り体力の割合(1～0) </summary>
        public float GetRemainLifeRate()
        {
            // Full life returns exactly 1 without dividing.
            if ( remainLife == maxLife ) return 1f;

            float rate = (float)remainLife / (float)maxLife;
            // The rate never drops below 0.001, so zero or negative life still shows a sliver; for
            // remainLife 250 of 5000 it is 0.05.
            if ( rate < 0.001f ) rate = 0.001f;

            return rate;
        }
        /// <summary> 敵の顔のステータスを取得 </summary>
        public int GetFaceStatus()
        {
            // Splits maxLife into _lifeUnit (5) equal parts and counts the parts lost, rounding
            // the remaining parts up: with maxLife 5000 and remainLife 2500, 2.5 parts remain and
            // round to 3, so the face status is 2; full life gives 0 and zero life gives 5.
            float baseLife = maxLife / (float)_lifeUnit;
            float remainRate = remainLife / baseLife;
            int remainUnit = (int)System.Math.Ceiling( remainRate );
            return _lifeUnit - remainUnit; 
        }

        [JsonIgnore]
        public string waitSerif
        {
            get
            {
                // Each serif property loads its record once per type and returns an empty string
                // when the record or its text is missing, so callers never receive null.
                if ( _waitSerif == null )
                {
                   _waitSerif = MasterDataManager.GetCorpsBossSerif ( corpsEnemyId , CorpsBossSerifData.Type.Wait ); 
                }

                string stringSerif = string.Empty;
                if ( ( _waitSerif != null ) && ! string.IsNullOrEmpty( _waitSerif.serif ) )
                {
                    stringSerif = _waitSerif.serif;
                }
                return stringSerif;
            }
        }
        [JsonIgnore]
        public string prepareBattleSerif
        {
            get
            {
                if ( _prepareBattleSerif == null )
                {
                   _prepareBattleSerif = MasterDataManager.GetCorpsBossSerif ( corpsEnemyId , CorpsBossSerifData.Type.PrepareBattle ); 
                }

                string stringSerif = string.Empty;
                if ( ( _prepareBattleSerif != null ) && ! string.IsNullOrEmpty( _prepareBattleSerif.serif ) )
                {
                    stringSerif = _prepareBattleSerif.serif;
                }
                return stringSerif;
            }
        }
        [JsonIgnore]
        public string timeUpSerif
        {
            get
            {
                if ( _timeUpSerif == null )
                {
                   _timeUpSerif = MasterDataManager.GetCorpsBossSerif ( corpsEnemyId , CorpsBossSerifData.Type.TimeUp ); 
                }

                string stringSerif = string.Empty;
                if ( ( _timeUpSerif != null ) && ! string.IsNullOrEmpty( _timeUpSerif.serif ) )
                {
                    stringSerif = _timeUpSerif.serif;
                }
                return stringSerif;
            }
        }
    }
}
