namespace Obtero.Models.Data
{
    /// <summary>
    /// ユーザの現在のエリア状態を取得するUserAPIのレスポンスで使用する
    /// </summary>
    public interface MultiRaidLargeDataEntity
    {
        /// <summary>
        /// パラメータ
        /// </summary>
        object parameters { get; set; }
    }
}
