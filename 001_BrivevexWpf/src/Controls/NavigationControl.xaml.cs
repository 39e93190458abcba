/*
 * Navigation user control whose button click opens a popup through App.ShowPopUp, passing a
 * StandartErrorInfo with fixed title, text and button text, plus the string "Button_Click".
 */
using System.Windows;
using System.Windows.Controls;
using Brivevex.Wpf.Types;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for NavigationControl.xaml
    /// </summary>
    public partial class NavigationControl : UserControl
    {
        public NavigationControl()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            App.ShowPopUp(new StandartErrorInfo
            {
                Title = "SomeTitle",
                Text = "SomeText",
                ButtonText = "BtnText"
            }, "Button_Click");
        }
    }
}
