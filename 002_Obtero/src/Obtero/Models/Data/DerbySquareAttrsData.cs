/*
 * Square attributes for a derby character, filled in place from a CharacterSquareAttrsBase.
 */
namespace Obtero.Models.Data
{
    using System;
     
    [Serializable]
    public class DerbySquareAttrsData : CharacterSquareAttrsBase
    {
        /// <summary>
        /// Copies the six base fields from data onto this instance. A null data throws.
        /// </summary>
        public virtual void Merge(CharacterSquareAttrsBase data)
        {
            stories = data.stories;
            eventId = data.eventId;
            characterType = data.characterType;
            characterId = data.characterId;
            minigameType = data.minigameType;
            background = data.background;
        }
    }
}
