namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// A view model shown in the main window's pop-up overlay.
    /// </summary>
    public interface IPopUpContext
    {
    }
}
