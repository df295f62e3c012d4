/*
 * Turns a database value into a short. Null and DBNull give 0; other values go through
 * Convert.ToInt16, which throws when they are out of range.
 */
using System;

namespace AldeRix.FFBusinessLogic.Helper
{
    public static class JSONConversion
    {
        #region Public Methods

        public static short assignShort(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt16(value);
        }

        #endregion
    }
}
