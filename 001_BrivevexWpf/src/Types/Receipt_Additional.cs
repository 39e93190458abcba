/*
 * Holds two bindable view models: receipt details and device network settings. ReceiptControlData
 * keeps one text value per receipt field next to a fixed label. Clear resets those values, and
 * ToTable turns them into a WPF flow-document Table with one bordered row per label and value.
 * AdditionalSettings holds server and network settings as plain strings. Every setter compares
 * first and raises PropertyChanged only when the value really changes.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Brivevex.Wpf.ViewModel;
using Newtonsoft.Json.Linq;

namespace Brivevex.Wpf.Types
{
    /// <summary>
    /// Properties are set from outside; only Clear and ToTable act on them as a group.
    /// </summary>
    public class ReceiptControlData : ViewModelBase
    {
        public ReceiptControlData()
        {

        }

        /// <summary>
        /// Fixed, read-only labels, each used as the left cell of one row in ToTable.
        /// </summary>
        public string FD_ID_Title { get; } = "Фискальный документ";
        public string RegDate_Title { get; } = "Дата выдачи";
        public string Address_Title { get; } = "Адрес расчетов";
        public string Place_Title { get; } = "Место расчететов";
        public string CashierName_Title { get; } = "Кассир";
        public string KktRegNumber_Title { get; } = "РН";
        public string OrgInn_Title { get; } = "ИНН";
        public string FnRegNumber_Title { get; } = "ФН";
        public string FPD_Title { get; } = "ФПД";
        public string OFD_Title { get; } = "ОФД";

        /// <summary>
        /// Neither reset by Clear nor written into the table that ToTable builds.
        /// </summary>
        public string TableTitle
        {
            get { return m_TableTitle; }
            set
            {
                // The comparison is ordinal string equality, so differences in whitespace or case
                // count as changes. The same guard pattern holds for every property below.
                if (m_TableTitle == value)
                    return;
                m_TableTitle = value;
                OnPropertyChanged("TableTitle");
            }
        }
        private string m_TableTitle;
        /// <summary>
        /// Kept as text; ToTable writes it verbatim in the first, bold row.
        /// </summary>
        public string FD_ID
        {
            get { return m_FD_ID; }
            set
            {
                if (m_FD_ID == value)
                    return;
                m_FD_ID = value;
                OnPropertyChanged("FD_ID");
            }
        }
        private string m_FD_ID;
        /// <summary>
        /// Nullable so that Clear can mark the date as absent. ToTable then prints an empty cell,
        /// since a null DateTime? formats as an empty string.
        /// </summary>
        public DateTime? RegDate
        {
            get { return m_RegDate; }
            set
            {
                if (m_RegDate == value) return;
                m_RegDate = value;
                OnPropertyChanged("RegDate");
            }
        }
        private DateTime? m_RegDate;
        public string Address
        {
            get { return m_Address; }
            set
            {
                if (m_Address == value)
                    return;
                m_Address = value;
                OnPropertyChanged("Address");
            }
        }
        private string m_Address;
        public string Place
        {
            get { return m_Place; }
            set
            {
                if (m_Place == value)
                    return;
                m_Place = value;
                OnPropertyChanged("Place");
            }
        }
        private string m_Place;
        /// <summary>
        /// Shown by ToTable under the cashier label; Clear sets it to an empty string.
        /// </summary>
        public string CashierName
        {
            get { return m_CashierName; }
            set
            {
                if (m_CashierName == value)
                    return;
                m_CashierName = value;
                OnPropertyChanged("CashierName");
            }
        }
        private string m_CashierName;
        public string KktRegNumber
        {
            get { return m_KktRegNumber; }
            set
            {
                if (m_KktRegNumber == value)
                    return;
                m_KktRegNumber = value;
                OnPropertyChanged("KktRegNumber");
            }
        }
        private string m_KktRegNumber;
        public string OrgInn
        {
            get { return m_OrgInn; }
            set
            {
                if (m_OrgInn == value)
                    return;
                m_OrgInn = value;
                OnPropertyChanged("OrgInn");
            }
        }
        private string m_OrgInn;
        public string FnRegNumber
        {
            get { return m_FnRegNumber; }
            set
            {
                if (m_FnRegNumber == value)
                    return;
                m_FnRegNumber = value;
                OnPropertyChanged("FnRegNumber");
            }
        }
        private string m_FnRegNumber;
        /// <summary>
        /// One of the three rows that ToTable draws in bold, along with FD_ID and RegDate.
        /// </summary>
        public string FPD
        {
            get { return m_FPD; }
            set
            {
                if (m_FPD == value)
                    return;
                m_FPD = value;
                OnPropertyChanged("FPD");
            }
        }
        private string m_FPD;
        /// <summary>
        /// The last row of ToTable; unlike OfdSite, it is drawn.
        /// </summary>
        public string OFD
        {
            get { return m_OFD; }
            set
            {
                if (m_OFD == value)
                    return;
                m_OFD = value;
                OnPropertyChanged("OFD");
            }
        }
        private string m_OFD;

        /// <summary>
        /// Reset by Clear but left out of the rows that ToTable builds.
        /// </summary>
        public string OfdSite
        {
            get { return m_OfdSite; }
            set
            {
                if (m_OfdSite == value)
                    return;
                m_OfdSite = value;
                OnPropertyChanged("OfdSite");
            }
        }
        private string m_OfdSite;
        /// <summary>
        /// Strings go to string.Empty rather than null. Each setter still raises only for fields
        /// that were not already empty, so clearing twice raises nothing the second time.
        /// </summary>
        public void Clear()
        {
            FD_ID = string.Empty;
            RegDate = null;
            Address = string.Empty;
            Place = string.Empty;
            CashierName = string.Empty;
            KktRegNumber = string.Empty;
            OrgInn = string.Empty;
            FnRegNumber = string.Empty;
            FPD = string.Empty;
            OFD = string.Empty;
            OfdSite = string.Empty;
        }

        /// <summary>
        /// Builds a fresh Table on each call. The table draws only its top and left borders and
        /// every cell only its right and bottom borders, so adjacent cells share one line instead
        /// of doubling it. Rows follow a fixed order, ten in all, with FD_ID, RegDate and FPD in
        /// bold.
        /// </summary>
        public Table ToTable()
        {
            Table control = new Table();
            control.CellSpacing = 0.0;
            control.BorderBrush = Brushes.Gray;
            control.BorderThickness = new System.Windows.Thickness(1, 1, 0, 0);
            control.FontSize = 13.0;
            NextRow(control, FD_ID_Title, FD_ID, true);
            // Uses the current culture's default date and time format.
            NextRow(control, RegDate_Title, RegDate.ToString(), true);
            NextRow(control, Address_Title, Address);
            NextRow(control, Place_Title, Place);
            NextRow(control, CashierName_Title, CashierName);
            NextRow(control, KktRegNumber_Title, KktRegNumber);
            NextRow(control, OrgInn_Title, OrgInn);
            NextRow(control, FnRegNumber_Title, FnRegNumber);
            NextRow(control, FPD_Title, FPD, true);
            NextRow(control, OFD_Title, OFD);
            return control;
        }

        /// <summary>
        /// Adds one two-cell row, title then value, wrapped in its own TableRowGroup, so the table
        /// ends up with one group per row.
        /// </summary>
        private void NextRow(Table table, string title, string value, bool bold = false)
        {
            var row = new TableRow();
            var group = new TableRowGroup();
            // Pass 0 takes the title and pass 1 the value; the cell just added is fetched back by
            // index for styling.
            for(int i = 0; i < 2; i++)
            {
                row.Cells.Add(new TableCell(new Paragraph(new Run(i == 0 ? title : value))));
                TableCell cell = row.Cells[i];
                // Each cell spans four columns and gets the same padding, border and weight; only
                // the text differs between the two passes.
                cell.ColumnSpan = 4;
                cell.Padding = new System.Windows.Thickness(4);
                cell.BorderBrush = Brushes.DarkGray;
                cell.BorderThickness = new System.Windows.Thickness(0, 0, 1, 1);
                cell.FontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
            }
            group.Rows.Add(row);
            table.RowGroups.Add(group);
        }
    }

    /// <summary>
    /// Values are stored as entered strings; ports and addresses are not parsed or checked here.
    /// </summary>
    public class AdditionalSettings : ViewModelBase
    {
        public AdditionalSettings()
        {

        }

        public string OfdName
        {
            get { return m_OfdName; }
            set
            {
                if (m_OfdName == value)
                    return;
                m_OfdName = value;
                OnPropertyChanged("OfdName");
            }
        }
        private string m_OfdName;
        public string OfdINN
        {
            get { return m_OfdINN; }
            set
            {
                if (m_OfdINN == value)
                    return;
                m_OfdINN = value;
                OnPropertyChanged("OfdINN");
            }
        }
        private string m_OfdINN;
        public string OfdIp
        {
            get { return m_OfdIp; }
            set
            {
                if (m_OfdIp == value)
                    return;
                m_OfdIp = value;
                OnPropertyChanged("OfdIp");
            }
        }
        private string m_OfdIp;
        public string OfdDns
        {
            get { return m_OfdDns; }
            set
            {
                if (m_OfdDns == value)
                    return;
                m_OfdDns = value;
                OnPropertyChanged("OfdDns");
            }
        }
        private string m_OfdDns;

        /// <summary>
        /// Backed by m_OfdServer while notifying under the name OfdSite, so bindings must use
        /// OfdSite.
        /// </summary>
        public string OfdSite
        {
            get { return m_OfdServer; }
            set
            {
                if (m_OfdServer == value)
                    return;
                m_OfdServer = value;
                OnPropertyChanged("OfdSite");
            }
        }
        private string m_OfdServer;
        /// <summary>
        /// Held as text; anything that needs a number must parse it itself.
        /// </summary>
        public string OfdPort
        {
            get { return m_OfdPort; }
            set
            {
                if (m_OfdPort == value)
                    return;
                m_OfdPort = value;
                OnPropertyChanged("OfdPort");
            }
        }
        private string m_OfdPort;

        /// <summary>
        /// Plain text; no MAC format is enforced.
        /// </summary>
        public string KktMac
        {
            get { return m_KktMac; }
            set
            {
                if (m_KktMac == value)
                    return;
                m_KktMac = value;
                OnPropertyChanged("KktMac");
            }
        }
        private string m_KktMac;
        /// <summary>
        /// NetworkIp, NetMask and GateWay are separate strings, with no check that they form a
        /// consistent network.
        /// </summary>
        public string NetworkIp
        {
            get { return m_NetworkIp; }
            set
            {
                if (m_NetworkIp == value)
                    return;
                m_NetworkIp = value;
                OnPropertyChanged("NetworkIp");
            }
        }
        private string m_NetworkIp;
        public string NetMask
        {
            get { return m_NetMask; }
            set
            {
                if (m_NetMask == value)
                    return;
                m_NetMask = value;
                OnPropertyChanged("NetMask");
            }
        }
        private string m_NetMask;
        public string GateWay
        {
            get { return m_GateWay; }
            set
            {
                if (m_GateWay == value)
                    return;
                m_GateWay = value;
                OnPropertyChanged("GateWay");
            }
        }
        private string m_GateWay;
        public string Interface
        {
            get { return m_Interface; }
            set
            {
                if (m_Interface == value)
                    return;
                m_Interface = value;
                OnPropertyChanged("Interface");
            }
        }
        private string m_Interface;

        /// <summary>
        /// OISM_Site and OISM_Port follow the same compare-then-notify pattern as the server fields
        /// above.
        /// </summary>
        public string OISM_Site
        {
            get { return m_OISM_Site; }
            set
            {
                if (m_OISM_Site == value)
                    return;
                m_OISM_Site = value;
                OnPropertyChanged("OISM_Site");
            }
        }
        private string m_OISM_Site;
        public string OISM_Port
        {
            get { return m_OISM_Port; }
            set
            {
                if (m_OISM_Port == value)
                    return;
                m_OISM_Port = value;
                OnPropertyChanged("OISM_Port");
            }
        }
        private string m_OISM_Port;
    }
}
