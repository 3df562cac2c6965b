/*
 * Exposes only the integer login campaign id.
 */
namespace Obtero.Models.Data
{
    /// <summary>
    /// ログインキャンペーンの型
    /// </summary>
    public interface LoginCampaignEntity
    {
        int loginCampaignId { get; set; }
    }
}
