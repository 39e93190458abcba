/*
 * Extension checks that tell whether a device read response carries a usable registration number,
 * device serial or storage serial. Each returns false for a null response, a null or empty field,
 * or the UNKNOWN placeholder in any letter case, and true otherwise. A whitespace-only value
 * counts as present.
 */
using System;
using Brivevex.Core.Constants;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public static class ReadResponseDataExtensions
    {
        /// <summary>
        /// Проверка регистрационного номера ККТ
        /// </summary>
        public static bool HasRN(this ReadResponseData readData)
        {
            try
            {
                if (readData == null)
                    return false;

                if (String.IsNullOrEmpty(readData.KKT_RN))
                    return false;

                if (KktConstants.UNKNOWN.Equals(readData.KKT_RN, StringComparison.InvariantCultureIgnoreCase))
                    return false;

                return true;
            }
            catch { }
            return false;
        }


        public static bool HasKKT_SERIAL(this ReadResponseData readData)
        {
            try
            {
                if (readData == null)
                    return false;

                if (String.IsNullOrEmpty(readData.KKT_SERIAL))
                    return false;

                if (KktConstants.UNKNOWN.Equals(readData.KKT_SERIAL, StringComparison.InvariantCultureIgnoreCase))
                    return false;

                return true;
            }
            catch { }
            return false;
        }

        public static bool HasFN_SERIAL(this ReadResponseData readData)
        {
            try
            {
                if (readData == null)
                    return false;

                if (String.IsNullOrEmpty(readData.FN_SERIAL))
                    return false;

                if (KktConstants.UNKNOWN.Equals(readData.FN_SERIAL, StringComparison.InvariantCultureIgnoreCase))
                    return false;

                return true;
            }
            catch { }
            return false;
        }
    }
}
