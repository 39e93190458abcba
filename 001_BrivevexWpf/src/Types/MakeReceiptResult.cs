/*
 * A result popup shown after a receipt is sent. The constructor picks the title and body text from
 * the success flag, and OkCommand only hides the popup.
 */
using Brivevex.Wpf.Commands;

namespace Brivevex.Wpf.Types
{
    public class MakeReceiptResult : PopUpContextBase
    {
        private readonly bool m_success;

        #region Title
        private string m_Title;
        public string Title
        {
            get => m_Title;
            set
            {
                if (m_Title == value) return;
                m_Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        #endregion

        #region BodyText

        private string m_BodyText;
        public string BodyText
        {
            get => m_BodyText;
            set
            {
                if (m_BodyText == value) return;
                m_BodyText = value;
                OnPropertyChanged(nameof(BodyText));
            }
        }

        #endregion

        #region OkCommand

        /// <summary>
        /// Each read of the property builds a new command.
        /// </summary>
        public ActionCommand OkCommand => new ActionCommand(Ok, true);

        private void Ok()
        {
            App.HidePopUp();
        }

        #endregion

        public MakeReceiptResult(bool success, string errorText = null) : base(false)
        {
            m_success = success;

            Title = success ? "Чек успешно отправлен" : "Ошибка при пробитии чека";
            // On success the body names the selected register, or leaves the name empty when there
            // is none. On failure it shows errorText, or a fixed hint when errorText is null or
            // empty.
            BodyText = success ?
                $"Чек успешно отправлен на кассу {App.Context?.SelectedKkt?.Name??string.Empty}. Просмотреть чек вы можете в личном кабинете установленного в кассе ОФД." :
                string.IsNullOrEmpty(errorText) ? 
                    "Проверьте актуальность используемой версии утилиты. Проверьте сетевое соединение утилиты и кассы или перезапустите утилиту." : errorText;
        }
    }
}
