/*
 * Like TermEntity, but start and end are nullable, so either bound may be missing.
 */
using System;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Nullな開始日＆終了日を持つ型を表す
    /// </summary>
    public interface NullableTermEntity
    {
        DateTime? startAt { get; set; }
        DateTime? endAt { get; set; }
    }
}
