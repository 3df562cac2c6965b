namespace Obtero.Models.Data.Response
{
    using System;

    /// <summary>オープン情報取得API返却データ</summary>
    [Serializable] public class OpenResponse : AbstractEntity
    {
    }
}
