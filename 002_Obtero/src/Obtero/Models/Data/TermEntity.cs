/*
 * Start and end times as non-nullable DateTime, unlike NullableTermEntity.
 */
using System;

namespace Obtero.Models.Data
{
    /// <summary>
    /// 開始日＆終了日を持つ型を表す
    /// </summary>
    public interface TermEntity
    {
        DateTime startAt { get; set; }
        DateTime endAt { get; set; }
    }
}
