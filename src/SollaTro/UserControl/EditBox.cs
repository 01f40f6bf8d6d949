using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>
    /// A command's name in the command list, renamed in place: a borderless read-only text box that becomes editable
    /// while IsEditing. Enter or leaving the box ends the edit and hands the box to the list item's owner
    /// (the ancestor ZwUCBase.OnTextBlockEdit(TextBox, ListViewItem)).
    /// </summary>
    public class EditBox : UserControl
    {
        /// <summary>
        /// Only the Text-to-box direction is wired here: setting Text replaces the box's content,
        /// but typing in the box does not write back to Text. The owner reads the new name from
        /// TextBlockEdit itself.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(EditBox),
            new FrameworkPropertyMetadata(null, (d, e) => ((EditBox)d).TextBlockEdit.Text = (string)e.NewValue));

        private bool mIsEditing;

        public EditBox()
        {
            TextBlockEdit = new TextBox { BorderThickness = new Thickness(0), Background = Brushes.Transparent };
            // Binds to this control's Foreground, so the box follows whatever text colour the list
            // item gives the control.
            TextBlockEdit.SetBinding(ForegroundProperty, new Binding("Foreground") { Source = this });
            TextBlockEdit.KeyDown += TextBlockEdit_KeyDown;
            TextBlockEdit.LostKeyboardFocus += (s, e) => EndEdit();
            Content = TextBlockEdit;
            IsEditing = false;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>The box that shows the name and takes the new one.</summary>
        public TextBox TextBlockEdit { get; private set; }

        public bool IsEditing
        {
            get { return mIsEditing; }
            set
            {
                mIsEditing = value;
                TextBlockEdit.IsReadOnly = !value;
                // While not editing, the box can't take focus or clicks, so clicks fall through to
                // the list item under it.
                TextBlockEdit.Focusable = value;
                TextBlockEdit.IsHitTestVisible = value;
                TextBlockEdit.BorderThickness = new Thickness(value ? 1 : 0);
                if (!value)
                    return;
                // Selecting all lets the first keystroke replace the whole name.
                TextBlockEdit.Focus();
                TextBlockEdit.SelectAll();
            }
        }

        private void TextBlockEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EndEdit();
                e.Handled = true;
            }
        }

        private void EndEdit()
        {
            // Enter and the focus loss that follows can both reach here; the flag lets the owner
            // be told once per edit.
            if (!mIsEditing)
                return;
            // Cleared before notifying, so a call re-entered from the owner returns at the guard.
            IsEditing = false;
            // With no ZwUCBase ancestor the edit ends silently. The ListViewItem found may be null
            // and is passed on as is.
            ZwUCBase owner = ZwWpfHelp.FindVisualParent<ZwUCBase>(this);
            if (owner != null)
                owner.OnTextBlockEdit(TextBlockEdit, ZwWpfHelp.FindVisualParent<ListViewItem>(this));
        }
    }
}
