/*
 * Creation and update timestamps as non-nullable DateTime, so neither can be null.
 */
using System;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 作成日時／更新日時を表すインターフェース
    /// </summary>
    public interface DateModifiedAuditEntity
    {
        DateTime createdAt { get; set; }
        DateTime updatedAt { get; set; }
    }
}
