/*
 * Holds a document's number, date and sum, with no logic.
 */
using System;

namespace Brivevex.Wpf.Model
{
    public class LastDocInfo
    {
        public int DocNumber { get; set; }

        public DateTime DocDate { get; set; }

        public decimal DocSumm { get; set; }
    }
}
