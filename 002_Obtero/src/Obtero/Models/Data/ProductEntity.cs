namespace Obtero.Models.Data
{
    /// <summary>
    /// 商品情報 & プレゼント情報 & 報酬情報の商品種類の共通の定義
    /// ・オファーモデルから参照するために loginCampaignRewardData等から共通化を行う
    /// ・商品個数では全てで違う（array vs not array vs ならし）
    /// ・パラメータは基本的には、不要（武器、防具はリストで持つ、selectableモデルはまだ不明）
    /// </summary>
    public interface ProductEntity
    {
        Obtero.Const.ProductType productType { get; set; }
        int productNumber { get; set; }
        /// <summary>
        /// amount is a single int here, though the type comment says counts are shaped differently
        /// for each source.
        /// </summary>
        int amount { get; set; }
        ProductParameters productParameters { get; set; }
    }
}
