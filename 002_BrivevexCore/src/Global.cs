/*
 * Helpers for Unix time text, log-friendly strings and MD5 hex digests of byte arrays.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Brivevex.Core
{
    public static class Global
    {
        public static string ToUnixTime(this DateTime dateTime)
        {
            // Subtracts the epoch without looking at DateTime.Kind and truncates fractional
            // seconds, so 00:00:01.9 on the epoch day gives "1"; dates before 1970 give negative
            // numbers.
            return ((long)(dateTime - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        }

        public static DateTime ParseUnixTime(this string unixStringTime)
        {
            long timestamp;
            if (Int64.TryParse(unixStringTime, out timestamp))
            {
                DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                return start.AddSeconds(timestamp);
            }
            // Null or non-numeric input gives DateTime.MinValue instead of throwing; "60" gives
            // 00:01:00 on the epoch day.
            return DateTime.MinValue;
        }

        public static string LogValue(this string str)
        {
            if (str == null)
                return "NULL";
            // Null is already handled above, so this only catches "".
            if (string.IsNullOrEmpty(str))
                return "EMPTY";
            return str;
        }

        public static string GetMD5Hash(this byte[] arr)
        {
            if (arr == null)
                return null;
            using (MD5 md5 = MD5.Create())
            {
                // Uppercase hex byte pairs joined by hyphens, so the 16-byte digest becomes 47
                // characters.
                return BitConverter.ToString(md5.ComputeHash(arr));
            }
        }
    }

}
