/*
 * Holds the checkbox flags and text fields for KKT parameters and turns the flags into two string
 * arrays of codes, KktUsageSigns and MODE. The split between the arrays depends on
 * App.Context.FfdVersion. Under v_1_2, most flags go into KktUsageSigns and MODE carries only the
 * autonomous and automatic flags. Under any other version KktUsageSigns is empty and MODE also
 * carries Services and Intenet. Each setter raises PropertyChanged only when the value actually
 * changes. Both arrays are rebuilt on every read.
 */
using System.Collections.Generic;
using Brivevex.Core.Kkt.ENUMS;

namespace Brivevex.Wpf.ViewModel
{
    public class KktParamsViewModel : ViewModelBase
    {
        /// <summary>
        /// Feeds code "9" in KktUsageSigns under v_1_2 and code "3" in MODE otherwise.
        /// </summary>
        private bool m_Services;
        public bool Services
        {
            get { return m_Services; }
            set
            {
                if (m_Services == value) { return; }
                m_Services = value;
                OnPropertyChanged(nameof(Services));
            }
        }
        /// <summary>
        /// Feeds code "5" in KktUsageSigns under v_1_2 and code "5" in MODE otherwise.
        /// </summary>
        private bool m_Intenet;
        public bool Intenet
        {
            get { return m_Intenet; }
            set
            {
                if (m_Intenet == value) { return; }
                m_Intenet = value;
                OnPropertyChanged(nameof(Intenet));
            }
        }

        /// <summary>
        /// Used only under v_1_2, as code "11" in KktUsageSigns.
        /// </summary>
        private bool m_Loto;
        public bool Loto
        {
            get { return m_Loto; }
            set
            {
                if (m_Loto == value) { return; }
                m_Loto = value;
                OnPropertyChanged(nameof(Loto));
            }
        }

        /// <summary>
        /// Used only under v_1_2, as code "10" in KktUsageSigns.
        /// </summary>
        private bool m_Azart;
        public bool Azart
        {
            get { return m_Azart; }
            set
            {
                if (m_Azart == value) { return; }
                m_Azart = value;
                OnPropertyChanged(nameof(Azart));
            }
        }

        /// <summary>
        /// Used only under v_1_2, as code "6" in KktUsageSigns.
        /// </summary>
        private bool m_Aktsiz;
        public bool Aktsiz
        {
            get { return m_Aktsiz; }
            set
            {
                if (m_Aktsiz == value) { return; }
                m_Aktsiz = value;
                OnPropertyChanged(nameof(Aktsiz));
            }
        }
        /// <summary>
        /// Gives code "1" in MODE under every version.
        /// </summary>
        private bool m_AutonomusMode;
        public bool AutonomusMode
        {
            get { return m_AutonomusMode; }
            set
            {
                if (m_AutonomusMode == value) { return; }
                m_AutonomusMode = value;
                OnPropertyChanged(nameof(AutonomusMode));
            }
        }

        /// <summary>
        /// Gives code "2" in MODE under every version; it has no effect on KktUsageSigns.
        /// </summary>
        private bool m_AutomaticMode;
        public bool AutomaticMode
        {
            get { return m_AutomaticMode; }
            set
            {
                if (m_AutomaticMode == value) { return; }
                m_AutomaticMode = value;
                OnPropertyChanged(nameof(AutomaticMode));
            }
        }

        /// <summary>
        /// Used only under v_1_2, as code "1" in KktUsageSigns.
        /// </summary>
        private bool m_AutomaticGadget;
        public bool AutomaticGadget
        {
            get { return m_AutomaticGadget; }
            set
            {
                if (m_AutomaticGadget == value) { return; }
                m_AutomaticGadget = value;
                OnPropertyChanged(nameof(AutomaticGadget));
            }
        }
        /// <summary>
        /// Used only under v_1_2, as code "8" in KktUsageSigns.
        /// </summary>
        private bool m_Mark;
        public bool Mark
        {
            get { return m_Mark; }
            set
            {
                if (m_Mark == value) { return; }
                m_Mark = value;
                OnPropertyChanged(nameof(Mark));
            }
        }
        /// <summary>
        /// Used only under v_1_2, as code "12" in KktUsageSigns.
        /// </summary>
        private bool m_Lombard;
        public bool Lombard
        {
            get { return m_Lombard; }
            set
            {
                if (m_Lombard == value) { return; }
                m_Lombard = value;
                OnPropertyChanged(nameof(Lombard));
            }
        }
        /// <summary>
        /// Used only under v_1_2, as code "13" in KktUsageSigns.
        /// </summary>
        private bool m_Insurance;
        public bool Insurance
        {
            get { return m_Insurance; }
            set
            {
                if (m_Insurance == value) { return; }
                m_Insurance = value;
                OnPropertyChanged(nameof(Insurance));
            }
        }
        /// <summary>
        /// The four string properties are plain stored values; their setters compare strings by
        /// ordinal equality, and they do not feed the code arrays.
        /// </summary>
        private string m_AutomaticDeviceNumber;
        public string AutomaticDeviceNumber
        {
            get { return m_AutomaticDeviceNumber; }
            set
            {
                if (m_AutomaticDeviceNumber == value) { return; }
                m_AutomaticDeviceNumber = value;
                OnPropertyChanged(nameof(AutomaticDeviceNumber));
            }
        }
        private string m_AutomaticAddress;
        public string AutomaticAddress
        {
            get { return m_AutomaticAddress; }
            set
            {
                if (m_AutomaticAddress == value) { return; }
                m_AutomaticAddress = value;
                OnPropertyChanged(nameof(AutomaticAddress));
            }
        }
        private string m_KktRegNumber;
        public string KktRegNumber
        {
            get { return m_KktRegNumber; }
            set
            {
                if (m_KktRegNumber == value) { return; }
                m_KktRegNumber = value;
                OnPropertyChanged(nameof(KktRegNumber));
            }
        }
        private string m_FnRegNumber;
        public string FnRegNumber
        {
            get { return m_FnRegNumber; }
            set
            {
                if (m_FnRegNumber == value) { return; }
                m_FnRegNumber = value;
                OnPropertyChanged(nameof(FnRegNumber));
            }
        }

        /// <summary>
        /// Computed on each read; changing a flag raises no PropertyChanged for this property, so a
        /// binding to it does not refresh by itself.
        /// </summary>
        public string[] KktUsageSigns
        {
            get
            {
                var signs = new List<string>();

                //Применение на автоматическом устройстве
                if (App.Context.FfdVersion == FfdVersion.v_1_2)
                {
                    // Each set flag adds its code once, in this fixed order, so codes come out
                    // ascending. For example, AutomaticGadget, Mark and Loto set give
                    // ["1","8","11"], while codes 2, 3, 4 and 7 are never produced here.
                    if (AutomaticGadget)
                        signs.Add("1");
                    if (Intenet)
                        signs.Add("5");
                    if (Aktsiz)
                        signs.Add("6");
                    if (Mark)
                        signs.Add("8");
                    //Вид услуг в соответствии с ОКПД 2
                    if (Services)
                        signs.Add("9");
                    if (Azart)
                        signs.Add("10");
                    if (Loto)
                        signs.Add("11");
                    if (Lombard)
                        signs.Add("12");
                    if (Insurance)
                        signs.Add("13");
                }

                // Under any version other than v_1_2 nothing is added, so an empty array is
                // returned.
                return signs.ToArray();
            }
        }

        /// <summary>
        /// Computed on each read, like KktUsageSigns, with no change notification of its own.
        /// </summary>
        public string[] MODE
        {
            get
            {
                // Both branches emit "1" and "2" the same way. Only the non-v_1_2 branch adds "3"
                // and "5", because under v_1_2 those flags go to KktUsageSigns instead.
                var signs = new List<string>();
                //Режим обработки
                if (App.Context.FfdVersion == FfdVersion.v_1_2)
                {
                    //Автономный режим
                    if (AutonomusMode)
                        signs.Add("1");
                    //Автоматический режим
                    if (AutomaticMode)
                        signs.Add("2");
                }
                else
                {
                    //Автономный режим
                    if (AutonomusMode)
                        signs.Add("1");
                    //Автоматический режим
                    if (AutomaticMode)
                        signs.Add("2");
                    //Применение в сфере услуг 
                    if (Services)
                        signs.Add("3");
                    //Применение в сети интернет
                    if (Intenet)
                        signs.Add("5");

                }
                // Example: outside v_1_2 with AutonomusMode and Intenet set, the result is
                // ["1","5"]. Under v_1_2 the same flags give ["1"] here and ["5"] in
                // KktUsageSigns.
                return signs.ToArray();
            }
        }
    }
}
