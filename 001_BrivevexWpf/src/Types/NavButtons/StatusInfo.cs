/*
 * Three fixed navigation buttons, each defined only by its icon and text. The registration and
 * re-registration buttons share the CasherDevice icon.
 */
using System.Windows.Media.Imaging;
using Brivevex.Wpf;

namespace Brivevex.Wpf.Types.NavButtons
{
    public class MakeReceiptButtonInfo : NavPanelButtonInfo
    {
        public override BitmapImage IconSource => Images.Receipt;
        public override string ButtonText => "Пробить фискальный документ";
    }

    public class RegistrionButtonInfo : NavPanelButtonInfo
    {
        public override BitmapImage IconSource => Images.CasherDevice;
        public override string ButtonText => "Сформировать отчет о регистрации ККТ";
    }

    public class ReRegistrationButtonInfo : NavPanelButtonInfo
    {
        public override BitmapImage IconSource => Images.CasherDevice;
        public override string ButtonText => "Перерегистрировать кассу";
    }
}
