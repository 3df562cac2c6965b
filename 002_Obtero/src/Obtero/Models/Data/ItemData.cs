/*
 * Full item record that adds a category, an optional image number and a free-form effect to
 * ItemBase. The effect arrives as any JSON value and is stored as text, and the getters parse that
 * text on demand into a typed effect: recovery effects are cached until the text changes, card
 * effects are picked by item type, and other effects are parsed on every call. The GetSort methods
 * serve SortItemDataEntity with the id, the name and fixed values for every other key.
 */
using System;
using Obtero.Common;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class ItemData : ItemBase, SortItemDataEntity
    {
        [Serializable]
        public enum Category
        {
            RecoveryItem = 1,
            GameItem = 2,
            CollectionItem = 3,
            AvatarItem = 4,
            CardItem = 5,
            EventItem = 6,
            GachaTicket = 7,
            CutieItem = 8,
            RaidTicket = 9,
            ShowOnlyItem = 11,
            SkillRemover = 14,
        }

        [JsonProperty("category")] public ItemData.Category category;

        [JsonProperty("image_number")] public int? imageNumber;

        public virtual void Merge(ItemBase data)
        {
            this.id = data.id;
            this.name = data.name;
            this.type = data.type;
            this.shortExplanation = data.shortExplanation;
            this.explanation = data.explanation;
            this.expiredAt = data.expiredAt;
            this.canRecycle = data.canRecycle;
            this.recycleCoin = data.recycleCoin;
            this.recycleSaleCoin = data.recycleSaleCoin;
            this.saleCoin = data.saleCoin;
        }

        private string _effect;

        [JsonProperty("effect")]
        public virtual Object effect
        {
            get
            {
                return this._effect;
            }
            // ToString turns a deserialized JSON object into its JSON text, which the getters
            // parse again later, and stores a plain string value unchanged.
            set
            {
                this._effect = value.ToString();
            }
        }

        private RecoveryItemEffectData _recoveryEffectData;
        private string _effectStr;

        /// <summary>
        /// Returns null for any category other than RecoveryItem. Otherwise it parses effect once
        /// and keeps both the result and the text it came from; later calls parse again only if
        /// effect's text differs from the saved text, for example after effect is set to new JSON.
        /// </summary>
        public RecoveryItemEffectData GetRecoverItemEffect()
        {
            if (category != Category.RecoveryItem)
            {
                return null;
            }

            if (_recoveryEffectData == null || effect.ToString() != _effectStr)
            {
                _recoveryEffectData = JsonConvert.DeserializeObject<RecoveryItemEffectData>(effect.ToString());
                _effectStr = effect.ToString();
            }
            return _recoveryEffectData;
        }

        /// <summary>
        /// No category check and no cache: each call deserializes effect into a new T.
        /// </summary>
        public T GetItemEffect<T>() where T : ItemAttrsBase
        {
            return JsonConvert.DeserializeObject<T>(effect.ToString());
        }

        /// <summary>
        /// Returns null unless the category is CardItem; otherwise it deserializes a new T on every
        /// call.
        /// </summary>
        public T GetCardEffect<T>() where T : CardAttrsBase
        {
            return category == Category.CardItem ?
                JsonConvert.DeserializeObject<T>(effect.ToString()) : null;
        }

        /// <summary>
        /// Picks the card attribute class from type, e.g. CardDiceCount yields
        /// CardDiceCountAttrsData; a type with no case below falls back to plain CardAttrsBase.
        /// Non-card categories return null before the switch is reached.
        /// </summary>
        public CardAttrsBase GetCardEffect()
        {
            if (category != Category.CardItem)
            {
                return null;
            }

            switch (type)
            {
                case ItemType.CardForward:
                    return GetCardEffect<ForwardCardAttrsData>();
                case ItemType.CardAbilityGaugeSquare:
                    return GetCardEffect<CardAbilityGaugeSquareAttrsData>();
                case ItemType.CardMultiCoinGetSquare:
                    return GetCardEffect<CardMultiCoinGetSquareAttrsData>();
                case ItemType.CardDiceCount:
                    return GetCardEffect<CardDiceCountAttrsData>();
                case ItemType.CardTeamBand:
                    return GetCardEffect<CardTeamBandAttrsData>();
                case ItemType.CardEventCheer:
                    return GetCardEffect<CardTeamEventCheerAttrsData>();
                case ItemType.CardExperienceImprovement:
                    return GetCardEffect<CardExperienceImprovementAttrsData>();
                case ItemType.LoveCard:
                    return GetCardEffect<CardEventBaseAttrsData>();
                default:
                    return GetCardEffect<CardAttrsBase>();
            }
        }

        /// <summary>
        /// The int id is widened to Int64 to fit the sort interface.
        /// </summary>
        public System.Int64 GetSortUniqueId()
        {
            return id;
        }

        public String GetSortName()
        {
            return name;
        }

        /// <summary>
        /// Items carry no price, amount, ability, grade, skill or personality values, so these keys
        /// all return 0 and give every item the same key.
        /// </summary>
        public int GetSortPrice()
        {
            return 0;
        }

        public int GetSortAmount()
        {
            return 0;
        }

        public int GetSortPower()
        {
            return 0;
        }

        public int GetSortMeet()
        {
            return 0;
        }

        public int GetSortRun()
        {
            return 0;
        }

        public int GetSortFielding()
        {
            return 0;
        }

        public int GetSortVelocity()
        {
            return 0;
        }

        public int GetSortControl()
        {
            return 0;
        }

        public int GetSortBreakingBall()
        {
            return 0;
        }

        public int GetSortGrade()
        {
            return 0;
        }

        public int GetSortExperiencePoint()
        {
            return 0;
        }

        public int GetSortSkillNormal()
        {
            return 0;
        }

        public int GetSortSkillActive()
        {
            return 0;
        }

        public int GetSortSkillLevel()
        {
            return 0;
        }

        public int GetSortPersonality()
        {
            return 0;
        }

        /// <summary>
        /// DateTime.MinValue gives every item the same date key.
        /// </summary>
        public DateTime GetSortDate()
        {
            return DateTime.MinValue;
        }

        public int GetSortWeather()
        {
            return 0;
        }

        /// <summary>
        /// Uses imageNumber only when it is set and positive; null, 0 or a negative value falls
        /// back to id. E.g. id 105 with imageNumber null gives 105, and with imageNumber 3 gives 3.
        /// </summary>
        public int GetImageNumber()
        {
            return imageNumber.HasValue && imageNumber > 0 ? imageNumber.Value : id;
        }
    }
}
