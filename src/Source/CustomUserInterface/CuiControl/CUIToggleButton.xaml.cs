/*
 * A WPF toggle button whose label, images, size mode and checked state are dependency properties.
 * It keeps itself mutually exclusive with other instances through the shared message center. The
 * constructor subscribes to two toggle messages and hooks the left-button preview, and UnInit
 * undoes both. A click flips IsChecked, and a newly checked button broadcasts a message naming
 * itself. On receiving either message, each other subscribed button clears its own IsChecked, and
 * IsCheckedChangeEvent then reports the clicking button's new state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>
    /// CUIToggleButton.xaml 的交互逻辑
    /// </summary>
    public partial class CUIToggleButton : UserControl, IZwWpfMsg, IUnInit
    {
        public delegate void IsCheckedChangeHandle(object sender, ZwWpfEventArgs e);
        /// <summary>
        /// Raised once per click with the new IsChecked value wrapped in ZwWpfEventArgs. It is not
        /// raised when another button's message clears this one.
        /// </summary>
        public event IsCheckedChangeHandle IsCheckedChangeEvent;

        /// <summary>
        /// 按钮的大图片资源
        /// </summary>
        public static DependencyProperty LargeImageSourceProperty = DependencyProperty.Register("LargeImageSource", typeof(ImageSource), typeof(CUIToggleButton), new FrameworkPropertyMetadata(null));

        public ImageSource LargeImageSource
        {
            get { return (ImageSource)GetValue(LargeImageSourceProperty); }
            set { SetValue(LargeImageSourceProperty, value); }
        }

        /// <summary>
        /// 按钮的小图片资源
        /// </summary>
        public static DependencyProperty SmallImageSourceProperty = DependencyProperty.Register("SmallImageSource", typeof(ImageSource), typeof(CUIToggleButton), new FrameworkPropertyMetadata(null));

        public ImageSource SmallImageSource
        {
            get { return (ImageSource)GetValue(SmallImageSourceProperty); }
            set { SetValue(SmallImageSourceProperty, value); }
        }


        /// <summary>
        /// 按钮的文字
        /// </summary>
        public static DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(CUIToggleButton), new FrameworkPropertyMetadata(null));

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        /// <summary>
        /// 按钮是否被选中
        /// </summary>
        public static DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(CUIToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Setting this from code only changes the value; no message is sent and
        /// IsCheckedChangeEvent is not raised, since only the mouse handler does those.
        /// </summary>
        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        /// <summary>
        /// 按钮是否使用小图片
        /// </summary>
        public static DependencyProperty IsSmallProperty = DependencyProperty.Register("IsSmall", typeof(bool), typeof(CUIToggleButton), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Selects between SmallImageSource and LargeImageSource for display.
        /// </summary>
        public bool IsSmall
        {
            get { return (bool)GetValue(IsSmallProperty); }
            set { SetValue(IsSmallProperty, value); }
        }

        /// <summary>
        /// 是否有子项
        /// </summary>
        public static DependencyProperty HasItemProperty = DependencyProperty.Register("HasItem", typeof(bool), typeof(CUIToggleButton), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// 是否有项目
        /// </summary>
        public bool HasItem
        {
            get { return (bool)GetValue(HasItemProperty); }
            set { SetValue(HasItemProperty, value); }
        }

        /// <summary>
        /// 用于绑定的对象，后续使用
        /// </summary>
        public object objData
        {
            get;
            set;
        }

        /// <summary>
        /// Shared center used both to broadcast this button's checks and to receive others'.
        /// </summary>
        protected CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        public CUIToggleButton()
        {
            InitializeComponent();
            // Registers for both toggle message types, which OnMessage handles by their numeric
            // range.
            m_MsgCenter.SubscribeMsg(this, MsgType.CUIMENU_TOGNGLEBUTTON_MSG);
            m_MsgCenter.SubscribeMsg(this, MsgType.CUIMENU_NOLOADTOGGLEBUTTON_MSG);

            // The preview event reaches this control before its children, so a press anywhere
            // inside the button toggles it.
            this.PreviewMouseLeftButtonDown += CUIToggleButton_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Counterpart of the constructor: drops both subscriptions and the mouse hook so the
        /// button no longer reacts to clicks or messages.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.CUIMENU_TOGNGLEBUTTON_MSG);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.CUIMENU_NOLOADTOGGLEBUTTON_MSG);
            this.PreviewMouseLeftButtonDown -= CUIToggleButton_PreviewMouseLeftButtonDown;
        }

        protected virtual void CUIToggleButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Example: an unchecked button becomes checked and sends the message; a checked button
            // becomes unchecked and sends nothing, leaving the others as they are.
            IsChecked = !IsChecked;
            if (IsChecked)
            {
                // wParam carries this button so receivers can tell the sender apart and leave it
                // checked.
                SendMessage(this, null, MsgType.CUIMENU_NOLOADTOGGLEBUTTON_MSG, this, null);
            }
            if (IsCheckedChangeEvent!=null)
            {
                IsCheckedChangeEvent(this, new ZwWpfEventArgs(IsChecked));
            }
        }
        #region IZwWpfMsg 成员

        public virtual void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        /// <summary>
        /// Posting is a no-op here; only SendMessage reaches the center.
        /// </summary>
        public virtual void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            
        }

        public virtual void OnMessage(MsgType nId, object wParam, object lParam)
        {
            // The test is by integer value, so it matches both subscribed message IDs and any enum
            // values numbered between them.
            if ((int)nId >= (int)MsgType.CUIMENU_TOGNGLEBUTTON_MSG && (int)nId <= (int)MsgType.CUIMENU_NOLOADTOGGLEBUTTON_MSG)
            {
                if (wParam != this)
                {
                    // Clearing here goes through the plain property setter, so the cleared button
                    // raises no event and sends no message, which avoids a chain of broadcasts.
                    IsChecked = false;
                }
            }
        }
        #endregion
    }
}
