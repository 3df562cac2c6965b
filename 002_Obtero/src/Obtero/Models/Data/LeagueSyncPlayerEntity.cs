/*
 * Links a player to a synced league id and carries the player's league-sync ability data.
 */
namespace Obtero.Models.Data
{
    public interface LeagueSyncPlayerEntity
    {
        /// <summary>
        /// いくつかのステータスが固定される、グレード上限が下がるリーグに登録しているか
        /// </summary>
        int syncedLeagueId { get; set; }
        LeagueSyncPlayerAbilityData leagueSyncPlayerAbility { get; set; }
    }
}
