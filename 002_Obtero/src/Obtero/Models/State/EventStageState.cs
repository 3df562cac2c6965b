/*
 * Shared state for event stage mini games: the game phase, the selected player and ability, the
 * rank-up check and the team fever timer. Player and ability are read through initialData, which
 * each subclass provides, and both are marked JsonIgnore on these properties.
 */
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Common;
using UnityEngine;

namespace Obtero.Models.State
{
    public abstract class EventStageState : MiniGameState
    {
        public const string defaultRemainingTime = "00:00";
        public enum GameState
        {
            None,
            Animating,
            Gaming,
            GamePlay,
        }

        GameState _gameState;

        public GameState gameState
        {
            get
            {
                return _gameState;
            }
            set
            {
                // Assigns and logs only on a real change, so setting the same phase again does
                // nothing.
                if (_gameState != value)
                {
                    _gameState = value;
                    Debug.Log("ChangeValue:" + value);
                }
            }
        }

        public bool isStarted;

        public float pollingTimeInterval { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool reentryRequired { get; set;}

        protected abstract EventStageInitData initialData { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public PlayerLargeData player   
        {
            get
            {
                return initialData.player;
            }
            set
            {
                // The ability is cleared when either player is null or the ids differ, so
                // reassigning the same player keeps the chosen ability.
                if (initialData.player == null || value == null || initialData.player.id != value.id) {
                    // プレイヤー変わったらおまじない消す
                    this.abilityType = null; 
                }
                initialData.player = value;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public long? playerId;

        [Newtonsoft.Json.JsonIgnore]
        public override PlayerAvatarAnimationData playerAvatarAnimationData
        {
            get
            {
                return PlayerAvatarAnimationData.Create(player, PlayerAvatarAnimationData.CostumeType.Normal);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public PlayerLargeData beforePlayer
        {
            get;
            set;
        }

        [Newtonsoft.Json.JsonIgnore]
        public bool isRankup
        {
            get
            {
                // False unless both players are set and the new rank is strictly higher.
                return player!=null && beforePlayer != null && player.rank > beforePlayer.rank;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public AbilityType? abilityType
        {
            get
            {
                return initialData.abilityType;
            }
            set
            {
                initialData.abilityType = value;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public int additionalAbilityPoint { get; set; }

        public TeamEventFeverPointDetailData teamEventFever { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool isFirstUseBpCard { get; set; }

        /// <summary>
        /// False when there is no fever data or it has expired. Otherwise true once point reaches
        /// maxPoint, for example 100 of 100.
        /// </summary>
        public bool IsTeamFeverMax()
        {
            if (teamEventFever == null || teamEventFever.IsExpired())
            {
                return false;
            }

            return teamEventFever.point >= teamEventFever.maxPoint;
        }

        /// <summary>
        /// Shows the fever's remaining time only while the fever is at max; otherwise returns the
        /// defaultRemainingTime text.
        /// </summary>
        public string GetTeamFeverTimeRemainTimeText()
        {
            if (this.IsTeamFeverMax())
            {
                return this.teamEventFever.GetRemainTimeText();
            }
            return defaultRemainingTime;
        }
    }
}
