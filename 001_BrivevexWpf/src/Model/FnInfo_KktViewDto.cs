/*
 * Holds a serial number and an end date as plain settable properties.
 */
using System;
using System.Diagnostics;

namespace Brivevex.Wpf.Model
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class FnInfo_KktViewDto
    {
        public string SerialNumber { get; set; }
        public DateTime EndDate { get; set; }
    }
}
