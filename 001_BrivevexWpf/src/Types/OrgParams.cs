/*
 * Bindable organisation details: name, INN, address, place and sender e-mail. Each setter stores
 * the value and raises PropertyChanged only when the new string differs from the stored one.
 */
using Brivevex.Wpf.ViewModel;

namespace Brivevex.Wpf.Types
{
    public class OrgParams : ViewModelBase
    {
        private string m_Name;
        private string m_INN;
        private string m_Address;
        private string m_Place;
        private string m_SenderEmail;

        public string Name
        {
            get { return m_Name; }
            set
            {
                // This is an ordinal string comparison, so replacing null with "" still counts as
                // a change and notifies. The other four setters follow the same rule.
                if (m_Name == value)
                    return;
                m_Name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public string INN
        {
            get { return m_INN; }
            set
            {
                if (m_INN == value)
                    return;
                m_INN = value;
                OnPropertyChanged(nameof(INN));
            }
        }
        public string Address
        {
            get { return m_Address; }
            set
            {
                if (m_Address == value)
                    return;
                m_Address = value;
                OnPropertyChanged(nameof(Address));
            }
        }
        public string Place
        {
            get { return m_Place; }
            set
            {
                if (m_Place == value)
                    return;
                m_Place = value;
                OnPropertyChanged(nameof(Place));
            }
        }
        public string SenderEmail
        {
            get { return m_SenderEmail; }
            set
            {
                if (m_SenderEmail == value)
                    return;
                m_SenderEmail = value;
                OnPropertyChanged(nameof(SenderEmail));
            }
        }
    }
}
