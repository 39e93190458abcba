/*
 * Text editor with an edit, save and cancel cycle over two strings: Text holds the committed
 * value, EditingText holds the value being edited, and IsEditing marks which phase is active. Edit
 * copies Text into EditingText, Save copies it back and ends editing, and Cancel ends editing
 * without touching Text. Any change to Text, whether from Save, a binding or code, raises
 * TextChanged through the property callback.
 */
using Brivevex.Wpf.Commands;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Brivevex.Wpf.Controls
{
    /// <summary>
    /// Interaction logic for TextEditorExtended.xaml
    /// </summary>
    public partial class TextEditorExtended : UserControl
    {
        #region Text
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(TextEditorExtended),
            new FrameworkPropertyMetadata(null, OnTextChangedCallback));
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var t = d as TextEditorExtended;
            if (t == null) return;

            // OldValue and NewValue are of type Object
            string n = e.NewValue as string;
            string o = e.OldValue as string;

            // Inform about new value, but only if its really different than before.
            if (n == o) return;
            // Subscribers receive only the new text; with no subscribers the null-conditional call
            // does nothing.
            t.TextChanged?.Invoke(n);
        }
        public event Action<String> TextChanged;
        #endregion

        #region  EditingText
        public static readonly DependencyProperty EditingTextProperty =
            DependencyProperty.Register("EditingText", typeof(string), typeof(TextEditorExtended),
            new PropertyMetadata(null));

        public string EditingText
        {
            get { return (string)GetValue(EditingTextProperty); }
            set { SetValue(EditingTextProperty, value); }
        }
        #endregion

        #region  IsEditing
        public static readonly DependencyProperty IsEditingProperty =
            DependencyProperty.Register("IsEditing", typeof(bool), typeof(TextEditorExtended),
            new PropertyMetadata(false));

        public bool IsEditing
        {
            get { return (bool)GetValue(IsEditingProperty); }
            set { SetValue(IsEditingProperty, value); }
        }
        #endregion

        #region  CancelVisible
        public static readonly DependencyProperty CancelVisibleProperty =
            DependencyProperty.Register("CancelVisible", typeof(bool), typeof(TextEditorExtended),
            new PropertyMetadata(false));

        public bool CancelVisible
        {
            get { return (bool)GetValue(CancelVisibleProperty); }
            set { SetValue(CancelVisibleProperty, value); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new command; SaveCommand and CancelCommand do the same.
        /// </summary>
        public ActionCommand EditCommand => new ActionCommand(Edit);
        void Edit()
        {
            IsEditing = true;
            // Editing always starts from the committed text, which discards anything left over in
            // EditingText.
            EditingText = Text;
        }

        public ActionCommand SaveCommand => new ActionCommand(Save);
        void Save()
        {
            IsEditing = false;
            // Assigning Text goes through OnTextChangedCallback, so TextChanged fires when the
            // saved text differs from the previous value.
            Text = EditingText;
        }

        public ActionCommand CancelCommand => new ActionCommand(Cancel);
        void Cancel()
        {
            // EditingText is cleared while Text keeps the last committed value.
            EditingText = string.Empty;
            IsEditing = false;
        }
        #endregion

        public TextEditorExtended()
        {
            InitializeComponent();
        }
    }
}
