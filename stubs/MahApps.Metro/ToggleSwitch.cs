// Stand-in for the one MahApps.Metro control the program uses (MahApps is not served here): a
// ToggleSwitch with IsChecked and IsCheckedChanged, in the MahApps XAML namespace.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class ToggleSwitch : CheckBox
    {
        public event EventHandler IsCheckedChanged;

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsCheckedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
