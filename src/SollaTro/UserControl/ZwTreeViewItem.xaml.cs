/*
 * Shows one customization node (a CuiObject kept in Tag) as a WPF tree item, and handles lazy
 * child loading, in-place rename, drag-and-drop insertion, context menus and workspace check boxes
 * for it. Init binds a node in the main tree and Init_WS binds one in the workspace tree; each
 * sets Tag, wires the node-specific mouse handlers and writes this item back into the object's
 * CuiObjectEntityNode so other code can reach the item from the data. When an item loads, it adds
 * one empty placeholder child if its node has sub-nodes, and OnExpanded later replaces that
 * placeholder through UpdateNode and AddNode. OnDragOver works out where a drop would land and
 * stores that in the m_bIsBrother, m_bIsCousin, m_bIsAfterLast and bDrawLine fields, which OnDrop
 * and OnRender then read. Edits and selections go out as messages through the shared message
 * center, and OnMessage reacts to the five message types that Init subscribes to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Win32;

using System.IO;

using ZcUd;
using ZwRibbonBase;
using MenuItem = System.Windows.Controls.MenuItem;

namespace SollaTro
{
    #region ZwRibbon TreeViewItem
    /// <summary>
    /// Interaction logic for ZwTreeViewItem.xaml
    /// </summary>
    public partial class ZwTreeViewItem : TreeViewItemBase, IZwWpfMsg
    {
        /// <summary>
        /// Backing stores for the CLR wrappers below; IsRename and IsDragIn default to false and
        /// NewName to null. IsRename is set by a click on an already-selected item or by
        /// WM_RENAME_TREE_NODE, and is cleared by a commit, Escape or another click. IsDragIn is
        /// set by OnDragOver when a drop would go into this item, and cleared on leave and drop.
        /// </summary>
        static DependencyProperty IsRenameProperty = DependencyProperty.Register("IsRename", typeof(bool), typeof(ZwTreeViewItem), new FrameworkPropertyMetadata(false));
        static DependencyProperty IsDragInProperty = DependencyProperty.Register("IsDragIn", typeof(bool), typeof(ZwTreeViewItem), new FrameworkPropertyMetadata(false));
        static DependencyProperty NewNameProperty = DependencyProperty.Register("NewName", typeof(string), typeof(ZwTreeViewItem), new FrameworkPropertyMetadata((object)null));

        /// <summary>
        /// Rename text box, captured in TxtBox_Loaded; it stays null until that box first loads,
        /// and the rename handlers read it.
        /// </summary>
        private TextBox m_txtBox = null;
        /// <summary>
        /// Label text block, captured in TxtItem_Loaded and rewritten by UpdateLabel.
        /// </summary>
        private TextBlock m_block = null;
        /// <summary>
        /// Public because other items change it: OnMessage for WM_UPDATE_DOUBLECLICK sets the icon
        /// of a neighbouring item in its duplicate group through this field.
        /// </summary>
        public Image m_image = null;
        public TextBlock m_txtTag = null;

        /// <summary>
        /// Name at the start of a rename. Escape and a rejected name restore the box to it, and a
        /// commit writes the data only when the new text differs from it.
        /// </summary>
        private string m_text = string.Empty;
        /// <summary>
        /// Every item takes the same shared message center from ZwWpfHelp, so subscriptions and
        /// broadcasts from all items meet in one place.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        /// <summary>
        /// One-shot override. When it is set, the next left click on this item while it is already
        /// selected sends this object instead of Tag with WM_UPDATEPROPERTY, and then clears it.
        /// </summary>
        public CuiObject m_objForPropertyUpdate = null;

        #region
        public bool IsRename
        {
            get { return (bool)GetValue(IsRenameProperty); }
            set { SetValue(IsRenameProperty, value); }
        }
        public bool IsDragIn
        {
            get { return (bool)GetValue(IsDragInProperty); }
            set { SetValue(IsDragInProperty, value); }
        }
        public string NewName
        {
            get { return (string)GetValue(NewNameProperty); }
            set { SetValue(NewNameProperty, value); }
        }

        public UCMenuTree Root
        {
            get;
            set;
        }

        /// <summary>
        /// When true, OnRender draws the blue insertion line. OnDragOver sets it for a sibling
        /// drop, and OnDragLeave, OnDrop and OnMouseLeave clear it.
        /// </summary>
        private bool bDrawLine = false;
        /// <summary>
        /// Set by OnDragOver when the target object reports isBrother for the dragged object.
        /// OnDrop then inserts the dragged object next to this node, under the parent item, instead
        /// of into this node.
        /// </summary>
        private bool m_bIsBrother = false;
        /// <summary>
        /// True when this node is a container that accepts the dragged object and the pointer is
        /// between 8 and 16 pixels below the item's top. A drop then goes into the container even
        /// if the two objects are brothers.
        /// </summary>
        private bool m_bIsCousin = false;
        /// <summary>
        /// True only on the last child of its parent while the pointer is in the same 8–16 pixel
        /// band. The drop then inserts after this node instead of before it, and OnRender moves the
        /// line down to y 16.
        /// </summary>
        private bool m_bIsAfterLast = false;

        /// <summary>
        /// Becomes true when a mouse-up sees IsSupportRenameCmd or when a context menu with Rename
        /// is built. Nothing in this file sets it back to false.
        /// </summary>
        private bool m_bCanRename = false;
        /// <summary>
        /// Armed by a single left press on an item that is already selected, and read by the
        /// matching mouse-up to start a rename. A press on an unselected item or a double click
        /// disarms it, so a double click toggles expansion instead of opening the rename box.
        /// </summary>
        private bool m_bLButtonUpRename = false;

        /// <summary>
        /// Workspace-inclusion check box, captured in chkCustom_Loaded for main-tree items only;
        /// workspace-tree items leave it null.
        /// </summary>
        public CheckBox m_check = null;
        /// <summary>
        /// Set by Init_WS. Such items take drops while in custom workspace mode, get no check box,
        /// build their children with Init_WS, and ignore WM_UPDATE_WS_CHECK_STATE.
        /// </summary>
        private bool m_bIsWSTreeViewItem = false;
        /// <summary>
        /// Re-entrancy guard. While it is true, the Checked and Unchecked handlers return at once,
        /// so setting IsChecked from code updates the box without writing to the workspace.
        /// </summary>
        private bool mIsCheckBoxStatus = false;

        /// <summary>
        /// Stops drags from this item and drops onto it. Loaded and AddNode copy it to each child
        /// they create.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// True only while UpdateNode refills the children. UpdateNode sets IsExpanded there, which
        /// would re-enter OnExpanded; OnExpanded returns early while this flag is set.
        /// </summary>
        private bool mIsInUpdateNode = false;

        /// <summary>
        /// Marks a ribbon tab that was just created. On the next rename commit, UpdateNameField
        /// also copies the name to AttDisplayText and clears the flag; building a context menu also
        /// clears it.
        /// </summary>
        private bool m_bIsNewOpionTab = false;
        public bool IsNewOpionTab
        {
            get { return m_bIsNewOpionTab; } set { m_bIsNewOpionTab = value; }
        }

        #endregion
        #region
        /// <summary>
        /// The constructor wires only handlers that need no node. The mouse-button, mouse-move and
        /// selection handlers that depend on the kind of tree are added later by Init or Init_WS.
        /// AllowDrop lets OnDragOver and OnDrop run.
        /// </summary>
        public ZwTreeViewItem()
        {
            InitializeComponent();

            this.AllowDrop = true;
            this.PreviewMouseRightButtonUp += new MouseButtonEventHandler(ZwTreeViewItem_MouseRightButtonUp);
            this.KeyDown += new KeyEventHandler(ZwTreeViewItem_KeyDown);
            this.ContextMenuClosing += new ContextMenuEventHandler(ZwTreeViewItem_ContextMenuClosing);

            this.LostFocus += new RoutedEventHandler(ZwTreeViewItem_LostFocus);
            this.GotFocus += new RoutedEventHandler(ZwTreeViewItem_GotFocus);

            IsReadOnly = false;
            this.Loaded += new RoutedEventHandler(ZwTreeViewItem_Loaded);
        }

        /// <summary>
        /// Gives this item a fixed dark background and makes the foreground of the ZwTreeVewItem
        /// element white.
        /// </summary>
        public void updateStyle()
        {
            var baseColor1 = System.Windows.Media.Color.FromRgb(0x42, 0x4b, 0x56);
            var baseColor2 = System.Windows.Media.Color.FromRgb(0x6e, 0x75, 0x7d);

            var foreColor1 = System.Windows.Media.Color.FromRgb(0xff, 0xff, 0xff);

            var mouseover1 = System.Windows.Media.Color.FromRgb(0x38, 0x3e, 0x46);
            var focusOver2 = System.Windows.Media.Color.FromRgb(0x52, 0x5c, 0x67);

            Brush brush1 = new SolidColorBrush(baseColor1);
            Brush brush2 = new SolidColorBrush(baseColor2);
            Brush foreBrush1 = new SolidColorBrush(foreColor1);

            Background = brush1;
            ZwTreeVewItem.Foreground = foreBrush1;

        }


        ~ZwTreeViewItem()
        {
        }
        #endregion

        #region
        /// <summary>
        /// The menu is rebuilt on every right click, so it is dropped when it closes and the next
        /// right click starts from a fresh one.
        /// </summary>
        private void ZwTreeViewItem_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            this.ContextMenu = null;
        }

        /// <summary>
        /// Adds one empty, uninitialised ZwTreeViewItem when the node reports sub-nodes but the
        /// item has none yet, so the expander shows without building the subtree. No placeholder is
        /// added when the item already has children, when Tag is not an ICuiTreeNode or is a
        /// workspace content root, or, in custom workspace mode, when the node is a PopMenu,
        /// RibbonTabSource, Toolbar or QuickAccessToolbar.
        /// </summary>
        private void ZwTreeViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            #region
            if (this.HasItems == true)
                return;

            ICuiTreeNode pTreeNode = this.Tag as ICuiTreeNode;
            if (pTreeNode == null)
                return;            
            #endregion

            if (pTreeNode is ICuiWorkspaceContentRoot)
                return;

            //In custom workspace, any node in rockspace content tree node hasn't it's child node, This makes it faster.
            if (UCMenuTree.mIsInCustomWS)
            {
                if ((pTreeNode is PopMenu)
                    || (pTreeNode is RibbonTabSource)
                    || (pTreeNode is Toolbar)
                    || (pTreeNode is QuickAccessToolbar)
                    )
                    return;
            }

            if (pTreeNode.HasSubNode == true)
            {
                ZwTreeViewItem item = new ZwTreeViewItem();
                item.IsReadOnly = IsReadOnly;
                this.Items.Add(item);
            }
        }

        /// <summary>
        /// Rebuilds the children on expand unless they look complete already, meaning more than one
        /// child and a count equal to SubNodeCount. A placeholder gives a count of 1, so it is
        /// always replaced; a node with exactly one real child also has a count of 1, so it is
        /// rebuilt on every expand. A WorkspaceConfig item inside a UCMenuTree is never rebuilt
        /// here.
        /// </summary>
        protected override void OnExpanded(RoutedEventArgs e)
        {
            if (mIsInUpdateNode)
                return;

            ICuiTreeNode pTreeNode = Tag as ICuiTreeNode;
            if (pTreeNode == null)
                return;

            if (pTreeNode is WorkspaceConfig)
            {
                UCMenuTree pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
                if (pUCMenuTree != null)
                    return;
            }

            #region
            if (this.Items != null)
            {
                #region
                if (this.Items.Count > 1)
                {
                    if (this.Items.Count == pTreeNode.SubNodeCount)
                        return;
                }
                #endregion
            }

            UpdateNode();

            #endregion
        }

        /// <summary>
        /// Handles only key presses aimed at this item. During a rename, numeric-pad plus and minus
        /// skip the base TreeViewItem handling, which would otherwise expand or collapse the item
        /// while the user types.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Source.Equals(this) == false)
                return;

            if (IsRename == true)
                if (e.Key == Key.Subtract || e.Key == Key.Add)
                    return;

            base.OnKeyDown(e);
        }


        private void ZwTreeViewItem_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// The empty override keeps the base TreeViewItem click handling (focus, select and
        /// double-click toggle) from running. The MouseLeftButtonDown handler wired by Init or
        /// Init_WS does that work instead.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Main-tree click. A click while renaming only ends the rename. On an unselected item it
        /// focuses the item, which selects it, and sends Tag for the property view. On a selected
        /// item it arms the rename for mouse-up, repeats the selection notices and sends the
        /// override object or Tag. An even ClickCount toggles expansion and disarms the rename.
        /// </summary>
        private void ZwTreeViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source.Equals(this) == true)
            {
                m_bLButtonUpRename = false;

                if (IsRename == true)
                {
                    IsRename = false;
                    e.Handled = true;
                    return;
                }
 
                #region
                if (IsSelected == false)
                {
                    Focus();
                    m_bLButtonUpRename = false;
                    m_MsgCenter.SendMessage(this, null, MsgType.WM_UPDATEPROPERTY, Tag, null);
                }
                else
                {
                    m_bLButtonUpRename = true;
                    NotifyItemSelected();
                    if (m_objForPropertyUpdate != null)
                    {
                        m_MsgCenter.SendMessage(this, null, MsgType.WM_UPDATEPROPERTY, m_objForPropertyUpdate, null);
                        m_objForPropertyUpdate = null;
                    }
                    else
                    {
                        m_MsgCenter.SendMessage(this, null, MsgType.WM_UPDATEPROPERTY, Tag, null);
                    }
                }
                #endregion

                #region
                if (e.ClickCount % 2 == 0)
                {
                    IsExpanded = !IsExpanded;
                    m_bLButtonUpRename = false;
                }
                #endregion
            }
            else
            {
                IsRename = false;
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Workspace-tree click. It focuses the item and toggles expansion on a double click, and
        /// sends no property messages and arms no rename.
        /// </summary>
        private void ZwTreeViewItem_MouseLeftButtonDown2(object sender, MouseButtonEventArgs e)
        {
            //e.Source的类型为 ZwTreeViewItem, 双击本TreeViewItem时e为可冒泡的鼠标事件，所以在向VisualChildren的方向冒泡，
            //故ZwTreeViewItem_MouseLeftButtonDown2 执行两次(external item, internal item)。
            //需要Close(current)到正确的TreeViewItem上
            if (e.Source.Equals(this) == true)
            {
                #region
                if (IsSelected == false)
                {
                    Focus();
                }
                #endregion

                #region
                if (e.ClickCount % 2 == 0)
                {
                    IsExpanded = !IsExpanded;
                }
                #endregion

                e.Handled = true;
            }
        }

        /// <summary>
        /// Enters rename mode only if every check below passes, in order. The node supports
        /// renaming (or was flagged earlier), the item is selected, the matching press armed the
        /// rename, no rename is running, and the item has no UCWSMenuTree inside it. So the first
        /// click selects the item, and a later single click on the same item opens the rename box
        /// on release.
        /// </summary>
        private void ZwTreeViewItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.Source.Equals(this) == false)
                return;

            CuiObject pCuiObject = this.Tag as CuiObject;
            if (pCuiObject == null)
                return;

            if (pCuiObject.IsSupportRenameCmd == true)
                m_bCanRename = true;

            if (m_bCanRename == false)
                return;

            if (IsSelected == false)
                return;

            if (m_bLButtonUpRename == false)
                return;

            if (IsRename == true)
                return;

            UCWSMenuTree pUCWSMenuTree = ZwWpfHelp.FindVisualChild<UCWSMenuTree>(this);
            if (pUCWSMenuTree != null)
                return;

            #region
            IsRename = true;
            #endregion
        }

        /// <summary>
        /// Starts a drag when the left button is held over the selected item, except in custom
        /// workspace mode, during a rename or on a read-only item. Root, information, launcher,
        /// panel-break, fold-panel, tab-selector and button-group nodes never drag, and neither do
        /// document-less pop menus or their items.
        /// </summary>
        private void ZwTreeViewItem_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (UCMenuTree.mIsInCustomWS)
                return;
            //drage
            if (IsRename == true || IsReadOnly == true)
                return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (IsSelected == true)
                {
                    if (Tag != null)
                    {
                        var pNode = Tag as ICuiTreeNode;

                        if (pNode is CUIRootNode || pNode is ICuiInformation
                            || pNode is DialogBoxLauncher || pNode is RibbonPanelBreak || pNode is RibbonFoldPanel
                            || pNode is RibbonTabSelector || pNode is ButtonGroup
                            )
                            return;

                        if (pNode is PopMenu)
                        {
                            var pRoot = pNode as PopMenu;
                            if (pRoot != null && pRoot.IsDocLessPopMenu == true)
                                return;
                        }

                        if (pNode is PopMenuItem)
                        {
                            var pRoot = pNode as PopMenuItem;
                            if (pRoot != null && pRoot.IsDocLessPopMenuItem == true)
                                return;
                        }

                        // The object travels under the format name "ZcUd.CuiObject_DRAG", which
                        // OnDragOver and OnDrop look for. DoDragDrop does not return until the
                        // drag ends.
                        DataObject dataObj = new DataObject();
                        dataObj.SetData("ZcUd.CuiObject_DRAG", Tag);
                        DragDrop.DoDragDrop(sender as ZwTreeViewItem, dataObj, DragDropEffects.Copy);
                    }
                }
            }
        }

#endregion
        #region
        /// <summary>
        /// Builds the menu on right-button-up, before WPF opens it, so the menu matches the node's
        /// current state. Custom workspace mode shows only the quit-definition command. During a
        /// rename the event is handled and focus stays in the rename box; otherwise Focus selects
        /// the item, so menu commands act on it.
        /// </summary>
        private void ZwTreeViewItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (e.Source.Equals(this) == false)
                return;

            if (UCMenuTree.mIsInCustomWS)
            {
                ItemCustomMenu();
            }
            else
            {
                GeneratorTreeViewItemContextMenu();
            }
#region
            if (IsRename == true)
            {
                e.Handled = true;
                return;
            }
#endregion
            Focus();
        }

        /// <summary>
        /// Records in the main window whether the item losing focus is the quick-properties node.
        /// The source check ignores events that bubble up from nested items. The main tree's first
        /// item must be a ZwTreeViewItem, because FindQPItem reads its Items.
        /// </summary>
        private void ZwTreeViewItem_LostFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source.Equals(this) == false)
                return;

            var pCuiMainWnd = ZwWpfHelp.FindVisualParent<CuiMainWnd>(this);
            if (pCuiMainWnd == null)
                return;

            var pCUIRoot = (pCuiMainWnd.ID_MainTree.TrMenus.Items[0] as ZwTreeViewItem);
            var pZwTreeViewItem = FindQPItem(pCUIRoot);
            if (e.Source.Equals(pZwTreeViewItem) == true)
            { //have focus is QP
                pCuiMainWnd.IsQuickPropertyLostFocus = true;
                return;
            }
            pCuiMainWnd.IsQuickPropertyLostFocus = false;
            return;
        }

        /// <summary>
        /// Focus arriving at a node other than the quick-properties node, after that node lost
        /// focus, goes through IsNeedChangeSelectNode. If the user cancels there, focus is sent
        /// back to the quick-properties node and the flag ends up false. In every other case the
        /// flag is set from the checks below.
        /// </summary>
        private void ZwTreeViewItem_GotFocus(object sender, RoutedEventArgs e)
        {
            if (e.Source.Equals(this) == false)
                return;

            var pCuiMainWnd = ZwWpfHelp.FindVisualParent<CuiMainWnd>(this);
            if (pCuiMainWnd == null)
            {
                return;
            }

            var pCUIRoot = (pCuiMainWnd.ID_MainTree.TrMenus.Items[0] as ZwTreeViewItem);
            var pZwTreeViewItem = FindQPItem(pCUIRoot);

            //needToSave judge.
            if (pCuiMainWnd.IsQuickPropertyLostFocus == true && e.Source.Equals(pZwTreeViewItem) == false)
            {
                if (IsNeedChangeSelectNode() == true)
                {
                    pCuiMainWnd.IsQuickPropertyLostFocus = true;
                    return;
                }
                else
                {
                    pCuiMainWnd.IsQuickPropertyLostFocus = false;
                    return;
                }
            }

            pCuiMainWnd.IsQuickPropertyLostFocus = false;
            return;
        }

        /// <summary>The quick properties node among the children of the tree's root node.</summary>
        private static ZwTreeViewItem FindQPItem(ZwTreeViewItem pCUIRoot)
        {
            // Returns null when no child matches. The type check is exact, so a subclass of
            // QuickPropertiesRoot does not match.
            return pCUIRoot.Items.OfType<ZwTreeViewItem>().FirstOrDefault(item => item.Tag != null && item.Tag.GetType() == typeof(QuickPropertiesRoot));
        }

        /// <summary>
        /// Returns whether the selection may leave the quick-properties editor. When objects are
        /// waiting to be removed and the "_ZW_SHOWQPDELETEDLG" setting is on, a dialog asks the
        /// user. Yes removes the objects and turns that dialog off, OK removes them only, and any
        /// other answer refocuses the quick-properties node and returns false. When the setting is
        /// off, the objects are removed silently. The caller must already be inside a CuiMainWnd.
        /// </summary>
        private bool IsNeedChangeSelectNode()
        {
            var pCuiMainWnd = ZwWpfHelp.FindVisualParent<CuiMainWnd>(this);
            if (pCuiMainWnd.quickProperty.HasAnyObjectNeedRemove() == true)
            {
                if (CUIQPHelp.GetQPSysVar("_ZW_SHOWQPDELETEDLG") == true)
                {
                    var f = new CUIMainForm.ZwFrmQPDefault(false);

                    var echo = f.ShowDialog();
                    f.Dispose();
                    if (System.Windows.Forms.DialogResult.Yes == echo)
                    {
                        CUIQPHelp.SetQPSysVar("_ZW_SHOWQPDELETEDLG", false);
                        pCuiMainWnd.quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else if (System.Windows.Forms.DialogResult.OK == echo)
                    {
                        pCuiMainWnd.quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else
                    {
                        var pCUIRoot = (pCuiMainWnd.ID_MainTree.TrMenus.Items[0] as ZwTreeViewItem);
                        var pZwTreeViewItem = FindQPItem(pCUIRoot);
                        pZwTreeViewItem.Focus();

                        // Opens a top-level item again, so the general properties shown next have
                        // a visible context.
                        if (this.Parent is UCTreeView && IsExpanded == false)
                            IsExpanded = true;

                        pCuiMainWnd.quickProperty.DisplayGeneralProperties();
                        return false;
                    }
                }
                else
                {
                    pCuiMainWnd.quickProperty.RemoveAllNoSelectionObjects();
                }
            }
            return true;
        }

        #region
        /// <summary>
        /// Returns the header's string form, or an empty string when there is no header. A
        /// placeholder child therefore gives an empty string.
        /// </summary>
        private string GetItemText()
        {
            string text = string.Empty;
            if (Header == null)
                return text;
            text = Header.ToString();
            return text;
        }

        /// <summary>
        /// Builds Header from the object's string data. Workspace nodes show the raw string and all
        /// others go through ParseNameRef. Tag must be a CuiObject, because getData is called
        /// without a check.
        /// </summary>
        private void SetItemText()
        {
            object data = (Tag as CuiObject).getData();

            if (data is string)
            {
                if (Tag is ICuiWSTreeNode)
                    Header = data as string;
                else
                    Header = CuixNameRefParse.ParseNameRef(data as string);
            }

            if (Tag is WorkspaceConfig)
            {
                var pWorkspace = Tag as WorkspaceConfig;
                if (pWorkspace == null)
                    return;
                #region

                // Convert.ToBoolean accepts only "True" or "False" in any case and throws on any
                // other non-empty text. For a default workspace the header is rebuilt from the raw
                // data plus the resource text, surrounded by spaces.
                if (pWorkspace.DefaultWorkspace != null &&
                    pWorkspace.DefaultWorkspace.Length != 0 &&
                    Convert.ToBoolean(pWorkspace.DefaultWorkspace) == true)
                {
                    var sDefault = CuiResourceUtil.GetString("ID_CUI3548");
                    Header = data + " " + sDefault + " ";
                }
                #endregion
                #region
                if (pWorkspace != null && pWorkspace.WorkspaceName != null)
                {
                    // For the workspace being edited, the header gets a bracketed resource label.
                    // The main window's EditCurrentWorkSpace is updated when it differs from the
                    // workspace name, ignoring case.
                    if (pWorkspace.myWorkspace == true)
                    {
                        var sEditCurrentWorkSpace = pWorkspace.WorkspaceName.AbcText;
                        var text = CuiResourceUtil.GetString("ID_CUI3547");

                        Header = Header + "(" + text + ")";

                        var pCuiMainWnd = ZwWpfHelp.FindVisualParent<CuiMainWnd>(this);
                        if (pCuiMainWnd != null)
                            if (string.Compare(pCuiMainWnd.EditCurrentWorkSpace, sEditCurrentWorkSpace, true) != 0)
                                pCuiMainWnd.EditCurrentWorkSpace = sEditCurrentWorkSpace;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Lists the header texts of the direct children. Every child must be a ZwTreeViewItem, or
        /// the foreach cast throws.
        /// </summary>
        public List<string> GetSubItemsNameList()
        {
            var nameList = new List<string>();
            #region
            if (this.Items == null || this.Items.Count <= 0)
                return nameList;

            foreach (ZwTreeViewItem item in this.Items)
                nameList.Add(item.GetItemText());
            #endregion
            return nameList;
        }

        /// <summary>
        /// Finds the first free numbered name, starting at index, by comparing formatted names with
        /// the child headers while ignoring case. For example, with format "Tab{0}", index 1 and
        /// children "tab1" and "Tab2", the loop tries 1, 2 and 3 and returns "Tab3". It writes 3
        /// back to index, which is the number used, not the next free one.
        /// </summary>
        public string GenerateNewSubItemNameBySequence(string strFormat, ref int index)
        {
            int nIndex = index;
            var nameList = GetSubItemsNameList();

            while (nameList.Find(s => { return string.Compare(s, string.Format(strFormat, nIndex), true) == 0; }) != null)
                nIndex++;

            index = nIndex;
            return string.Format(strFormat, nIndex);
        }
#endregion
        #region
        /// <summary>
        /// Runs when the rename text box loads. It fills the box with PropName, or with the header
        /// text only when PropName is null, and selects all the text so typing replaces it. It then
        /// hooks the commit handlers.
        /// </summary>
        private void TxtBox_Loaded(object sender, RoutedEventArgs e)
        {
            m_txtBox = sender as TextBox;
            if (m_txtBox == null)
                return;
            #region
            if (Tag != null && Tag is CuiObject)
            {
                var pCuiObject = Tag as CuiObject;
                if (pCuiObject != null)
                {
                    m_text = pCuiObject.PropName;
                }
            }
            if (m_text == null)
                m_text = GetItemText();
            #endregion
            m_txtBox.Text = m_text;
            m_txtBox.SelectAll();
            m_txtBox.Focus();

            m_txtBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(m_txtBox_LostKeyboardFocus); 
            m_txtBox.KeyDown += new KeyEventHandler(m_txtBox_KeyDown);
        }


        /// <summary>
        /// Keeps the label block and fills it with the current header at once, because UpdateLabel
        /// skips the label until this block exists.
        /// </summary>
        private void TxtItem_Loaded(object sender, RoutedEventArgs e)
        {
            m_block = sender as TextBlock;

            UpdateLabel();
        }

        /// <summary>
        /// Keeps the icon image. For a double-click action that shares its DxfName with other
        /// actions in the edited set, every action except the last in the list gets the duplicate
        /// icon. For example, with three actions on one name, the first two show the duplicate icon
        /// and the last keeps the normal one.
        /// </summary>
        private void ImgItem_Loaded(object sender, RoutedEventArgs e)
        {
            var image = sender as Image;
            if (image != null)
                m_image = image;
            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null || pCuiObject.CuiObjectEntityNode == null || !(pCuiObject is DoubleClickAction))
            {
                return;
            }
            string target = null;
            List<DoubleClickAction> subList = null;
            DatabaseSet db = CuiUCHelp.getEditDatabaseSet(pCuiObject.CuiObjectEntityNode);
            DoubleClickAction duplicateAction = pCuiObject as DoubleClickAction;
            if (duplicateAction != null)
            {
                target = duplicateAction.DxfName;
            }
            if (db != null && target != null)
            {
                subList = CuiUCHelp.getDuplicateDClickActions(db, target);
            }
            if (subList != null && subList.Count > 1 && pCuiObject != subList.ElementAt(subList.Count - 1)) //交替
            {
                ImageSource source = CuiUCHelp.getDuplicateImage();
                if (source != null && m_image != null)
                {
                    m_image.Source = source;
                }
            }
        }

        /// <summary>
        /// Checks a proposed name and shows a warning when it rejects one. An empty name, an object
        /// that is not a CuiObject or data that is not a string fail. An unchanged name passes, and
        /// double-click actions skip the duplicate check. A CUIRootNode name must not be a key in
        /// NamedDicts. Any other node must not match a sibling name exactly, case-sensitively, and
        /// its item must sit under a ZwTreeViewItem.
        /// </summary>
        private bool IsLegalName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                var strMsg = CuiResourceUtil.GetString("ID_CUI3773");
                var strTitle = CuiResourceUtil.GetString("ID_CUI3772")/*warning*/; 
                System.Windows.MessageBox.Show(strMsg, strTitle);
                return false;
            }

            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return false;

            var strOldName = pCuiObject.getData() as string;
            if (strOldName == null)
                return false;

            if (string.Equals(name, strOldName) == true)
                return true;

            if (pCuiObject is DoubleClickAction)
                return true;

            if (pCuiObject is CUIRootNode)
            {
                var pDBSet = pCuiObject.DatabaseSetContext as DatabaseSet;
                if (pDBSet == null || pDBSet.NamedDicts == null)
                    return false;
                if (pDBSet.NamedDicts.ContainsKey(name) == true)
                {
                    var strMsg = string.Format(CuiResourceUtil.GetString("IDS_CUI_NAME_IS_IN_USE"), name);
                    var strTitle = CuiResourceUtil.GetString("IDS_CUI_NAME_ALREADY_EXISTS");
                    System.Windows.Forms.MessageBox.Show(strMsg, strTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }

                return true;
            }

            var pzParent = Parent as ZwTreeViewItem;
            if (pzParent == null)
                return false;
            var pCuiParent = pzParent.Tag as ICuiTreeNode;
            if (pCuiParent == null)
                return false;

            // The siblings come from the parent node's data, not from the tree items, so siblings
            // that were never expanded still count.
            var pSubNodeList = pCuiParent.SubNodeList;


            if (pSubNodeList != null)
            {
                foreach (var item in pSubNodeList)
                {
                    var itemName = (item as CuiObject).getData();
                    if (itemName is string && string.Equals(name, itemName as string))
                    {
                        var strMsg = string.Format(CuiResourceUtil.GetString("IDS_CUI_NAME_IS_IN_USE"), name);
                        var strTitle = CuiResourceUtil.GetString("IDS_CUI_NAME_ALREADY_EXISTS");
                        System.Windows.Forms.MessageBox.Show(strMsg, strTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }




            return true;
        }

        /// <summary>
        /// Commits the rename when the box loses keyboard focus. A legal name ends rename mode,
        /// selects the item and writes the data. An illegal name puts the old text back and pulls
        /// focus back into the box, so the user stays in rename mode.
        /// </summary>
        private void m_txtBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (IsLegalName(m_txtBox.Text) == true)
            {
                IsRename = false;
                IsSelected = true;

                // This comparison ignores case, so a rename that only changes letter case passes
                // IsLegalName but leaves the data as it was.
                if (string.Compare(m_text, m_txtBox.Text, true) != 0)
                    UpdateNameField(m_txtBox.Text);
            }
            else
            {
                m_txtBox.Text = m_text;
                m_txtBox.Focus();
                m_txtBox.SelectAll();
            }
        }

        /// <summary>
        /// Enter moves focus to the item, so the box loses keyboard focus and the commit handler
        /// runs. Escape puts the old text back before leaving rename mode, so a commit that runs
        /// afterwards sees an unchanged name and writes nothing.
        /// </summary>
        private void m_txtBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Return)
            {
                Focus();
            }

            if (e.Key == Key.Escape)
            {
                m_txtBox.Text = m_text;
                IsRename = false;
                IsSelected = true;
            }
        }


        /// <summary>
        /// Writes the new name to PropName and to the data, then refreshes the label. A
        /// WorkspaceConfig has its workspace, found by the new name, marked modified and
        /// re-announced as selected outside custom workspace mode. A partial or root node updates
        /// the menu group name in the tree. Two broadcasts then refresh the views.
        /// </summary>
        private void UpdateNameField(string sNewName)
        {
            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return;

            pCuiObject.PropName = sNewName;
            pCuiObject.setData(sNewName);

            //New Toolbar Tab
            if (pCuiObject is RibbonTabSource && IsNewOpionTab == true)
            {
                var pRibTabSource = pCuiObject as RibbonTabSource;
                if (pRibTabSource != null)
                    pRibTabSource.AttDisplayText = sNewName;
            }
            IsNewOpionTab = false;
            UpdateLabel();

            if (pCuiObject is WorkspaceConfig)
            {
                #region 
                var db = pCuiObject.Database;
                if (db != null)
                {
                    var pWorkspace = db.GetWorkspace(pCuiObject.PropName);
                    if (pWorkspace != null)
                        pWorkspace.ChangeModifiedRev(true);
                }

                #region
                if (UCMenuTree.mIsInCustomWS == false)
                    m_MsgCenter.SendMessage(this, null, MsgType.MSG_SET_TREE_SELECTED_NODE, this, null);
                #endregion
                #endregion
            }
            if (pCuiObject is CUIPartialNode || pCuiObject is CUIRootNode)
            {
                #region
                var pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
                if (pUCMenuTree != null)
                    pUCMenuTree.UpdateMenuGroupName(pCuiObject);
                #endregion
            }

            //Update the view.
            m_MsgCenter.SendMessage(null, null, MsgType.WM_NOTIFY_WORKSPACEFRAMEWORK, pCuiObject, null);            
            m_MsgCenter.SendMessage(null, null, MsgType.WM_MODIFYDATA, pCuiObject, null);

            // A PopMenuRef also marks the pop menu it refers to, and then itself in the branch
            // below. A MenuAccelerator marks only its macro, and marks nothing when the macro
            // reference gives no MenuMacro. Every other object marks itself.
            if (pCuiObject is PopMenuRef)
            {
                ((pCuiObject as PopMenuRef).getRefPopMenu()).ChangeModifiedRev(true);
            }
            if (pCuiObject is MenuAccelerator)
            {
                if ((pCuiObject as MenuAccelerator).Accelerator.MenuItem.MacroRef.getMenuMacro() is MenuMacro menumacro)
                {
                    menumacro.Macro.ChangeModifiedRev(true);
                    return;
                }
            }
            else
            {
                pCuiObject.ChangeModifiedRev(true);
            }
        }
        #endregion
        #region
        /// <summary>
        /// Also clears any insertion line left from a drag, once the pointer leaves the item.
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            bDrawLine = false;

            InvalidateVisual();
        }


        /// <summary>
        /// True only when the parent node is a QuickAccessToolbar, this node is a
        /// RibbonCommandButton or a QuickAccessToolbarStandardItem, and the drag data offers the
        /// MenuMacro format.
        /// </summary>
        private bool bIsCousin(DragEventArgs e)
        {
            var bRet = false;

            if (Parent == null)
                return bRet;

            var pParent = Parent as ZwTreeViewItem;
            if (pParent == null)
                return bRet;

            if (pParent.Tag is QuickAccessToolbar)
            {
                if (Tag is RibbonCommandButton || Tag is QuickAccessToolbarStandardItem)
                    bRet = e.Data.GetDataPresent(typeof(MenuMacro).FullName);
            }

            return bRet;
        }

        //Self or 
        private bool IsSubNode(ZwTreeViewItem pTreeViewNode)
        {
            var bRet = false;
            if (pTreeViewNode == null)
                return false;

            if (Parent == null)
                return false;
           
            var pTemp = Parent as ZwTreeViewItem;
            if (pTemp == null)
                return false;

            //>反向向上查找
            while (pTemp != null)
            {
                if (pTemp == pTreeViewNode)
                {
                    bRet = true;
                    break;

                }
                pTemp = pTemp.Parent as ZwTreeViewItem;
            }
           
            return bRet;
        }


        /// <summary>
        /// Works out where the dragged object would land and keeps the result in fields for OnDrop
        /// and OnRender. Drag events bubble, so only the item whose own area is under the pointer
        /// handles them. Any early return leaves the event unhandled and the effect as WPF set it.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (e.Source.Equals(this) == false)
                return;
            
            #region //响应逻辑,分析源目哪个执行
            if (IsReadOnly == true)
                return;

            // In custom workspace mode only workspace-tree items take drops.
            if (UCMenuTree.mIsInCustomWS)
            {
                if (m_bIsWSTreeViewItem == false)
                    return;
            }

            // The placement flags are reset on every drag-over event, so a stale sibling or
            // after-last state from an earlier position does not reach OnDrop.
            var bInsertPos = false;
            m_bIsBrother = false;
            m_bIsAfterLast = false;
            var formats = e.Data.GetFormats();
            string draggedFormat = null;
            #region
            if (formats == null)
                return;
            if (formats.Length == 0)
                return;

            foreach (var strFormat in formats)
            {
                if (strFormat != null && strFormat.Equals("ZcUd.CuiObject_DRAG"))
                {
                    draggedFormat = strFormat;
                    break;
                }
            }
            if (draggedFormat == null)
                return;
            var content = e.Data.GetData(draggedFormat);
            if (content == null)
                return;

            CuiObject SourceNode = content as CuiObject;
            if (SourceNode == null)
                return;

            CuiObject pTargetObj = Tag as CuiObject;
            if (pTargetObj == null)
                return;
            #endregion

            #region //右子树鼠标不在NODE，兄弟关系为下侧
            if (pTargetObj.isBrother(SourceNode) == true)
                m_bIsBrother = true; 
            #endregion

            m_bIsCousin = false;
            #region
            ZwTreeViewItem pTargetCommandNode = null;
            // The band test converts the pointer from UCTreeView coordinates to screen coordinates
            // and compares it with this item's points 8 and 16 pixels below its top. For example,
            // with the top at screen y 300, a pointer at y 310 counts as inside the container,
            // while y 304 or y 320 does not. The item must sit inside a UCTreeView, because
            // pUCTree is used without a check.
            if (pTargetObj.IsContainer == true)
            {
                pTargetCommandNode = this;
                var pCuiTargetZWTreeViewItem = pTargetCommandNode.Tag as CuiObject;
                if (pCuiTargetZWTreeViewItem != null)
                {
                    if (pCuiTargetZWTreeViewItem.canInsertCuiObject(SourceNode, true) == true)
                    {
                        var pUCTree = ZwWpfHelp.FindVisualParent<UCTreeView>(this);

                        var position = e.GetPosition(pUCTree);
                        var position1 = pUCTree.PointToScreen(position);
                        var position2 = PointToScreen(new Point(0, 8));
                        var position3 = PointToScreen(new Point(0, 16));

                        if (position1.Y > position2.Y && position1.Y < position3.Y)
                            m_bIsCousin = true;
                    }
                }

                // A brother drop outside the band places the object next to this container, so the
                // parent becomes the receiving node.
                if (m_bIsBrother == true && m_bIsCousin == false)
                {
                    pTargetCommandNode = Parent == null ? null : Parent as ZwTreeViewItem;
                }
            }
            else
            {
                // A node that is not a container can only receive siblings, so its parent always
                // receives the drop.
                pTargetCommandNode = Parent == null ? null : Parent as ZwTreeViewItem;
            }
            if (pTargetCommandNode == null)
                return;
            
            var pCuiTargetTreeViewItem = pTargetCommandNode.Tag as CuiObject;
            if (pCuiTargetTreeViewItem == null)
                return;
            #endregion

            #region
            ZwTreeViewItem pSelfTreeViewNode = null;
            if (SourceNode.CuiObjectEntityNode != null && SourceNode.CuiObjectEntityNode is ZwTreeViewItem)
                pSelfTreeViewNode = SourceNode.CuiObjectEntityNode as ZwTreeViewItem;

            // Dropping a node onto one of its own descendants is refused outright.
            if (pSelfTreeViewNode != null)
                if (IsSubNode(pSelfTreeViewNode) == true)
                    return;

            if (pCuiTargetTreeViewItem.canInsertCuiObject(SourceNode, true) == true)
                bInsertPos = true;

            // When the dragged item's nearest ZwTreeViewItem parent is this item, it is already a
            // direct child, so an insert into this item is not offered.
            if(pSelfTreeViewNode != null)
            {
                var pTemp = ZwWpfHelp.FindVisualParent<ZwTreeViewItem>(pSelfTreeViewNode);

                if (pTemp != null && pTemp == this)
                    bInsertPos = false;
            }

            
            // A PopMenu may not move between the accelerator root and the pop menu root in either
            // direction; both the sibling and the insert placements are cancelled.
            if (SourceNode is PopMenu && pSelfTreeViewNode != null)
            {
                CuiObject pCuiTreeViewItem = null;
                #region
                ZwTreeViewItem pParent = null;
                if (pSelfTreeViewNode.Parent != null)
                    pParent = pSelfTreeViewNode.Parent as ZwTreeViewItem;
                if (pParent != null)
                    pCuiTreeViewItem = pParent.Tag as CuiObject;
                #endregion

                if (pCuiTargetTreeViewItem is AcceleratorMenuRoot &&
                    pCuiTreeViewItem != null && pCuiTreeViewItem is PopMenuRoot)
                {
                    m_bIsBrother = false;
                    bInsertPos = false;
                }

                if (pCuiTargetTreeViewItem is PopMenuRoot &&
                    pCuiTreeViewItem != null && pCuiTreeViewItem is AcceleratorMenuRoot)
                {
                    m_bIsBrother = false;
                    bInsertPos = false;
                }
            }
            #endregion

            #region
            // Sibling placement draws the line at the top of this item and clears the parent's
            // drop highlight. On the last child, the lower band switches the placement to after
            // this item.
            if (m_bIsBrother == true && m_bIsCousin == false)
            {
                bDrawLine = true;
                InvalidateVisual();

                var pParent = ZwWpfHelp.FindVisualParent<ZwTreeViewItem>(this);
                if (pParent != null)
                {
                    #region
                    if ((bool)Parent.GetValue(IsDragInProperty) == true)
                        Parent.SetValue(IsDragInProperty, false);
                    #endregion

                    #region
                    if (pParent.Items != null)
                    {
                        var nCount = pParent.Items.Count;
                        if (nCount > 0)
                        {
                            if (pParent.Items.IndexOf(this) == nCount - 1)
                            {
                                var pUCTree = ZwWpfHelp.FindVisualParent<UCTreeView>(this);

                                var position = e.GetPosition(pUCTree);
                                var position1 = pUCTree.PointToScreen(position);
                                var position2 = PointToScreen(new Point(0, 8));
                                var position3 = PointToScreen(new Point(0, 16));

                                if (position1.Y > position2.Y && position1.Y < position3.Y)
                                    m_bIsAfterLast = true;
                            }
                        }
                    }
                    #endregion
                }
                #region
                IsDragIn = false;
                e.Effects = DragDropEffects.Copy;
                #endregion
            }
            else if (bInsertPos == true)
            {
                if (bDrawLine == true)
                {
                    bDrawLine = false;
                    m_bIsAfterLast = false;
                    InvalidateVisual();
                }

                e.Effects = DragDropEffects.Copy;
                IsDragIn = true;
            }
            #endregion 
            #endregion

            e.Handled = true;

            base.OnPreviewDragOver(e);
        }

        /// <summary>
        /// Clears the highlight, the line and the after-last state, so leaving the item leaves no
        /// placement behind for a later drop.
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e)
        {
            IsDragIn = false;
            #region
            #endregion
            base.OnDragLeave(e);

            bDrawLine = false;
            m_bIsAfterLast = false;
            InvalidateVisual();
        }

        private void InsertTag_Loaded(object sender, RoutedEventArgs e)
        {
            m_txtTag = sender as TextBlock;
        }

        /// <summary>
        /// Acts only when the last drag-over chose a placement (IsDragIn or m_bIsBrother). It
        /// resolves the receiving node from the stored flags rather than measuring the pointer
        /// again. pTargetObj is null for an insert into this container and is this node for a
        /// sibling insert. Dropping a node on itself does nothing.
        /// </summary>
        protected override void OnDrop(DragEventArgs e)
        {
            if (IsReadOnly == true)
                return;

            if (UCMenuTree.mIsInCustomWS)
            {
                if (m_bIsWSTreeViewItem == false)
                    return;
            }

            if (IsDragIn == false && m_bIsBrother == false)
                return;
            

            //Source
            var formats = e.Data.GetFormats();
            string draggedFormat = null;
            #region
            if (formats == null)
                return;
            if (formats.Length == 0)
                return;

            foreach (var strFormat in formats)
            {
                if (strFormat != null && strFormat.Equals("ZcUd.CuiObject_DRAG"))
                {
                    draggedFormat = strFormat;
                    break;
                }
            }
            if (draggedFormat == null)
                return;
            var content = e.Data.GetData(draggedFormat);
            if (content == null)
                return;
            #endregion

            CuiObject SourceNode = content as CuiObject;
            CuiObject TargetNode = Tag as CuiObject;
            if (SourceNode != null && TargetNode != null && SourceNode != TargetNode)
            {
                ZwTreeViewItem pTargetCommandNode = null;
                CuiObject pTargetObj = null;

                //Target
                if (TargetNode.IsContainer == true)
                {
                    pTargetCommandNode = this;

                    if (m_bIsBrother == true && m_bIsCousin == false)
                    {
                        pTargetObj = TargetNode;
                        pTargetCommandNode = Parent == null ? null : Parent as ZwTreeViewItem;
                    }
                }
                else
                {
                    pTargetObj = TargetNode;
                    pTargetCommandNode = Parent == null ? null : Parent as ZwTreeViewItem;
                }
                if (pTargetCommandNode == null)
                    return;
                var cuiOjbect = pTargetCommandNode.Tag as CuiObject;
                if (cuiOjbect == null)
                    return;
                if (cuiOjbect.canInsertCuiObject(SourceNode, false) == true)
                {
                    // Duplicates are allowed for controls and for any copy across menu groups; a
                    // copy across groups also uses the CopyFromOtherMenuGroup operation.
                    var bAllowDuplicate = false;
                    if (SourceNode is ICuiControl)
                        bAllowDuplicate = true;
                        
                    var op = CuiMenuCmdOp.CopyFromOther;
                    var dbSource = SourceNode.Database;
                    var dbTarget = cuiOjbect.Database;
                    if (dbSource != null && dbTarget != null && dbSource.MenuGroupName != dbTarget.MenuGroupName)
                    {
                        bAllowDuplicate = true;
                        op = CuiMenuCmdOp.CopyFromOtherMenuGroup;
                    }

                    var bInsertBefore = !m_bIsAfterLast;
                    if (cuiOjbect.insertCuiObject(pTargetObj, SourceNode, bAllowDuplicate, bInsertBefore, op) == true)
                    {
                        // For a sibling drop of a panel, toolbar or pop menu whose tree item is
                        // already under the receiving node, that existing item is moved to just
                        // before this item, or to the end when after-last, so it is not rebuilt.
                        // Every other successful drop rebuilds the receiving node's children.
                        if (m_bIsBrother == true && m_bIsCousin == false)
                        {
                            #region
                            if (SourceNode is RibbonPanelSource || SourceNode is Toolbar || SourceNode is PopMenu )
                            {
                                if (pTargetCommandNode.Items != null && pTargetCommandNode.Items.Contains(SourceNode.CuiObjectEntityNode) == true)
                                {
                                    pTargetCommandNode.Items.Remove(SourceNode.CuiObjectEntityNode);
                                    var nIndex = pTargetCommandNode.Items.IndexOf(this);
                                    if (nIndex >= 0 && nIndex < pTargetCommandNode.Items.Count)
                                    {
                                        if (m_bIsAfterLast == true)
                                            pTargetCommandNode.Items.Add(SourceNode.CuiObjectEntityNode);
                                        else
                                            pTargetCommandNode.Items.Insert(nIndex, SourceNode.CuiObjectEntityNode);
                                    }
                                }
                                else
                                {
                                    pTargetCommandNode.UpdateNode();
                                }                                
                            }
                            else
                            {
                                pTargetCommandNode.UpdateNode();
                            }
                            #endregion
                        }
                        else
                        {
                            pTargetCommandNode.UpdateNode();
                        }
 

                        // Focuses the item next to the reference node on the side the object was
                        // inserted. For example, with children [A, B] and S dropped before B, the
                        // children become [A, S, B], and looking backward from B returns S.
                        // After-last looks forward, and a null reference returns the last child.
                        var pFocused = pTargetCommandNode.NeedFocusedNode(pTargetObj, false, bInsertBefore);
                        #region
                        if (pFocused != null)
                        {
                            pFocused.Focus();
                            pFocused.BringIntoView();
                        }
                        #endregion
                        SendMessage(null, null, MsgType.WM_MODIFYDATA, TargetNode, null);
                        cuiOjbect.ChangeModifiedRev(true);

                        #region
                        // Dropping onto a dialog box launcher selects its item and opens the
                        // launcher's property form.
                        if (TargetNode is DialogBoxLauncher && TargetNode.CuiObjectEntityNode != null)
                        {
                            var pZWOfTreeViewItem = TargetNode.CuiObjectEntityNode as ZwTreeViewItem;
                            if (pZWOfTreeViewItem != null)
                            {
                                pZWOfTreeViewItem.IsSelected = true;
                                pZWOfTreeViewItem.BringIntoView();
                                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.WM_NOTIFY_LAUNCH_DIALOG_PROPERTY_FORM, TargetNode, null);
                            }
                        }
                        #endregion
                    }
                }
                 
            }

            // The drag flags are cleared whether or not the insert succeeded, so the next drag
            // starts clean.
            if (m_bIsBrother == true)
            {
                bDrawLine = false;
                InvalidateVisual();
                m_bIsBrother = false;
                m_bIsAfterLast = false;
            }

            IsDragIn = false;
            e.Handled = true;

            base.OnDrop(e);
        }




        /// <summary>
        /// Returns the first direct child whose Tag is the same object reference as pNode, or null.
        /// Every child must be a ZwTreeViewItem, or the foreach cast throws.
        /// </summary>
        private ZwTreeViewItem FindChildItem(ZwTreeViewItem pParent, ICuiTreeNode pNode)
        {
            ZwTreeViewItem pRet = null;
            #region
            if (pParent == null || pNode == null)
                return pRet;

            foreach (ZwTreeViewItem item in pParent.Items)
            {
                if (item.Tag == pNode)
                {
                    pRet = item;
                    break;
                }
            }
            #endregion

            return pRet;
        }
#endregion
        #region
        /// <summary>
        /// Builds a new context menu in a fixed order. First come the type-specific items (define
        /// workspace, load partial, unload or save-as, restore defaults), then the object's own
        /// commands, then Rename, then Duplicate and Copy, and last Restore and Reset for root
        /// nodes or Paste for the others. A menu that ends up empty is set to null so no blank
        /// popup opens.
        /// </summary>
        public void GeneratorTreeViewItemContextMenu()
        {
            if (Tag == null)
                return;
            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return;

            IsNewOpionTab = false;

            ContextMenu = new ContextMenu();

            // A document-less pop menu root gets no menu at all.
            if (pCuiObject is PopMenuRoot_Documentless)
            {
                ContextMenu = null;
                return;
            }
            #region
            if (pCuiObject is WorkspaceConfig)
            {
                var pUCWSMenuTree = ZwWpfHelp.FindVisualParent<UCWSMenuTree>(this);
                if (pUCWSMenuTree != null)
                {
                    ContextMenu = null;
                    return;
                }

                NewCustomWorkSpaceContextMenu();
            }

            // Workspace-tree nodes stop here with at most the delete-from-workspace command, for
            // the four reference types only; the general commands are never added for them.
            if (pCuiObject is ICuiWSTreeNode)
            {
                if (pCuiObject is WSQuickAccessToolbarReference
                    || pCuiObject is WSPop
                    || pCuiObject is WSToolBar
                    || pCuiObject is WSRibbonTabSourceReference)
                {
                    //Add menu command seperately.
                    DeleteFromWorkSpaceContextMenu();
                }

                if (ContextMenu != null && ContextMenu.Items != null && ContextMenu.Items.Count == 0)
                    ContextMenu = null;

                return;
            }
            #endregion

            #region
            if (pCuiObject is CUIPartialNode)
            {
                LoadPartialCUIXFileContextMenu();
            }

            if (pCuiObject is CUIRootNode)
            {
                if (Parent != null && Parent is ZwTreeViewItem)
                {
                    UnLoadPartialCUIXContextMenu(pCuiObject);
                    SaveAsPartialCUIXContextMenu();
                }
            }

            if (pCuiObject is QuickPropertiesRoot || pCuiObject is RolloverTooltipRoot)
            {
                RestoreDefaultSettingsContextMenu();
            }
            #endregion
            #region
            var menuCommands = new List<CuiObjectMenuCommand>();
            pCuiObject.getMenuCommands(menuCommands);

            foreach (var item in menuCommands)
            {
                //the data's Delete takes the node away: the item of its parent is refreshed, not its own
                ZwTreeViewItemContextMenuCommand pCommand = item is DeleteCuiObjectMenuCmd
                    ? new ZwTreeViewItemContextMenuCommand(new CuiObjectDeleteFromWorkspaceMenuCommand(item), false)
                    : new ZwTreeViewItemContextMenuCommand(item, true);
                MenuItem menuItem = new MenuItem();
                menuItem.CommandParameter = this;
                menuItem.Command = pCommand;

                // Sub-panel and fold-panel commands are switched off under a row panel. This
                // writes IsDisable on the command object itself.
                if (item is NewSubPanelMenuCmd || item is NewFoldPanelMenuCmd)
                {
                    if (Parent != null && Parent is ZwTreeViewItem)
                    {
                        var pCUIParent = (Parent as ZwTreeViewItem).Tag as CuiObject;
                        if (pCUIParent != null && pCUIParent is RibbonRowPanel)
                            item.IsDisable = true;
                    }
                }

                menuItem.IsEnabled = !item.IsDisable;
                menuItem.Header = item.Header;

                ContextMenu.Items.Add(menuItem);
            }

            // Adding Rename also flags the item so that a later click-and-release on it opens the
            // rename box.
            if (pCuiObject.IsSupportRenameCmd == true)
            {
                if (ContextMenu.Items.Count > 0)
                {
                    //ToolbarControl has no rename, but has seperator in popup menu
                    if (!(pCuiObject is ToolbarControl))
                        ContextMenu.Items.Add(new Separator());
                }

                CuiObjectRenameMenuCommand pRenameCommand = new CuiObjectRenameMenuCommand();
                ZwTreeViewItemContextMenuCommand pCommand = new ZwTreeViewItemContextMenuCommand(pRenameCommand, false);

                MenuItem menuItem = new MenuItem();
                menuItem.CommandParameter = this;
                menuItem.Command = pCommand;
                menuItem.IsEnabled = !pRenameCommand.IsDisable;
                menuItem.Header = pRenameCommand.Header;

                ContextMenu.Items.Add(menuItem);

                m_bCanRename = true;
            }
            #endregion
            #region
            if (pCuiObject.IsSupportCopyCmd == true)
            {
                if (ContextMenu.Items.Count > 0)
                {
                    ContextMenu.Items.Add(new Separator());
                }

                CuiObjectDuplicateMenuCommand pDupCommand = new CuiObjectDuplicateMenuCommand();
                ZwTreeViewItemContextMenuCommand pDupMenuCommand = new ZwTreeViewItemContextMenuCommand(pDupCommand, false);

                MenuItem pDupMenuItem = new MenuItem();
                pDupMenuItem.CommandParameter = this;
                pDupMenuItem.Command = pDupMenuCommand;
                pDupMenuItem.IsEnabled = !pDupCommand.IsDisable;
                pDupMenuItem.Header = pDupCommand.Header;

                ContextMenu.Items.Add(pDupMenuItem);

                CuiObjectCopyMenuCommand pCopyCommand = new CuiObjectCopyMenuCommand();
                ZwTreeViewItemContextMenuCommand pCopyMenuCommand = new ZwTreeViewItemContextMenuCommand(pCopyCommand, false);

                MenuItem pCopyMenuItem = new MenuItem();
                pCopyMenuItem.CommandParameter = this;
                pCopyMenuItem.Command = pCopyMenuCommand;
                pCopyMenuItem.IsEnabled = !pCopyCommand.IsDisable;
                pCopyMenuItem.Header = pCopyCommand.Header;

                ContextMenu.Items.Add(pCopyMenuItem);
            }
            #endregion

            #region
            // Some node types never show Paste.
            bool bCanPaste = true;
            if (pCuiObject is MouseButtonRoot
              || pCuiObject is CUIPartialNode
              || pCuiObject is RibbonTabSelectors
              || pCuiObject is RibbonRoot //when click RibbonRoot ,the contextMenu is "Restore CUIX,Reset CUIX",no Paste 
              || pCuiObject is LSPFiles
              || pCuiObject is LSPFile
              || pCuiObject is RibbonPanelBreak
              || pCuiObject is QuickPropertiesRoot)
            {
                bCanPaste = false;
            }
            else if (pCuiObject is PopMenu)
            {
                var pPopMenu = pCuiObject as PopMenu;
                if (pPopMenu != null && pPopMenu.IsDocLessPopMenu == true)
                {
                    bCanPaste = false;
                }
            }
            else if (pCuiObject is PopMenuItem)
            {
                var pPopMenuItem = pCuiObject as PopMenuItem;
                if (pPopMenuItem != null && pPopMenuItem.IsDocLessPopMenuItem == true)
                {
                    bCanPaste = false;
                }
            }
            #endregion

            #region
            // Paste is enabled only when the copied node (CuiUCHelp.mCopyNode) can be inserted
            // where a paste would go: into this node for a container, or into the parent's node
            // for a leaf. Otherwise the Paste item is shown but disabled.
            bool bPaste = false;
            if (CuiUCHelp.mCopyNode != null)
            {
                var pCUISource = CuiUCHelp.mCopyNode as CuiObject;
                CuiObject targetParent = null;
                if(pCuiObject.IsContainer)
                {
                    targetParent = pCuiObject;                    
                }
                else
                {
                    var parentItem = Parent as ZwTreeViewItem;
                    if (parentItem != null && parentItem.Tag != null)
                        targetParent = parentItem.Tag as CuiObject;
                }

                if (targetParent != null && targetParent.canInsertCuiObject(pCUISource, true) == true)
                {
                    bPaste = true;
                }
            }
            #endregion
         
            if (pCuiObject is CUIRootNode)
            {
                    RestoreCUIXContextMenu(pCuiObject);
                    ResetCUIXContextMenu(pCuiObject);
            }
            //For "Restore CUIX","Reset CUIX" not support "Paste".
            else if (bCanPaste)
            {
                CuiObjectPasteMenuCommand pPasteCommand = new CuiObjectPasteMenuCommand();
                ZwTreeViewItemContextMenuCommand pPasteMenuCommand = new ZwTreeViewItemContextMenuCommand(pPasteCommand, false);
                MenuItem pPasteMenuItem = new MenuItem();
                pPasteMenuItem.CommandParameter = this;
                pPasteMenuItem.Command = pPasteMenuCommand;
                pPasteMenuItem.IsEnabled = bPaste;
                pPasteMenuItem.Header = pPasteCommand.Header;

                ContextMenu.Items.Add(pPasteMenuItem);
            }
            #endregion

            if (ContextMenu != null && ContextMenu.Items != null && ContextMenu.Items.Count == 0)
                ContextMenu = null;
        }

        /// <summary>
        /// Like each builder below, this wraps one command in a ZwTreeViewItemContextMenuCommand,
        /// passes this item as the CommandParameter and copies the enabled state and header from
        /// the command. ContextMenu must already exist.
        /// </summary>
        private void DeleteFromWorkSpaceContextMenu()
        {
            CuiObjectDeleteFromWorkspaceMenuCommand pDeleteFromWSCommand = new CuiObjectDeleteFromWorkspaceMenuCommand();
            ZwTreeViewItemContextMenuCommand pDeleteFromWSMenuCommand = new ZwTreeViewItemContextMenuCommand(pDeleteFromWSCommand, false);

            MenuItem pDeleteFromWSMenuItem = new MenuItem();
            pDeleteFromWSMenuItem.CommandParameter = this;
            pDeleteFromWSMenuItem.Command = pDeleteFromWSMenuCommand;
            pDeleteFromWSMenuItem.IsEnabled = !pDeleteFromWSCommand.IsDisable;
            pDeleteFromWSMenuItem.Header = pDeleteFromWSCommand.Header;

            ContextMenu.Items.Add(pDeleteFromWSMenuItem);
        }

        /// <summary>
        /// Adds the define-workspace command followed by a separator, so it stays apart from the
        /// commands added after it.
        /// </summary>
        private void NewCustomWorkSpaceContextMenu()
        {
            CuiObjectWorkspaceDefineMenuCommand pNewWSCommand = new CuiObjectWorkspaceDefineMenuCommand();
            ZwTreeViewItemContextMenuCommand pNewWSMenuCommand = new ZwTreeViewItemContextMenuCommand(pNewWSCommand, false);
            MenuItem pNewWSMenuItem = new MenuItem();
            pNewWSMenuItem.CommandParameter = this;
            pNewWSMenuItem.Command = pNewWSMenuCommand;
            pNewWSMenuItem.IsEnabled = !pNewWSCommand.IsDisable;
            pNewWSMenuItem.Header = pNewWSCommand.Header;
            ContextMenu.Items.Add(pNewWSMenuItem);
            ContextMenu.Items.Add(new Separator());
        }

        //RibbonTabSelector always be without Dup
        private void RibbonTabSelectorContextMenu()
        {
            CuiObjectRibbonTabSelectorsMenuCommand plTabCommand = new CuiObjectRibbonTabSelectorsMenuCommand();
            ZwTreeViewItemContextMenuCommand plTabMenuCommand = new ZwTreeViewItemContextMenuCommand(plTabCommand, false);
            MenuItem plTabMenuItem = new MenuItem();
            plTabMenuItem.CommandParameter = this;
            plTabMenuItem.Command = plTabMenuCommand;
            plTabMenuItem.IsEnabled = !plTabCommand.IsDisable;
            plTabMenuItem.Header = plTabCommand.Header;
            ContextMenu.Items.Add(plTabMenuItem);
            ContextMenu.Items.Add(new Separator());
        }

        /// <summary>
        /// The command is given the root object, so it acts on that object's CUIX file.
        /// </summary>
        private void RestoreCUIXContextMenu(CuiObject dbObj)
        {
            RestorCUIXMenuCmd pRestoreCUIXCommand = new RestorCUIXMenuCmd(dbObj);
            ZwTreeViewItemContextMenuCommand pRestoreCUIXMenuCommand = new ZwTreeViewItemContextMenuCommand(pRestoreCUIXCommand, false);
            MenuItem pRestoreCUIXMenuItem = new MenuItem();
            pRestoreCUIXMenuItem.CommandParameter = this;
            pRestoreCUIXMenuItem.Command = pRestoreCUIXMenuCommand;
            pRestoreCUIXMenuItem.IsEnabled = !pRestoreCUIXCommand.IsDisable;
            pRestoreCUIXMenuItem.Header = pRestoreCUIXCommand.Header;
            ContextMenu.Items.Add(pRestoreCUIXMenuItem);
        }

        private void ResetCUIXContextMenu(CuiObject dbObj)
        {
            ResetCUIXMenuCmd pResetCUIXCommand = new ResetCUIXMenuCmd(dbObj);
            ZwTreeViewItemContextMenuCommand pResetCUIXMenuCommand = new ZwTreeViewItemContextMenuCommand(pResetCUIXCommand, false);
            MenuItem pResetCUIXMenuItem = new MenuItem();
            pResetCUIXMenuItem.CommandParameter = this;
            pResetCUIXMenuItem.Command = pResetCUIXMenuCommand;
            pResetCUIXMenuItem.IsEnabled = !pResetCUIXCommand.IsDisable;
            pResetCUIXMenuItem.Header = pResetCUIXCommand.Header;
            ContextMenu.Items.Add(pResetCUIXMenuItem);
        }

        /// <summary>
        /// Takes no object. The loading is done by the owning UCMenuTree through
        /// LoadPartCustomCUIFile.
        /// </summary>
        private void LoadPartialCUIXFileContextMenu()
        {
            LoadPartialCUIXMenuCmd pLoadPartialCuixCommand = new LoadPartialCUIXMenuCmd();
            ZwTreeViewItemContextMenuCommand pLoadPartialCuixMenuCommand = new ZwTreeViewItemContextMenuCommand(pLoadPartialCuixCommand, false);
            MenuItem pLoadPartialCuixMenuItem = new MenuItem();
            pLoadPartialCuixMenuItem.CommandParameter = this;
            pLoadPartialCuixMenuItem.Command = pLoadPartialCuixMenuCommand;
            pLoadPartialCuixMenuItem.IsEnabled = !pLoadPartialCuixCommand.IsDisable;
            pLoadPartialCuixMenuItem.Header = pLoadPartialCuixCommand.Header;
            ContextMenu.Items.Add(pLoadPartialCuixMenuItem);
        }

        /// <summary>
        /// The command is given the root object; the unloading is done by the owning UCMenuTree
        /// with this item.
        /// </summary>
        private void UnLoadPartialCUIXContextMenu(CuiObject dbObj)
        {
            UnLoadPartialCUIXMenuCmd pUnLoadPartialCuixCommand = new UnLoadPartialCUIXMenuCmd(dbObj);
            ZwTreeViewItemContextMenuCommand pUnLoadPartialCuixMenuCommand = new ZwTreeViewItemContextMenuCommand(pUnLoadPartialCuixCommand, false);
            MenuItem pUnLoadPartialCuixMenuItem = new MenuItem();
            pUnLoadPartialCuixMenuItem.CommandParameter = this;
            pUnLoadPartialCuixMenuItem.Command = pUnLoadPartialCuixMenuCommand;
            pUnLoadPartialCuixMenuItem.IsEnabled = !pUnLoadPartialCuixCommand.IsDisable;
            pUnLoadPartialCuixMenuItem.Header = pUnLoadPartialCuixCommand.Header;
            ContextMenu.Items.Add(pUnLoadPartialCuixMenuItem);
        }

        /// <summary>
        /// Offered only for a root node that sits under another tree item.
        /// </summary>
        public void SaveAsPartialCUIXContextMenu()
        {
            SaveAsPartialCUIXMenuCmd pSaveAsPartialCuixCommand = new SaveAsPartialCUIXMenuCmd();
            ZwTreeViewItemContextMenuCommand pSaveAsPartialCuixMenuCommand = new ZwTreeViewItemContextMenuCommand(pSaveAsPartialCuixCommand, false);
            MenuItem pSaveAsPartialCuixMenuItem = new MenuItem();
            pSaveAsPartialCuixMenuItem.CommandParameter = this;
            pSaveAsPartialCuixMenuItem.Command = pSaveAsPartialCuixMenuCommand;
            pSaveAsPartialCuixMenuItem.IsEnabled = !pSaveAsPartialCuixCommand.IsDisable;
            pSaveAsPartialCuixMenuItem.Header = pSaveAsPartialCuixCommand.Header;
            ContextMenu.Items.Add(pSaveAsPartialCuixMenuItem);
        }

        /// <summary>
        /// Offered for the quick-properties and rollover-tooltip roots.
        /// </summary>
        public void RestoreDefaultSettingsContextMenu()
        {
            RestoreDefaultSettingsMenuCmd pRestoreDefaultSettingsCommand = new RestoreDefaultSettingsMenuCmd();
            ZwTreeViewItemContextMenuCommand pRestoreDefaultSettingsMenuCommand = new ZwTreeViewItemContextMenuCommand(pRestoreDefaultSettingsCommand, false);
            MenuItem pRestoreDefaultSettingsMenuItem = new MenuItem();
            pRestoreDefaultSettingsMenuItem.CommandParameter = this;
            pRestoreDefaultSettingsMenuItem.Command = pRestoreDefaultSettingsMenuCommand;
            pRestoreDefaultSettingsMenuItem.IsEnabled = !pRestoreDefaultSettingsCommand.IsDisable;
            pRestoreDefaultSettingsMenuItem.Header = pRestoreDefaultSettingsCommand.Header;
            ContextMenu.Items.Add(pRestoreDefaultSettingsMenuItem);
        }

        #endregion

        #region
        /// <summary>
        /// Binds a main-tree node. The five subscriptions happen before the data is checked, so
        /// rejected data still leaves them in place until UnInit. Data must be both an ICuiTreeNode
        /// and a CuiObject. Tag is set before SetItemText because that method reads it. The locate
        /// message announces the item before the object is linked back to it.
        /// </summary>
        public void Init(object data)
        {
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_UPDATETREE_NODE_SELECTION);
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_RENAME_TREE_NODE);
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_UPDATE_WS_CHECK_STATE);
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_RESET_WS_TREEVIEW);
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_UPDATE_DOUBLECLICK);

            #region
            if (!(data is ICuiTreeNode) || !(data is CuiObject))
                return;

            if (!(data is ICuiTreeNode))
                return;

            Tag = data;

            var pCuiObject = data as CuiObject;
            if (pCuiObject == null)
                return;

            SetItemText();
            Selected += new RoutedEventHandler(ZwTreeViewItem_Selected);
            PreviewMouseMove += new MouseEventHandler(ZwTreeViewItem_PreviewMouseMove);
            MouseLeftButtonDown += new MouseButtonEventHandler(ZwTreeViewItem_MouseLeftButtonDown);
            MouseLeftButtonUp += new MouseButtonEventHandler(ZwTreeViewItem_MouseLeftButtonUp);

            m_MsgCenter.SendMessage(null, null, MsgType.MSGTYPE_WPF_TREEVIEWLOCATEITEM, this, null);

            pCuiObject.CuiObjectEntityNode = this;
            #endregion
        }

        /// <summary>
        /// Binds a workspace-tree node. Data that is either a workspace content root or a CuiObject
        /// passes the first check. It subscribes only to the selection message, shows no context
        /// menu and uses the click handler that has no rename path.
        /// </summary>
        public void Init_WS(object data)
        {
            m_bIsWSTreeViewItem = true;

            #region
            if (!(data is ICuiWorkspaceContentRoot) && !(data is CuiObject))
                return;

            Tag = data;

            object nameContent = (data as CuiObject).getData();
            if (nameContent is string)
            {
                Header = CuixNameRefParse.ParseNameRef(nameContent as string);
            }

            var pCuiObject = data as CuiObject;
            if (pCuiObject == null)
                return;

            pCuiObject.CuiObjectEntityNode = this;
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_UPDATETREE_NODE_SELECTION);//用于IsSelect在工作空间框架编辑模式下的需要！！！

            ContextMenu = null;

            Selected += new RoutedEventHandler(ZwTreeViewItem_WS_Selected);
            PreviewMouseMove += new MouseEventHandler(ZwTreeViewItem_PreviewMouseMove);
            MouseLeftButtonDown += new MouseButtonEventHandler(ZwTreeViewItem_MouseLeftButtonDown2);
            #endregion
        }

        /// <summary>
        /// Removes all five subscriptions and the handlers of both Init variants, plus the
        /// constructor's KeyDown and Loaded handlers, then does the same for every child item.
        /// Removing a handler that was never added has no effect. The right-click,
        /// context-menu-closing and focus handlers stay attached.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_UPDATETREE_NODE_SELECTION);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_RENAME_TREE_NODE);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_UPDATE_WS_CHECK_STATE);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_RESET_WS_TREEVIEW);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_UPDATE_DOUBLECLICK);

            Selected -= new RoutedEventHandler(ZwTreeViewItem_Selected);
            MouseLeftButtonDown -= new MouseButtonEventHandler(ZwTreeViewItem_MouseLeftButtonDown);
            MouseLeftButtonUp -= new MouseButtonEventHandler(ZwTreeViewItem_MouseLeftButtonUp);

            Selected -= new RoutedEventHandler(ZwTreeViewItem_WS_Selected);

            PreviewMouseMove -= new MouseEventHandler(ZwTreeViewItem_PreviewMouseMove);

            KeyDown -= new KeyEventHandler(ZwTreeViewItem_KeyDown);
            Loaded -= new RoutedEventHandler(ZwTreeViewItem_Loaded);

            if (Items.Count > 0)
            {
                foreach (var item in Items)
                {
                    var subItem = item as ZwTreeViewItem;
                    if (subItem != null)
                        subItem.UnInit();
                }
            }
        }
#endregion

        #region 
        /// <summary>
        /// Rebuilds the header from the data and copies it to the label. The label is skipped until
        /// TxtItem_Loaded has captured it.
        /// </summary>
        public void UpdateLabel()
        {
            if (Tag == null)
                return;

            SetItemText();

          
            #region
            if (Header == null || m_block == null)
                return;
            m_block.Text = this.Header.ToString();
            #endregion
        }

        #endregion

        /// <summary>
        /// Marking the event handled stops it from reaching ancestor items, so only the item that
        /// was actually selected sends notices.
        /// </summary>
        private void ZwTreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            NotifyItemSelected();

            e.Handled = true;
        }

        /// <summary>
        /// Outside custom workspace mode, it announces this item as the selected node and, for
        /// command nodes, also reports the current command.
        /// </summary>
        private void NotifyItemSelected()
        {
            #region
            if (UCMenuTree.mIsInCustomWS == false)
                m_MsgCenter.SendMessage(this, null, MsgType.MSG_SET_TREE_SELECTED_NODE, this, null);
            #endregion


            #region
            if (UCMenuTree.mIsInCustomWS == false)
            {
                if (this.Tag is ICuiCommand)
                    m_MsgCenter.SendMessage(null, null, MsgType.WM_ECHO_CURRENT_ITEM, Tag, null);
            }
            #endregion
        }

        /// <summary>
        /// Workspace-tree selection sends only the tree notification with Tag.
        /// </summary>
        private void ZwTreeViewItem_WS_Selected(object sender, RoutedEventArgs e)
        {
            #region
            m_MsgCenter.SendMessage(this, null, MsgType.MSGTYPE_WPF_TREENOTIFY, Tag, null);
            #endregion
            e.Handled = true;
        }

        /// <summary>
        /// Draws a one-pixel blue line across the item, at the top or at y 16 for an after-last
        /// drop. When no line is wanted, it draws a transparent rectangle of the same size.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            var pParent = Parent;            

            var hRect = new Rect(0, 0, ActualWidth, 1);
            if (bDrawLine)
            {
                if (m_bIsAfterLast)
                {
                    hRect = new Rect(0, 16, ActualWidth, 1);
                }
                drawingContext.DrawRectangle(Brushes.Blue, null, hRect);
            }
            else
            {
                drawingContext.DrawRectangle(Brushes.Transparent, null, hRect);
            }
        }

        /// <summary>
        /// Both methods pass straight to the shared message center; SendMessage is used for
        /// immediate calls and PostMessage passes to the center's PostMessage.
        /// </summary>
        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        /// <summary>
        /// Every subscribed item receives each message of its types, so each case first decides
        /// whether it concerns this item.
        /// </summary>
        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            switch (nId)
            {
                case MsgType.WM_UPDATETREE_NODE_SELECTION:
                    // Shortens the template rectangle "VerLn" to 6 pixels, top-aligned, on the
                    // last item of its ItemsControl, and stretches it on every other item. It does
                    // nothing until the template is applied.
                    var rVerLn = GetTemplateChild("VerLn") as Rectangle;
#region
                    if (rVerLn == null)
                        return;

                    var itemsControl = ItemsControl.ItemsControlFromItemContainer(this);
                    if (itemsControl == null)
                        return;

                    if (itemsControl.ItemContainerGenerator.IndexFromContainer(this) == itemsControl.Items.Count - 1)
                    {
                        rVerLn.Height = 6;
                        rVerLn.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    }
                    else
                    {
                        rVerLn.Height = Double.NaN;
                        rVerLn.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                    }
#endregion
                    break;

                // Refreshes duplicate-action icons. For this item's own DxfName group, the last
                // action gets the normal icon and the one before it gets the duplicate icon; any
                // other action in the group shows the duplicate icon. For example, with three
                // actions in a group, after this runs on each of them only the third shows the
                // normal icon. A string wParam names a second group, whose last action is reset to
                // the normal icon.
                case MsgType.WM_UPDATE_DOUBLECLICK:
                    {
                        if (Tag == null)
                            break;
                        CuiObject pTarget = null;
                        DatabaseSet db = null;

                        string strDxf = null;
                        List<DoubleClickAction> subList = null;

                        string sNext = null;
                        List<DoubleClickAction> nextSubList = null;

                        if (wParam != null && wParam is string)
                            sNext = wParam as string;

                        var pTemp = Tag as CuiObject;
                        if (pTemp != null && pTemp.CuiObjectEntityNode != null)
                        {
                            pTarget = pTemp;
                            db = CuiUCHelp.getEditDatabaseSet(pTemp.CuiObjectEntityNode);

                            DoubleClickAction pDC = pTarget as DoubleClickAction;
                            if (pDC != null)
                            {
                                strDxf = pDC.DxfName;
                            }
                        }
                        if (db != null && strDxf != null)
                        {
                            subList = CuiUCHelp.getDuplicateDClickActions(db, strDxf);
                        }
                        if (db != null && sNext != null)
                        {
                            nextSubList = CuiUCHelp.getDuplicateDClickActions(db, sNext);
                        }
                        if (subList != null && subList.Count >= 1)
                        {
                            var source1 = CuiUCHelp.getNormalImage();
                            var source2 = CuiUCHelp.getDuplicateImage();
                            var trailing = subList.ElementAt(subList.Count - 1);
                            if (Tag == (object)trailing)
                            {
                                ZwTreeViewItem pLeftItem = null;
                                if (subList.Count > 1) //至少有1个
                                {
                                    var left = subList.ElementAt(subList.Count - 1 - 1);

                                    if (left != null && left.CuiObjectEntityNode != null)
                                    {
                                        pLeftItem = left.CuiObjectEntityNode as ZwTreeViewItem;
                                    }
                                }
                                if (source1 != null && m_image != null)
                                {
                                    m_image.Source = source1;
                                }
                                if (pLeftItem != null && pLeftItem.m_image != null && source2 != null)
                                {
                                    pLeftItem.m_image.Source = source2;
                                }
                            }
                            else if (source2 != null && m_image != null)
                            {
                                m_image.Source = source2;
                            }

                        }
                        if (nextSubList != null && nextSubList.Count >= 1)
                        {
                            var source1 = CuiUCHelp.getNormalImage();
                            if (source1 == null)
                            {
                                break;
                            }
                            ZwTreeViewItem nextItem = null;

                            var trailing = nextSubList.ElementAt(nextSubList.Count - 1);
                            if (trailing.CuiObjectEntityNode != null)
                            {
                                nextItem = trailing.CuiObjectEntityNode as ZwTreeViewItem;
                            }
                            if (nextItem != null && nextItem.m_image != null)
                            {
                                nextItem.m_image.Source = source1;
                            }
                        }

                    }
                    break;

                // Every subscribed item sets IsRename on the item passed in wParam, so repeats
                // have no further effect.
                case MsgType.WM_RENAME_TREE_NODE:
                    {
                        if (!(wParam is ZwTreeViewItem))
                            return;

                        ZwTreeViewItem pTreeViewItem = wParam as ZwTreeViewItem;
                        if (pTreeViewItem != null)
                            pTreeViewItem.IsRename = true;
                    }
                    break;

                // Only main-tree items react, and only to a WorkspaceConfig. Nodes that do not
                // support workspace customisation are hidden; the eight container types show their
                // check box, which is then filled from the workspace.
                case MsgType.WM_UPDATE_WS_CHECK_STATE:
                    {
                        if (m_bIsWSTreeViewItem == true || wParam == null || !(wParam is WorkspaceConfig))
                            break;

                        var pWSConfig = wParam as WorkspaceConfig;
                        if (pWSConfig == null)
                            break;

                        var pCuiObject = Tag as CuiObject;
                        if (pCuiObject == null)
                            break;

                        if (pCuiObject.IsSupportWSCustom == false)
                        {
                            this.Visibility = Visibility.Collapsed;
                            return;
                        }

                        if (m_check == null)
                            break;

                        if (pCuiObject is QuickAccessToolbar ||
                            pCuiObject is RibbonTabSourceCollection ||
                            pCuiObject is RibbonTabSource ||
                            pCuiObject is RibbonRoot ||
                            pCuiObject is PopMenuRoot ||
                            pCuiObject is PopMenu ||
                            pCuiObject is ToolbarRoot ||
                            pCuiObject is Toolbar)
                        {
                            m_check.Visibility = Visibility.Visible;
                        }

                        GetCheckBoxState(pWSConfig);
                    }
                    break;

                // Leaves workspace editing: hidden nodes show again, check boxes are hidden and
                // any context menu is dropped.
                case MsgType.WM_RESET_WS_TREEVIEW:
                    {
                        ContextMenu = null;

                        var pCuiObject = Tag as CuiObject;
                        if (pCuiObject != null)
                        {
                            if (pCuiObject.IsSupportWSCustom == false)
                                this.Visibility = Visibility.Visible;

                            if (m_check != null)
                                m_check.Visibility = Visibility.Collapsed;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the children first, so a node with no data ends up with none. It then adds one
        /// item per sub-node and expands, with the guard that stops OnExpanded from rebuilding
        /// again. Each new child adds its own placeholder when it loads.
        /// </summary>
        public void UpdateNode()
        {
            Items.Clear();

            if (Tag == null)
                return;

            var pCuiTreeNode = Tag as ICuiTreeNode;
            if (pCuiTreeNode == null)
                return;

            mIsInUpdateNode = true;

            var subNodeList = pCuiTreeNode.SubNodeList;
            if (subNodeList != null)
            {
                foreach (var item in subNodeList)
                    AddNode(this, item);
            }
            IsExpanded = true;

            mIsInUpdateNode = false;
        }
     

        /// <param name="bForward">if bFocusedCurNode is true,then the param will not used. for it means return the item selected, else means select the next or pre item by the value.</param>
        public ZwTreeViewItem NeedFocusedNode(object curObj, bool bFocusedCurNode = false, bool bForward = false)
        {
            #region
            // With no children the result is null, and a null curObj returns the last child. When
            // curObj matches no child's Tag, the result is null. For example, with children [A, B,
            // C] and curObj B, looking backward returns A, forward returns C, and looking forward
            // from C returns null.
            if (Items == null)
                return null;
            var nCount = Items.Count;
            if (nCount <= 0)
                return null;

            ZwTreeViewItem pRet = null;

            if (curObj == null)
            {
                pRet = Items[nCount - 1] as ZwTreeViewItem;
                return pRet;
            }
            #endregion

            int nIndex = -1;
            #region
            foreach (ZwTreeViewItem item in Items)
            {
                if (item != null && item.Tag == curObj)
                {
                    nIndex = Items.IndexOf(item);
                    break;
                }
            }
            #endregion
            if (nIndex >= 0)
            {
                #region
                if (bFocusedCurNode == true)
                {
                    pRet = Items.GetItemAt(nIndex) as ZwTreeViewItem;
                }
                else
                {
                    //向上
                    if (bForward == true)
                    {
                        if (nIndex - 1 < 0)
                            pRet = null;
                        else
                            pRet = Items.GetItemAt(nIndex - 1) as ZwTreeViewItem;
                    }
                    else//向下
                    {
                        if (nIndex + 1 >= Items.Count)
                            pRet = null;
                        else
                            pRet = Items.GetItemAt(nIndex + 1) as ZwTreeViewItem;
                    }
                }
                #endregion
            }
            return pRet;
        }

        /// <summary>
        /// The child joins the parent's Items before Init runs, so the item is already in the tree
        /// when Init announces it. It inherits the parent's read-only state and kind of tree.
        /// </summary>
        private void AddNode(ZwTreeViewItem pParent, ICuiTreeNode pNode)
        {
            ZwTreeViewItem item = new ZwTreeViewItem();
            item.IsReadOnly = pParent.IsReadOnly;
            pParent.Items.Add(item);
            if (pParent.m_bIsWSTreeViewItem)
                item.Init_WS(pNode);
            else
                item.Init(pNode);
        }

        
        /// <summary>
        /// In custom workspace mode the menu holds only the command that quits workspace
        /// definition.
        /// </summary>
        private ContextMenu ItemCustomMenu()
        {
            this.ContextMenu = new ContextMenu();

            CuiObjectQuitWSDefineMenuCommand pNewReferenceCommand = new CuiObjectQuitWSDefineMenuCommand();
            ZwTreeViewItemContextMenuCommand pNewReferenceMenuCommand = new ZwTreeViewItemContextMenuCommand(pNewReferenceCommand, false);

            MenuItem pDefineToolBarMenuItem = new MenuItem();
            pDefineToolBarMenuItem.CommandParameter = this;
            pDefineToolBarMenuItem.Command = pNewReferenceMenuCommand;
            pDefineToolBarMenuItem.IsEnabled = !pNewReferenceCommand.IsDisable;
            pDefineToolBarMenuItem.Header = pNewReferenceCommand.Header;

            this.ContextMenu.Items.Add(pDefineToolBarMenuItem);

            return this.ContextMenu;
        }

        /// <summary>
        /// Counts the children whose objects are in the workspace: none unchecks the box and all of
        /// them checks it; a partial count leaves the box as it was. The loop stops at the first
        /// child with no usable object, so a stop also means the count cannot reach the total.
        /// </summary>
        private void CheckRootNodeState(Workspace workspace)
        {
            if (workspace == null)
                return;

            int nCount = 0;

            #region
            if (Items == null || Items.Count <= 0)
                return;

            foreach (ZwTreeViewItem item in Items)
            {
                if (item == null)
                    break;

                if (item.Tag == null)
                    break;

                var pCuiObject = item.Tag as CuiObject;
                if (pCuiObject == null)
                    break;

                var pWSCuiObject = workspace.getWorkSpaceObject(pCuiObject);
                if (pWSCuiObject != null)
                    nCount++;
            }

            if (nCount == 0)
                m_check.IsChecked = false;

            else if (nCount == Items.Count)
                m_check.IsChecked = true;
            #endregion
        }

        //在初始UI时调用
        private void GetCheckBoxState(WorkspaceConfig wsConfig)
        {
            // The guard stays set while IsChecked is changed below, so the check-box handlers
            // write nothing back to the workspace.
            mIsCheckBoxStatus = true;

            #region
            if (wsConfig == null)
                return;

            if (m_check != null)
                m_check.IsChecked = false;

            var Db = wsConfig.Database;
            if (Db == null)
                return;

            var pWorkspace = Db.GetWorkspace(wsConfig.PropName);
            if (pWorkspace == null)
                return;

            CuiObject pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return;

            // The QAT root and the ribbon root never show a box.
            if (pCuiObject is QuickAccessToolbarRoot || pCuiObject is RibbonRoot)
                m_check.Visibility = Visibility.Collapsed;
            

            CuiObject pWSCuiObject = null;
            if (pCuiObject is QuickAccessToolbar ||
                pCuiObject is PopMenu ||
                pCuiObject is Toolbar ||
                pCuiObject is RibbonTabSource)
            {
                pWSCuiObject = pWorkspace.getWorkSpaceObject(pCuiObject);
            }

            // Pop menus and toolbars count as checked only when their workspace Display is "1";
            // quick access toolbars and ribbon tabs count as checked whenever they are in the
            // workspace.
            if (pWSCuiObject != null)
            {
                if (pWSCuiObject is WSPop)
                {
                    if (string.Compare((pWSCuiObject as WSPop).Display, "1") == 0)
                        m_check.IsChecked = true;
                }
                else if (pWSCuiObject is WSToolBar)
                {
                    if (string.Compare((pWSCuiObject as WSToolBar).Display, "1") == 0)
                        m_check.IsChecked = true;
                }
                else
                    m_check.IsChecked = true;



            }

            if (pCuiObject is RibbonTabSourceCollection ||
                pCuiObject is PopMenuRoot ||
                pCuiObject is ToolbarRoot)
            {
                CheckRootNodeState(pWorkspace);
            }
            #endregion

            mIsCheckBoxStatus = false;
        }

        /// <summary>
        /// Only main-tree items get a check box, and its handlers are attached here. In custom
        /// workspace mode, unsupported nodes are hidden, the eight container types show the box and
        /// its state comes from UCWSMenuTree.mpWorkSpace. Outside that mode the box is hidden.
        /// </summary>
        private void chkCustom_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_bIsWSTreeViewItem == true)
                return;
            m_check = sender as CheckBox;
            if (m_check == null)
                return;

            m_check.Checked += new RoutedEventHandler(m_check_Checked);
            m_check.Unchecked += new RoutedEventHandler(m_check_Unchecked);

            if (UCMenuTree.mIsInCustomWS == true)
            {
                #region
                CuiObject pCuiObject = Tag as CuiObject;
                if (pCuiObject == null)
                    return;

                #region//将N/A 的控件change to hidden(不支持的节点置为隐藏)
                if (pCuiObject.IsSupportWSCustom == false)
                {
                    this.Visibility = Visibility.Collapsed;
                }
                #endregion

                #region
                if (pCuiObject is QuickAccessToolbar ||
                pCuiObject is RibbonTabSourceCollection ||
                pCuiObject is RibbonTabSource ||
                pCuiObject is RibbonRoot ||

                pCuiObject is PopMenuRoot ||
                pCuiObject is PopMenu ||

                pCuiObject is ToolbarRoot ||
                pCuiObject is Toolbar)
                {
                    m_check.Visibility = Visibility.Visible;
                }

                if (UCWSMenuTree.mpWorkSpace != null)
                {
                    GetCheckBoxState(UCWSMenuTree.mpWorkSpace as WorkspaceConfig);
                }
                #endregion
                #endregion
            }
            else
            {
                m_check.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Wraps the workspace in a container so the database merge can take the target as a
        /// collection.
        /// </summary>
        private void doMergeRibTabSourceInner(ZcUd.Workspace workspace, ZcUd.RibbonTabSource mergeTab)
        {
            if (workspace == null||mergeTab==null)
                return;

            var pDb = workspace.Database;
            if (pDb == null)
                return;

            CuiObjectContainer pRoot = new CuiObjectContainer();
            pRoot.add(workspace);

            pDb.doMergeRibbonTabSource(pRoot, mergeTab, true);
        }

        /// <summary>
        /// Checks and merges every child tab that is not checked yet, under each child's guard so
        /// the child's own Checked handler does not merge it again. A child that is not a
        /// RibbonTabSource is checked but merges nothing.
        /// </summary>
        private void doMergeRibTabSource(ZcUd.Workspace workspace)
        {
            if (workspace == null)
                return;

            #region
            if (Items == null || Items.Count <= 0)
                return;

            foreach (ZwTreeViewItem item in Items)
            {
                #region
                if (item == null)
                    continue;

                if (item.Tag == null)
                    continue;

                var pCuiObject = item.Tag as CuiObject;
                if (pCuiObject == null)
                    continue;

                if (item.m_check == null)
                    continue;

                if (item.m_check.IsChecked != true)
                {
                    item.mIsCheckBoxStatus = true;
                    item.m_check.IsChecked = true;

                    doMergeRibTabSourceInner(workspace, pCuiObject as RibbonTabSource);

                    item.mIsCheckBoxStatus = false;
                }
                #endregion
            }

            #endregion
        }
        
        /// <summary>
        /// Checks every child that is not checked (unchecked or indeterminate) under its guard, and
        /// inserts the child's object into the workspace root when the root accepts it. A box is
        /// checked even when the insert is refused.
        /// </summary>
        private void insertCustomWSChildren(CuiObject parentObj)
        {
            if (parentObj == null)
                return;

            #region
            if (Items == null || Items.Count <= 0)
                return;

            foreach (ZwTreeViewItem item in Items)
            {
                #region
                if (item == null)
                    continue;

                if (item.Tag == null)
                    continue;

                var pCuiObject = item.Tag as CuiObject;
                if (pCuiObject == null)
                    continue;

                if(item.m_check != null)
                {
                    if (item.m_check.IsChecked != true)
                    {
                        item.mIsCheckBoxStatus = true;
                        item.m_check.IsChecked = true;

                        if (parentObj.canInsertCuiObject(pCuiObject, false) == true)
                        {
                            parentObj.insertCuiObject(null, pCuiObject, false, true);
                        }

                        item.mIsCheckBoxStatus = false;

                    }
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Removes every child that is checked or indeterminate from the workspace root, then
        /// unchecks it under its guard.
        /// </summary>
        private void removeCustomWSChildren(CuiObject parentObj)
        {
            if (parentObj == null)
                return;

            #region
            if (Items == null || Items.Count <= 0)
                return;

            foreach (ZwTreeViewItem item in Items)
            {
                #region
                if (item == null)
                    continue;

                if (item.Tag == null)
                    continue;

                var pCuiObject = item.Tag as CuiObject;
                if (pCuiObject == null)
                    continue;

                if (item.m_check != null)
                {
                    if (item.m_check.IsChecked != false)
                    {
                        item.mIsCheckBoxStatus = true;

                        parentObj.removeCuiObject(pCuiObject);
                        item.m_check.IsChecked = false;

				        item.mIsCheckBoxStatus = false;
                    }
                }
                #endregion
            }
            #endregion

        }

        private void m_check_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Writes an unchecked box into the workspace named by UCWSMenuTree.mpWorkSpace. Root nodes
        /// remove all their children, and a ribbon tab is removed from the ribbon root. Pop menus
        /// and toolbars stay in the workspace with Display set to "0". A quick access toolbar
        /// clears the workspace's reference. Afterwards the workspace root that was touched, or
        /// null, and the object are broadcast.
        /// </summary>
        private void m_check_Unchecked(object sender, RoutedEventArgs e)
        {
            #region
            if (mIsCheckBoxStatus == true)
                return;
            #endregion

            #region
            if (UCWSMenuTree.mpWorkSpace == null)
                return;

            var pWorkspaceConfig = UCWSMenuTree.mpWorkSpace as WorkspaceConfig;
            if (pWorkspaceConfig == null)
                return;

            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return;

            var pDb = pWorkspaceConfig.Database;
            if (pDb == null)
                return;

            var pWorkspace = pDb.GetWorkspace(pWorkspaceConfig.PropName);
            if (pWorkspace == null)
                return;

            CuiObject cuiObject = null;
            #endregion
            if (pCuiObject is RibbonTabSourceCollection)
            {
                cuiObject = pWorkspace.RibbonRoot;
                if (cuiObject == null)
                    return;
                removeCustomWSChildren(cuiObject);
            }
            else if (pCuiObject is PopMenuRoot)
            {
                cuiObject = pWorkspace.WSPopRoot;
                if (cuiObject == null)
                    return;
                removeCustomWSChildren(cuiObject);
            }
            else if (pCuiObject is ToolbarRoot)
            {
                cuiObject = pWorkspace.WSToolBarRoot;
                if (cuiObject == null)
                    return;
                removeCustomWSChildren(cuiObject);
            }
            else if (pCuiObject is RibbonTabSource)
            {
                cuiObject = pWorkspace.RibbonRoot;
                if (cuiObject != null)
                {
                    cuiObject.removeCuiObject(pCuiObject);
                }
            }
            else if (pCuiObject is PopMenu)
            {
                #region
                cuiObject = pWorkspace.WSPopRoot;
                var pMenu = pCuiObject as PopMenu;

                if (cuiObject != null && pMenu.UID != null)
                {
                    var menuGroup = pMenu.MGroupName;
                    var pWSPop = pWorkspace.WSPopRoot.getWSPopByPUID(menuGroup, pMenu.UID);
                    if (pWSPop != null)
                    {
                        pWSPop.Display = "0";
                        pWSPop.ChangeModifiedRev(true);
                    }
                }
                #endregion
            }
            else if (pCuiObject is Toolbar)
            {
                #region
                cuiObject = pWorkspace.WSToolBarRoot;

                var pToolbar = pCuiObject as Toolbar;
                if (cuiObject != null && pToolbar.UID != null)
                {
                    var menuGroup = pToolbar.MGroupName;
                    var pWSToolBar = pWorkspace.WSToolBarRoot.getWSToolBarByPUID(menuGroup, pToolbar.UID);
                    if (pWSToolBar != null)
                    {
                        pWSToolBar.Display = "0";
                        pWSToolBar.ChangeModifiedRev(true);
                    }
                }
                #endregion
            }
            else if (pCuiObject is QuickAccessToolbar)
            {
                cuiObject = pWorkspace.WSQuickAccessToolbarRoot;
                if (cuiObject != null)
                {
                    QuickAccessToolbar pQATBar = pCuiObject as QuickAccessToolbar;
                    if (pQATBar != null)
                        pWorkspace.WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference = null;
                }
            }

            SendMessage(null, null, MsgType.MSGTYPE_WPF_CUSTOMREADY, cuiObject, null);

            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.WM_MODIFYDATA, pCuiObject, null);
        }

        /// <summary>
        /// The reverse of the Unchecked handler. The tab collection merges every tab, the pop-menu
        /// and toolbar roots insert their children, a single tab is merged, and a pop menu or
        /// toolbar is inserted when the root accepts it.
        /// </summary>
        private void m_check_Checked(object sender, RoutedEventArgs e)
        {
            #region
            if (mIsCheckBoxStatus == true)
                return;
            #endregion

            #region
            if (UCWSMenuTree.mpWorkSpace == null)
                return;

            var pWorkspaceConfig = UCWSMenuTree.mpWorkSpace as WorkspaceConfig;
            if (pWorkspaceConfig == null)
                return;

            var pCuiObject = Tag as CuiObject;
            if (pCuiObject == null)
                return;

            var pDb = pWorkspaceConfig.Database;
            if (pDb == null)
                return;

            var pWorkspace = pDb.GetWorkspace(pWorkspaceConfig.PropName);
            if (pWorkspace == null)
                return;

            #endregion

            #region
            var IsChecked = m_check.IsChecked.Value;
            #endregion

            CuiObject cuiObject = null;
            
            #region
            if (pCuiObject is RibbonTabSourceCollection)
            {
                cuiObject = pWorkspace.RibbonRoot;
                if (cuiObject == null)
                    return;
                doMergeRibTabSource(pWorkspace);
            }
            else if (pCuiObject is PopMenuRoot)
            {
                cuiObject = pWorkspace.WSPopRoot;
                if (cuiObject == null)
                    return;
                insertCustomWSChildren(cuiObject);

            }
            else if (pCuiObject is ToolbarRoot)
            {
                cuiObject = pWorkspace.WSToolBarRoot;
                if (cuiObject == null)
                    return;
                insertCustomWSChildren(cuiObject);
            }
            else if (pCuiObject is RibbonTabSource)
            {
                cuiObject = pWorkspace.RibbonRoot;
                {
                    RibbonTabSource pTabSource = pCuiObject as RibbonTabSource;
                    doMergeRibTabSourceInner(pWorkspace, pTabSource);
                }
            }
            else if (pCuiObject is PopMenu)
            {
                #region
                cuiObject = pWorkspace.WSPopRoot;

                if (cuiObject != null && cuiObject.canInsertCuiObject(pCuiObject, false) == true)
                {
                    cuiObject.insertCuiObject(null, pCuiObject, false, true);
                }
                #endregion
            }
            else if (pCuiObject is Toolbar)
            {
                #region
                cuiObject = pWorkspace.WSToolBarRoot;

                if (cuiObject != null && cuiObject.canInsertCuiObject(pCuiObject, false) == true)
                {
                    cuiObject.insertCuiObject(null, pCuiObject, false, true);
                }
                #endregion
            }
            else if (pCuiObject is QuickAccessToolbar)
            {
                // Only one quick access toolbar can be in a workspace. The boxes of every other
                // QAT in all menu groups are unchecked with their Unchecked handler detached, so
                // they do not clear the reference set next. The new reference points at this
                // toolbar's UID.
                DatabaseSet database= pCuiObject.DatabaseSetContext as DatabaseSet;
                if (database !=null)
                {
                    //removing others except for this.
                    foreach (string s in database.getMenuGroupNames())
                    {
                        if (string.IsNullOrEmpty(s) == false)
                        {
                            Database _database = database.getDatabaseByName(s);
                            if (_database != null && _database.QuickAccessToolbarRoot != null && _database.QuickAccessToolbarRoot.CuiObjectEntityNode != null)
                            {
                                ZwTreeViewItem p = _database.QuickAccessToolbarRoot.CuiObjectEntityNode as ZwTreeViewItem;
                                if (p != null)
                                    foreach (ZwTreeViewItem item in p.Items)
                                    {
                                        if (item != null && item.m_check != null && item!=this)
                                        {
                                            item.m_check.Unchecked -= item.m_check_Unchecked;
                                            item.m_check.IsChecked = false;
                                            item.m_check.Unchecked += item.m_check_Unchecked;
                                        }
                                    }
                            }

                        }
                    }
                }

                cuiObject = pWorkspace.WSQuickAccessToolbarRoot;
                if (cuiObject != null)
                {
                    QuickAccessToolbar pQATBar = pCuiObject as QuickAccessToolbar;
                    if (pQATBar != null)
                    {
                        WSQuickAccessToolbarReference pWSQATRef = new WSQuickAccessToolbarReference(pCuiObject.Database);
                        pWSQATRef.init();


                        pWSQATRef.ToolbarId = pQATBar.UID;
                        pWorkspace.WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference = pWSQATRef;
                    }
                }
            }

            SendMessage(null, null, MsgType.MSGTYPE_WPF_CUSTOMREADY, cuiObject, null);

            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.WM_MODIFYDATA,pCuiObject, null);

            #endregion
        }

        /// <summary>
        /// Picks the item to select after this one goes away. That is the next sibling, or the
        /// previous one when this is the last. It falls back to the parent when this is the only
        /// child or when the container is not generated. For example, with siblings [A, B, C], B
        /// gives C and C gives B. It returns null when this item cannot be found among the parent's
        /// items.
        /// </summary>
        public ZwTreeViewItem GetNextSelectedItem()
        {
            if (Parent == null)
                return null;

            var pParent = Parent as ZwTreeViewItem;
            ZwTreeViewItem pRet = null;

            #region
            if (pParent == null)
                return null;

            if (pParent.Items.Count == 1)
                return pParent;

            var nUpIndex = pParent.ItemContainerGenerator.IndexFromContainer(this);
            if (nUpIndex < 0 || nUpIndex >= pParent.Items.Count)
                return null;

            if (nUpIndex <= pParent.Items.Count - 2)
                pRet = pParent.ItemContainerGenerator.ContainerFromIndex(nUpIndex + 1) as ZwTreeViewItem;
            else
                pRet = pParent.ItemContainerGenerator.ContainerFromIndex(nUpIndex - 1) as ZwTreeViewItem;

            if (pRet == null)
                pRet = pParent;
            #endregion
            return pRet;
        }

        /// <summary>
        /// After a Yes/No confirmation that defaults to Yes, it restores the root's CUIX from the
        /// backup path built by getBakCUIXFileName. On success it marks every database in the edit
        /// set as modified and broadcasts the change. It returns false when the tag is not a root
        /// node or the user declines.
        /// </summary>
        public bool RestoreCUIX()
        {
            if (Tag != null && Tag is CUIRootNode)
            {
                var nRootNode = Tag as CUIRootNode;
                if (nRootNode != null)
                {
                    var db = nRootNode.Database;
                    if (db != null)
                    {
                        var title = CuiResourceUtil.GetString("ID_CUI4002");
                        var displayString1 = CuiResourceUtil.GetString("ID_CUI_RESTORE_4003");
                        var displayString2 = CuiResourceUtil.GetString("ID_CUI_RESTORE_4004");
                        var displayString3 = CuiResourceUtil.GetString("ID_CUI4004");
                        var displayString4 = db.CuixFilePathName;
                        if (MessageBox.Show(displayString1 + "\n\n" + displayString2 + "\n\n" + displayString3 + "\n\n" + displayString4, title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                        {
                            var pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
                            if (pUCMenuTree != null)
                            {
                                var targetPath = getBakCUIXFileName(db);
                                bool sucRestore = pUCMenuTree.RestoreAndResetCUIX(db, targetPath);

                                if (sucRestore == true)
                                {
                                    foreach (var item in pUCMenuTree.EditDatabaseSet.NamedDicts)
                                        item.Value.Modified = true;
                                    SendMessage(null, null, MsgType.WM_MODIFYDATA, nRootNode, null);
                                }
                                return sucRestore;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resets from a file with the same name in the user data cache. The path is joined without
        /// a separator, so UserDataCachePath must end with one. Every database in the edit set is
        /// marked modified even when the reset fails, and no change message is sent.
        /// </summary>
        public bool ResetCUIX()
        {
            if (Tag != null && Tag is CUIRootNode)
            {
                var nRootNode = Tag as CUIRootNode;
                if (nRootNode != null)
                {
                    var db = nRootNode.Database;
                    if (db != null)
                    {
                        var title = CuiResourceUtil.GetString("ID_CUI4005");
                        var displayString1 = CuiResourceUtil.GetString("ID_CUI_RESET_4003");
                        var displayString2 = CuiResourceUtil.GetString("ID_CUI_RESET_4004");
                        var displayString3 = CuiResourceUtil.GetString("ID_CUI4004");
                        var displayString4 = db.CuixFilePathName;
                        if (MessageBox.Show(displayString1 + "\n\n" + displayString2 + "\n\n" + displayString3 + "\n\n" + displayString4, title, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                        {
                            var pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
                            if (pUCMenuTree != null)
                            {
                                Manager pManager = Manager.GetManager();
                                if (pManager != null)
                                {
                                    var strCachePath = pManager.UserDataCachePath;
                                    var sFileName = System.IO.Path.GetFileName(db.CuixFilePathName);
                                    string targetPath = strCachePath + sFileName;

                                    bool sucRestore = pUCMenuTree.RestoreAndResetCUIX(db, targetPath);

                                    if (pUCMenuTree.EditDatabaseSet != null && pUCMenuTree.EditDatabaseSet.NamedDicts != null)
                                    {
                                        foreach (var item in pUCMenuTree.EditDatabaseSet.NamedDicts)
                                        {
                                            if (item.Key != null && item.Value != null)
                                            {
                                                var tdb = item.Value;
                                                if (tdb != null)
                                                    tdb.Modified = true;
                                            }
                                        }
                                    }
                                    return sucRestore;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Both methods hand the work to the enclosing UCMenuTree, and return false when the item
        /// is not inside one.
        /// </summary>
        public bool LoadPartCustomCUIFile()
        {
            var pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
            if (pUCMenuTree != null)
            {
                return pUCMenuTree.LoadPartCustomCUIFile();
            }
            return false;
        }

        public bool UnLoadPartialCUIXFile()
        {
            var pUCMenuTree = ZwWpfHelp.FindVisualParent<UCMenuTree>(this);
            if (pUCMenuTree != null)
            {
                return pUCMenuTree.UnLoadPartialCUIXFile(this);
            }
            return false;
        }

        /// <summary>
        /// Puts ".bak" before the extension in the same folder. For example, "dir\menu.cuix"
        /// becomes "dir\menu.bak.cuix". The extension is always ".cuix", whatever the source file's
        /// own extension.
        /// </summary>
        public static string getBakCUIXFileName(ZcUd.Database db)
        {
            if (db == null)
                return null;
            var path = db.CuixFilePathName;
            if (path == null)
                return null;
            var fileName = System.IO.Path.GetFileNameWithoutExtension(path);
            string result = System.IO.Path.GetDirectoryName(path) + "\\" + fileName + ".bak" + ".cuix";
            return result;
        }

    }
#endregion
}
