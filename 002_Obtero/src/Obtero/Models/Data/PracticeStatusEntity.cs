/*
 * Practice id, its status, and an unlock time that may be null.
 */
using System;

namespace Obtero.Models.Data
{
    public interface PracticeStatusEntity
    {
        int practiceId { get; set; }
        PracticeStatusExt.Status status { get; set; }
        DateTime? unlockedAt { get; set; }
    }
}
