/*
 * Navigation panel button for cashiers, supplying the cashier icon and the label text.
 */
namespace Brivevex.Wpf.Types
{
    public class CashiersButton : NavPanelButtonInfo
    {
        public override System.Windows.Media.Imaging.BitmapImage IconSource { get { return Images.CasherPerson; } }

        public override string ButtonText { get { return "Кассиры"; } }
    }
}
