/*
 * Holds just the player data returned under the player key, null if absent.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ResetAbilityBonusPointResponse : AbstractEntity
    {
		[JsonProperty("player")]
        public PlayerLargeData player;

		#region Transient

		#endregion
    }
    
}
