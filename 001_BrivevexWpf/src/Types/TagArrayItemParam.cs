/*
 * Declares a class with no members besides a parameterless constructor.
 */
using Brivevex.Core.Kkt;
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types
{
    public class TagArrayItemParam
    {
        public TagArrayItemParam()
        {
        }
    }
}
