/*
 * Displays the receipt data given through Data under a Title, and offers commands that print it or
 * save it as a PDF. Both commands turn Data into a table with ToTable and pass it, together with
 * Data.TableTitle, to Types.Printing. Any exception, including one from a null Data, is caught and
 * logged rather than passed to the caller.
 */
using Brivevex.Wpf.Commands;
using Brivevex.Wpf.Types;
using NLog;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for ReceiptView.xaml
    /// </summary>
    public partial class ReceiptView : UserControl
    {
        private static Logger Logger = LogManager.GetLogger("ReceiptView");

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(ReceiptView), new PropertyMetadata(null));
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(ReceiptControlData), typeof(ReceiptView), new PropertyMetadata(null));
        public ReceiptControlData Data
        {
            get => (ReceiptControlData)GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        #region Print
        /// <summary>
        /// A new command wrapping Print is created on each read of this property.
        /// </summary>
        public ActionCommand PrintCommand => new ActionCommand(Print);
        void Print()
        {
            try
            {
                // Data is read when the command runs, so the value bound at that moment is the one
                // printed.
                Types.Printing.Print(Data.ToTable(), Data.TableTitle);
            }
            catch (Exception e)
            {
                Logger.Error(e, "ReceiptView Printing exception");
            }
        }

        public ActionCommand SaveCommand => new ActionCommand(Save);
        void Save()
        {
            try
            {
                // Uses the same table and title as Print but sends them to PrintToPdf; a failure
                // is logged with the same message as printing.
                Types.Printing.PrintToPdf(Data.ToTable(), Data.TableTitle);
            }
            catch (Exception e)
            {
                Logger.Error(e, "ReceiptView Printing exception");
            }
        }
        #endregion

        public ReceiptView()
        {
            InitializeComponent();
        }
        void HideNotPrintingControls(bool hide)
        {
            // When hide is true both buttons are collapsed, so they take no layout space rather
            // than just turning invisible.
            btn_Print.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
            btn_Save.Visibility = hide ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
