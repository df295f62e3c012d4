using System;
using System.Text;

namespace AccessControl_V2_Service.Common
{
    /// <summary>
    /// Date and template conversions for the values sent to the database.
    /// </summary>
    public static class Helper
    {
        /// <summary>Date as the database takes it ("yyyy-MM-dd HH:mm:ss"); null gives DBNull.</summary>
        public static object ToDateTime(DateTime? value)
        {
            if (!value.HasValue) return DBNull.Value;
            return value.Value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static object ToDateTime(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string ByteArrayToHexaDecimal(byte[] bytes)
        {
            if (bytes == null) return null;
            // Two uppercase hex digits per byte, e.g. {0x0A, 0xFF} gives "0AFF".
            StringBuilder hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                hex.Append(b.ToString("X2"));
            return hex.ToString();
        }

        public static byte[] HexaDecimalToByteArray(string hex)
        {
            if (hex == null) return null;
            // Integer halving ignores an odd trailing character: "0AF" gives one byte, 0x0A.
            // Non-hex pairs throw FormatException.
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }
}
