/*
 * Turns raw column values into int, long, short, byte, double, string, bool or nullable DateTime.
 * A C# null gives 0, false or null just as DBNull does, and every other value goes to Convert,
 * together with any exception Convert throws.
 */
using System;

namespace AccessControl_V2_Service.Common
{
    /// <summary>
    /// Converts the values read from MySqlDataReader columns; DBNull gives the type's default.
    /// </summary>
    public static class FFConversion
    {
        private static bool IsNull(object value)
        {
            return value == null || value == DBNull.Value;
        }

        public static string AssignString(object value)
        {
            return IsNull(value) ? null : Convert.ToString(value);
        }

        public static int AssignInt(object value)
        {
            // Convert.ToInt32 throws OverflowException above int.MaxValue, for example on a BIGINT
            // of 3000000000, and rounds fractions to even, so 2.5 gives 2.
            return IsNull(value) ? 0 : Convert.ToInt32(value);
        }

        public static long AssignLong(object value)
        {
            return IsNull(value) ? 0L : Convert.ToInt64(value);
        }

        public static short AssignShort(object value)
        {
            return IsNull(value) ? (short)0 : Convert.ToInt16(value);
        }

        public static byte AssignByte(object value)
        {
            return IsNull(value) ? (byte)0 : Convert.ToByte(value);
        }

        public static double AssignDouble(object value)
        {
            return IsNull(value) ? 0d : Convert.ToDouble(value);
        }

        public static bool AssignBool(object value)
        {
            if (IsNull(value)) return false;
            string text = value as string;
            // Any other string, such as "0" or "yes", gives false instead of reaching
            // Convert.ToBoolean.
            if (text != null) return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
            return Convert.ToBoolean(value);
        }

        public static DateTime? AssignDateTime(object value)
        {
            return IsNull(value) ? (DateTime?)null : Convert.ToDateTime(value);
        }
    }
}
