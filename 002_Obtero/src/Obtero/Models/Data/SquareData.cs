/*
 * Represents one board square whose kind is set by type and whose type-specific details sit in
 * attrs as raw JSON. GetTypedAttrs turns attrs into a SquareAttrsBase subclass chosen by the
 * caller. CreateNormalSquareData makes a Normal square with no attrs.
 */
#region

using Newtonsoft.Json;
using System;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SquareData : AbstractEntity
    {
        /// <summary>
        /// The explicit values leave gaps: 9 and 13 are unused. Normal through DiceCount run 1 to
        /// 8, Cutie through CardGet run 10 to 12, and GameItemExperiencePoint through EventDerby
        /// run 14 to 17.
        /// </summary>
        public enum SquareType
        {
            Normal = 1,
            Facility,
            CollectionItem,
            AbilityGauge,
            CoinGet,
            CharacterCollectionItem,
            MultiCoinGet,
            DiceCount,
            Cutie = 10,
            LoveGauge,
            CardGet,
            GameItemExperiencePoint = 14,
            Raid,
            TeamBattle,
            EventDerby,
        };

        [JsonProperty("type")]
        public SquareType type;

        [JsonProperty("attrs")]
        public object attrs;

        public SquareData()
        {
        }

        public static SquareData CreateNormalSquareData()
        {
            return new SquareData() { type = SquareType.Normal };
        }

        /// <summary>
        /// With no attrs it returns a new default T. Otherwise it parses the text from
        /// attrs.ToString as T.
        /// </summary>
        public T GetTypedAttrs<T>() where T : SquareAttrsBase, new()
        {
            if (this.attrs == null)
            {
                return new T();
            }
            return JsonConvert.DeserializeObject<T>(this.attrs.ToString());
        }
    }
}
