using System.Diagnostics;

namespace Brivevex.Wpf.Types
{
  /// <summary>
  /// Контекст стандартного popup окна
  /// </summary>
  [DebuggerDisplay("{DebugDisplay()}")]
  public class StandartErrorInfo  : PopUpContextBase
  {
    /// <summary>
    /// Initialised from DefaultButtonText, so the button shows "ОК" until another text is set.
    /// </summary>
    private string m_ButtonText = DefaultButtonText;
    private const string DefaultButtonText = "ОК";

    /// <summary>
    /// Заголовок окна
    /// </summary>
    public string Title {get;set;}
    /// <summary>
    /// Тело окна. Ошибка.
    /// </summary>
    public string Text {get;set;}    
    /// <summary>
    /// Надпись на кнопке. По умолчанию OK.
    /// </summary>
    public string ButtonText
    {
      get {return m_ButtonText;}
      // Null, empty or whitespace text falls back to the default rather than leaving the button
      // blank.
      set
      {
        if(string.IsNullOrWhiteSpace(value))
        {
          m_ButtonText = DefaultButtonText;
          return;
        }
        m_ButtonText = value;
      }
    }

    public StandartErrorInfo() : base(false)
    {
    }

    private string DebugDisplay()
    {
      return $"{Title} : {Text}";
    }
  }
}
