/*
 * Provides a tree control that reacts to messages from the shared ZwWpfHelp.m_MsgCenter; it
 * subscribes in the constructor, and UnInit unsubscribes the same six message types and clears its
 * search list. Location messages carrying a CuiObject expand the toolbar or panel under the
 * current selection until the object's tree node exists, then select and scroll to that node.
 * Items sent with MSGTYPE_WPF_TREEVIEWLOCATEITEM accumulate in m_Items, which
 * MSGTYPE_WPF_COMMONCMD_MASK searches by header text, remembering the last hit in m_selected so
 * repeated searches step onward and wrap. Right-clicks are hit-tested by hand against item rows to
 * open context menus, and drags near the top or bottom edge scroll the ScrollViewer captured on
 * load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZcUd;
using ZwRibbonBase;
using System.Windows.Input;
using System.Windows.Media;

namespace SollaTro
{
    /// <summary>
    /// UCTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class UCTreeView : UCTreeViewBase, IZwWpfMsg
    {
        public UCTreeView()
        {
            this.InitializeComponent();
            // Clicks that land on the control itself, not on an item, only move keyboard focus
            // here; see UCTreeView_MouseLeftButtonDown.
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(UCTreeView_MouseLeftButtonDown);
            this.AllowDrop = true;
            // Drag auto-scroll needs this handler, m_view set by sViewer_Loaded, and the edge
            // strips computed in OnRenderSizeChanged.
            this.PreviewDragOver += UCTreeView_PreviewDragOver;
                        
            // These subscriptions stay active until UnInit removes them, so the two lists must be
            // kept in step.
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_TREEVIEWLOCATEITEM);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_MASK);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_TREENOTIFY);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_LOCATEITEM);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.kMsgEditSelectItem);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.Preview_CuiDataInit);
            // A preview (tunneling) handler, so the custom hit test runs before the items see the
            // right-click; it always marks the event handled.
            this.PreviewMouseRightButtonDown += new System.Windows.Input.MouseButtonEventHandler(UCTreeView_PreviewMouseRightButtonDown);
        }

        #region 更新样式
        public void updateStyle()
        {
            // Five brushes are built from fixed RGB values, but only the background and foreground
            // brushes are applied to this control.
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
            this.Foreground = fontBrush;
        }
        #endregion

        #region 右键菜单相关
        /// <summary>
        /// Finds the row under the cursor by comparing screen Y coordinates. It checks each visible
        /// top-level item, then that item's descendants depth-first through RightMousePointToItem.
        /// The first hit gets focus, and its context menu opens if it has one. The event is marked
        /// handled even when no row is hit.
        /// </summary>
        private void UCTreeView_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point pt = e.GetPosition(this);
            // Screen coordinates let the click be compared directly with items nested at any
            // depth.
            Point ptScreen = this.PointToScreen(pt);
            foreach (ZwTreeViewItem item in this.Items)
            {
                if (!item.IsVisible)
                {
                    continue;
                }
                Point itemTop = item.PointToScreen(new Point());
                // A row is the 16-unit band below the item's top edge, with both bounds excluded.
                // For an item whose top is at screen Y 200, a click at 208 hits, while clicks at
                // 200 or 216 miss.
                Point itemBottom = item.PointToScreen(new Point(0, 16));
                ZwTreeViewItem tmpItem = null;
                if (ptScreen.Y > itemTop.Y && ptScreen.Y < itemBottom.Y)
                {
                    item.Focus();
                    if (item.ContextMenu == null)
                    {
                        break;
                    }
                    item.ContextMenu.IsOpen = true;
                    break;
                }
                // Children are searched only when the item's own row misses, so a parent row wins
                // over any child it overlaps.
                if (item.Items.Count > 0)
                {
                    tmpItem = this.RightMousePointToItem(ptScreen, item);
                }
                if (tmpItem != null)
                {
                    tmpItem.Focus();
                    if (tmpItem.ContextMenu == null)
                    {
                        break;
                    }
                    tmpItem.ContextMenu.IsOpen = true;
                    break;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Returns the first visible descendant of pParent, in depth-first order, whose 16-unit row
        /// band contains the screen Y of pt. Returns null when pParent is null or nothing matches;
        /// X is never compared. A hidden item is skipped together with its whole subtree.
        /// </summary>
        private ZwTreeViewItem RightMousePointToItem(Point pt, ZwTreeViewItem pParent)
        {
            ZwTreeViewItem tmpItem = null;
            if (pParent == null)
            {
                return tmpItem;
            }
            foreach (ZwTreeViewItem item in pParent.Items)
            {
                if (!item.IsVisible)
                {
                    continue;
                }
                Point itemTop = item.PointToScreen(new Point());
                Point itemBottom = item.PointToScreen(new Point(0, 16));
                if (pt.Y > itemTop.Y && pt.Y < itemBottom.Y)
                {
                    return item;
                }
                if (item.Items.Count > 0)
                {
                    tmpItem = this.RightMousePointToItem(pt, item);
                }
                if (tmpItem != null)
                {
                    return tmpItem;
                }
            }
            return tmpItem;
        }
        #endregion


        /// <summary>
        /// Removes every subscription added in the constructor and empties the search list, so
        /// m_Items no longer holds tree items.
        /// </summary>
        public void UnInit()
        {
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_TREEVIEWLOCATEITEM);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_MASK);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_TREENOTIFY);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.MSGTYPE_WPF_COMMONCMD_LOCATEITEM);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.kMsgEditSelectItem);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.Preview_CuiDataInit);

            m_Items.Clear();
        }

        private static DependencyProperty IsRenameProperty = DependencyProperty.Register("IsRename", typeof(bool), typeof(TreeViewItem), new FrameworkPropertyMetadata(false));        

        /// <summary>
        /// Search list for MSGTYPE_WPF_COMMONCMD_MASK, filled in arrival order by
        /// MSGTYPE_WPF_TREEVIEWLOCATEITEM messages; duplicates are not filtered out.
        /// </summary>
        private List<ZwTreeViewItem> m_Items = new List<ZwTreeViewItem>();
        /// <summary>
        /// Last item found by the header search; the next search starts from its index, and null
        /// means start at index 0.
        /// </summary>
        ZwTreeViewItem m_selected = null;

        #region 拖拽时，滚动条自动滚动
        /// <summary>
        /// Static registrations run once per type; DependencyProperty.Register throws if a name is
        /// registered twice for the same owner type, here TreeViewItem.
        /// </summary>
        private static DependencyProperty IsMouseOnTopProperty = DependencyProperty.Register("IsMouseOnTop", typeof(bool), typeof(TreeViewItem), new FrameworkPropertyMetadata(false));
        private static DependencyProperty IsMouseOnBottomProperty = DependencyProperty.Register("IsMouseOnBottom", typeof(bool), typeof(TreeViewItem), new FrameworkPropertyMetadata(false));
        #endregion

        private void UCTreeView_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        #region 拖拽时，滚动条自动滚动
        ScrollViewer m_view = null;

        Rect m_TopRect;
        Rect m_BottomRect;
        #region 拖拽时，滚动条自动滚动，UCTreeView.PreviewDragOver事件      
        /// <summary>
        /// Runs on every drag-over event, and each event inside an edge strip scrolls one line, so
        /// holding the pointer there keeps scrolling. Effects is set to None first, so this handler
        /// offers no drop effect even though AllowDrop is true.
        /// </summary>
        private void UCTreeView_PreviewDragOver(object sender, System.Windows.DragEventArgs e)
        {
            e.Effects = System.Windows.DragDropEffects.None;
            Point pt = e.GetPosition(this);
            // Nothing scrolls until sViewer_Loaded has stored the ScrollViewer.
            if (m_view == null)
            {
                return;
            }
            if(m_TopRect.Contains(pt))
            {
                m_view.LineUp();
            }

            // This is not an else branch: when the control is under 40 units tall the strips
            // overlap, and both LineUp and LineDown can run for one event.
            if (m_BottomRect.Contains(pt))
            {
                m_view.LineDown();
            }
        }
        #endregion
        #endregion
      
        private void UCTreeView_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // e.Source is the element that raised the event, so clicks on tree items return here
            // and keep their own handling.
            if(!e.Source.Equals(this))
            {
                return;
            }
            this.Focus();
        }

        private void sViewer_Loaded(object sender, RoutedEventArgs e)
        {
            // If the sender is not a ScrollViewer, m_view becomes null and drag auto-scroll stays
            // off.
            m_view = sender as ScrollViewer;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Recomputes the two 20-unit drag strips on each resize; with ActualHeight 300, the
            // top strip covers Y 0 to 20 and the bottom strip Y 280 to 300.
            m_TopRect.Width = this.ActualWidth;
            m_TopRect.Height = 20;
            m_TopRect.X = 0;
            m_TopRect.Y = 0;

            m_BottomRect.Width = this.ActualWidth;
            m_BottomRect.Height = 20;
            m_BottomRect.X = 0;
            m_BottomRect.Y = this.ActualHeight - 20;
        }

        /// <summary>
        /// Expands every ZwTreeViewItem ancestor and then the item itself, recursing upward first
        /// so outer levels open before inner ones. The walk stops at the first Parent that is not a
        /// ZwTreeViewItem. Each level sends its own MSGTYPE_WPF_COMMONCMD_REGIONUPDATEVIEW, so an
        /// item two levels below a top-level item triggers three sends.
        /// </summary>
        private void Expend(ZwTreeViewItem item)
        {
            if (item == null)
            {
                return;
            }
            ZwTreeViewItem pParent = item.Parent as ZwTreeViewItem;
            if (pParent != null)
            {
                this.Expend(pParent);
            }
            item.IsExpanded = true;
            ZwWpfHelp.m_MsgCenter.SendMessage(this, null, MsgType.MSGTYPE_WPF_COMMONCMD_REGIONUPDATEVIEW,null,null);
        }

        /// <summary>
        /// Depth-first search that opens each child of panelItem, recurses into it and closes it
        /// again, stopping as soon as dbObj.CuiObjectEntityNode is set. Because that check follows
        /// both the expansion and the recursion, the branches open at that moment stay expanded,
        /// leaving the path to the node visible. If the node never appears, every child is left
        /// collapsed.
        /// </summary>
        private void ExpandPanelChildren(ZwTreeViewItem panelItem, CuiObject dbObj)
        {
            if(panelItem==null)
            {
               return;
            }
            if(dbObj==null)
            {
                return;
            }
            if (panelItem.Items == null)
            {
                return;
            }
            foreach (ZwTreeViewItem item in panelItem.Items)
            {
                if(dbObj.CuiObjectEntityNode!=null)
                {
                    return;
                }
                if (item == null)
                {
                    continue;
                }
                item.IsExpanded = true;
                if (dbObj.CuiObjectEntityNode != null)
                {
                    return;
                }
                ExpandPanelChildren(item, dbObj);
                if (dbObj.CuiObjectEntityNode != null)
                {
                    return;
                }
                item.IsExpanded = false;
            }
        }

        #region IZwWpfMsg接口消息函数
        void IZwWpfMsg.SendMessage(System.Object sender, System.Object oTarget, MsgType nId, System.Object wParam, System.Object lParam)
        {

        }

        void IZwWpfMsg.PostMessage(System.Object sender, System.Object oTarget, MsgType nId, System.Object wParam, System.Object lParam)
        {

        }

        void IZwWpfMsg.OnMessage(MsgType nId, System.Object wParam, System.Object lParam)
        {
            switch (nId)
            {
                // Three message types share this locate-and-select path. The message is ignored
                // unless wParam is a CuiObject and the control sits inside a UCMenuTree.
                case MsgType.MSGTYPE_WPF_COMMONCMD_LOCATEITEM:
                case MsgType.kMsgEditSelectItem:
                case MsgType.Preview_CuiDataInit:
                    {
                        #region 定位目标在树上的位置，并设置为selected
                        UCMenuTree pMenu = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
                        if (pMenu == null)
                        {
                            return;
                        }

                        if (wParam == null || !(wParam is CuiObject))
                        {
                            return;
                        }
                        CuiObject dbObj = wParam as CuiObject;
                        if (dbObj == null)
                        {
                            return;
                        }

                        // The object has no tree node yet, so the branch under the current
                        // selection is opened to let one appear. A Toolbar is simply expanded; a
                        // panel preview first resolves to the panel source node that holds its
                        // children.
                        if (dbObj.CuiObjectEntityNode == null)
                        {
                            ZwTreeViewItem pParent = this.SelectedItem as ZwTreeViewItem;
                            if (pParent != null && pParent.Tag != null)
                            {
                                CuiObject parentObj = pParent.Tag as CuiObject;
                                if(parentObj != null)
                                {
                                    if(parentObj is Toolbar)
                                    {                                        
                                        pParent.IsExpanded = true;
                                    }                                    
                                    else if(parentObj is ICuiPanelPreview)                                    
                                    {
                                        ZwTreeViewItem panelItem = pParent;
                                        // A child of a ribbon panel source uses that source's tree
                                        // node when it has one; otherwise panelItem stays the
                                        // selected item.
                                        if(parentObj is ICuiRibbonPanelSourceChildren)
                                        {
                                            ICuiRibbonPanelSourceChildren children = parentObj as ICuiRibbonPanelSourceChildren;
                                            if (children != null)
                                            {
                                                RibbonPanelSource panelSource = children.RibbonPanelSource;
                                                if (panelSource.CuiObjectEntityNode != null)
                                                {
                                                    panelItem = panelSource.CuiObjectEntityNode as ZwTreeViewItem;
                                                }
                                            }
                                        }
                                        else if(parentObj is RibbonPanelSourceReference)
                                        {
                                            // For a panel reference, the ribbon panel source
                                            // collection node is expanded first. The referenced
                                            // panel source is then looked up by PanelId in the
                                            // object's Database, and its node is used if it has
                                            // one.
                                            Database pDb = dbObj.Database;
                                            if(pDb != null)
                                            {
                                                if(pDb.RibbonRoot != null)
                                                {
                                                    RibbonPanelSourceCollection panelSourceColl = pDb.RibbonRoot.RibbonPanelSourceCollection;
                                                    if(panelSourceColl !=null && panelSourceColl.CuiObjectEntityNode != null)
                                                    {
                                                        ZwTreeViewItem item = panelSourceColl.CuiObjectEntityNode as ZwTreeViewItem;
                                                        if(item!=null && !item.IsExpanded)
                                                        {
                                                            item.IsExpanded = true;
                                                        }
                                                    }
                                                    RibbonPanelSourceReference panelReference = parentObj as RibbonPanelSourceReference;
                                                    if(panelReference!=null)
                                                    {
                                                        RibbonPanelSource panelSource = pDb.GetRibbonPanelSource(panelReference.PanelId, null);
                                                        if(panelSource!=null)
                                                        {
                                                            if(panelSource.CuiObjectEntityNode != null)
                                                            {
                                                                panelItem = panelSource.CuiObjectEntityNode as ZwTreeViewItem;
                                                            }
                                                        }                                                        
                                                    }
                                                }                                                
                                            }
                                        }
                                        if(panelItem == null)
                                        {
                                            return;
                                        }
                                        // ExpandPanelChildren walks panelItem.Items as they stand
                                        // after this UpdateNode call, so the order of these two
                                        // steps matters.
                                        panelItem.UpdateNode();
                                        //展开树列表
                                        if (panelItem.Items == null)
                                        {
                                            return;
                                        }
                                        ExpandPanelChildren(panelItem, dbObj);
                                    }
                                }
                            }
                        }

                        
                        // Reached whether or not the expansion above ran; if the object still has
                        // no node, nothing is selected.
                        if (dbObj.CuiObjectEntityNode == null)
                        {
                            return;
                        }
                        ZwTreeViewItem targetItem = dbObj.CuiObjectEntityNode as ZwTreeViewItem;
                        if (targetItem != null && targetItem.Parent != null)
                        {
                            ZwTreeViewItem pParent = targetItem.Parent as ZwTreeViewItem;
                            // Only the immediate parent is expanded here, unlike Expend, which
                            // opens every ancestor.
                            if (pParent != null && !pParent.IsExpanded)
                            {
                                pParent.IsExpanded = true;
                            }
                            targetItem.IsSelected = true;
                            targetItem.BringIntoView();
                        }
                        #endregion

                        break;
                    }                    
                case MsgType.MSGTYPE_WPF_TREEVIEWLOCATEITEM:
                    {
                        #region REGION 左下角部分控件调用减少菜单树节点消息
                        // Payloads that are not a ZwTreeViewItem are ignored.
                        if(wParam!=null && wParam is ZwTreeViewItem)
                        {
                            m_Items.Add(wParam as ZwTreeViewItem);
                        }
                        #endregion
                        break;
                    }
                case MsgType.MSGTYPE_WPF_COMMONCMD_MASK:
                    {
                        #region REGION 左下角部分控件调用减少菜单树节点消息
                        // With an empty search list the message is dropped without sending the
                        // region-update message.
                        if (m_Items.Count == 0)
                        {
                            return;                                                                               
                        }

                        // lParam must carry a bool, since unboxing a null throws. False skips the
                        // first match found, so a search starting at the current hit moves on to
                        // the next one. True lets the starting item itself be chosen.
                        bool bLoop = (bool)lParam;
                        if(wParam ==null)
                        {
                            break;
                        }
                        string sName = wParam.ToString();

                        // The search starts at m_selected, or at index 0 when nothing has been
                        // found yet.
                        ZwTreeViewItem p = m_selected;
                        if (p == null)
                        {
                            p = m_Items[0];
                        }
                        int nStart = m_Items.IndexOf(p);
                        int nEnd = nStart;
                        bool bFind = false;
                        // The first pass runs from the start index to the end, matching headers
                        // that contain sName as a case-sensitive substring; an empty sName matches
                        // every non-empty header. Example: headers [Line, Arc, Polyline], start at
                        // Line, sName "Line", bLoop false. Line matches but is skipped, Arc does
                        // not match, and Polyline is selected.
                        for (; nStart < m_Items.Count; ++nStart)
                        {
                            if (!string.IsNullOrEmpty(m_Items[nStart].Header.ToString()) && m_Items[nStart].Header.ToString().Contains(sName))
                            {
                                #region 第一个符合要求的项，从头找
                                if (!bLoop)
                                {
                                    bLoop = true;
                                    continue;
                                }
                                #endregion

                                ZwTreeViewItem treeView = m_Items[nStart];
                                m_selected = treeView;
                                // Expend opens every ancestor of the match so the selected item
                                // can be shown.
                                Expend(treeView);
                                treeView.IsSelected = true;
                                treeView.BringIntoView();
                                bFind = true;
                                break;

                            }
                        }
                        
                        // The second pass wraps to the front and stops before the original start
                        // index, so the start item is not checked twice. Continuing the example, a
                        // search from Polyline skips it, finds nothing after it, then wraps and
                        // selects Line.
                        nStart = 0;
                        if(!bFind)
                        {
                            for (; nStart < nEnd; ++nStart)
                            {
                                if (!string.IsNullOrEmpty(m_Items[nStart].Header.ToString()) && m_Items[nStart].Header.ToString().Contains(sName))
                                {
                                    #region 第一个符合要求的项，从头找
                                    if (!bLoop)
                                    {
                                        bLoop = true;
                                        continue;
                                    }
                                    #endregion

                                    ZwTreeViewItem treeView = m_Items[nStart];
                                    m_selected = treeView;
                                    Expend(treeView);
                                    treeView.IsSelected = true;
                                    treeView.BringIntoView();
                                    bFind = true;
                                    break;

                                }
                            }
                        }                    
                        
                        // Sent whether or not a match was found, after Expend may already have
                        // sent it once per expanded level.
                        ZwWpfHelp.m_MsgCenter.SendMessage(this, null, MsgType.MSGTYPE_WPF_COMMONCMD_REGIONUPDATEVIEW, null, null);
                        #endregion
                        break;
                    }
                    
            }
        }
        #endregion
    }
}
