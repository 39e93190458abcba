/*
 * Declares a read-only integer Number that implementing types must expose.
 */
namespace Brivevex.Core.Kkt
{
    public interface ITag
    {
        int Number { get; }
    }
}
