/*
 * Pairs a register's read response with its host information, without logic.
 */
using Brivevex.Core;
using Brivevex.Core.Kkt;

namespace Brivevex.Wpf.Model
{
    public class KktSearchResult
    {
        public ReadResponseData ReadResponse { get; set; }

        public KktHostInfo KktHost { get; set; }
    }
}
