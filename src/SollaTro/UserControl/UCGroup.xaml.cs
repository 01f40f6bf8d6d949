/*
 * Previews a ribbon panel inside this control. SetData accepts a panel source, a reference to one,
 * or a child object that exposes its panel, and resolves it to a RibbonPanelSource. UiCreator then
 * builds that panel's controls into stackOwner through a preview element factory, and the border
 * is recolored from the ribbon menu colors held in ZwWpfHelp. The object last passed to SetData is
 * kept so the control can rebuild itself when the shared message center reports that the panel
 * rectangle changed. The constructor subscribes to two message types on that center and UnInit
 * removes both, so these two calls bracket the time the control receives messages.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZcUd;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwRibbonBase;
using ZwRibbonControls.CUIControls;
using ZwRibbonControlsLibrary;

namespace SollaTro
{
    /// <summary>
    /// 面板预览控件
    /// </summary>
    public partial class UCGroup : ZwUCBase, IZwWpfMsg
    {
        /// <summary>
        /// Panel 标题
        /// </summary>
        private const string STRING_GROUP = "Panel Preview";
        /// <summary>
        /// 按钮图片名
        /// </summary>
        private string m_BtnImageString = string.Empty;
        /// <summary>
        /// UI消息处理中心
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        /// <summary>
        /// 临时对象
        /// </summary>
        private object mTmpObj;

        public UCGroup()
        {
            InitializeComponent();
            Init();
            // From here until UnInit runs, OnMessage is called for button-refresh and
            // panel-rect-changed messages.
            m_MsgCenter.SubscribeMsg(this, MsgType.MsgType_PanleBtnRefresh);
            m_MsgCenter.SubscribeMsg(this, MsgType.MsgType_PanelRectChanged);
        }
        /// <summary>
        /// 更新样式-外观-明或暗
        /// </summary>
        public void updateStyle()
        {
            // Only the R, G and B of the ZwWpfHelp ribbon menu colors are copied; Color.FromRgb
            // makes each result fully opaque.
            System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb(ZwWpfHelp.mRibbonMenuBkgColor.R,
                ZwWpfHelp.mRibbonMenuBkgColor.G, ZwWpfHelp.mRibbonMenuBkgColor.B);
            System.Windows.Media.Color bdColor = System.Windows.Media.Color.FromRgb(
                ZwWpfHelp.mRibbonMenuBorderBkgColor.R,
                ZwWpfHelp.mRibbonMenuBorderBkgColor.G, ZwWpfHelp.mRibbonMenuBorderBkgColor.B);
            System.Windows.Media.Color scolor = System.Windows.Media.Color.FromRgb(ZwWpfHelp.mRibbonMenuForgColor.R,
                ZwWpfHelp.mRibbonMenuForgColor.G, ZwWpfHelp.mRibbonMenuForgColor.B);
            System.Windows.Media.Brush backBrush = new System.Windows.Media.SolidColorBrush(color);
            System.Windows.Media.Brush borderBrush = new System.Windows.Media.SolidColorBrush(bdColor);
            System.Windows.Media.Brush foreBrush = new System.Windows.Media.SolidColorBrush(scolor);
            // Only the border element BD is restyled here: its background and its border line.
            this.BD.Background = backBrush;
            this.BD.BorderBrush = borderBrush;
        }

        /// <summary>
        /// UnInit
        /// </summary>
        public void UnInit()
        {
            // Removes exactly the two subscriptions the constructor added.
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MsgType_PanleBtnRefresh);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MsgType_PanelRectChanged);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // The button caption is looked up from the CUI string resources by ID.
            CmdBtn.Content = CuiResourceUtil.GetString("ID_CUI3003");
            CmdBtn.HorizontalContentAlignment = HorizontalAlignment.Left;
        }
        /// <summary>
        /// 设置参数
        /// </summary>
        /// <param name="Data"></param>
        public void SetData(object Data)
        {
            // ClearItems must run before Children.Clear: it walks the current tree to detach
            // toggle buttons from their event and message registration, and once the children are
            // removed they can no longer be reached.
            ClearItems(stackOwner);
            stackOwner.Children.Clear();
            // Stored before resolution, so a later rect-change rebuild retries with the same
            // object even if no panel is found this time.
            this.mTmpObj = Data;
            RibbonPanelSource item = null;
            // Three accepted forms: a panel source used as is, a reference resolved through its
            // database by PanelId, or a child object asked for its owning panel source. Any other
            // type, or null, leaves item null and the preview empty.
            if (Data is RibbonPanelSource)
            {
                item = Data as RibbonPanelSource;
            }
            else if (Data is RibbonPanelSourceReference)
            {
                RibbonPanelSourceReference tmp = Data as RibbonPanelSourceReference;
                Database d = tmp.Database;
                // A reference without a database gives no preview; GetRibbonPanelSource is called
                // with null as its second argument.
                if (d != null)
                {
                    item = d.GetRibbonPanelSource(tmp.PanelId,null);
                }
            }
            else if (Data is ICuiRibbonPanelSourceChildren)
            {
                item = (Data as ICuiRibbonPanelSourceChildren).RibbonPanelSource;
            }
            if (item != null)
            {
                // Root element for the panel, keyed by the panel's UID and hosted in stackOwner.
                // The panel source is attached as Data before any child controls are created under
                // it.
                PanleWpfElement parent = new PanleWpfElement(item.UID,EnumControlType.RibbonPanel, null,stackOwner);
                {
                    parent.Data = item;
                    // The creator works in the database-set context of the panel's own database.
                    // Swapping in PanlePreviewElementFactory makes it produce preview elements.
                    var creator = new UiCreator(item.Database.DatabaseSetContext)
                    {
                        ControlFactory = new PanlePreviewElementFactory()
                    };
                    creator.CreatePanels(parent, item);
                    // The panel's elements are styled first, then this control's border.
                    parent.updateUIStyle();
                    this.updateStyle();
                }
            }
        }
        /// <summary>
        /// ClearItems
        /// </summary>
        /// <param name="stack"></param>
        private void ClearItems(StackPanel stack)
        {
            // Recurses into nested StackPanels so toggle buttons at any depth are detached; other
            // element types are left untouched.
            foreach (FrameworkElement item in stack.Children)
            {
                if (item is StackPanel)
                {
                    ClearItems(item as StackPanel);
                }
                else if (item is CUICustomToggleButton)
                {
                    (item as CUICustomToggleButton).IsCheckedChangeEvent -= cBtn_IsCheckedChangeEvent;
                    (item as CUICustomToggleButton).UnRegistMSG();
                }
            }
        }

        private void cBtn_IsCheckedChangeEvent(object sender, ZwWpfEventArgs e)
        {
            // Reports the clicked toggle button as both sender and wParam, and passes mTmpObj as
            // lParam so receivers know which panel object the button belongs to.
            ZwWpfHelp.m_MsgCenter.SendMessage(sender, null, MsgType.MsgType_FlyoutButtonClicked, sender, this.mTmpObj);
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="sender">消息发送者</param>
        /// <param name="oTarget">对象</param>
        /// <param name="nId">消息ID</param>
        /// <param name="wParam">参数</param>
        /// <param name="lParam">参数</param>
        public void SendMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            // Delegates directly to the shared message center.
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }
        /// <summary>
        /// 发送异步消息
        /// </summary>
        /// <param name="sender">消息发送者</param>
        /// <param name="oTarget"></param>
        /// <param name="nId">消息ID</param>
        /// <param name="wParam">参数</param>
        /// <param name="lParam">参数</param>
        public void PostMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            // Delegates directly to the shared center's asynchronous PostMessage.
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="nId"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public void OnMessage(MsgType nId, Object wParam, Object lParam)
        {
            switch (nId)
            {
                case MsgType.MsgType_PanleBtnRefresh:
                    {
                        // Only a string payload is stored; any other wParam leaves the previous
                        // image name unchanged.
                        if (wParam is string)
                        {
                            m_BtnImageString = wParam.ToString();
                        }
                    }
                    break;
                case MsgType.MsgType_PanelRectChanged:
                    {
                        // A rect change that arrives while the control is hidden or collapsed is
                        // dropped, not queued, so nothing is rebuilt when the control is shown
                        // again.
                        if (this.Visibility == Visibility.Visible)
                        {
                            this.SetData(this.mTmpObj);//Rect变化，需要重新建立UI界面
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
