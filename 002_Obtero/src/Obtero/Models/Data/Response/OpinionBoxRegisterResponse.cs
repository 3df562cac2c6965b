namespace Obtero.Models.Data.Response
{
    using System;

    /// <summary>お問い合わせ、ご要望内容登録API返却データ</summary>
    [Serializable] public class OpinionBoxRegisterResponse : AbstractEntity
    {
    }
}
