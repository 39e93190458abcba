using Brivevex.Wpf.Commands;
using Brivevex.Core;
using Brivevex.Core.Kkt;
using Brivevex.Core.Kkt.ENUMS;

namespace Brivevex.Wpf.Types
{
  /// <summary>
  /// Система налогообложения
  /// </summary>
  public class RegistrationTaxPriorityContext: IPopUpContext
  {
    /// <summary>
    /// Список значений REGISTRATION_TAXES в соответсвии с приоритетом
    /// </summary>  
    public ComboBoxBoolParamsCollection RadioButtonsValues {get; set;}
    
    /// <summary>
    /// Command run when a tax system is chosen in the popup.
    /// </summary>
    public ActionCommand OnSelectCommand {get;set;}

    /// <summary>
    /// Command run when the popup is closed without a choice.
    /// </summary>
    public ActionCommand OnCancelCommand {get;set;}
  }
}
