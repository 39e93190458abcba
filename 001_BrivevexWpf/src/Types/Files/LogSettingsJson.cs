/*
 * Settings record for the LogSettings.json file, holding the LogKktRequests flag.
 */
namespace Brivevex.Wpf.Types.Files
{
    public class LogSettingsJson
    {
        public const string FileName = "LogSettings.json";

        public bool LogKktRequests { get; set; }
    }
}
