/*
 * Shows a percent value as a bar: setting PercentFn derives from it the display text, a coarse
 * state and the width of the filled left rectangle. HandlePercent does this work and runs from the
 * property-changed callback. OnRenderSizeChanged recomputes only the width on resize, because the
 * width depends on both the percent and the control's width. ReCalcBarWidth also sets
 * ShowLeftText, so every width update refreshes that flag too.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for FnLoadedPercentBar.xaml
    /// </summary>
    public partial class FnLoadedPercentBar : UserControl
    {
        #region Public DependencyProperty Properties.
        /// <summary>
        /// Default is 0; WPF calls OnPercentFnSetted only when the effective value changes, so
        /// setting the same percent again does not rerun HandlePercent.
        /// </summary>
        public static readonly DependencyProperty PercentFnProperty =
            DependencyProperty.Register("PercentFn", typeof(int), typeof(FnLoadedPercentBar),
            new FrameworkPropertyMetadata(0, OnPercentFnSetted));
        public int PercentFn
        {
            get { return (int)GetValue(PercentFnProperty); }
            set
            {
                SetValue(PercentFnProperty, value);
                // Bindings, styles and animations call SetValue without going through this
                // wrapper, so OnPercentFnSetted is what keeps the derived values in step for them.
                HandlePercent(value);
            }
        }
        static void OnPercentFnSetted(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            int percent = (int)e.NewValue;
            FnLoadedPercentBar fn_bar = dependencyObject as FnLoadedPercentBar;
            if (fn_bar == null) return;
            fn_bar.HandlePercent(percent);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty PercentTextProperty =
            DependencyProperty.Register("PercentText", typeof(string), typeof(FnLoadedPercentBar),
            new PropertyMetadata(null));
        public string PercentText
        {
            get { return (string)GetValue(PercentTextProperty); }
            set { SetValue(PercentTextProperty, value); }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly DependencyProperty PencentStateProperty =
            DependencyProperty.Register("PencentState", typeof(FnPercentState), typeof(FnLoadedPercentBar),
            new PropertyMetadata(FnPercentState.UnKnown));

        public FnPercentState PencentState
        {
            get { return (FnPercentState)GetValue(PencentStateProperty); }
            set { SetValue(PencentStateProperty, value); }
        }

        public static readonly DependencyProperty LeftRectWidthProperty =
            DependencyProperty.Register("LeftRectWidth", typeof(double), typeof(FnLoadedPercentBar),
            new PropertyMetadata(0d));
        public double LeftRectWidth
        {
            get { return (double)GetValue(LeftRectWidthProperty); }
            set { SetValue(LeftRectWidthProperty, value); }
        }

        public static readonly DependencyProperty ShowLeftTextProperty =
            DependencyProperty.Register("ShowLeftText", typeof(bool), typeof(FnLoadedPercentBar),
            new PropertyMetadata(false));
        public bool ShowLeftText
        {
            get { return (bool)GetValue(ShowLeftTextProperty); }
            set { SetValue(ShowLeftTextProperty, value); }
        }
        #endregion

        public FnLoadedPercentBar()
        {
            InitializeComponent();
        }
        private void HandlePercent(int value)
        {
            // Negative values show as "0 %", but values above 100 are shown unchanged, e.g. 150
            // gives "150 %" while the bar itself is clamped to full.
            PercentText = value < 0 ? "0 %" : value.ToString() + " %";
            var newState = FnPercentState.UnKnown;
            // Ranges: any negative is UnKnown, 0 is Empty, 1 to 89 is Normal, 90 to 99 is Loaded,
            // 100 and above is Full; e.g. 89 is Normal and 90 is Loaded.
            if (value < 0) newState = FnPercentState.UnKnown;
            else if (value == 0) newState = FnPercentState.Empty;
            else if (value < 90) newState = FnPercentState.Normal;
            else if (value < 100) newState = FnPercentState.Loaded;
            else if (value >= 100) newState = FnPercentState.Full;
            PencentState = newState;

            // ActualWidth is 0 before the first layout pass, which gives a 0 width here;
            // OnRenderSizeChanged recomputes it once the real width is known.
            LeftRectWidth = ReCalcBarWidth(this.ActualWidth, value);
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // A change to the height alone leaves the bar alone, since its width depends only on
            // the control's width and the current percent.
            if (sizeInfo.WidthChanged) LeftRectWidth = ReCalcBarWidth(sizeInfo.NewSize.Width, PercentFn);
        }
        /// <summary>
        /// Clamps the percent to 0..100 and scales it to the width. Example: width 300, percent 45
        /// gives 135. ShowLeftText is set first, so 0 hides the text too.
        /// </summary>
        private double ReCalcBarWidth(double width, int percent)
        {
            int fn = percent;
            if (fn < 0) fn = 0;
            if (fn > 100) fn = 100;
            // The text appears only above 20, e.g. 20 hides it and 21 shows it; the check uses the
            // clamped value, so -10 and 0 both hide it.
            ShowLeftText = fn > 20;
            if (fn == 0) return 0;
            // At 100 the width is returned as it is instead of going through the division.
            if (fn == 100) return width;
            return (width / 100) * fn;
        }

        /// <summary>
        /// HandlePercent picks one of these states from the percent ranges and exposes it through
        /// PencentState.
        /// </summary>
        public enum FnPercentState
        {
            UnKnown,
            Empty,
            Normal,
            Loaded,
            Full,
        }
    }
}
