/*
 * Shows the current workspace as a tree, which Refresh rebuilds from the workspace's direct
 * sub-nodes. It switches between normal and customize-workspace modes through messages on the
 * shared ZwWpfHelp.m_MsgCenter. The customize button does not change mode itself: it sends
 * MSGTYPE_WPF_COMMONCMD_CUSTOMWS or _NORMALWS. The OnMessage cases for those, and for
 * MSGTYPE_WPF_CUSTOMFINISH, update the button caption, m_bCustom and the static
 * UCMenuTree.mIsInCustomWS together. Tree-selection messages are republished through SelectedNode
 * as SelectedNodeChangeEvent, and UnInit removes the constructor's subscriptions and releases the
 * tree items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ZwRibbonBase;
using ZcUd;
using System.Windows.Input;

namespace SollaTro
{ 
    public partial class UCWSMenuTree : ZwUCBase, IZwWpfMsg
    {
        private const string STRING_WORKSPACE = "Workspace Contents";
        private const string STRING_CUSTOMWORKSPACE = "Customize Workspace";
        private const string STRING_COMPLETE = "Done";
        /// <summary>
        /// True while in customize mode; Refresh does nothing while it is set.
        /// </summary>
        private bool m_bCustom = false;

        /// <summary>
        /// Static, so all instances share it. Each Refresh with a non-null workspace sets it, and
        /// it is sent with the customize message; a null Refresh leaves the old value.
        /// </summary>
        public static ICuiWorkspaceContentRoot mpWorkSpace;//当前ws
        public delegate void SelectedNodeChangeHandle(object sender, ZwWpfEventArgs e);

        public event SelectedNodeChangeHandle SelectedNodeChangeEvent;

        object m_ObjNode = null;
        /// <summary>
        /// The setter raises SelectedNodeChangeEvent on every assignment, including null or an
        /// unchanged value, passing the new value wrapped in ZwWpfEventArgs.
        /// </summary>
        public object SelectedNode
        {
            get
            {
                return m_ObjNode;
            }
            set
            {
                m_ObjNode = value;
                ZwWpfEventArgs args = new ZwWpfEventArgs(value);

                if (this.SelectedNodeChangeEvent != null)
                {
                    this.SelectedNodeChangeEvent(this, args);
                }
            }
        }

        /// <summary>
        /// Stays null until SetCUIMainTree receives a non-null tree.
        /// </summary>
        ICUIMainTree m_pMainTree = null;
        /// <summary>
        /// Captures the static center when the control is created; every subscription,
        /// unsubscription and send of this control goes through this reference.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        public UCWSMenuTree()
        {
            InitializeComponent();
            // ID_CUI3487 is the normal caption of the customize button; OnMessage switches it to
            // ID_CUI3494 while customizing.
            this.BtnWSContent.Content = CuiResourceUtil.GetString("ID_CUI3493");// "工作空间内容";
            this.BtnCustom.Content = CuiResourceUtil.GetString("ID_CUI3487");//"自定义工作空间";

            BtnCustom.Click += new RoutedEventHandler(BtnCustom_Click);
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(UCWSMenuTree_MouseLeftButtonDown);

            // Each subscription here is matched by an UnSubscribeMsg in UnInit.
            m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_TREENOTIFY);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_CUSTOMREADY);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_CUSTOMFINISH);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_CUSTOMWS);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS);            
        }

        #region 更新样式
        /// <summary>
        /// Applies the brushes to the control, the border frmBD, both buttons and the WSTrMenus
        /// tree; the drb and hover brushes are built but not assigned.
        /// </summary>
        public void updateStyle()
        {
            System.Windows.Media.Color mainColor = System.Windows.Media.Color.FromRgb(66, 75, 86);
            System.Windows.Media.Color auxiliaryColor = System.Windows.Media.Color.FromRgb(110, 117, 125);
            System.Windows.Media.Color fontColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            System.Windows.Media.Color drbColor = System.Windows.Media.Color.FromRgb(56, 62, 70);
            System.Windows.Media.Color mouseOnControlTab = System.Windows.Media.Color.FromRgb(82, 92, 103);

            System.Windows.Media.Brush backgroundBrush = new System.Windows.Media.SolidColorBrush(mainColor);
            System.Windows.Media.Brush borderBrush = new System.Windows.Media.SolidColorBrush(auxiliaryColor);
            System.Windows.Media.Brush fontBrush = new System.Windows.Media.SolidColorBrush(fontColor);
            System.Windows.Media.Brush drbBrush = new System.Windows.Media.SolidColorBrush(drbColor);
            System.Windows.Media.Brush hoverBrush = new System.Windows.Media.SolidColorBrush(mouseOnControlTab);

            this.Background = backgroundBrush;
            frmBD.Background = backgroundBrush;
            frmBD.BorderBrush = borderBrush;
            BtnWSContent.Background = backgroundBrush;
            BtnWSContent.Foreground = fontBrush;
            BtnCustom.Background = backgroundBrush;
            BtnCustom.Foreground = fontBrush;
            WSTrMenus.Background = backgroundBrush;
            WSTrMenus.Foreground = fontBrush;
            WSTrMenus.BorderBrush = borderBrush;
        }
        #endregion

        /// <summary>
        /// Top-level items get UnInit before the tree itself, the same per-item UnInit that Refresh
        /// runs before clearing.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_TREENOTIFY);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_CUSTOMREADY);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_CUSTOMFINISH);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_CUSTOMWS);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS);

            //从底层节点一次Uninit
            if (this.WSTrMenus.Items.Count > 0)
            {
                foreach (ZwTreeViewItem item in this.WSTrMenus.Items)
                {
                    item.UnInit();
                }
            }

            this.WSTrMenus.UnInit();
        }

        /// <summary>
        /// 鼠标左键单击处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UCWSMenuTree_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only clicks whose source is the control itself move focus here.
            if (!(e.Source.Equals(this)))
                return;
            this.Focus();
        }

        /// <summary>
        /// 自定义按钮单击处理函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void BtnCustom_Click(object sender, RoutedEventArgs e)
        {
            // The next mode is chosen from m_bCustom, but the flag changes only in OnMessage when
            // the matching message is handled. Entering customization sends the current
            // mpWorkSpace as wParam.
            if (m_bCustom == true)
            {
                this.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS, null, null);
            }
            else
            {
                this.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_CUSTOMWS, mpWorkSpace, null);
            }
        }

        #region WPF消息函数
        public void SendMessage(System.Object sender, System.Object oTarget, MsgType nId, System.Object wParam, System.Object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(System.Object sender, System.Object oTarget, MsgType nId, System.Object wParam, System.Object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void OnMessage(MsgType nId, System.Object wParam, System.Object lParam)
        {

            switch (nId)
            {
                case MsgType.MSGTYPE_WPF_TREENOTIFY:
                    {
                        #region 树节点选择刷新          
                        // Every tree notification reassigns SelectedNode, raising
                        // SelectedNodeChangeEvent even for an unchanged node.
                        this.SelectedNode = wParam;
                        break;
                        #endregion
                    }
                case MsgType.MSGTYPE_WPF_CUSTOMREADY:
                    {
                        #region 菜单树节点刷新          
                        // Only a CuiObject whose tree node is a ZwTreeViewItem is refreshed; other
                        // payloads are ignored.
                        if (wParam != null && wParam is CuiObject)
                        {
                            CuiObject obj = wParam as CuiObject;

                            if (obj != null)
                            {
                                ZwTreeViewItem item = obj.CuiObjectEntityNode as ZwTreeViewItem;
                                if (item != null)
                                {
                                    item.UpdateNode();
                                }
                            }
                        }

                        break;
                        #endregion
                    }
                case MsgType.MSGTYPE_WPF_CUSTOMFINISH:
                    {
                        #region 结束自定义
                        this.BtnCustom.Content = CuiResourceUtil.GetString("ID_CUI3487");
                        // Besides resetting the state directly, it sends
                        // MSGTYPE_WPF_COMMONCMD_NORMALWS with the current workspace, a type this
                        // control also subscribes to.
                        this.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS, UCWSMenuTree.mpWorkSpace, null);
                        m_bCustom = false;
                        UCMenuTree.mIsInCustomWS = false;
                        break;
                        #endregion
                    }
                case MsgType.MSGTYPE_WPF_COMMONCMD_CUSTOMWS:
                    {
                        #region 进入自定义工作空间
                        this.BtnCustom.Content = CuiResourceUtil.GetString("ID_CUI3494");
                        this.m_bCustom = true;
                        UCMenuTree.mIsInCustomWS = true;
                        // Forwards wParam, which BtnCustom_Click fills with mpWorkSpace, along
                        // with WM_UPDATE_WS_CHECK_STATE.
                        this.SendMessage(null, null, MsgType.WM_UPDATE_WS_CHECK_STATE, wParam, null);
                        break;
                        #endregion
                    }
                case MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS:
                    {
                        #region 退出自定义工作空间
                        this.BtnCustom.Content = CuiResourceUtil.GetString("ID_CUI3487");
                        this.m_bCustom = false;
                        UCMenuTree.mIsInCustomWS = false;
                        // Leaving customization always requests WM_RESET_WS_TREEVIEW, with no
                        // payload.
                        this.SendMessage(null, null, MsgType.WM_RESET_WS_TREEVIEW, null, null);
                        break;
                        #endregion
                    }
            }
        }
        #endregion

        /// <summary>
        /// Ignores null, so this method cannot clear a tree once set; passing the same tree again
        /// changes nothing.
        /// </summary>
        public void SetCUIMainTree(ICUIMainTree pMainTree)
        {
            if (pMainTree != null)
            {
                if (m_pMainTree != pMainTree)
                {
                    m_pMainTree = pMainTree;
                }
            }
        }

        /// <summary>
        /// 刷新，指示当前任务控件为空，工作空间无属性
        /// </summary>
        public void Refresh()
        {
        }

        /// <summary>
        /// 刷新，指示当前IZwWorkspaceContentRoot对象不为空，工作空间有属性
        /// </summary>
        ///     <param name="pWS"></param>
        public void Refresh(ICuiWorkspaceContentRoot pWS)
        {
            // While customizing, the existing tree is kept and pWS is not stored.
            if (this.m_bCustom)
            {
                return;
            }
            if (WSTrMenus.Items.Count > 0)
            {
                foreach (ZwTreeViewItem item in WSTrMenus.Items)
                {
                    item.UnInit();
                }
            }
            WSTrMenus.Items.Clear();

            // A null workspace leaves the tree empty and mpWorkSpace unchanged.
            if (pWS == null)
            {
                return;
            }
            UCWSMenuTree.mpWorkSpace = pWS;
            // The root is added to the tree before Init_WS, and AddNode uses the same order for
            // children. Only the workspace's direct SubNodeList entries become children, and the
            // root is expanded only when at least one was added.
            ZwTreeViewItem root = new ZwTreeViewItem();
            WSTrMenus.Items.Add(root);
            root.Init_WS(pWS);

            List<ICuiTreeNode> iterator = pWS.SubNodeList;
            if (iterator != null)
            {
                foreach (ICuiTreeNode itNode in iterator)
                {
                    AddNode(root, itNode);
                }
            }
            if (root.Items != null)
            {
                if (root.Items.Count > 0)
                {
                    root.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Creates one child item for pNode under pParent, attaching it to the parent before
        /// calling Init_WS.
        /// </summary>
        private void AddNode(ZwTreeViewItem pParent, ICuiTreeNode pNode)
        {
            ZwTreeViewItem item = new ZwTreeViewItem();
            pParent.Items.Add(item);
            item.Init_WS(pNode);          
        }        
    }
}
