/*
 * Checks whether a term is open right now, with both ends included. A start or end equal to
 * DateTime.MinValue leaves that side unbounded, and the current time comes from DateTimeUtil.Now.
 */
using System;
using Beltelio.Util;
using Obtero.Models.Data;

namespace Obtero
{
    public static class TermExt
    {
        public static bool IsOpen(this TermEntity term)
        {
            return IsOpen(term.startAt, term.endAt);
        }

        public static bool IsOpen(DateTime startAt, DateTime endAt)
        {
            var now = DateTimeUtil.Now;
            return (startAt == DateTime.MinValue || startAt <= now) && (endAt == DateTime.MinValue || now <= endAt);
        }
    }
}
