/*
 * Maps a shift state string from a KKT response to ShiftStatus with a case-sensitive match: OPENED
 * gives Open, CLOSED gives Closed, and null, empty or any other text gives UnKnown.
 */
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Types
{
    public static class JsonResponsesExtensions
    {
        public static ShiftStatus ParseShiftStatus(this string response)
        {
            if (string.IsNullOrEmpty(response))
                return ShiftStatus.UnKnown;

            switch (response)
            {
                case "OPENED": return ShiftStatus.Open;
                case "CLOSED": return ShiftStatus.Closed;
                default: return ShiftStatus.UnKnown;
            }
        }
    }
}
