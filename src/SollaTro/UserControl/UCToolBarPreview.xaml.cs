/*
 * Shows a toolbar as a row of widgets in the toolbar editor and lets the user click, drag and drop
 * them. setData climbs from any item up to its Toolbar and rebuilds a WrapPanel with one widget
 * per sub-element: a separator border, an image button, or an editable combo box, each wired with
 * click and drag handlers. A click sends kMsgEditSelectItem with the widget's item. A drag carries
 * the item under the "ZcUd.CuiObject_DRAG" format, and a drop onto a widget has mToolbar insert
 * the dragged item at that widget's item, rebuilds the preview and reselects the target in the
 * tree. mToolbar and mToolbarList are the shared state that drop handling and OnMessage read. The
 * constructor subscribes four message types, which unInit must later unsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ZcUd;
using ZwRibbonBase;
using System.Windows.Media.Effects;

namespace SollaTro
{
    /// <summary>
    /// 工具栏预览界面元素控件(工具条类型编辑器显示的预览窗口)
    /// </summary>
    public partial class UCToolBarPreview : ZwUCBase, IZwWpfMsg
    {
        #region 构造
        public UCToolBarPreview()
        {
            InitializeComponent();
            toolBarBtn.Content = CuiResourceUtil.GetString("ID_CUI_TOOLBAR_PREVIEW");
            toolBarBtn.HorizontalContentAlignment = HorizontalAlignment.Left;
            // The panel accepts drops as a whole, and each widget also sets its own AllowDrop when
            // it is created.
            toolbarPreview.AllowDrop = true;
            // OnMessage handles exactly these four types, and unInit removes the same four, so the
            // two lists must stay in step.
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.kMsgCmdMouseOver);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.kMsgCmdSmallImageChange);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.WM_ECHO_CURRENT_ITEM);
            ZwWpfHelp.m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE);
            this.updateStyle();
        }
        /// <summary>
        /// Call this before the control is discarded. It detaches handlers from the current
        /// widgets, empties the panel, forgets the toolbar and ends the constructor's
        /// subscriptions; without it the subscriptions stay in place.
        /// </summary>
        public void unInit()
        {
            // Handlers are detached first because clearItems walks the panel's Children; clearing
            // the children first would leave nothing to detach.
            this.clearItems(this.toolbarPreview);
            this.toolbarPreview.Children.Clear();
            mToolbar = null;
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.kMsgCmdMouseOver);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.kMsgCmdSmallImageChange);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_ECHO_CURRENT_ITEM);
            ZwWpfHelp.m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE);
        }
        public void updateStyle()
        {
            // Only the R, G and B of the ribbon menu colour are copied, so the brush is fully
            // opaque whatever alpha that colour has.
            Brush brush = new SolidColorBrush(Color.FromRgb(ZwWpfHelp.mRibbonMenuBkgColor.R, ZwWpfHelp.mRibbonMenuBkgColor.G, ZwWpfHelp.mRibbonMenuBkgColor.B));
            toolbarPreview.Background = brush;
        }
        #endregion
        #region 成员变量
        /// <summary>
        /// 鼠标点下的位置
        /// </summary>
        protected Point mStartDragpoint;
        /// <summary>
        /// 保存当前工具条对象
        /// </summary>
        protected Toolbar mToolbar;
        /// <summary>
        /// 拖放进来的
        /// </summary>
        protected bool mIsDragIn=false;
        #endregion
        #region 添加工具隔条或工具按钮或工具控件
        /// <summary>
        /// Shows the items of the toolbar, or of the toolbar the given item is on
        /// </summary>
        /// <param name="data">a toolbar or one of its items</param>
        public void setData(object data)
        {
            // Walks up through Parent until it reaches a Toolbar. For example, a ToolbarButton
            // whose Parent is the Toolbar needs one step. A non-CuiObject, or an item with no
            // Toolbar above it, ends with obj null.
            CuiObject obj = data as CuiObject;
            while (null != obj && !(obj is Toolbar))
            {
                obj = obj.Parent;
            }
            mToolbar = obj as Toolbar;
            // The old widgets are unhooked and removed before the null check, so data with no
            // Toolbar leaves the preview empty.
            this.clearItems(this.toolbarPreview);
            this.toolbarPreview.Children.Clear();
            if (null == mToolbar)
            {
                return;
            }
            // Sub-elements are added in the toolbar's own order, and the WrapPanel shows them in
            // that order.
            foreach (CuiObject element in mToolbar.SubElements)
            {
                addSubElement(this.toolbarPreview, element);
            }
        }
        /// <summary>
        /// 递归添加工具条子节点-可能是分割条或工具按钮或工具控件
        /// </summary>
        /// <param name="toolbar">基类是WrapPanel</param>
        /// <param name="element">工具条具体的子节点-工具控件或工具按钮</param>
        private void addSubElement(WrapPanel toolbar, CuiObject element)
        {
            // A null element adds nothing.
            if (null == element)
            {
                return;
            }

            // Buttons and flyouts both become a UCToolBarButton, and a ToolbarControl becomes a
            // combo box. Any other kind of element adds nothing.
            if (element is ToolbarButton || element is ToolbarFlyout)
            {
                string strSmallImageFile = string.Empty;
                if (element is ToolbarButton)
                {
                    ToolbarButton btn = element as ToolbarButton;
                    if (null != btn)
                    {
                        // IsSeparator is a string, and only "true" in any letter case makes a
                        // separator, drawn as a 1 by 25 border in the ribbon border colour.
                        // Separators get no objData, no handlers and no place in mToolbarList, so
                        // they cannot be clicked, dragged or dropped on.
                        if (string.Equals(btn.IsSeparator, "true", StringComparison.CurrentCultureIgnoreCase))
                        {//加个分割条
                            Border bd = new Border();
                            bd.Width = 1;
                            bd.Height = 25;
                            Brush brush = new SolidColorBrush(Color.FromRgb(ZwWpfHelp.mRibbonMenuBorderBkgColor.R, ZwWpfHelp.mRibbonMenuBorderBkgColor.G, ZwWpfHelp.mRibbonMenuBorderBkgColor.B));
                            bd.Background = brush;
                            toolbar.Children.Add(bd);
                            return;
                        }
                        else
                        {
                            strSmallImageFile = btn.PropSmallImage;
                        }

                        
                    }
                }
                else if (element is ToolbarFlyout)
                {
                    ToolbarFlyout btn = element as ToolbarFlyout;
                    if (null != btn)
                    {
                        strSmallImageFile = btn.PropSmallImage;
                    }
                }

                UCToolBarButton bsbtn = new UCToolBarButton();
                bsbtn.objData = element;
                // Asks the message center to load this element's small image. Buttons read the
                // result from ZwWpfHelp.G_TempImage on the next line, so this send must come
                // first.
                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.kMsgLoadSmallImage, null, element);
                // Flyouts instead load their image by file name from their own database at 16 by
                // 16.
                bsbtn.ImageSource = element is ToolbarFlyout ? element.Database.getImageSouce(strSmallImageFile, new System.Drawing.Size(16, 16)) : ZwWpfHelp.G_TempImage as ImageSource;
                // Every button gets this same set of handlers. clearItems removes them again, so
                // any handler added here needs a matching removal there.
                bsbtn.Click += toolBarButton_Click;
                bsbtn.PreviewMouseLeftButtonDown += previewMouseLeftButtonDown;
                bsbtn.PreviewMouseMove += toolBarButton_PreviewMouseMove;
                bsbtn.PreviewDragOver += toolBarButton_PreviewDragOver;
                bsbtn.PreviewDragLeave += toolBarButton_PreviewDragLeave;
                bsbtn.PreviewDrop += toolBarButton_PreviewDrop;
                bsbtn.AllowDrop = true;

                toolbar.Children.Add(bsbtn);


                // The list is created on the first button and afterwards only cleared, never
                // replaced. It holds buttons and flyouts but not combo boxes or separators, so
                // OnMessage can only ever find those.
                if (null == mToolbarList)
                {
                    mToolbarList = new List<UCToolBarButton>();
                }
                mToolbarList.Add(bsbtn);
            }
            else if (element is ToolbarControl)
            {
                // A control item appears as an editable combo box 65 wide with no entries.
                // Selection uses MouseLeftButtonUp because ComboBox has no Click event.
                UCToolBarControl cb = new UCToolBarControl();
                cb.Width = 65;
                cb.IsEditable = true;
                cb.objData = element;
                cb.MouseLeftButtonUp += toolBarControl_MouseLeftButtonUp;
                cb.PreviewMouseLeftButtonDown += previewMouseLeftButtonDown;
                cb.PreviewMouseMove += toolBarControl_PreviewMouseMove;
                cb.PreviewDragOver += toolBarControl_PreviewDragOver;
                cb.PreviewDragLeave += toolBarControl_PreviewDragLeave;
                cb.PreviewDrop += toolBarControl_PreviewDrop;
                cb.AllowDrop = true;
                toolbar.Children.Add(cb);
            }
        }
        /// <summary>
        /// 清理子项
        /// </summary>
        /// <param name="stack"></param>
        private void clearItems(WrapPanel stack)
        {
            // Only detaches handlers and empties mToolbarList; the caller removes the children
            // right after.
            if (null == stack)
            {
                return;
            }
            if (null == stack.Children)
            {
                return;
            }
            foreach (FrameworkElement subEle in stack.Children)
            {
                if (null == subEle)
                {
                    continue;
                }

                // Buttons and combo boxes carry different handler sets, so each is unhooked in its
                // own branch. Separator borders match neither branch and are skipped.
                if (subEle is UCToolBarButton)
                {
                    (subEle as UCToolBarButton).Click -= toolBarButton_Click;
                    (subEle as UCToolBarButton).PreviewMouseLeftButtonDown -= previewMouseLeftButtonDown;
                    (subEle as UCToolBarButton).PreviewMouseMove -= toolBarButton_PreviewMouseMove;
                    (subEle as UCToolBarButton).PreviewDragOver -= toolBarButton_PreviewDragOver;
                    (subEle as UCToolBarButton).PreviewDragLeave -= toolBarButton_PreviewDragLeave;
                    (subEle as UCToolBarButton).PreviewDrop -= toolBarButton_PreviewDrop;
                }
                else if (subEle is UCToolBarControl)
                {
                    (subEle as UCToolBarControl).MouseLeftButtonUp -= toolBarControl_MouseLeftButtonUp;
                    (subEle as UCToolBarControl).PreviewMouseMove -= toolBarControl_PreviewMouseMove;
                    (subEle as UCToolBarControl).PreviewDragOver -= toolBarControl_PreviewDragOver;
                    (subEle as UCToolBarControl).PreviewDragLeave -= toolBarControl_PreviewDragLeave;
                    (subEle as UCToolBarControl).PreviewDrop -= toolBarControl_PreviewDrop;
                }
            }
            // Emptying the list here means that after every rebuild it holds only the buttons of
            // the current toolbar.
            if (null != mToolbarList)
            {
                mToolbarList.Clear();
            }
            
        }
        #endregion
        #region 事件
        #region 工具栏按钮元素

        /// <summary>
        /// A click selects the button's item elsewhere in the editor by sending kMsgEditSelectItem
        /// with the item as wParam and no target.
        /// </summary>
        private void toolBarButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is UCToolBarButton)
            {
                UCToolBarButton btn = sender as UCToolBarButton;
                if (null != btn)
                {
                    object objData = btn.objData;

                    ZwWpfHelp.m_MsgCenter.SendMessage(sender, null, MsgType.kMsgEditSelectItem, objData, null);

                }

            }

        }
        //鼠标按下,通过e.GetPosition(null);相对于窗口根元素的位置
        private void previewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Shared by buttons and combo boxes. It uses the same frame, relative to the window
            // root, as the move handlers, so the two points can be subtracted.
            mStartDragpoint = e.GetPosition(null);
        }
        private void toolBarButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mpos = e.GetPosition(null);
            // A drag starts only while the left button is down and the pointer has moved past the
            // system drag threshold on either axis. With a threshold of 4, for example, a 5-unit
            // move sideways starts a drag and a 3-unit move does not.
            Vector diff = mStartDragpoint - mpos;
            if (e.LeftButton == MouseButtonState.Pressed)
            {    //开始拖放
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    UCToolBarButton btn = sender as UCToolBarButton;
                    if (null != btn)
                    {
                        if (null == btn.objData)
                        {
                            return;
                        }
                        DataObject dataObject = new DataObject();
                        // The item goes in under the custom format that getSourceObject looks for.
                        // DoDragDrop offers copy only and returns once the drag ends.
                        dataObject.SetData("ZcUd.CuiObject_DRAG", btn.objData);
                        DragDrop.DoDragDrop(btn, dataObject, DragDropEffects.Copy);

                    }
                }
            }
        }
        /// <summary>
        /// When mToolbar accepts the dragged item, this shows the red marker on the hovered button
        /// and sets the effect to Copy; otherwise the effect is None. Data without the custom
        /// format returns early, leaving the event unhandled and no effect set.
        /// </summary>
        private void toolBarButton_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (null == mToolbar)
            {
                return;
            }
            if (!(sender is UCToolBarButton))
            {
                return;
            }
            UCToolBarButton btn = sender as UCToolBarButton;

            if (null == btn)
            {
                return;
            }
            bool findPos = false;

            CuiObject sourceObj = getSourceObject(e);
            if (null == sourceObj)
            {
                return;
            }
            // Called here with true and again in processDrop with false just before inserting.
            if (mToolbar.canInsertCuiObject(sourceObj, true))
            {
                findPos = true;
            }

            if (findPos)
            {
                btn.DrawLine = true;
                btn.InvalidateVisual();
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
            base.OnPreviewDragOver(e);
        }
        /// <summary>
        /// Clears the marker whenever the pointer leaves the button, whether or not one was drawn.
        /// </summary>
        private void toolBarButton_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (!(sender is UCToolBarButton))
            {
                return;
            }
            UCToolBarButton btn = sender as UCToolBarButton;
            if (null == btn)
            {
                return;
            }
            base.OnDragLeave(e);
            btn.DrawLine = false;
            btn.InvalidateVisual();
        }
        /// <summary>
        /// A drop onto a button inserts relative to that button's item.
        /// </summary>
        private void toolBarButton_PreviewDrop(object sender, DragEventArgs e)
        {
            if (null == mToolbar)
            {
                return;
            }
            if (!(sender is UCToolBarButton))
            {
                return;
            }
            UCToolBarButton btn = sender as UCToolBarButton;
            if (null == btn)
            {
                return;
            }
            if (null == btn.objData)
            {
                return;
            }
            CuiObject targetObj = btn.objData as CuiObject;
            processDrop(targetObj, e);
            // processDrop may already have rebuilt the panel, so this button can be detached by
            // now; clearing its marker then only touches an unused widget.
            btn.DrawLine = false;
            btn.InvalidateVisual();
            e.Handled = true;
            base.OnDrop(e);

        }
        #endregion
        #region 工具栏控件元素
        /// <summary>
        /// Starts a drag the same way as for buttons, with the combo box as the drag source.
        /// </summary>
        private void toolBarControl_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point mpos = e.GetPosition(null);
            Vector diff = mStartDragpoint - mpos;
            if (e.LeftButton == MouseButtonState.Pressed)
            {    //开始拖放
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    UCToolBarControl btn = sender as UCToolBarControl;
                    if (null != btn)
                    {
                        if (null == btn.objData)
                        {
                            return;
                        }
                        DataObject dataObject = new DataObject();
                        dataObject.SetData("ZcUd.CuiObject_DRAG", btn.objData);
                        DragDrop.DoDragDrop(btn, dataObject, DragDropEffects.Copy);

                    }
                }
            }
        }
        /// <summary>
        /// Selects the control's item in the editor, as a click does for a button.
        /// </summary>
        private void toolBarControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is UCToolBarControl)
            {
                UCToolBarControl btn = sender as UCToolBarControl;
                if (null != btn)
                {
                    object objData = btn.objData;

                    ZwWpfHelp.m_MsgCenter.SendMessage(sender, null, MsgType.kMsgEditSelectItem, objData, null);

                }

            }

        }
        /// <summary>
        /// Follows the same marker and effect rules as toolBarButton_PreviewDragOver, for a combo
        /// box.
        /// </summary>
        private void toolBarControl_PreviewDragOver(object sender, DragEventArgs e)
        {
            if (null == mToolbar)
            {
                return;
            }
            if (!(sender is UCToolBarControl))
            {
                return;
            }
            UCToolBarControl btn = sender as UCToolBarControl;

            if (null == btn)
            {
                return;
            }
            bool findPos = false;

            CuiObject sourceObj = getSourceObject(e);
            if (null == sourceObj)
            {
                return;
            }
            if (mToolbar.canInsertCuiObject(sourceObj, true))
            {
                findPos = true;
            }

            if (findPos)
            {
                btn.DrawLine = true;
                btn.InvalidateVisual();
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            e.Handled = true;
            base.OnPreviewDragOver(e);
        }
        /// <summary>
        /// Clears the combo box's marker on leave, as for buttons.
        /// </summary>
        private void toolBarControl_PreviewDragLeave(object sender, DragEventArgs e)
        {
            if (!(sender is UCToolBarControl))
            {
                return;
            }
            UCToolBarControl btn = sender as UCToolBarControl;
            if (null == btn)
            {
                return;
            }
            base.OnDragLeave(e);
            btn.DrawLine = false;
            btn.InvalidateVisual();
        }
        /// <summary>
        /// A drop onto a combo box inserts relative to the control's item, as for buttons.
        /// </summary>
        private void toolBarControl_PreviewDrop(object sender, DragEventArgs e)
        {
            if (null == mToolbar)
            {
                return;
            }
            if (!(sender is UCToolBarControl))
            {
                return;
            }
            UCToolBarControl btn = sender as UCToolBarControl;
            if (null == btn)
            {
                return;
            }
            if (null == btn.objData)
            {
                return;
            }
            CuiObject targetObj = btn.objData as CuiObject;
            processDrop(targetObj, e);
            btn.DrawLine = false;
            btn.InvalidateVisual();
            e.Handled = true;
            base.OnDrop(e);
        }
        #endregion
        #region 通用方法

        /// <summary>
        /// 得到要拖动的源对象
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private CuiObject getSourceObject(DragEventArgs e)
        {
            // Returns the dragged item only when the data carries the exact, case-sensitive custom
            // format name and its payload is a CuiObject. Anything else, including a drag with
            // other formats only, gives null.
            String[] formats = e.Data.GetFormats();
            String strFormat = null;
            if (null == formats)
            {
                return null;
            }
            if (formats.Length == 0)
            {
                return null;
            }
            foreach (String t in formats)
            {
                if (null != t && t.Equals("ZcUd.CuiObject_DRAG"))
                {
                    strFormat = t;
                    break;
                }
            }
            if (null == strFormat)
            {
                return null;
            }
            object objData = e.Data.GetData(strFormat);
            if (null == objData)
            {
                return null;
            }
            return objData as CuiObject;
        }
        /// <summary>
        /// 安放位置
        /// </summary>
        /// <param name="targetObj"></param>
        /// <param name="e"></param>
        private void processDrop(CuiObject targetObj, DragEventArgs e)
        {
            // The order of steps matters. The item is inserted first, then the preview is rebuilt
            // from mToolbar, then the toolbar's tree node is refreshed, and only then is the
            // target looked up in that node.
            CuiObject sourceObj = getSourceObject(e);
            if (null == sourceObj)
            {
                return;
            }
            if (mToolbar.canInsertCuiObject(sourceObj, false))
            {
                bool isClone = false;

                Database sourceDatabase = sourceObj.Database;
                Database dstDatabase = mToolbar.Database;
                if (null != sourceDatabase && null != dstDatabase)
                {
                    // Items from the same menu group are moved, while between different groups a
                    // copy is inserted. If either database is null the item is moved.
                    if (sourceDatabase.MenuGroupName != dstDatabase.MenuGroupName) //两个菜单组之间移动节点时,需要克隆新节点
                    {
                        isClone = true;
                    }
                }
                //添加子项功能,如果isClone为false就是移动;true克隆
                if (mToolbar.insertCuiObject(targetObj, sourceObj, isClone, true, CuiMenuCmdOp.kNPasteOp))
                {
                    //更新菜单内容
                    setData(mToolbar);
                    // The tree is refreshed only when the toolbar's node is a ZwTreeViewItem;
                    // otherwise only the preview is rebuilt.
                    if (null != mToolbar.CuiObjectEntityNode)
                    {
                        ZwTreeViewItem treItem = mToolbar.CuiObjectEntityNode as ZwTreeViewItem;
                        if (null != treItem)
                        {
                            // The node is rebuilt first so NeedFocusedNode searches the updated
                            // children. The node it returns for the target is then selected and
                            // scrolled into view.
                            treItem.UpdateNode();
                            //重新定位节点
                            ZwTreeViewItem parentTreeViewItem = treItem.NeedFocusedNode(targetObj, false, true);
                            if (null != parentTreeViewItem)
                            {
                                parentTreeViewItem.IsSelected = true;
                                parentTreeViewItem.BringIntoView();
                            }
                            // Sent through the message center with the target item as wParam once
                            // reselection is done.
                            SendMessage(null, null, MsgType.KEventKeyDown, targetObj, null);
                        }                        
                    }
                }
            }

        }
        #endregion
        #endregion
        #region 保存原有的界面元素对象
        /// <summary>
        /// Holds the image buttons of the shown toolbar in display order, and OnMessage searches
        /// it. See addSubElement for which widgets it leaves out.
        /// </summary>
        private List<UCToolBarButton> mToolbarList;
        #endregion
        #region  对外接口
        /// <summary>
        /// SendMessage and PostMessage pass their arguments unchanged to the shared message center.
        /// </summary>
        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            ZwWpfHelp.m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            ZwWpfHelp.m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        /// <summary>
        /// Handles the four subscribed message types; any other type is ignored.
        /// </summary>
        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            switch (nId)
            {
                // These messages carry an ICuiCommand. The first unfocused button whose item
                // equals the command gets focus. If that item's tree node is already selected, the
                // node is focused after the button, so focus ends on the tree.
                case MsgType.kMsgCmdMouseOver:
                case MsgType.WM_ECHO_CURRENT_ITEM:
                    {                        
                        if (null == wParam
                            || !(wParam is ICuiCommand))
                        {
                            return;
                        }
                        ICuiCommand cmdInfo = wParam as ICuiCommand;
                        if (null == cmdInfo)
                        {
                            return;
                        }
                        if (null == mToolbarList)
                        {
                            return;
                        }
                        if (mToolbarList.Count <= 0)
                        {
                            return;
                        }
                        UCToolBarButton ucSelectBtn = null;
                        ZwTreeViewItem treeviewItem = null;
                        foreach (UCToolBarButton ucBtn in mToolbarList)
                        {
                            if (null == ucBtn)
                            {
                                continue;
                            }
                            
                            object ob = ucBtn.objData;
                            if (null == ob)
                            {
                                continue;
                            }
                            if (!(ob is ICuiCommand))
                            {
                                continue;
                            }
                            if (!(ob is CuiObject))
                            {
                                continue;
                            }
                            ICuiCommand cmdObj = ob as ICuiCommand;
                            if (null == cmdObj)
                            {
                                continue;
                            }
                            // Matching here uses Equals on the command itself, not the
                            // CommandMenuMacroID compared in the image-change case.
                            if (cmdObj.Equals(cmdInfo))
                            {
                                // A button that already has focus is skipped and the search goes
                                // on, so a later equal button can still be chosen.
                                if (!ucBtn.IsFocused)
                                {//选中后的高亮很明显,带边缘的,因此一直触发焦点在此对象之上,可能会频繁触发.因此相应的程序965要注意增加判断,鼠标双击时调用SetFocus问题.
                                    ucSelectBtn = ucBtn;
                                    CuiObject cmdReal = ob as CuiObject;
                                    // Without an entity node, the button is still focused but no
                                    // tree node is.
                                    if (null == cmdReal || null == cmdReal.CuiObjectEntityNode)
                                    {
                                        break;
                                    }
                                    if (cmdReal.CuiObjectEntityNode is ZwTreeViewItem)
                                    {
                                        treeviewItem = cmdReal.CuiObjectEntityNode as ZwTreeViewItem;
                                        break;
                                    }                                    
                                }
                            }
                        }
                        if (null != ucSelectBtn)
                        {
                            ucSelectBtn.Focus();
                        }
                        if(null!=treeviewItem)
                        {
                            // The tree node is focused only if it is already selected; this
                            // handler never selects it.
                            if (treeviewItem.IsSelected)
                            {
                                treeviewItem.Focus();
                            }
                        }

                    }
                    break;
                // Image-change messages match buttons by CommandMenuMacroID. Every button with
                // that ID is updated and focused in turn, not just the first, so focus ends on the
                // last match.
                case MsgType.kMsgCmdSmallImageChange:
                case MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE:
                    {                        
                        if (null == wParam && !(wParam is ICuiCommand))
                        {
                            return;
                        }
                        ICuiCommand cmdInfo = wParam as ICuiCommand;
                        if (null == cmdInfo)
                        {
                            return;
                        }
                        if (null == mToolbarList)
                        {
                            return;
                        }
                        if (mToolbarList.Count <= 0)
                        {
                            return;
                        }
                        foreach (UCToolBarButton ucBtn in mToolbarList)
                        {
                            if (null == ucBtn)
                            {
                                continue;
                            }
                            object ob = ucBtn.objData;
                            if (null == ob)
                            {
                                continue;
                            }
                            if (!(ob is ICuiCommand))
                            {
                                continue;
                            }
                            ICuiCommand cmdObj = ob as ICuiCommand;
                            if (null == cmdObj)
                            {
                                continue;
                            }
                            if (cmdObj.CommandMenuMacroID == cmdInfo.CommandMenuMacroID)
                            {
                                if (!ucBtn.IsFocused)
                                {
                                    ucBtn.Focus();
                                }
                                // The image is requested for each matching button and read from
                                // ZwWpfHelp.G_TempImage straight after, the same order that
                                // addSubElement relies on.
                                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.kMsgLoadSmallImage, null, cmdInfo);
                                ucBtn.ImageSource = ZwWpfHelp.G_TempImage as ImageSource;
                            }
                        }


                    }
                    break;
                default:
                    break;
            }

        }
        #endregion
    }
}
