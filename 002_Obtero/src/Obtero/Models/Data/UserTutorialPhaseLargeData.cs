/*
 * Holds a user's tutorial progress as read from JSON, with booleans and dates going through the
 * project's BoolConverter and DateTimeConverter. The isPassedGame flag has no JSON name and is
 * stored in Unity PlayerPrefs on the device instead, cached on the instance after the first read.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[Serializable]
	public class UserTutorialPhaseLargeData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity {
		[JsonProperty("id")]
		public virtual long id { get; set; }

		[JsonProperty("user_id")]
		public long userId;

		[JsonProperty("tutorial_phase_id")]
		public int tutorialPhaseId;

		[JsonProperty("tutorial_expansion_phase_id")]
		public int tutorialExpansionPhaseId;

		[JsonProperty("is_passed_gacha")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isPassedGacha;

		[JsonProperty("created_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime createdAt { get; set; }

		[JsonProperty("updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public virtual DateTime updatedAt { get; set; }

        /// <summary>
        /// Null until first read, so PlayerPrefs is queried at most once per instance, and not at
        /// all if the setter runs first.
        /// </summary>
        private bool? _isPassedGame;
        public bool isPassedGame
        {
            get
            {
                if (!_isPassedGame.HasValue)
                {
                    // A missing key reads as 0, so a device that never stored the flag reports
                    // false.
                    _isPassedGame = (PlayerPrefs.GetInt("kwt_tutorial_passed_game", 0) == 1);
                }
                return _isPassedGame.Value;
            }
            set
            {
                _isPassedGame = value;
                PlayerPrefs.SetInt("kwt_tutorial_passed_game", value ? 1 : 0);
                // Saving right away writes the flag out instead of waiting for Unity to flush
                // PlayerPrefs later.
                PlayerPrefs.Save();

            }
        }
	}
}
