/*
 * Text input control that validates its content when it loses focus. Losing either keyboard focus
 * or logical focus runs CheckValidation on the Content if it is an InputParamData. Any other
 * content, or none, is left unchecked. TextBoxWidth holds a width value with a default of 0.
 */
using Brivevex.Wpf.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for StringInputControl.xaml
    /// </summary>
    public partial class StringInputControl : UserControl
    {
        public static readonly DependencyProperty TextBoxWidthProperty =
            DependencyProperty.Register("TextBoxWidth", typeof(double), typeof(StringInputControl), new PropertyMetadata(0d));
        public double TextBoxWidth
        {
            get { return (double)GetValue(TextBoxWidthProperty); }
            set { SetValue(TextBoxWidthProperty, value); }
        }

        public StringInputControl()
        {
            InitializeComponent();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            // The as-cast gives null for any other content type, which skips validation.
            var idata = GetValue(ContentProperty) as InputParamData;
            if (idata != null)
                idata.CheckValidation();
        }
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            var idata = GetValue(ContentProperty) as InputParamData;
            if (idata != null)
                idata.CheckValidation();
        }
    }
}
