/*
 * Tests whether every bit of one enum value is set in another value of the same enum type,
 * comparing them as 64-bit integers.
 */
using System;

namespace Beltelio.Util
{
	public static class EnumExtensions
	{
		/// <summary>
		/// Enumにフラグが含まれているかを判定する
		/// </summary>
		/// <seealso cref="http://stackoverflow.com/questions/7261201/can-a-net-enum-have-multiple-flags-set"/>
		public static bool HasFlag(this Enum value,Enum test)
		{
			// A null test returns false before value is checked, so a null value paired with a
			// null test does not throw.
			if (test == null)
			{
				return false;
			}
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			if(value.GetType() != test.GetType())
			{
				throw new ArgumentException(string.Format("Enumeration type mismatch.  The flag is of type '{0}', was expecting '{1}'.", test.GetType(), value.GetType()));

			}

			var val = Convert.ToInt64(test);
			// Example: value 3 (Read | Write) with test 2 (Write): 3 & 2 == 2 -> true. A test of 0
			// is always true.
			return (Convert.ToInt64(value) & val) == val;
		}
	}
}
