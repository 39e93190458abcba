using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brivevex.Wpf.ViewModel
{
    /// <summary>
    /// Base of the view models: property change notification, and the error messages per property
    /// that bindings read through IDataErrorInfo.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        private readonly Dictionary<string, string> m_ErrorMessages = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The message of the property's error, null where it has none.
        /// </summary>
        public virtual string this[string columnName]
        {
            get { return m_ErrorMessages.TryGetValue(columnName ?? string.Empty, out var message) ? message : null; }
        }

        public string Error => m_ErrorMessages.Values.FirstOrDefault();

        public bool HasErrorMessage => m_ErrorMessages.Count > 0;

        /// <summary>
        /// Sets the property's error message; an empty one clears it.
        /// </summary>
        protected void HandleErrorMessage(string propertyName, string message)
        {
            bool hadError = HasErrorMessage;
            if (string.IsNullOrEmpty(message))
                m_ErrorMessages.Remove(propertyName);
            else
                m_ErrorMessages[propertyName] = message;

            if (hadError != HasErrorMessage)
                OnPropertyChanged(nameof(HasErrorMessage));
        }
    }
}
