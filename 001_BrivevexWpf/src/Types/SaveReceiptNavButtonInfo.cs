/*
 * Navigation button for saving receipt data, shown with text and no icon.
 */
using Brivevex.Wpf.Types;
using System.Windows.Media.Imaging;

namespace Brivevex.Wpf.Types
{
    public class SaveReceiptNavButtonInfo : NavPanelButtonInfo
    {
        public override BitmapImage IconSource => null;

        public override string ButtonText => "Сохранить данные чека";
    }
}
