namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// A collection of inputs; the receiver of the extensions in Inputs.
    /// </summary>
    public interface IInputCollection
    {
    }
}
