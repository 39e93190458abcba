using System;
using System.IO;
using System.Linq;
using Brivevex.Core.Kkt.Commands;
using Newtonsoft.Json;

namespace Brivevex.DataBase.IO
{
    /// <summary>
    /// The registrations read from the registers (REG_DATA), one file for each register, FN and
    /// registration number, so that a re-registration after a change of FN can start from them.
    /// </summary>
    public static class RegistrationHistoryManager
    {
        public static string FilesDirectory => System.IO.Directory.CreateDirectory(Path.Combine(Directory.Data, "RegistrationHistory")).FullName;

        /// <summary>
        /// Saves the reply under its KKT serial (1013), FN serial (1041) and registration number
        /// (1037), replacing the record of an earlier read of the same registration.
        /// </summary>
        public static void SaveRegistrationInfo(RegDataResponseData regData)
        {
            if (string.IsNullOrEmpty(regData?._1013))
                return;
            var record = new RegistrationRecord { SavedTime = DateTime.Now, RegData = regData };
            string fileName = string.Join("_", regData._1013, regData._1041, regData._1037) + ".json";
            File.WriteAllText(Path.Combine(FilesDirectory, fileName), JsonConvert.SerializeObject(record));
        }

        /// <summary>
        /// True where the register has been registered with an FN other than fnSerial, that is,
        /// its FN has been changed since.
        /// </summary>
        public static bool HasRegistrationHistory(string kktSerial, string fnSerial)
        {
            return Records(kktSerial).Any(r => r.RegData._1041 != fnSerial);
        }

        /// <summary>
        /// The last registration of the register under that registration number, with fnSerial's
        /// own first; null where there is none.
        /// </summary>
        public static RegistrationRecord FindLastRegistrationByRnm(string kktSerial, string fnSerial, string rnm)
        {
            return Records(kktSerial)
                .Where(r => r.RegData._1037 == rnm)
                .OrderByDescending(r => r.RegData._1041 == fnSerial)
                .ThenByDescending(r => r.SavedTime)
                .FirstOrDefault();
        }

        private static RegistrationRecord[] Records(string kktSerial)
        {
            if (string.IsNullOrEmpty(kktSerial))
                return new RegistrationRecord[0];
            return System.IO.Directory.GetFiles(FilesDirectory, kktSerial + "_*.json")
                .Select(f => JsonConvert.DeserializeObject<RegistrationRecord>(File.ReadAllText(f)))
                .Where(r => r?.RegData?._1013 == kktSerial)
                .ToArray();
        }
    }

    /// <summary>
    /// One registration in the history.
    /// </summary>
    public class RegistrationRecord
    {
        public DateTime SavedTime { get; set; }
        public RegDataResponseData RegData { get; set; }
    }
}
