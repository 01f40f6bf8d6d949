/*
 * A settings page that hosts a button (CmdBtn) and an image control (imageCtl). Init stores the
 * parent window, sets the button's localized caption and passes the parent on to imageCtl.
 * updateStyle applies a fixed dark color scheme. The constructor subscribes to UIIMAGE_UPDATE on a
 * message center shared through ZwWpfHelp, and UnInit removes that subscription and releases
 * imageCtl. The IZwWpfMsg send and post methods forward to that same center.
 */
using System.Windows;
using System.Windows.Controls;
using System.Security.Policy;
using System.Windows.Media;
using System.Windows.Interop;
using System.Text;


using ZwRibbonBase;
using ZwRibbonControlsLibrary;
using ZwRibbonControls;


namespace SollaTro
{
    /// <summary>
    /// Button Image Page
    /// </summary>
    public partial class UCButtonImage : ZwUCBase, IZwWpfMsg
    {
        const string STRING_BUTTONIMAGE = "Button Image";

        public UCButtonImage()
        {
            InitializeComponent();
            // The subscription lives in a shared center, so each constructed page stays registered
            // until UnInit runs.
            m_MsgCenter.SubscribeMsg(this, MsgType.UIIMAGE_UPDATE);
        }

        /// <summary>
        /// Uses one palette: RGB(66,75,86) for the frame, grid and button backgrounds,
        /// RGB(110,117,125) for the frame border and white for the button text; imageCtl copies
        /// this control's own Background rather than the palette color.
        /// </summary>
        public void updateStyle()
        {
            System.Windows.Media.Color SColor;
            System.Windows.Media.Color SColorBorder;
            System.Windows.Media.Color FColor;

            SColor = System.Windows.Media.Color.FromRgb(66, 75, 86);
            SColorBorder = System.Windows.Media.Color.FromRgb(110, 117, 125);
            FColor = System.Windows.Media.Color.FromRgb(255, 255, 255);

            System.Windows.Media.Brush SBrush = new SolidColorBrush(SColor);
            System.Windows.Media.Brush SBrushBorder = new SolidColorBrush(SColorBorder);
            System.Windows.Media.Brush FBrush = new SolidColorBrush(FColor);

            frmBD.Background = SBrush;
            frmBD.BorderBrush = SBrushBorder;

            gridBtnImage.Background = SBrush;

            CmdBtn.Background = SBrush;
            CmdBtn.Foreground = FBrush;

            imageCtl.Background = this.Background;
        }

        /// <summary>
        /// Undoes the constructor's subscription and releases imageCtl; call it before the page is
        /// discarded.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.UIIMAGE_UPDATE);
            imageCtl.UnInit();
        }

        /// <summary>
        /// Call before the page is shown; imageCtl receives the same parent window.
        /// </summary>
        public void Init(CuiMainWnd pParent)
        {
            mParentForm = pParent;
            //ui string
            //page 1:button image setting
            CmdBtn.Content = CuiResourceUtil.GetString("ID_CUI3496");
            CmdBtn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;

            imageCtl.Init(pParent);
        }

        private CuiMainWnd mParentForm;

        /// <summary>
        /// Every page copies the same ZwWpfHelp center reference, so messages sent here reach all
        /// subscribers.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        #region IZwWpfMsg 成员
        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void OnMessage(MsgType nId, object wParam, object lParam)
        {

        }
        #endregion
    }


}
