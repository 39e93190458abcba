/*
 * One name and value row for display, with an optional font weight.
 */
using System.Diagnostics;
using System.Windows;

namespace Brivevex.Wpf.Types
{
    [DebuggerDisplay("{DebugDisplay()}")]
    public class RowNameValueData
    {
        public string Name { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Rows are drawn in normal weight unless set otherwise.
        /// </summary>
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;

        private string DebugDisplay()
        {
            return Name + " - " + Value;
        }
    }
}
