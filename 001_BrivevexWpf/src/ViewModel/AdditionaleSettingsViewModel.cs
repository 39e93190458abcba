/*
 * Declares a view model that adds no members to ViewModelBase.
 */
namespace Brivevex.Wpf.ViewModel
{
    public class AdditionaleSettingsViewModel : ViewModelBase
    {
        
    }
}
