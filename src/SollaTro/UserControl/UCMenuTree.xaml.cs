/*
 * Runs the customization tree panel: a combo box lists the loaded menu-group files, and a tree
 * view shows the nodes of the chosen one. InitData binds the panel to its parent window and builds
 * both the combo list and the full tree. After that, combo selections, the open button and the
 * load, unload and restore paths rebuild the tree through GetTreeNode, which turns the parent's
 * database set into a root node with partial-file children. The panel talks to the rest of the
 * editor through the shared message center: it subscribes in the constructor, unsubscribes in
 * UnInit, and handles node-selection, partial-load and node-update messages in OnMessage. A
 * transaction mode swaps the visible buttons and the combo's selection handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Controls;
using ZcUd;
using ZwSoft.ZwCAD.Internal.PropertyInspector;
using ZwSoft.CustomizeUI;

using ZwRibbonBase;
using System.Windows.Forms;
using System.Windows.Interop;
using SollaTro.Controls;

namespace SollaTro
{
    /// <summary>
    /// UCMenuTree.xaml 的交互逻辑
    /// </summary>
    public partial class UCMenuTree : ZwUCBase, IZwWpfMsg
    {
        public delegate void SelectedNodeChangeHandle(object sender, ZwWpfEventArgs e);
        public event SelectedNodeChangeHandle SelectedNodeChangeEvent;

        /// <summary>
        /// Assigning raises SelectedNodeChangeEvent on every set, even when the value is unchanged
        /// or null, wrapping the new value in fresh event args. OnMessage assigns it for
        /// MSG_SET_TREE_SELECTED_NODE, and the refresh messages later read the stored value back as
        /// the tree item to relabel.
        /// </summary>
        public object SelectedNode
        {
            get { return m_ObjNode; }
            set
            {
                m_ObjNode = value;

                ZwWpfEventArgs e = new ZwWpfEventArgs(value);

                if (SelectedNodeChangeEvent != null)
                {
                    SelectedNodeChangeEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Switching modes toggles two button sets and replaces the combo's SelectionChanged
        /// handler. In transaction mode, combo indices act as fixed commands (see
        /// CmbCuiFileTrans_SelectionChanged). Otherwise they pick a menu group to display (see
        /// CmbCuiFile_SelectionChanged).
        /// </summary>
        public bool BeInTrans
        {
            get { return m_bInTrans; }
            set
            {
                m_bInTrans = value;

                if (m_bInTrans)
                {
                    // Hidden, unlike Collapsed, keeps each button's layout space, so the
                    // surrounding elements do not move when the mode switches.
                    btnNew_Trans.Visibility = Visibility.Visible;
                    btnOpen_Trans.Visibility = Visibility.Visible;
                    btnSave_Trans.Visibility = Visibility.Visible;

                    btnOpen.Visibility = Visibility.Hidden;
                    btnSave.Visibility = Visibility.Hidden;
                    btnImgManage.Visibility = Visibility.Hidden;

                    // The other mode's handler is detached before this one is attached, so after a
                    // switch the two handlers do not both run on one selection change.
                    CmbCuiFile.SelectionChanged -= CmbCuiFile_SelectionChanged;                   
                    CmbCuiFile.SelectionChanged += CmbCuiFileTrans_SelectionChanged;
                }
                else
                {
                    btnNew_Trans.Visibility = Visibility.Hidden;
                    btnOpen_Trans.Visibility = Visibility.Hidden;
                    btnSave_Trans.Visibility = Visibility.Hidden;

                    btnOpen.Visibility = Visibility.Visible;
                    btnSave.Visibility = Visibility.Visible;
                    btnImgManage.Visibility = Visibility.Visible;

                    CmbCuiFile.SelectionChanged -= CmbCuiFileTrans_SelectionChanged;
                    CmbCuiFile.SelectionChanged += CmbCuiFile_SelectionChanged;
                }
            }
        }

        /// <summary>
        /// The four message subscriptions here must stay paired with the four unsubscriptions in
        /// UnInit. Button images are 16x16 SVG resources, and tooltips and labels come from the
        /// localized string table. The normal combo handler is attached here to match m_bInTrans
        /// starting as false; BeInTrans swaps it later.
        /// </summary>
        public UCMenuTree()
        {
            InitializeComponent();
            
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_SET_TREE_SELECTED_NODE);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_UTILES_CUIX_PART_LOAD);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_CUI_TREE_REFRESH);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_HaveCuiNodeUpdate);

            imgOpen.Source = CuiResourceUtil.GetImageSource("ZWRC_OPEN"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16)); 
            imgSave.Source = CuiResourceUtil.GetImageSource("ZWRC_SAVE"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16)); 
            imgManage.Source = CuiResourceUtil.GetImageSource("ZWRC_IMAGE"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16)); 

            btnOpen.Click += new RoutedEventHandler(btnOpen_Click);
            btnSave.Click += new RoutedEventHandler(btnSave_Click);
            btnOpen.ToolTip = CuiResourceUtil.GetString("ID_CUI3594"/*MSG0*/);
            btnSave.ToolTip = CuiResourceUtil.GetString("ID_CUI3598"/*MSG0*/);
            btnImgManage.ToolTip = CuiResourceUtil.GetString("ID_CUI3599"/*MSG0*/);

            imgOpen_Trans.Source = CuiResourceUtil.GetImageSource("ZWRC_OPEN"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16));
            imgSave_Trans.Source = CuiResourceUtil.GetImageSource("ZWRC_SAVE"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16));
            imgNew_Trans.Source = CuiResourceUtil.GetImageSource("ZWRC_NEW"/*NOXLATE*/, EnumResourceType.RT_SVG, new System.Drawing.Size(16, 16));
            BtnCustomFileConfig.Content = CuiResourceUtil.GetString("ID_CUI3002"/*MSG0*/);

            BtnCustomFileConfig.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            CmbCuiFile.SelectionChanged += new SelectionChangedEventHandler(CmbCuiFile_SelectionChanged);
            btnOpen_Trans.Click += new RoutedEventHandler(btnOpen_Trans_Click);
            btnNew_Trans.Click += btnNew_Trans_Click;
            btnSave_Trans.Click += btnSave_Trans_Click;
        }

        public void updateStyle()
        {
            // Applies a fixed dark palette: one brush for the backgrounds, one for the borders and
            // white for the text, shared by the frame, button, combo box and tree.
            System.Windows.Media.Color bg1 = System.Windows.Media.Color.FromRgb(66, 75, 86);
            System.Windows.Media.Color border = System.Windows.Media.Color.FromRgb(110, 117, 125);
            System.Windows.Media.Color fore = System.Windows.Media.Color.FromRgb(255, 255, 255);
            System.Windows.Media.Color hover = System.Windows.Media.Color.FromRgb(56, 62, 70);
            System.Windows.Media.Color select = System.Windows.Media.Color.FromRgb(82, 92, 103);
            System.Windows.Media.Brush bg_b = new SolidColorBrush(bg1);
            System.Windows.Media.Brush border_b = new SolidColorBrush(border);
            System.Windows.Media.Brush fore_b = new SolidColorBrush(fore);
            this.Background = bg_b;
            frmBD.Background = bg_b;
            frmBD.BorderBrush = border_b;

            BtnCustomFileConfig.Background = bg_b;
            BtnCustomFileConfig.Foreground = fore_b;

            CmbCuiFile.Background = bg_b;
            CmbCuiFile.Foreground = fore_b;

            TrMenus.Background = bg_b;
            TrMenus.Foreground = fore_b;
            TrMenus.BorderBrush = border_b;
        }

        /// <summary>Ctrl+F opens the find dialog on the tree (its source 1).</summary>
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // The modifier test is an equality, so Ctrl+F alone matches while Ctrl+Shift+F does
            // not. Being a preview handler, it sees the key before the focused child, such as the
            // tree, does.
            if (e.Key == Key.F && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ZwFrmSearch fs = new ZwFrmSearch();
                fs.SetSource(1);
                // ShowDialog blocks until the search window closes. Marking the event handled
                // afterwards stops the key from reaching child controls.
                fs.ShowDialog();
                e.Handled = true;
            }
            // The base handler still runs, even after the shortcut was handled.
            base.OnPreviewKeyDown(e);
        }

        private void btnSave_Trans_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnNew_Trans_Click(object sender, RoutedEventArgs e)
        {
            // In transaction mode this lands on case 4 of CmbCuiFileTrans_SelectionChanged, which
            // ends without further action.
            CmbCuiFile.SelectedIndex = 4;
        }

        private void btnOpen_Trans_Click(object sender, RoutedEventArgs e)
        {
            OpenFile();
        }

        /// <summary>
        /// Must be called before the panel is discarded. It drops the four message subscriptions
        /// taken in the constructor, then calls UnInit on each top-level tree item and on the tree
        /// itself.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_SET_TREE_SELECTED_NODE);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_UTILES_CUIX_PART_LOAD);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_CUI_TREE_REFRESH);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_HaveCuiNodeUpdate);
            if (TrMenus.Items.Count > 0)
            {
                foreach (ZwTreeViewItem item in TrMenus.Items)
                {
                    item.UnInit();
                }               
            }
            TrMenus.UnInit();
        }

        #region 基础处理

        #region 打开cui保存cui按钮战士cui

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The save goes through the enclosing CuiMainWnd found by walking up the visual tree.
            // Without such an ancestor, the click does nothing.
            CuiMainWnd mainWnd = ZwWpfHelp.FindVisualParent<CuiMainWnd>(this);
            if (mainWnd == null)
            {
                return;
            }

            mainWnd.SaveCuiFile();
            // Marks the main window as saved only after SaveCuiFile returns.
            mainWnd.Saved = true;
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // 事务下不处理
            if (!m_bInTrans) this.LoadPartCustomCUIFile();
        }

        private void OpenFile()
        {
        }

        private void SaveAsFile()
        {
        }
        #endregion

        #region 选中加载局部cui回调方法
        /// <summary>
        /// One of the four error callbacks handed to Manager.loadPartialCuixFile. Each one shows a
        /// warning box titled with the OEM product name, or a built-in fallback when none is
        /// available, and then restores the combo's previous selection. Restoring it fires the
        /// selection handler again, which redraws the tree for that entry.
        /// </summary>
        protected void NoMenuGroupCallback(string cuiFile)
        {
            // The localized message gets the bare file name appended in parentheses, for example
            // "(part.cuix)", and the directory is dropped.
            string strMsg = string.Format(CuiResourceUtil.GetString("ID_CUI3798"/*MSG0*/) + "({0})" /*NOXLATE*/, System.IO.Path.GetFileName(cuiFile));
            string tmpStr = string.Empty;
            if (ZwRibbonControls.CuiRibbon.wrapperObj != null)
            {
                tmpStr = ZwRibbonControls.CuiRibbon.wrapperObj.getOemProductName();
            }
            if (string.IsNullOrEmpty(tmpStr)) tmpStr = "ZWCAD" /*NOXLATE*/;
            System.Windows.Forms.MessageBox.Show(strMsg, tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            CmbCuiFile.SelectedIndex = mLastSelectIndex;
        }
        protected void InvalidMenuGroupNameCallback(string groupName, string cuixFileName)
        {
            string strMsg = string.Format(CuiResourceUtil.GetString("ID_CUI3798"/*MSG0*/) + "({0})" /*NOXLATE*/, System.IO.Path.GetFileName(cuixFileName));
            string tmpStr = string.Empty;
            if (ZwRibbonControls.CuiRibbon.wrapperObj != null)
            {
                tmpStr = ZwRibbonControls.CuiRibbon.wrapperObj.getOemProductName();
            }
            if (string.IsNullOrEmpty(tmpStr)) tmpStr = "ZWCAD" /*NOXLATE*/;
            System.Windows.Forms.MessageBox.Show(strMsg, tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            CmbCuiFile.SelectedIndex = mLastSelectIndex;
        }

        /// <summary>
        /// Picks between two messages: one for a name that clashes with the main file's menu group
        /// (bWithMainDb true) and one for a clash with another loaded group. Both then restore the
        /// previous combo selection.
        /// </summary>
        protected void DumplcateMenuGroupNameCallback(bool bWithMainDb, string groupName)
        {
            string tmpStr = string.Empty;
            if (ZwRibbonControls.CuiRibbon.wrapperObj != null)
            {
                tmpStr = ZwRibbonControls.CuiRibbon.wrapperObj.getOemProductName();
            }
            if (string.IsNullOrEmpty(tmpStr)) tmpStr = "ZWCAD" /*NOXLATE*/;
            if (bWithMainDb)
            {
                System.Windows.Forms.MessageBox.Show(CuiResourceUtil.GetString("IDS_CUI_SAME_TO_MAIN_CUI_NAME")/*MSG0*/, tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                CmbCuiFile.SelectedIndex = mLastSelectIndex;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(CuiResourceUtil.GetString("ID_CUI3781"/*MSG0*/), tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                CmbCuiFile.SelectedIndex = mLastSelectIndex;
            }
        }
        /// <summary>
        /// Same warning-and-revert handling as the other callbacks, used when the chosen file is
        /// not a valid cuix package.
        /// </summary>
        protected void InvalidCuixFileFormatCallback(string cuixFileName)
        {
            string strMsg = string.Format(CuiResourceUtil.GetString("ID_CUI3798"/*MSG0*/) + "({0})" /*NOXLATE*/, System.IO.Path.GetFileName(cuixFileName));
            string tmpStr = string.Empty;
            if (ZwRibbonControls.CuiRibbon.wrapperObj != null)
            {
                tmpStr = ZwRibbonControls.CuiRibbon.wrapperObj.getOemProductName();
            }
            if (string.IsNullOrEmpty(tmpStr)) tmpStr = "ZWCAD" /*NOXLATE*/;
            System.Windows.Forms.MessageBox.Show(strMsg, tmpStr, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            CmbCuiFile.SelectedIndex = mLastSelectIndex;
        }
        /// <summary>
        /// Lets the user pick one .cuix file and loads it as a partial group into the edited
        /// database set. Returns false on cancel, on an empty file name, on a failed load and when
        /// no tree root can be built. Failed loads are reported through the four callbacks, which
        /// also revert the combo. On success, the tree is rebuilt to show only the new group, and
        /// the combo moves to it.
        /// </summary>
        public bool LoadPartCustomCUIFile()
        {
            // The using block disposes the dialog on every return path, including the early false
            // return.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = CuiResourceUtil.GetString("ID_CUI4007")/*MSG0*/;

                ofd.DefaultExt = "cuix"/*NOXLATE*/;
                ofd.AutoUpgradeEnabled = true;
                ofd.Multiselect = false;
                ofd.AddExtension = true;

                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string mChooseFileName = ofd.FileName;
                    if (string.IsNullOrEmpty(mChooseFileName)) return false;
                    string pNewMenuGroupName;
                    Manager.LoadPartialErrCodeEnum errCode = Manager.LoadPartialErrCodeEnum.eCuixOk;
                    // The new group's name comes back through pNewMenuGroupName. errCode is filled
                    // in but not inspected here; the callbacks do the reporting.
                    bool nRet = Manager.loadPartialCuixFile(EditDatabaseSet, mChooseFileName, out pNewMenuGroupName, out errCode, new Manager.InvalidCuixFileFormat(InvalidCuixFileFormatCallback), new Manager.NoMenuGroupCUI(NoMenuGroupCallback), new Manager.InvalidMenuGroupName(InvalidMenuGroupNameCallback), new Manager.DumplcateMenuGroupName(DumplcateMenuGroupNameCallback));
                    if (nRet)
                    {
                        string groupName = pNewMenuGroupName;
                        Database mDatabase = EditDatabaseSet.getDatabaseByName(groupName);
                        // Each old top-level item is uninitialized before the collection is
                        // cleared, the same teardown order used by every rebuild in this control.
                        foreach (ZwTreeViewItem item in TrMenus.Items)
                            item.UnInit();
                        TrMenus.Items.Clear();
                        // Builds a tree for this group alone. The kPartialCui branch of
                        // GetTreeNode matches the group's dictionary key.
                        ICuiTreeNode rootNode = GetTreeNode(groupName, eCuixType.kPartialCui);
                        if (rootNode == null) return false;
                        ZwTreeViewItem Item = new ZwTreeViewItem();
                        TrMenus.Items.Add(Item);
                        Item.Init(rootNode);

                        string tmpFileName = System.IO.Path.GetFileName(mDatabase.CuixFilePathName);
                        // Sends the display file name first and the group name second, the order
                        // OnMessage's MSG_UTILES_CUIX_PART_LOAD case reads when it inserts a combo
                        // entry just before the trailing entry.
                        Item.SendMessage(this, null, MsgType.MSG_UTILES_CUIX_PART_LOAD, tmpFileName, groupName);
                       
                        System.Collections.Generic.List<ICuiTreeNode> subList = rootNode.SubNodeList;
                        if (subList != null)
                        {
                            foreach (ICuiTreeNode node in subList)
                            {
                                AddNode(Item, node);
                            }
                        }
                        Item.SendMessage(this, null, MsgType.MSG_CUI_CURR_CUI_CHANGEED, null, null);

                        // Count - 2 is the entry just before the trailing entry, the slot where
                        // newly loaded files are inserted. With five entries, index 3 is selected.
                        CmbCuiFile.SelectedIndex = CmbCuiFile.Items.Count - 2;
                        // Both notifications carry the main database's menu group, not the new
                        // group, so listeners see a change to the whole edited set.
                        SendMessage(null, null, MsgType.MSG_CUR_CUIX_TYPE_CHANGED, EditDatabaseSet.FirstDatabase.MenuGroup, null);
                        SendMessage(null, null, MsgType.WM_MODIFYDATA, EditDatabaseSet.FirstDatabase.MenuGroup, null);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Unloads the partial group behind a tree item whose parent item is tagged with the
        /// partial-files container node. Each precondition returns false without changing anything.
        /// Only after Manager reports a successful unload are the node removed, the parent redrawn,
        /// the matching combo entry dropped and listeners notified.
        /// </summary>
        public bool UnLoadPartialCUIXFile(ZwTreeViewItem curItem)
        {
            if (curItem == null) return false;
            if (curItem.Tag == null) return false;
            ZwTreeViewItem tempPItem = curItem.Parent as ZwTreeViewItem;
            if (tempPItem == null) return false;
            if (tempPItem.Tag == null) return false;
            CUIPartialNode pRootNode = tempPItem.Tag as CUIPartialNode;
            if (pRootNode == null) return false;
            CuiObject cuiobj = curItem.Tag as CuiObject;
            if (cuiobj == null || cuiobj.Database == null || cuiobj.Database.MenuGroup == null) return false;
            string groupName = cuiobj.Database.MenuGroup.MenuGroupName;
            if (string.IsNullOrEmpty(groupName)) return false;
            if (this.EditDatabaseSet == null) return false;
            // A failed unload returns here, before the tree or the combo is touched, so both stay
            // consistent with the database set.
            if (false == Manager.unloadPartialCuixGroup(EditDatabaseSet, groupName)) return false;
            pRootNode.RemoveSubNode(curItem.Tag as ICuiTreeNode);
            tempPItem.UpdateNode();
            // Removes only the first entry whose group matches. The break right after Remove is
            // needed, because the enumeration cannot continue once the collection has changed.
            foreach (CuiFileInfoCls node in CmbCuiFile.Items)
            {
                if (node != null)
                {
                    if (node.sMenuGroup == groupName)
                    {
                        CmbCuiFile.Items.Remove(node);
                        break;
                    }
                }
            }
            // Listeners receive the partial-files container node, not the removed group.
            SendMessage(null, null, MsgType.MSG_CUR_CUIX_TYPE_CHANGED, pRootNode, null);
            return true;
        }
        #endregion

        #region 事务文件选中发生变化
        /// <summary>
        /// In transaction mode the combo index is a command, not a file. Index 1 redirects to 4,
        /// and 4 does nothing, so selecting 1 ends with index 4 selected. Indices 2 and 3 call the
        /// open and save-as helpers. Index 0 and anything above 4 only broadcast that the current
        /// file changed.
        /// </summary>
        private void CmbCuiFileTrans_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            switch (CmbCuiFile.SelectedIndex)
            {
                case 0:
                    SendMessage(this, null, MsgType.MSG_CUI_CURR_CUI_CHANGEED, null, null);
                    return;
                case 1:
                    CmbCuiFile.SelectedIndex = 4;
                    return;
                case 2:
                    OpenFile();
                    return;
                case 3:
                    SaveAsFile();
                    return;
                case 4:
                    break;
                default:
                    SendMessage(this, null, MsgType.MSG_CUI_CURR_CUI_CHANGEED, null, null);
                    return;
            }
        }
        #endregion

        #region 选中文件发生变化

        /// <summary>
        /// Maps the selected position to a view. Index 0 shows every group, index 1 only the main
        /// file, indices from 2 up to Count - 2 a single partial file, and the trailing entry opens
        /// a file to load. With five entries, index 3 refreshes as kPartialCui and sends sort type
        /// 2, and index 4 runs LoadPartCustomCUIFile. The number sent with
        /// MSG_CUX_SORT_TYPE_TO_LIST is that view code.
        /// </summary>
        private void CmbCuiFile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CuiFileInfoCls fileInfo = CmbCuiFile.SelectedItem as CuiFileInfoCls;
            // Returns early when the combo has no selection, for example while it is cleared and
            // refilled, since SelectedItem is then null.
            if (fileInfo == null) return;
            int iIndex = CmbCuiFile.SelectedIndex;
            if (iIndex == 0)
            {
                Refresh(fileInfo.sMenuGroup);
                SendMessage(this, null, MsgType.MSG_CUX_SORT_TYPE_TO_LIST, fileInfo.sMenuGroup, 0);
            }
            else if (iIndex == 1)
            {
                Refresh(fileInfo.sMenuGroup, eCuixType.kMainCui);
                SendMessage(this, null, MsgType.MSG_CUX_SORT_TYPE_TO_LIST, fileInfo.sMenuGroup, 1);
            }
            else if (iIndex > 1 && iIndex < (CmbCuiFile.Items.Count - 1))
            {
                Refresh(fileInfo.sMenuGroup, eCuixType.kPartialCui);
                SendMessage(this, null, MsgType.MSG_CUX_SORT_TYPE_TO_LIST, fileInfo.sMenuGroup, 2);
            }
            else if (iIndex == (CmbCuiFile.Items.Count - 1))
            {
                // A cancelled or failed load snaps back to the last real selection. Because that
                // assignment fires this handler again, the previous view is redrawn.
                if (false == LoadPartCustomCUIFile())
                {
                    CmbCuiFile.SelectedIndex = mLastSelectIndex;
                }
            }

            // The trailing load entry is never remembered, so mLastSelectIndex always points to a
            // real file view that the error callbacks can return to.
            if (iIndex != CmbCuiFile.Items.Count - 1)
            {
                mLastSelectIndex = iIndex;
            }
        }
        #endregion

        #region 树形目录

        #region 项

        /// <summary>
        /// 加载一个节点
        /// </summary>
        /// <param name="pParent"></param>
        /// <param name="pNode"></param>
        private void AddNode(ZwTreeViewItem pParent, ICuiTreeNode pNode)
        {
            // Creates a child item that inherits the parent's read-only flag and attaches it
            // before Init, matching the attach-then-Init order used for the roots. It adds exactly
            // one item; it does not walk pNode's sub-nodes itself.
            ZwTreeViewItem item = new ZwTreeViewItem();
            item.IsReadOnly = pParent.IsReadOnly;
            pParent.Items.Add(item);

            item.Init(pNode);

        }
        #endregion

        #region cmb文件列表
        /// <summary>
        ///初始化文件列表
        /// </summary>
        private void InitCmbCuiFile()
        {
            // Rebuilds the combo list from the set's named dictionary. The first non-null entry
            // yields two rows, "all" and "main (file name)", both tagged with its group key. Each
            // later entry yields one row showing its file name. A trailing row with a null group
            // closes the list. With three databases, that makes five rows: all, main, p1, p2 and
            // the trailing row.
            if (EditDatabaseSet == null) return;
            CmbCuiFile.Items.Clear();
            mCmbIndex = 0;
            string strAllCui = CuiResourceUtil.GetString("ID_CUI3597")/*全部思域*/;
            string strMainCui = CuiResourceUtil.GetString("ID_CUI3583")/*主CUI（默认）*/;

            int i = 0;
            foreach (KeyValuePair<string, Database> item in EditDatabaseSet.NamedDicts)
            {
                if (item.Key != null && item.Value != null)
                {
                    Database pDatabase = item.Value;
                    if (pDatabase != null)
                    {
                        string cuiName = System.IO.Path.GetFileName(pDatabase.CuixFilePathName);
                        i++;
                        // i counts only non-null entries, so the first usable database, not
                        // dictionary position zero, becomes the all and main rows.
                        if (i == 1)
                        {
                            CmbCuiFileAddItem(mCmbIndex++, strAllCui, item.Key);
                            string sMainCuiName = String.Format(strMainCui + "({0})" /*NOXLATE*/, cuiName);
                            CmbCuiFileAddItem(mCmbIndex++, sMainCuiName, item.Key);
                        }
                        else
                        {
                            CmbCuiFileAddItem(mCmbIndex++, cuiName, item.Key);
                        }
                    }
                }
            }
            // The trailing row has no group and is the one CmbCuiFile_SelectionChanged treats as
            // "load a file".
            CmbCuiFileAddItem(mCmbIndex++, CuiResourceUtil.GetString("ID_CUI3008"/*MSG0*/), null);

            // Selecting index 0 fires the active selection handler, which in normal mode draws the
            // all-groups tree.
            CmbCuiFile.SelectedIndex = 0;
        }
        private void InitCmbCuiFile2()
        {
        }
        /// <summary>
        /// Wraps a row as CuiFileInfoCls. nIndex records the position at creation time, not the
        /// current position, and UpdateMenuGroupName compares that field against 0 and 1.
        /// </summary>
        private void CmbCuiFileAddItem(int i, string sName, string sGroupName)
        {
            CuiFileInfoCls item = new CuiFileInfoCls(i, sName, sGroupName);
            CmbCuiFile.Items.Add(item);
        }
        #endregion

        #region 刷新

        /// <summary>
        /// Replaces the tree with a fresh root for the given group and view type. For kAll and
        /// kMainCui, GetTreeNode ignores sGroupname, which matters only for kPartialCui. If no root
        /// can be built, the existing tree is left untouched. Only the root's direct sub-nodes are
        /// added here, and the root is then expanded and selected.
        /// </summary>
        public void Refresh(string sGroupname, eCuixType cuiType  = eCuixType.kAll)
        {
            ICuiTreeNode rootNode = GetTreeNode(sGroupname, cuiType);
            if (rootNode == null) return;
            ZwTreeViewItem pRoot = new ZwTreeViewItem();

            if (TrMenus.Items.Count > 0)
            {
                foreach (ZwTreeViewItem item in TrMenus.Items)
                {
                    item.UnInit();
                }
            }
            TrMenus.Items.Clear();
            // The root is attached to the tree before Init, and its children are attached to it
            // before their own Init.
            TrMenus.Items.Add(pRoot);
            pRoot.Init(rootNode);

            List<ICuiTreeNode> subList = rootNode.SubNodeList;
            if (subList != null)
            {
                foreach (ICuiTreeNode node in subList)
                {
                    AddNode(pRoot, node);
                }
            }

            pRoot.IsExpanded = true;
            pRoot.IsSelected = true;

            // cui默认打开，root树节点下第一个子menugroup为展开状态
            if (pRoot.Items != null && pRoot.Items.Count > 0 && pRoot.Items[0] != null)
            {
                ZwTreeViewItem childFirst = pRoot.Items[0] as ZwTreeViewItem;
                if (childFirst != null)
                {
                    childFirst.IsExpanded = true;
                }
            }
        }
        /// <summary>
        /// Must run before the other members do useful work, because EditDatabaseSet reads through
        /// mParent. The combo is filled first, and its index-0 selection may already draw a tree,
        /// which is then discarded and rebuilt here as the full view. Afterwards, ExcuteCommandType
        /// chooses the initial focus: 1 focuses accelerators, 2 toolbars and 0 quick properties.
        /// Any missing piece ends the method quietly.
        /// </summary>
        public void InitData(CuiMainWnd parent)
        {
            mParent = parent;
            InitCmbCuiFile();

            if (TrMenus.Items.Count > 0)
            {
                foreach (ZwTreeViewItem item in TrMenus.Items)
                {
                    item.UnInit();
                }
            }
            TrMenus.Items.Clear();
            ZwTreeViewItem pRoot = null;
            // A null group with kAll builds the main root plus a container holding every other
            // loaded group.
            ICuiTreeNode rootNode = GetTreeNode(null, eCuixType.kAll);
            if (rootNode == null) return;
            pRoot = new ZwTreeViewItem();
            TrMenus.Items.Add(pRoot);
            pRoot.Init(rootNode);
            pRoot.IsExpanded = true;
            pRoot.IsSelected = true;
            // 初始状态下执行命令菜单的焦点设置
            if (mnExcuteCommandType == 1)
            {
                // Finds the first access-key node under the main root and expands its linked tree
                // item, then expands and selects the tree item linked to the database's
                // accelerator root.
                CUIRootNode tRoot = pRoot.Tag as CUIRootNode;
                if (tRoot == null || tRoot.SubNodeCount <= 0)
                {
                    return;
                }
                Database database = tRoot.Database;
                if (database == null)
                {
                    return;
                }
                AccessKeyRoot accessKeyInfo = null;
                foreach (ICuiTreeNode obj in tRoot.SubNodeList)
                {
                    if (obj is AccessKeyRoot)
                    {
                        accessKeyInfo = obj as AccessKeyRoot;
                        break;
                    }
                }
                if (accessKeyInfo == null)
                {
                    return;
                }
                ZwTreeViewItem accessKeyItem = accessKeyInfo.CuiObjectEntityNode as ZwTreeViewItem;
                if (accessKeyItem != null)
                {
                    accessKeyItem.IsExpanded = true;
                }
                CuiObject acceleratorRoot = database.AcceleratorRoot;
                if (acceleratorRoot == null)
                {
                    return;
                }
                ZwTreeViewItem acceleratorItem = acceleratorRoot.CuiObjectEntityNode as ZwTreeViewItem;
                if (acceleratorItem != null)
                {
                    acceleratorItem.IsExpanded = true;
                    acceleratorItem.IsSelected = true;
                }
            }
            else if (mnExcuteCommandType == 2)
            {
                // Expands and selects the tree item linked to the database's toolbar root, if that
                // root and its item both exist.
                CuiObject tRoot = pRoot.Tag as CuiObject;
                if (tRoot == null)
                {
                    return;
                }
                Database database = tRoot.Database;

                if (database == null)
                {
                    return;
                }
                CuiObject rootObj = database.ToolbarRoot;
                if (rootObj != null)
                {
                    ZwTreeViewItem pitem = rootObj.CuiObjectEntityNode as ZwTreeViewItem;
                    if (pitem != null)
                    {
                        pitem.IsExpanded = true;
                        pitem.IsSelected = true;

                        return;
                    }
                }
            }
            else if (mnExcuteCommandType == 0)
            {
                // Quick-properties focus applies only when the property utility reports a
                // non-empty quick-property entity. The linked item is then selected but not
                // expanded.
                if (string.IsNullOrEmpty(ObjectPropertyManagerPropertyUtility.GetQuickPropertyEntity()))
                {
                    return;
                }
                CuiObject tRoot = pRoot.Tag as CuiObject;
                if (tRoot == null)
                {
                    return;
                }
                Database database = tRoot.Database;

                if (database == null)
                {
                    return;
                }
                CuiObject rootObj = database.QuickPropertiesRoot;
                if (rootObj != null)
                {
                    ZwTreeViewItem pitem = rootObj.CuiObjectEntityNode as ZwTreeViewItem;
                    if (pitem != null)
                    {
                        pitem.IsSelected = true;
                    }
                }
            }
        }
       
        /// <summary>
        /// Loads targetPath in place of sourceDb's contents while keeping the original file paths,
        /// then rebuilds the tree in the current combo view. Returns false when the target file is
        /// missing, sourceDb is null, the load fails or no tree root results. The main group and
        /// partial groups take different reload paths, chosen by a case-insensitive comparison of
        /// menu group names.
        /// </summary>
        public bool RestoreAndResetCUIX(Database sourceDb, string targetPath)
        {
            if (!System.IO.File.Exists(targetPath))
            {
                return false;
            }
            if (sourceDb == null) return false;
            string strOriCuixFileName = sourceDb.CuixFilePathName;
            Database database = null;
            DatabaseSet set = mParent.EditDatabaseSet;
            string groupName;
            // Main-group path: every group's file path is recorded by group name, the unpacked
            // directory is deleted, the set is cleared, and the target is loaded with the old main
            // version. The recorded paths are then written back so each group still points to its
            // original file rather than to targetPath.
            if (0 == string.Compare(sourceDb.MenuGroupName, set.FirstDatabase.MenuGroupName, true))
            {
                // 主菜单组

                // 保留原有的其他菜单组文件名
                Dictionary<string, string> otherCuixFileNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (set != null && set.NamedDicts != null)
                {
                    foreach (KeyValuePair<string, Database> item in set.NamedDicts)
                    {
                        if (item.Key != null && item.Value != null)
                        {
                            otherCuixFileNames.Add(item.Key, item.Value.CuixFilePathName);
                        }
                    }
                }
                // 删掉原有的所有菜单组

                // 加载
                Version firstVer = set.FirstDatabase.MainVersion;
                Manager.deleteCuixUnCompressDirectory(set);
                set.clear();
                // On a failed load this returns false before any file path is written back.
                FilerStatus errCode = Manager.loadCuix(targetPath, set, firstVer);
                if (errCode != FilerStatus.eOk)
                {
                    return false;
                }

                // 处理文件名
                database = set.FirstDatabase;
                if (database != null)
                {
                    database.CuixFilePathName = strOriCuixFileName;
                }
                foreach (KeyValuePair<string, string> item in otherCuixFileNames)
                {
                    if (item.Key != null && item.Value != null)
                    {
                        Database dd = set.getDatabaseByName(item.Key);
                        if (dd != null)
                        {
                            dd.CuixFilePathName = item.Value;
                        }
                    }
                }
                if (mParent != null)
                {
                    // The parent resets its node state after the whole set has been replaced.
                    mParent.ResetNodeInit();
                }
            }
            else
            {
                string groupname = string.Empty;
                Manager.LoadPartialErrCodeEnum err = Manager.LoadPartialErrCodeEnum.eCuixOk;
                // Partial-group path: the old group is unloaded first, and the target is loaded
                // only when that succeeds. All callbacks are null, so no warning boxes appear. If
                // the unload fails, groupname stays empty and the lookup below returns false.
                if (Manager.unloadPartialCuixGroup(set, sourceDb.MenuGroupName))
                {
                    Manager.loadPartialCuixFile(set, targetPath, out groupname, out err, null, null, null, null);
                }

                // 处理文件名
                database = set.getDatabaseByName(groupname);
                // The reloaded group takes the source file's path, so later saves go to the
                // original file and not to targetPath.
                if (database == null)
                {
                    return false;
                }
                database.CuixFilePathName = sourceDb.CuixFilePathName;

                // 更新主菜单组的局部cuix列表
                Database firstDD = set.FirstDatabase;
                // In the main database's partial list, the targetPath entry is replaced by the
                // original path, flagged by whether its file name resolves through the search
                // path.
                firstDD.removePartialCuix(targetPath);
                string partFileName = System.IO.Path.GetFileName(database.CuixFilePathName);
                bool bFileNameInSupportPath = false;
                if (false == string.IsNullOrEmpty(partFileName))
                {
                    bFileNameInSupportPath = ZwRibbonControls.CuiRibbon.wrapperObj.fileNameInFileSearchPath(partFileName);
                }
                firstDD.addPartialCuix(database.CuixFilePathName, bFileNameInSupportPath);
            }

            if (database == null || database.MenuGroup == null)
            {
                return false;
            }
            // Common tail for both paths: fix up the edited workspace, then rebuild the tree.
            groupName = database.MenuGroup.MenuGroupName;
            if (groupName == null)
            {
                return false;
            }
            if (EditDatabaseSet == null || EditDatabaseSet.NamedDicts.Keys == null)
            {
                return false;
            }
            if (mParent != null)
            {
                string sTargetCui = database.DefaultWorkspaceName;
                string sCurEditWorkSpace = string.Empty;
                Manager mgr = Manager.GetManager();
                if (mgr != null)
                {
                    sCurEditWorkSpace = mgr.CurrentWorkSpace;
                }
                // If the reloaded group contains the manager's current workspace, that workspace
                // stays the edited one, and myWorkspace is set on the config with that name
                // (case-insensitive) and cleared on all others. Otherwise editing falls back to
                // the database's default workspace name.
                if (database.hasWorkSpace(sCurEditWorkSpace, false))
                {
                    mParent.EditCurrentWorkSpace = sCurEditWorkSpace;
                    if (database.WorkspaceConfigs != null) // 更新WorkspaceConfig的myWorkspace的值
                    {
                        foreach (WorkspaceConfig wsConfig in database.WorkspaceConfigs)
                        {
                            if (wsConfig != null)
                            {
                                if (string.Compare(mParent.EditCurrentWorkSpace, wsConfig.WorkspaceName.AbcText, true) == 0)
                                {
                                    wsConfig.myWorkspace = true;
                                }
                                else
                                {
                                    wsConfig.myWorkspace = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    mParent.EditCurrentWorkSpace = sTargetCui;
                }
            }

            // The view type follows the combo position: 0 shows all groups, 1 the main file, and
            // anything else a partial file.
            int nIndex = CmbCuiFile.SelectedIndex;
            eCuixType cuiType = eCuixType.kAll;
            if (nIndex == 0)
            {
                cuiType = eCuixType.kAll;
            }
            else if (nIndex == 1)
            {
                cuiType = eCuixType.kMainCui;
            }
            else
            {
                cuiType = eCuixType.kPartialCui;
            }

            // Old items are uninitialized and cleared before the new root is built, so a null root
            // at this point leaves the tree empty.
            foreach (ZwTreeViewItem item in TrMenus.Items)
                item.UnInit();
            TrMenus.Items.Clear();
            ICuiTreeNode rootNode = GetTreeNode(groupName, cuiType);
            if (rootNode == null)
            {
                return false;
            }
            ZwTreeViewItem Item = new ZwTreeViewItem();
            TrMenus.Items.Add(Item);
            Item.Init(rootNode);

            {
                SendMessage(this, null, MsgType.MSG_CUI_CURR_CUI_CHANGEED, null, null);

                // Rebuilding the combo resets its selection to index 0, which fires the selection
                // handler and redraws the all-groups tree again.
                if (nIndex == 0)
                    InitCmbCuiFile();
                SendMessage(this, null, MsgType.MSG_CUX_SORT_TYPE_TO_LIST, groupName, nIndex); // 完成所有之后再发送，不然会有先后顺序问题，属性编辑器读取按键等会都是空的
            }

            return true;
        }

        #endregion
        
        #region 菜单组名重命名
        /// <summary>
        /// After a rename, re-keys the database in the edited set and refreshes the combo rows'
        /// group names. It acts only on root and partial nodes; any other object returns true with
        /// no change. The dictionary is updated only when removeDatabase returns the same database,
        /// which is then re-added under its current menu group name.
        /// </summary>
        public bool UpdateMenuGroupName(CuiObject dbObj)
        {
            if (dbObj is CUIPartialNode || dbObj is CUIRootNode)
            {
                if (EditDatabaseSet == null)
                {
                    return false;
                }
                else
                {
                    Database db = dbObj.Database;
                    if (db == null)
                    {
                        return false;
                    }
                    if (EditDatabaseSet.removeDatabase(db) == db)
                    {
                        EditDatabaseSet.addDatabase(db.MenuGroup.MenuGroupName, db);
                    }

                    // 组合框
                    if (CmbCuiFile.Items != null && CmbCuiFile.Items.Count > 0)
                    {
                        foreach (CuiFileInfoCls item in CmbCuiFile.Items)
                        {
                            if (item != null)
                            {
                                // Rows created at positions 0 and 1 (all and main) take the new
                                // name when the renamed database is the main one. Other rows match
                                // on file name: for example, a row shown as "p1.cuix" takes the
                                // new name of the database loaded from p1.cuix.
                                if (item.nIndex == 0 || item.nIndex == 1)
                                {
                                    if (EditDatabaseSet.FirstDatabase == db)
                                    {
                                        item.sMenuGroup = db.MenuGroupName;
                                        continue;
                                    }
                                }
                                // 需要局部cuixpath匹配
                                string cuixName = System.IO.Path.GetFileName(db.CuixFilePathName);
                                if (!string.IsNullOrEmpty(cuixName))
                                {
                                    if (cuixName == item.sName)
                                    {
                                        item.sMenuGroup = db.MenuGroupName;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion

        #endregion

        #endregion

        #region 获取树节点
        /// <summary>
        /// Builds the root node for a view. For kAll and kMainCui, the root is the main database's
        /// node, with a container whose children are every non-null dictionary entry after the
        /// first, created expanded only for kAll. For kPartialCui, the root is a ribbon-type node
        /// for the database keyed sGroupName. When no key matches, the result is null. A missing or
        /// empty set also yields null.
        /// </summary>
        private ICuiTreeNode GetTreeNode(string sGroupName, eCuixType cuiType  = eCuixType.kAll)
        {
            if (EditDatabaseSet == null) return null;
            if (EditDatabaseSet.Count <= 0) return null;
            Database firstDB = EditDatabaseSet.FirstDatabase;
            if (firstDB == null) return null;
            CUIRootNode mainRoot = null;
            CUIPartialNode partialRootNode = null;
            // The partial container exists only in these two modes, which is why the child-adding
            // branch below excludes kPartialCui.
            if (cuiType == eCuixType.kAll || cuiType == eCuixType.kMainCui)
            {

                mainRoot = new CUIRootNode(firstDB, true);
                partialRootNode = new CUIPartialNode(firstDB);
            }

            int tmpIndex = 0;

            foreach (KeyValuePair<string, Database> item in EditDatabaseSet.NamedDicts)
            {
                if (item.Key != null && item.Value != null)
                {
                    tmpIndex++;
                    Database pDatabase = item.Value;
                    if (pDatabase != null)
                    {
                        // A plain equality on the key, so the match is case-sensitive, and the
                        // loop stops at the first hit.
                        if (cuiType == eCuixType.kPartialCui && item.Key == sGroupName)
                        {
                            mainRoot = new CUIRootNode(pDatabase, true, CuiRootNodeType.eRibbonRoot);
                            break;
                        }
                        // tmpIndex counts non-null entries. With three databases, entries 2 and 3
                        // become children, and the first is represented by mainRoot.
                        if (tmpIndex > 1 && cuiType != eCuixType.kPartialCui)
                        {
                            bool bCreateExpanded = false;
                            // 当是加载全部时展开
                            if (cuiType == eCuixType.kAll)
                            {
                                bCreateExpanded = true;
                            }
                            ICuiTreeNode chideCuiNode = new CUIRootNode(pDatabase, bCreateExpanded, CuiRootNodeType.ePatrialRoot);
                            partialRootNode.AddSubNode(chideCuiNode);
                        }
                    }
                }
            }
            // The container is attached even when it has no children.
            if (mainRoot != null && partialRootNode != null && cuiType != eCuixType.kPartialCui)
            {
                mainRoot.AddPatrilCuiNode(partialRootNode);
            }

            return mainRoot;
        }
        #endregion

        #region 消息

        /// <summary>
        /// Both helpers forward to the shared message center unchanged. The subscriptions in the
        /// constructor use the same center through m_MsgCenter.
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
        /// Handles the subscribed messages. Unlisted ids fall through to the default case and are
        /// ignored.
        /// </summary>
        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            switch (nId)
            {
                case MsgType.MSG_SET_TREE_SELECTED_NODE:
                    SelectedNode = wParam;
                    return;
                case MsgType.MSG_UTILES_CUIX_PART_LOAD:

                    // wParam is the display name and lParam the menu group. If either is missing
                    // or not a string, the message is ignored.
                    if (wParam != null && lParam != null)
                    {
                        string cuiGroupName = wParam as string;
                        if (cuiGroupName == null) break;
                        string sMenuGroup = lParam as string;
                        if (sMenuGroup == null) break;
                        // The row goes in just before the trailing load entry. With five rows, it
                        // is inserted at 4 with nIndex 4, and the trailing row moves to 5.
                        CuiFileInfoCls item = new CuiFileInfoCls(CmbCuiFile.Items.Count - 1, cuiGroupName, sMenuGroup);
                        CmbCuiFile.Items.Insert(CmbCuiFile.Items.Count - 1, item);
                    }
                    return;

                // 修改结束后更新Tree Item的label
                case MsgType.MSG_CUI_TREE_REFRESH:
                case MsgType.MSG_ID_HaveCuiNodeUpdate:
                    // Applies only when the stored selection is a tree item tagged with a
                    // CuiObject. Its label, data and the visible TextBlock are refreshed from the
                    // object's PropName.
                    if (m_ObjNode != null && m_ObjNode is ZwTreeViewItem)
                    {
                        ZwTreeViewItem selectedItem = m_ObjNode as ZwTreeViewItem;

                        if (selectedItem != null)
                        {
                            if (selectedItem.Tag != null && selectedItem.Tag is CuiObject)
                            {
                                CuiObject tmpObj = selectedItem.Tag as CuiObject;
                                if (tmpObj != null)
                                {
                                    // The header shows the parsed form of the name, while setData
                                    // below receives the raw name.
                                    selectedItem.Header = CuixNameRefParse.ParseNameRef(tmpObj.PropName);
                                    string tmp = tmpObj.PropName;
                                    if (tmpObj is RibbonCommandButton)
                                    {
                                        // Ribbon command button names may hold carriage returns.
                                        // These become spaces before the name is stored as data.
                                        tmp = tmp.Replace("\r", " ");
                                    }
                                    tmpObj.setData(tmp);
                                    // 刷新
                                    TextBlock tb = ZwWpfHelp.FindVisualChild<TextBlock>(m_ObjNode as ZwTreeViewItem);
                                    // The first TextBlock under the item is overwritten only when
                                    // it already shows text.
                                    if (tb != null && !string.IsNullOrEmpty(tb.Text) && selectedItem.Header != null)
                                    {
                                        tb.Text = selectedItem.Header.ToString();
                                    }
                                    // Runs after the label update so that a renamed root or
                                    // partial node also re-keys the database set and the combo
                                    // rows.
                                    UpdateMenuGroupName(tmpObj);
                                    selectedItem.UpdateLabel();
                                }
                            }
                        }
                    }
                    return;
                default:
                    return;
            }
        }

        #endregion

        /// <summary>
        /// Set only by InitData; until then EditDatabaseSet is null and most methods return early.
        /// </summary>
        private CuiMainWnd mParent;
        private object m_ObjNode;
        private int mCmbIndex;
        public static bool mIsInCustomWS;
        private bool m_bInTrans = false;
        /// <summary>
        /// Starts at 0 and is never set to the trailing load row's position, so reverting always
        /// returns to a file view.
        /// </summary>
        private int mLastSelectIndex;
        /// <summary>
        /// Read only by InitData to choose the initial focus, so ExcuteCommandType must be set
        /// before InitData is called.
        /// </summary>
        private int mnExcuteCommandType;
        public int ExcuteCommandType
        {
            get { return mnExcuteCommandType; }
            set { mnExcuteCommandType = value; }
        }
        /// <summary>
        /// The same center instance that SendMessage and PostMessage use.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        /// <summary>
        /// Always read through the parent window, so a reload that replaces the parent's set is
        /// seen here without any extra step.
        /// </summary>
        internal DatabaseSet EditDatabaseSet
        {
            get
            {
                if (mParent == null)
                    return null;

                return mParent.EditDatabaseSet;
            }
        }
    }
}
