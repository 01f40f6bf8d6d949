/*
 * A WPF user control hosting the interface-customization editor: a main tree and a command list on
 * the left, and on the right a stack of panels (property grid, image, group, toolbar preview,
 * workspace tree, accelerator, quick properties, rollover tooltip, info). Selection events from
 * the trees decide which panels show and which of three grid rows each one takes. Edit messages
 * from the shared message center enable Apply and flag the owning Database as modified. Apply and
 * OK save through EditDatabaseSet, a copy the Manager clones lazily once InitData has supplied it.
 * OK and Cancel raise CuiWindowEndEvent with true or false, and UnInit drops the subscriptions
 * made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using ZwRibbonBase;
using ZcUd;
using SollaTro.CUIMainForm;
using ZwSoft.ZwCAD.ApplicationServices;
using Forms = System.Windows.Forms;

namespace SollaTro
{
    /// <summary>
    /// CuiMainWnd.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class CuiMainWnd : UserControl, IZwWpfMsg
    {
        /// <summary>
        /// Signature of the close notification: Cancel raises it with ZwWpfEventArgs(false), and OK
        /// raises it with ZwWpfEventArgs(true) after any save.
        /// </summary>
        public delegate void CuiWindowEndHandle(object sender, ZwWpfEventArgs e);
        public event CuiWindowEndHandle CuiWindowEndEvent;

        /// <summary>
        /// Window message posted to MainFrameHwnd by updateUI, with the workspace update type
        /// carried in lParam.
        /// </summary>
        private const uint WM_USER_CMDIDLE = 2425;

        /// <summary>
        /// Cleared by every edit message in OnMessage and set back to true only by Apply.
        /// </summary>
        protected bool mbSaved = true;
        /// <summary>
        /// Set to true by SaveCuiFile and never cleared in this class, so Modified reports whether
        /// at least one save happened while the window was open.
        /// </summary>
        protected bool mbCUIFileModified = false;
        /// <summary>
        /// Target of the PostMessage in updateUI; it stays IntPtr.Zero until the host assigns
        /// MainFrameHwnd.
        /// </summary>
        protected IntPtr mHwndMainFrame = IntPtr.Zero;
        /// <summary>
        /// The shared message center: the constructor subscribes to it, UnInit unsubscribes, and
        /// SendMessage and PostMessage forward to it.
        /// </summary>
        private ZwRibbonBase.CWpfMessageCenter m_MsgCenter = ZwRibbonBase.ZwWpfHelp.m_MsgCenter;
        /// <summary>
        /// Filled lazily by the EditDatabaseSet getter; every save and check in this class goes
        /// through that getter rather than this field.
        /// </summary>
        internal DatabaseSet mEditDatabaseSet = null;
        protected string mCurrentWorkSpace = string.Empty;
        /// <summary>
        /// Workspace name captured in the constructor, so updateUI can tell whether the user
        /// switched workspaces.
        /// </summary>
        protected string mStrOldWorkSpace = string.Empty;
        /// <summary>
        /// Assigned only by InitData; while it is null, EditDatabaseSet cannot be created and the
        /// save helpers do nothing.
        /// </summary>
        private Manager mCuiManager = null;
        /// <summary>
        /// Tag of the previous main-tree selection, used to notice when the user leaves the
        /// quick-properties or rollover-tooltip root.
        /// </summary>
        private Object mLastSelectedNode = null;
        private bool mbIsQuickPropertyLostFocus;
        /// <summary>
        /// Set once the quick-properties panel has loaded its object types. Cleared by
        /// ResetNodeInit and after a reload from the CUI file, so the next selection loads them
        /// again.
        /// </summary>
        private bool bQPNodeInit = false;
        /// <summary>
        /// Same role as bQPNodeInit, for the rollover-tooltip panel.
        /// </summary>
        private bool bToolTipNodeInit = false;
        /// <summary>
        /// Wires child panels, selection handlers, message subscriptions and button captions, then
        /// seeds the workspace names from the Manager.
        /// </summary>
        public CuiMainWnd()
        {
            // Must run first: every named control used below, including those in GetControlRes, is
            // created here.
            InitializeComponent();
            GetControlRes();

            // Each child panel gets a back-reference to this window, so it can reach shared state
            // such as EditDatabaseSet.
            ID_MainTree.parentUC = this;
            ID_Command.parentUC = this;
            info.parentUC = this;
            group.parentUC = this;
            property.parentUC = this;
            WSTree.parentUC = this;
            quickProperty.parentUC = this;
            rolloverTooltip.parentUC = this;
            // Selection in the main tree, command list, accelerator panel and workspace tree is
            // routed to the layout handlers below.
            ID_MainTree.SelectedNodeChangeEvent += ID_MainTree_SelectedNodeChangeEvent;
            ID_Command.SelectedNodeChangeEvent += ID_Command_SelectedNodeChangeEvent;
            accelerator.SelectedNodeChangeEvent += ID_Accelerator_SelectedNodeChangeEvent;
            WSTree.SelectedNodeChangeEvent += WSTree_SelectedNodeChangeEvent;
            ID_MainTree.Focus();
            this.Focus();
            // Apply starts disabled and is enabled only when OnMessage receives an edit message.
            BtnApply.IsEnabled = false;
            // These seven subscriptions are mirrored one for one in UnInit.
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_CuiPropertyValueChange);
            m_MsgCenter.SubscribeMsg(this, MsgType.WM_MODIFYDATA);
            m_MsgCenter.SubscribeMsg(this, MsgType.ID_MSG_UPDATE_MENU_PREVIEW);
            m_MsgCenter.SubscribeMsg(this, MsgType.CUIMSG_UPDATE_CUSCOMMAND);
            m_MsgCenter.SubscribeMsg(this, MsgType.CommandSet_Update);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_CuiChangePropertyGridObject);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_CuiRetCuiObjectFromCUIFile);
            // Button captions come from the localized resource table.
            BtnOK.Content = CuiResourceUtil.GetString("ID_CUI3555");
            BtnCancel.Content = CuiResourceUtil.GetString("ID_CUI3556");
            BtnApply.Content = CuiResourceUtil.GetString("ID_CUI3557");
            BtnHelp.Content = CuiResourceUtil.GetString("ID_CUI3736");
            BtnApply.Click += BtnApply_Click;
            BtnOK.Click += BtnOK_Click;
            BtnCancel.Click += BtnCancel_Click;
            BtnHelp.Click += BtnHelp_Click;
            // When a Manager exists, the current and old workspace start equal. updateUI therefore
            // reports a general update unless EditCurrentWorkSpace is changed later, for example
            // from "A" to "B".
            Manager mc = Manager.GetManager();
            if (mc != null)
            {
                EditCurrentWorkSpace = mc.CurrentWorkSpace;
                mStrOldWorkSpace = EditCurrentWorkSpace;
            }
        }
        /// <summary>
        /// Applies a dark palette to the main grid, tab control, splitters and the four buttons. It
        /// is not called from the constructor, so the host decides when to switch styles.
        /// </summary>
        public void updateStyle()
        {
            System.Windows.Media.Color mainWndColor = System.Windows.Media.Color.FromRgb(66, 75, 86); //#424B56
            System.Windows.Media.Color mainWndColor3 = System.Windows.Media.Color.FromRgb(110, 117, 125);//#6E757D
            System.Windows.Media.Color textBlackColor2 = System.Windows.Media.Color.FromRgb(255, 255, 255);//#FFFFFF
            System.Windows.Media.Color selectColor = System.Windows.Media.Color.FromRgb(56, 62, 70);//#383E46
            System.Windows.Media.Color mouseOverColor = System.Windows.Media.Color.FromRgb(82, 92, 103);//#525C67

            // One brush is built per colour and shared by every control that uses that colour.
            System.Windows.Media.Brush backgroundBrush = new System.Windows.Media.SolidColorBrush(mainWndColor); //#424B56

            System.Windows.Media.Brush backgroundHightBrush = new System.Windows.Media.SolidColorBrush(mainWndColor3);//#6E757D

            System.Windows.Media.Brush textBackBrush = new System.Windows.Media.SolidColorBrush(textBlackColor2);

            this.gridMainWnd.Background = backgroundBrush;
            this.TabCtrl.Background = backgroundBrush;
            this.TabCtrl.Foreground = textBackBrush;
            this.TabItemCustom.Background = backgroundBrush;
            this.leftSplitter.Background = backgroundBrush;
            this.rightSplitter.Background = backgroundBrush;
            this.BtnOK.Background = backgroundBrush;
            this.BtnOK.Foreground = textBackBrush;
            this.BtnCancel.Background = backgroundBrush;
            this.BtnCancel.Foreground = textBackBrush;
            this.BtnApply.Background = backgroundBrush;
            this.BtnApply.Foreground = textBackBrush;
            this.BtnHelp.Background = backgroundBrush;
            this.BtnHelp.Foreground = textBackBrush;
        }

        /// <summary>
        /// Created on first read by cloning the Manager's internal named database set. It is null
        /// before InitData. Once created, the same instance is returned on every later read, so all
        /// edits collect in it until it is saved.
        /// </summary>
        internal DatabaseSet EditDatabaseSet
        {
            get
            {
                if (mEditDatabaseSet == null)
                {
                    if (mCuiManager != null)
                        mEditDatabaseSet = mCuiManager.cloneUnmergedDatabase(mCuiManager.InternalNamedDatabaseSet);
                }
                return mEditDatabaseSet;
            }
        }

        public string EditCurrentWorkSpace
        {
            get { return mCurrentWorkSpace; }
            set { mCurrentWorkSpace = value; }
        }

        public bool Saved
        {
            get { return mbSaved; }
            set { mbSaved = value; }
        }

        public bool Modified
        {
            get { return mbCUIFileModified; }
            set { mbCUIFileModified = value; }
        }

        public bool IsQuickPropertyLostFocus
        {
            get { return mbIsQuickPropertyLostFocus; }
            set { mbIsQuickPropertyLostFocus = value; }
        }

        /// <summary>
        /// Makes the next selection of the quick-properties or tooltip root reload its object types
        /// instead of only refreshing the view.
        /// </summary>
        public void ResetNodeInit()
        {
            bQPNodeInit = false;
            bToolTipNodeInit = false;
        }

        public IntPtr MainFrameHwnd
        {
            get { return mHwndMainFrame; }
            set { mHwndMainFrame = value; }
        }

        /// <summary>
        /// Forwards directly to the main tree and keeps no copy of its own.
        /// </summary>
        public int CommandType
        {
            get { return ID_MainTree.ExcuteCommandType; }
            set
            {
                ID_MainTree.ExcuteCommandType = value;
            }
        }

        /// <summary>
        /// Takes focus only when the click lands on the control itself, so a click on a child
        /// control leaves focus with that child.
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            if (e.Source.Equals(this))
                this.Focus();
        }

        /// <summary>
        /// Counterpart of the constructor: drops the message subscriptions and asks each child
        /// panel to release its own. Call it before discarding the window.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_CuiPropertyValueChange);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.WM_MODIFYDATA);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.ID_MSG_UPDATE_MENU_PREVIEW);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.CUIMSG_UPDATE_CUSCOMMAND);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.CommandSet_Update);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_CuiChangePropertyGridObject);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_CuiRetCuiObjectFromCUIFile);
            quickProperty.UnInit();
            rolloverTooltip.UnInit();
            accelerator.UnInit();
            toolbarPreview.unInit();
            ID_MainTree.UnInit();
            ID_Command.UnInit();
            group.UnInit();
            property.UnInit();
            WSTree.UnInit();
            img.UnInit();
            info.UnInit();
            m_MsgCenter.UnSubscribeMsg(MsgType.MSG_ID_CacheSetActionChanged);
        }

        /// <summary>
        /// Writes the workspace name under the active profile. It reads the default value of
        /// "&lt;root&gt;\Profiles" to get the profile name P, then sets WSCURRENT in
        /// "&lt;root&gt;\Profiles\P\Config" under the current user.
        /// </summary>
        public void SetWSCurrent(string strWSCurrent)
        {
            try
            {
                // An empty name writes nothing.
                if (string.IsNullOrEmpty(strWSCurrent))
                    return;
                string strRegRoot = string.Empty;
                string strAcRegRoot = Utilities.getRegistryRootKey();
                if (!string.IsNullOrEmpty(strAcRegRoot))
                    strRegRoot = strAcRegRoot + @"\Profiles";
                if (string.IsNullOrEmpty(strRegRoot))
                    return;

                // OpenSubKey returns null when the key is missing; the resulting exception is
                // caught below, so the method returns without writing.
                Microsoft.Win32.RegistryKey myKey = Microsoft.Win32.Registry.CurrentUser;
                myKey = myKey.OpenSubKey(strRegRoot, true);
                string strProfilesRoot = string.Empty;
                // An empty value name reads the key's default value, which holds the active
                // profile name.
                string strRegValue = myKey.GetValue("") as string;
                myKey.Close();
                if (!string.IsNullOrEmpty(strRegValue))
                    strProfilesRoot = strRegRoot + @"\" + strRegValue + @"\Config";
                if (string.IsNullOrEmpty(strProfilesRoot))
                    return;
                Microsoft.Win32.RegistryKey myKey2 = Microsoft.Win32.Registry.CurrentUser;
                myKey2 = myKey2.OpenSubKey(strProfilesRoot, true);
                myKey2.SetValue("WSCURRENT", strWSCurrent, Microsoft.Win32.RegistryValueKind.String);
                myKey2.Close();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Closes without saving: listeners receive false.
        /// </summary>
        public void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            ZwRibbonBase.ZwWpfEventArgs args = new ZwRibbonBase.ZwWpfEventArgs(false);
            if (CuiWindowEndEvent != null)
            {
                CuiWindowEndEvent(this, args);
            }
        }

        /// <summary>
        /// Resolves pending quick-property removals, applies quick-property and tooltip edits,
        /// saves only when unapplied edits exist, then signals close with true.
        /// </summary>
        public void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // Panels flagged for removal are either removed silently or, when the confirmation
            // system variable is on, after asking the user.
            if (quickProperty.HasAnyObjectNeedRemove() == true)
            {
                if (CUIQPHelp.GetQPSysVar("_ZW_SHOWQPDELETEDLG") == true)
                {
                    ZwFrmQPDefault FrmQPDefault = new ZwFrmQPDefault(false);
                    Forms.DialogResult dlgResult = FrmQPDefault.ShowDialog();
                    FrmQPDefault.Dispose();
                    // Yes removes the objects and turns the confirmation off. OK removes them this
                    // time only. Any other result returns early, so the window stays open and
                    // nothing is saved.
                    if (Forms.DialogResult.Yes == dlgResult)
                    {
                        CUIQPHelp.SetQPSysVar("_ZW_SHOWQPDELETEDLG", false);
                        quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else if (Forms.DialogResult.OK == dlgResult)
                    {
                        quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    quickProperty.RemoveAllNoSelectionObjects();
                }
            }
            quickProperty.ApplyQuickPropertyEdits(false);
            rolloverTooltip.ApplyQuickPropertyEdits(false);
            // Apply stays enabled only while edits are unapplied. If Apply was already pressed, OK
            // closes without saving a second time.
            if (BtnApply.IsEnabled)
            {
                SetWSCurrent(EditCurrentWorkSpace);
                SaveCuiFile();
            }
            ZwRibbonBase.ZwWpfEventArgs args = new ZwRibbonBase.ZwWpfEventArgs(true);
            if (CuiWindowEndEvent != null)
            {
                CuiWindowEndEvent(this, args);
            }
        }

        /// <summary>
        /// Same removal prompt as OK. It then always writes the workspace and saves, disables Apply
        /// and marks the state saved, while the window stays open.
        /// </summary>
        public void BtnApply_Click(object sender, RoutedEventArgs e)
        {
            if (quickProperty.HasAnyObjectNeedRemove() == true)
            {
                if (CUIQPHelp.GetQPSysVar("_ZW_SHOWQPDELETEDLG") == true)
                {
                    ZwFrmQPDefault FrmQPDefault = new ZwFrmQPDefault(false);
                    Forms.DialogResult dlgResult = FrmQPDefault.ShowDialog();
                    FrmQPDefault.Dispose();
                    if (Forms.DialogResult.Yes == dlgResult)
                    {
                        CUIQPHelp.SetQPSysVar("_ZW_SHOWQPDELETEDLG", false);
                        quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else if (Forms.DialogResult.OK == dlgResult)
                    {
                        quickProperty.RemoveAllNoSelectionObjects();
                    }
                    else
                    {
                        // Declining the prompt cancels the whole Apply, including the save.
                        return;
                    }
                }
                else
                {
                    quickProperty.RemoveAllNoSelectionObjects();
                }
            }
            // OK passes false to the same calls.
            quickProperty.ApplyQuickPropertyEdits(true);
            rolloverTooltip.ApplyQuickPropertyEdits(true);
            SetWSCurrent(EditCurrentWorkSpace);
            SaveCuiFile();
            BtnApply.IsEnabled = false;
            Saved = true;
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            ZwSoft.ZwCAD.ApplicationServices.Application.InvokeHelp(null, "CUI");
        }

        /// <summary>
        /// Only accelerator objects are handled. The accelerator panel takes rows 0 and 1 and the
        /// property grid row 2; other panels keep their current visibility.
        /// </summary>
        private void ID_Accelerator_SelectedNodeChangeEvent(object sender, ZwRibbonBase.ZwWpfEventArgs e)
        {
            ICuiAccelerator theselectedObject = e.Data as ICuiAccelerator;
            if (theselectedObject == null)
            {
                return;
            }

            property.Visibility = Visibility.Visible;
            accelerator.Visibility = Visibility.Visible;

            property.PropertyGrid.SelectedObject = theselectedObject;
            Grid.SetRow(accelerator, 0);
            Grid.SetRowSpan(accelerator, 2);
            Grid.SetRow(property, 2);
        }

        /// <summary>An entry selected in the workspace contents shows in the property grid, below the workspace contents.</summary>
        private void WSTree_SelectedNodeChangeEvent(object sender, ZwRibbonBase.ZwWpfEventArgs e)
        {
            // A null selection leaves the previous object in the grid.
            if (e.Data != null)
                property.PropertyGrid.SelectedObject = e.Data;
        }

        /// <summary>
        /// Handles selection in the command list. It hides every right-hand panel except the
        /// property grid, then lays out either a command or a control.
        /// </summary>
        private void ID_Command_SelectedNodeChangeEvent(object sender, ZwRibbonBase.ZwWpfEventArgs e)
        {
            object theObj = e.Data;
            if (theObj == null)
            {
                return;
            }

            // Objects of any other type return before any panel is hidden, so the current layout
            // stays.
            if (!(theObj is ICuiCommand) && !(theObj is ICuiControl))
                return;

            info.Visibility = Visibility.Collapsed;
            group.Visibility = Visibility.Collapsed;
            WSTree.Visibility = Visibility.Collapsed;
            accelerator.Visibility = Visibility.Collapsed;
            toolbarPreview.Visibility = Visibility.Collapsed;
            rightSplitter0.Visibility = Visibility.Collapsed;
            img.Visibility = Visibility.Collapsed;
            quickProperty.Visibility = Visibility.Collapsed;
            rolloverTooltip.Visibility = Visibility.Collapsed;

            rightSplitter.Visibility = Visibility.Visible;
            property.Visibility = Visibility.Visible;
            // A command gets the image panel in rows 0 and 1 above the grid. The select-command
            // message makes the image panel select the same command.
            if (theObj is ICuiCommand)
            {
                ICuiCommand theCommand = e.Data as ICuiCommand;
                if (theCommand != null)
                {
                    property.PropertyGrid.SelectedObject = theCommand;

                    img.Visibility = Visibility.Visible;
                    rightSplitter.Visibility = Visibility.Visible;
                    Grid.SetRow(img, 0);
                    Grid.SetRowSpan(img, 2);
                    Grid.SetRow(property, 2);

                    //在挑选图片界面将挑选的命令选中
                    SendMessage(this, null, MsgType.MSG_ID_CuiSelectCommand, theCommand, null);
                }
            }
            else if (theObj is ICuiControl)
            {
                ICuiControl theControl = e.Data as ICuiControl;
                if (theControl != null)
                {
                    // A control shows an empty object, so the grid spanning all three rows has no
                    // properties.
                    property.PropertyGrid.SelectedObject = new object();
                    Grid.SetRow(property, 0);
                    Grid.SetRowSpan(property, 3);
                }
            }
        }

        /// <summary>
        /// Main layout dispatcher for the customization tree. It reads the item's Tag and its
        /// parent and grandparent tags, collapses every panel, and then the first matching branch
        /// of the else-if chain picks the visible panels and their rows 0–2. Quick-property,
        /// tooltip and info panels are handled by separate ifs before that chain.
        /// </summary>
        private void ID_MainTree_SelectedNodeChangeEvent(object sender, ZwWpfEventArgs e)
        {
            if (e.Data == null)
                return;

            ZwTreeViewItem selectedItem = e.Data as ZwTreeViewItem;
            if (selectedItem == null)//if isn't ZwTreeItem
                return;
            // Cleared on every selection and set again only when the grid shows a substitute
            // object (separator or blank button), so the item knows which object the grid edits.
            selectedItem.m_objForPropertyUpdate = null;
            Object theSelectedObj = selectedItem.Tag;
            if (theSelectedObj == null)
                return;
            // The parent and grandparent tags tell whether a command sits in the quick access
            // toolbar, directly or inside a split button there.
            ZwTreeViewItem theParentItem = selectedItem.Parent as ZwTreeViewItem;
            Object theParentTag = null;
            ZwTreeViewItem theGrandParent = null;
            Object theGrandParentTag = null;
            if (theParentItem != null)
            {
                theParentTag = theParentItem.Tag;
                theGrandParent = theParentItem.Parent as ZwTreeViewItem;
                if (theGrandParent != null)
                {
                    theGrandParentTag = theGrandParent.Tag;
                }
            }

            // Everything is collapsed first, so each return after this point leaves the right pane
            // empty.
            img.Visibility = Visibility.Collapsed;
            info.Visibility = Visibility.Collapsed;
            group.Visibility = Visibility.Collapsed;
            property.Visibility = Visibility.Collapsed;
            WSTree.Visibility = Visibility.Collapsed;
            accelerator.Visibility = Visibility.Collapsed;
            rightSplitter.Visibility = Visibility.Collapsed;
            toolbarPreview.Visibility = Visibility.Collapsed;
            rightSplitter0.Visibility = Visibility.Collapsed;
            quickProperty.Visibility = Visibility.Collapsed;
            rolloverTooltip.Visibility = Visibility.Collapsed;

            // Tags that are not tree nodes show nothing and do not update mLastSelectedNode.
            if (!(theSelectedObj is ICuiTreeNode))
                return;
            ICuiTreeNode theNode = theSelectedObj as ICuiTreeNode;
            if (theNode == null)
                return;

            //切换节点需删除快捷属性、tooltip界面上未添加到节点属性中的数据
            if ((mLastSelectedNode is QuickPropertiesRoot && !(theSelectedObj is QuickPropertiesRoot)) ||
                (!(theSelectedObj is RolloverTooltipRoot) && mLastSelectedNode is RolloverTooltipRoot))
            {
                // When leaving the quick-properties or tooltip root, its tree item is deselected
                // if it is still marked selected.
                CuiObject theNodeObj = mLastSelectedNode as CuiObject;
                if (theNodeObj != null)
                {
                    ZwTreeViewItem theItem = theNodeObj.CuiObjectEntityNode as ZwTreeViewItem;
                    if (theItem != null && theItem.IsSelected == true)
                    {
                        theItem.IsSelected = false;//为了取消选择状态
                    }
                }
            }
            // The quick-properties panel appears only when no objects are waiting for removal.
            // Otherwise it stays collapsed. The first visit loads and sorts object types; later
            // visits only refresh the view.
            if (theSelectedObj is QuickPropertiesRoot)
            {
                if (quickProperty.HasAnyObjectNeedRemove() == false)
                {
                    if (bQPNodeInit == false)
                    {
                        bQPNodeInit = true;
                        quickProperty.IsRolloverToolTip = false;
                        quickProperty.AddObjectTypesFromCUIFile(theSelectedObj);
                        quickProperty.SortByDisplayName();
                    }
                    quickProperty.UpdateObjectTypesView();
                    quickProperty.DisplayGeneralProperties();
                    quickProperty.Visibility = Visibility.Visible;
                    Grid.SetRow(quickProperty, 0);
                    Grid.SetRowSpan(quickProperty, 3);
                }
            }
            // The tooltip panel follows the same steps without the pending-removal check. Its flag
            // is set so the panel treats its data as rollover tooltips.
            if (theSelectedObj is RolloverTooltipRoot)
            {
                if (bToolTipNodeInit == false)
                {
                    bToolTipNodeInit = true;
                    rolloverTooltip.IsRolloverToolTip = true;
                    rolloverTooltip.AddObjectTypesFromCUIFile(theSelectedObj);
                    rolloverTooltip.SortByDisplayName();
                }
                rolloverTooltip.UpdateObjectTypesView();
                rolloverTooltip.DisplayGeneralProperties();
                rolloverTooltip.Visibility = Visibility.Visible;
                Grid.SetRow(rolloverTooltip, 0);
                Grid.SetRowSpan(rolloverTooltip, 3);
            }

            // An information node shows the info panel at full height and sends a value-update
            // message so the panel refreshes. The else-if chain below still runs and can lay out
            // further panels.
            if (theSelectedObj is ICuiInformation)
            {
                info.Visibility = Visibility.Visible;
                Grid.SetRow(info, 0);
                Grid.SetRowSpan(info, 3);
                SendMessage(null, null, MsgType.MSG_ID_CuiPropertyValueUpdate, theSelectedObj, null);
            }

            // Custom panels and menu containers, only when the node allows a property grid. For a
            // separator command, a CuiPropSeparator object is shown instead.
            if (theSelectedObj is ICuiPanelPreview && theNode.PropertyGridVisible == true)//自定义面板，菜单容器
            {
                property.Visibility = Visibility.Visible;
                Object obj = theSelectedObj;
                if (theSelectedObj is ICuiCommand)
                {
                    if ((theSelectedObj as ICuiCommand).CmdIsSeparator)
                    {
                        CuiPropSeparator separator = new CuiPropSeparator();
                        obj = separator;
                        selectedItem.m_objForPropertyUpdate = separator;
                    }
                    ICuiCommand theCommand = theSelectedObj as ICuiCommand;
                    // Commands in the quick access toolbar, directly or inside a split button
                    // there, get only the image panel above the grid. Other commands get group in
                    // row 0, image in row 1 and the grid in row 2.
                    if ((theParentTag != null && (theParentTag is QuickAccessToolbar ||
                        (theGrandParentTag != null && theGrandParentTag is QuickAccessToolbar && theParentTag is RibbonSplitButton))))//快捷访问工具栏的命令编辑界面特殊
                    {
                        Grid.SetRow(img, 0);
                        Grid.SetRowSpan(img, 2);
                        Grid.SetRow(property, 2);
                        group.Visibility = Visibility.Collapsed;
                        rightSplitter.Visibility = Visibility.Visible;
                        img.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        Grid.SetRow(group, 0);
                        Grid.SetRowSpan(group, 1);
                        Grid.SetRow(img, 1);
                        Grid.SetRowSpan(img, 1);
                        Grid.SetRow(property, 2);

                        rightSplitter0.Visibility = Visibility.Visible;
                        rightSplitter.Visibility = Visibility.Visible;
                        group.Visibility = Visibility.Visible;
                        img.Visibility = Visibility.Visible;
                    }
                    // Sent for every command branch here, separators included.
                    SendMessage(this, null, MsgType.MSG_ID_CuiSelectCommand, theCommand, null);

                }
                else if (theParentTag != null && theParentTag is QuickAccessToolbar)
                {
                    group.Visibility = Visibility.Collapsed;
                    Grid.SetRow(property, 0);
                    Grid.SetRowSpan(property, 3);
                }
                else
                {
                    rightSplitter.Visibility = Visibility.Visible;
                    group.Visibility = Visibility.Visible;
                    Grid.SetRow(group, 0);
                    Grid.SetRowSpan(group, 2);
                    Grid.SetRow(property, 2);
                }

                // The grid may hold the separator object, but the group panel always receives the
                // original tree object.
                property.PropertyGrid.SelectedObject = obj;
                group.SetData(theSelectedObj);
            }
            else if (theSelectedObj is ICuiToolBarPreview && theNode.PropertyGridVisible == true)//工具栏
            {
                // Toolbars and their items: the preview is always shown, with the grid below.
                property.Visibility = Visibility.Visible;
                rightSplitter.Visibility = Visibility.Visible;
                toolbarPreview.Visibility = Visibility.Visible;
                Object obj = theSelectedObj;
                // A toolbar command also shows the image panel, stacking preview, image and grid
                // in rows 0, 1 and 2. The select-command message goes out before the separator
                // check, so the image panel receives separators too.
                if (theSelectedObj is ICuiCommand)
                {
                    ICuiCommand theCommand = theSelectedObj as ICuiCommand;
                    img.Visibility = Visibility.Visible;
                    rightSplitter0.Visibility = Visibility.Visible;

                    Grid.SetRow(toolbarPreview, 0);
                    Grid.SetRowSpan(toolbarPreview, 1);
                    Grid.SetRow(img, 1);
                    Grid.SetRowSpan(img, 1);
                    Grid.SetRow(property, 2);
                    Grid.SetRowSpan(property, 1);

                    SendMessage(this, null, MsgType.MSG_ID_CuiSelectCommand, theCommand, null);

                    //是分割线
                    if (theCommand != null && theCommand.CmdIsSeparator)
                    {
                        CuiPropSeparator separator = new CuiPropSeparator();
                        obj = separator;
                        selectedItem.m_objForPropertyUpdate = separator;
                    }
                }
                else
                {
                    Grid.SetRow(toolbarPreview, 0);
                    Grid.SetRowSpan(toolbarPreview, 2);
                    Grid.SetRow(property, 2);
                }
                property.PropertyGrid.SelectedObject = obj;
                toolbarPreview.setData(theSelectedObj);
            }
            else if (theSelectedObj is ICuiWorkspaceContentRoot && theNode.PropertyGridVisible == true)//工作空间
            {
                // Workspace root: the workspace tree takes rows 0 and 1 and is rebuilt from the
                // root; the grid takes row 2.
                property.Visibility = Visibility.Visible;
                WSTree.Visibility = Visibility.Visible;

                Grid.SetRow(WSTree, 0);
                Grid.SetRowSpan(WSTree, 2);
                Grid.SetRow(property, 2);
                rightSplitter.Visibility = Visibility.Visible;
                property.PropertyGrid.SelectedObject = theSelectedObj;
                WSTree.Refresh(theSelectedObj as ICuiWorkspaceContentRoot);
            }
            else if ((theSelectedObj is ICuiWSTreeNode || theParentTag is ICuiWSTreeNode) && theNode.PropertyGridVisible == true)//工作空间属性
            {
                // Workspace entries, or children of one: same layout, but without Refresh, so the
                // workspace tree keeps its current contents.
                property.Visibility = Visibility.Visible;
                WSTree.Visibility = Visibility.Visible;

                Grid.SetRow(WSTree, 0);
                Grid.SetRowSpan(WSTree, 2);
                Grid.SetRow(property, 2);
                rightSplitter.Visibility = Visibility.Visible;
                property.PropertyGrid.SelectedObject = theSelectedObj;
            }
            else if (theSelectedObj is ICuiAcceleratorCollection || theSelectedObj is ICuiAccelerator)
            {
                // With a property grid, the accelerator panel sits above it. Without one, an
                // accelerator information node shows the info panel below the accelerator panel
                // instead. Otherwise the accelerator panel stays collapsed but still receives the
                // data below.
                if (theNode.PropertyGridVisible == true)
                {
                    property.Visibility = Visibility.Visible;
                    accelerator.Visibility = Visibility.Visible;
                    Grid.SetRow(accelerator, 0);
                    Grid.SetRowSpan(accelerator, 2);
                    Grid.SetRow(property, 2);
                }
                else if (theSelectedObj is ICuiInformation)//快捷键（非叶子节点）如果已添加了快捷键，则显示信息，未添加快捷键则不显示信息
                {
                    info.Visibility = Visibility.Visible;
                    accelerator.Visibility = Visibility.Visible;
                    Grid.SetRow(accelerator, 0);
                    Grid.SetRowSpan(accelerator, 2);
                    Grid.SetRow(info, 2);
                    SendMessage(null, null, MsgType.MSG_ID_CuiPropertyValueUpdate, theSelectedObj, null);
                }
                rightSplitter.Visibility = Visibility.Visible;
                accelerator.SetData(theSelectedObj);
                property.PropertyGrid.SelectedObject = theSelectedObj;
            }
            else if (theSelectedObj is ICuiCommand)//自定义面板下的命令类型都可以但在上面已检查
            {
                // Commands whose node hides the grid reach this branch, because every earlier
                // branch required PropertyGridVisible. A separator first shows a CuiPropSeparator.
                ICuiCommand theCommand = theSelectedObj as ICuiCommand;
                property.Visibility = Visibility.Visible;
                if ((theSelectedObj as ICuiCommand).CmdIsSeparator)
                {
                    CuiPropSeparator separator = new CuiPropSeparator();
                    property.PropertyGrid.SelectedObject = separator;
                    selectedItem.m_objForPropertyUpdate = separator;
                }
                else
                {
                    property.PropertyGrid.SelectedObject = theSelectedObj;
                }
                // For menu items, the grid is set again to the item itself and takes all three
                // rows without a splitter.
                if (theSelectedObj is ZcUd.MenuItem)
                {
                    property.Visibility = Visibility.Visible;
                    property.PropertyGrid.SelectedObject = theSelectedObj;
                    Grid.SetRow(property, 0);
                    Grid.SetRowSpan(property, 3);
                    rightSplitter.Visibility = Visibility.Collapsed;
                }
                else if (theSelectedObj is ButtonItem)
                {
                    property.Visibility = Visibility.Visible;
                    property.PropertyGrid.SelectedObject = theSelectedObj;
                    // theNode is the same object as theSelectedObj. A blank-line button shows a
                    // CuiBlankButtonItem, which is also recorded on the tree item.
                    ButtonItem theButtonItem = theNode as ButtonItem;
                    if (theButtonItem != null && theButtonItem.BlankLine)
                    {
                        CuiBlankButtonItem blankItem = new CuiBlankButtonItem();
                        property.PropertyGrid.SelectedObject = blankItem;
                        selectedItem.m_objForPropertyUpdate = blankItem;
                    }
                    Grid.SetRow(property, 0);
                    Grid.SetRowSpan(property, 3);
                    rightSplitter.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // Any other command shows the image panel in rows 0 and 1 above the grid and
                    // tells the image panel which command is selected.
                    img.Visibility = Visibility.Visible;
                    Grid.SetRow(img, 0);
                    Grid.SetRowSpan(img, 2);
                    Grid.SetRow(property, 2);
                    rightSplitter.Visibility = Visibility.Visible;
                    SendMessage(this, null, MsgType.MSG_ID_CuiSelectCommand, theCommand, null);
                }
            }
            else if (theNode.PropertyGridVisible == true)
            {
                // Fallback for any other node that allows a grid: the grid takes the full height.
                // A blank-line ButtonItem clears the grid to null.
                property.Visibility = Visibility.Visible;
                property.PropertyGrid.SelectedObject = theSelectedObj;
                if (theNode is ButtonItem)
                {
                    ButtonItem theButtonItem = theNode as ButtonItem;
                    if (theButtonItem != null && theButtonItem.BlankLine)
                    {
                        property.PropertyGrid.SelectedObject = null;
                    }
                }

                Grid.SetRow(property, 0);
                Grid.SetRowSpan(property, 3);
                rightSplitter.Visibility = Visibility.Collapsed;
            }
            // Reached only when no earlier return was taken, so a skipped selection keeps the
            // previous node for the leave-root check.
            mLastSelectedNode = theSelectedObj;
        }

        private void GetControlRes()
        {
            this.TabItemCustom.Header = CuiResourceUtil.GetString("ID_CUI3001");//自定义
        }

        /// <summary>
        /// Must be called before any save or check: it supplies the Manager that EditDatabaseSet
        /// clones from, and it initializes the trees and the image panel against this window.
        /// </summary>
        public void InitData(Manager pManager)
        {
            mCuiManager = pManager;
            ID_MainTree.InitData(this);
            ID_Command.InitData(this);
            img.Init(this);
            UCMenuTree.mIsInCustomWS = false;//刷新UI页面时还用到，在刷新界面时置为false，避免重新刷新ui重新进入并使用说在容器内移动的命令

        }

        /// <summary>
        /// Asks the Manager to back up each database in the edit set flagged Modified. Flags are
        /// set by OnMessage, so untouched databases are skipped.
        /// </summary>
        protected void BackupCuiFile()
        {
            if (EditDatabaseSet == null)
                return;
            if (mCuiManager == null)
                return;
            foreach (KeyValuePair<string, Database> pair in EditDatabaseSet.NamedDicts)
            {
                if (pair.Key == null)
                    continue;
                if (pair.Value == null)
                    continue;
                Database db = pair.Value;
                if (db == null)
                    continue;
                if (db.Modified == false)
                    continue;
                mCuiManager.bakeupCUIXFile(db);
            }
            return;
        }

        /// <summary>
        /// Save order matters: empty popup menus are reported (warnings only, the save continues),
        /// changed files are backed up before being overwritten, the unmerged database is synced,
        /// the edit set is written to cuix, and the back database is updated.
        /// </summary>
        public void SaveCuiFile()
        {
            CheckPopMenu();
            BackupCuiFile();
            updateUnMergeDb();
            if (EditDatabaseSet != null)
                EditDatabaseSet.saveToCuix();
            updateBackDb();
            // Set even when there was no edit set to write.
            mbCUIFileModified = true;
            return;
        }

        protected void updateBackDb()
        {
            if (mCuiManager != null)
                mCuiManager.updateBackDatabase(EditDatabaseSet);
            return;
        }

        /// <summary>
        /// Quick access toolbar display items are synced into the edit set before the unmerged
        /// database is updated from it, so that update includes them.
        /// </summary>
        protected void updateUnMergeDb()
        {
            if (mCuiManager != null)
            {
                mCuiManager.synQuickAccessToolbarDisplayItems(EditDatabaseSet);
                mCuiManager.updateUnmergedDatabase(EditDatabaseSet);
            }
            return;
        }

        /// <summary>
        /// Pushes the edited workspace to the Manager, asks for a ribbon refresh, and posts the
        /// update type to the main frame. Example: old "A", new "B" gives UpdateChangeWorkspace;
        /// equal names, or either name empty, give UpdateGeneral.
        /// </summary>
        public void updateUI()
        {
            Manager mcui = Manager.GetManager();
            if (mcui != null)
            {
                mcui.CurrentWorkSpace = EditCurrentWorkSpace;
                mcui.setNeedRefreshRibbonUI(true);
            }

            WSUpdateType updateType = WSUpdateType.UpdateGeneral;
            string strCurWorkSpace = EditCurrentWorkSpace;
            if (!string.IsNullOrEmpty(strCurWorkSpace) && !string.IsNullOrEmpty(mStrOldWorkSpace))
            {
                // string.Compare here is culture-sensitive and case-sensitive, so names differing
                // only in case count as a change.
                int nCompare = string.Compare(strCurWorkSpace, mStrOldWorkSpace);
                if (nCompare != 0)
                    updateType = WSUpdateType.UpdateChangeWorkspace;
            }
            // Posted rather than sent, so the main frame handles the update after this call
            // returns.
            ZwRibbonBase.Win32.PostMessage(MainFrameHwnd, WM_USER_CMDIDLE, 0, (int)updateType);
        }

        /// <summary>
        /// Empties the image-path map of every database in the edit set.
        /// </summary>
        public void closeImageFile()
        {
            if (EditDatabaseSet == null)
                return;
            foreach (KeyValuePair<string, Database> pair in EditDatabaseSet.NamedDicts)
            {
                if (pair.Key == null)
                    continue;
                if (pair.Value == null)
                    continue;
                Database db = pair.Value;
                if (db == null)
                    continue;
                if (db.DictImagePathMap != null)
                {
                    db.DictImagePathMap.Clear();
                }
            }
            return;
        }

        /// <summary>
        /// Runs the empty-menu check for each named popup menu that has at least one alias. Menus
        /// without aliases are reached only through references from other menus.
        /// </summary>
        public void CheckPopMenu()
        {
            if ((EditDatabaseSet == null) || (EditDatabaseSet.NamedDicts == null))
                return;
            foreach (KeyValuePair<string, Database> pair in EditDatabaseSet.NamedDicts)
            {
                if (pair.Key == null)
                    continue;
                if (pair.Value == null)
                    continue;
                Database db = pair.Value;
                if (db != null)
                {
                    PopMenuRoot thenode = db.PopMenuRoot;
                    if (thenode != null && thenode.PopMenus != null)
                    {
                        foreach (PopMenu item in thenode.PopMenus)
                        {
                            if (item != null && item.PopMenuName != null && item.PopMenuName.AbcText != null)
                            {
                                CuiObjectContainer theAliases = item.Aliass;
                                if (theAliases != null && theAliases.ChildCount != 0)
                                {
                                    CheckTheEmptyPopMenu(thenode, item);
                                }
                            }
                        }
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Returns false when the popup menu holds at least one menu item, directly or through a
        /// referenced submenu, and true otherwise, after warning the user. A missing menu or name
        /// returns true with no warning. Example: menu A holds only a reference to B, and B holds
        /// one item, so both return false. If B were empty, B's warning appears first, then A's.
        /// </summary>
        public bool CheckTheEmptyPopMenu(PopMenuRoot popMenuRoot, PopMenu popMenu)
        {
            if (popMenu == null)
                return true;
            if (popMenu.PopMenuName == null)
                return true;
            if (popMenu.PopMenuName.AbcText == null)
                return true;
            bool isChildEmpty = true;
            if (popMenu.SubNodeCount > 0)
            {
                List<ICuiTreeNode> theNodes = popMenu.SubNodeList;
                if (theNodes != null)
                {
                    // The scan does not stop at the first item, so every referenced submenu is
                    // checked and can raise its own warning.
                    for (int i = theNodes.Count - 1; i >= 0; --i)
                    {
                        ICuiTreeNode item = theNodes[i];
                        if (item == null)
                            continue;
                        if (item is PopMenuItem)
                        {
                            isChildEmpty = false;
                        }
                        else if (item is PopMenuRef)
                        {
                            PopMenuRef thepopMenuRef = item as PopMenuRef;
                            if (thepopMenuRef != null && thepopMenuRef.pUID != null)
                            {
                                // References are resolved by UID through the root; a UID with no
                                // matching menu counts as empty.
                                PopMenu tempPopMenu = popMenuRoot.GetPopMenuByUID(thepopMenuRef.pUID);
                                if (tempPopMenu != null)
                                {
                                    if (CheckTheEmptyPopMenu(popMenuRoot, tempPopMenu) == false)
                                    {
                                        isChildEmpty = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (isChildEmpty)
            {
                // Menus without aliases get the submenu message; menus with aliases get the
                // top-level message.
                CuiObjectContainer theAliases = popMenu.Aliass;
                if (theAliases == null || theAliases.ChildCount == 0)//针对只有一级菜单的弹出菜单提醒，有二级菜单的则默认一个制订句柄菜单指定多个相同句柄菜单是正常的
                {
                    String warnMsg = String.Format(CuiResourceUtil.GetString("IDS_CUI_EMPTY_SUB_MENU_MSG"), popMenu.PopMenuName.AbcText);
                    String caption = CuiResourceUtil.GetString("IDS_CUI_EMPTY_POPMENU_TITLE");   // Cui prompt
                    Forms.MessageBox.Show(warnMsg, caption, Forms.MessageBoxButtons.OK);
                }
                else
                {
                    String warnMsg = String.Format(CuiResourceUtil.GetString("IDS_CUI_EMPTY_TOPLEVEL_MENU_MSG"), popMenu.PopMenuName.AbcText);
                    String caption = CuiResourceUtil.GetString("IDS_CUI_EMPTY_POPMENU_TITLE");   // Cui prompt
                    Forms.MessageBox.Show(warnMsg, caption, Forms.MessageBoxButtons.OK);
                }
                return true;
            }
            return false;
        }

        #region =============== IZwWpfMsg =====================
        //发消息时oTarget为空；CuiMainWnd.mCuiManager不要用CUIx里读取的下一层的node，因为结点里面的数据与节点对象里的数据可能不同步，用PopNode 获取结点中的数据
        //******WPF控件嵌入到窗口或控件中时，某些消息仍需要发到CuiMainWnd中进行监听（目前出现此问题的是tabctrl控件，动态加载可以使用消息机制，如工具栏预览中需要动态加载图片)*******

        public void SendMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            // Forwards unchanged to the shared message center.
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        /// <summary>
        /// Edit messages enable Apply, clear Saved and flag the edited object's database, so the
        /// next save backs it up. Another message swaps the grid object. A reload message rereads a
        /// quick-properties or tooltip root from the cached cuix file.
        /// </summary>
        public void OnMessage(MsgType nId, Object wParam, Object lParam)
        {
            switch (nId)
            {
                case MsgType.MSG_ID_CuiPropertyValueChange:
                case MsgType.WM_MODIFYDATA:
                case MsgType.ID_MSG_UPDATE_MENU_PREVIEW:
                case MsgType.CUIMSG_UPDATE_CUSCOMMAND:
                case MsgType.CommandSet_Update:
                    BtnApply.IsEnabled = true;
                    Saved = false;
                    // A wParam that is not a CuiObject still enables Apply but flags no database.
                    if (wParam != null && wParam is CuiObject)
                    {

                        CuiObject theObject = wParam as CuiObject;
                        if (theObject != null)
                        {
                            Database database = theObject.Database;
                            if (database != null)
                                database.Modified = true;
                        }
                    }
                    break;
                case MsgType.MSG_ID_CuiChangePropertyGridObject:
                    if (wParam != null)
                    {
                        property.PropertyGrid.SelectedObject = wParam;
                    }
                    break;
                // Reload path: locates the cached copy of the object's cuix, unpacks it into a
                // unique temp folder, reads the matching .cui part into the object, deletes the
                // folder, then resets the panel's init flag and notifies the tree.
                case MsgType.MSG_ID_CuiRetCuiObjectFromCUIFile:
                    if (wParam != null && wParam is CuiObject)
                    {
                        CuiObject theObject = wParam as CuiObject;
                        if (theObject != null)
                        {
                            try
                            {
                                Manager mc = Manager.GetManager();
                                if (mc == null)
                                    return;
                                string uiCachePath = mc.UserDataCachePath;
                                Database pdbase = theObject.Database;
                                if (pdbase == null)
                                    return;
                                string cuixFilename = System.IO.Path.GetFileName(pdbase.CuixFilePathName);

                                // Plain concatenation, so UserDataCachePath must already end with
                                // a separator. A missing cached file ends the reload silently.
                                string filePath = uiCachePath + cuixFilename;
                                if (System.IO.File.Exists(filePath) == false)
                                    return;

                                string strRdm = string.Empty;
                                System.DateTime currentTime = new System.DateTime();
                                currentTime = System.DateTime.Now;
                                long ticks = currentTime.Ticks;
                                // The seed combines the low and high 32 bits of the current tick
                                // count.
                                Random ra = new Random(((int)(ticks & 0xFFFFFFFFL)) | ((int)(ticks >> 32)));
                                // 16^5 − 1 = 1048575, so Next returns 0–1048574. "X5" prints it as
                                // five upper-case hex digits with leading zeros, for example
                                // 703710 → "ABCDE".
                                int for5Bits = (int)Math.Pow(16, 5) - 1;
                                int next5Bits = ra.Next(for5Bits);
                                strRdm = next5Bits.ToString("X" + 5);

                                string cuixFilepath = System.IO.Path.GetFileNameWithoutExtension(filePath);
                                if (string.IsNullOrEmpty(strRdm) == false)
                                {
                                    cuixFilepath += "_" + strRdm;
                                }
                                // The folder becomes "<temp>\<name>_<hex>", for example "a_ABCDE"
                                // for a.cuix, so concurrent reloads of the same file use different
                                // folders.
                                cuixFilepath = System.IO.Path.GetTempPath() + cuixFilepath;
                                // If unpacking fails, the object is left unchanged.
                                if (Database.UnCompress(filePath, cuixFilepath) == false)
                                    return;

                                String cuix_fileName = "";
                                if (theObject is QuickPropertiesRoot)
                                {
                                    cuix_fileName = "\\QuickPropertiesRoot.cui";
                                }
                                else if (theObject is RolloverTooltipRoot)
                                {
                                    cuix_fileName = "\\RolloverTooltipRoot.cui";
                                }
                                else
                                {
                                    return;
                                }
                                // The context must be initialized before read uses it.
                                CuiReadFiler readFiler = Database.CreateDocReadFiler(cuixFilepath + cuix_fileName);
                                ConvertContext context = new ConvertContext();
                                context.Init();
                                theObject.read(readFiler, context);

                                //删除临时目录文件
                                if (System.IO.Directory.GetFiles(cuixFilepath) != null)
                                {
                                    // Files are deleted first, then the folder is removed
                                    // recursively.
                                    foreach (string findfile in System.IO.Directory.GetFiles(cuixFilepath))
                                    {
                                        System.IO.File.Delete(findfile);
                                    }
                                }
                                System.IO.Directory.Delete(cuixFilepath, true);
                            }
                            catch
                            {
                                // Any failure ends the reload without resetting the init flag or
                                // notifying the tree.
                                return;
                            }
                            // Clearing the flag makes the next selection of that root rebuild its
                            // panel from the object just read.
                            if (theObject is QuickPropertiesRoot)
                            {
                                bQPNodeInit = false;
                            }
                            else if (theObject is RolloverTooltipRoot)
                            {
                                bToolTipNodeInit = false;
                            }
                            // The tree item bound to the object is notified, so it can refresh its
                            // display.
                            ZwTreeViewItem retNode = theObject.CuiObjectEntityNode as ZwTreeViewItem;
                            if (retNode != null)
                                m_MsgCenter.SendMessage(this, null, MsgType.MSG_ID_HaveCuiNodeUpdate, retNode, null);
                        }
                    }
                    break;
                default:
                    break;
            }
            return;
        }
        #endregion

        protected override void OnKeyDown(KeyEventArgs e)
        {
            //attention:只有非WPF控件中的快捷键含帮助需放在此处，如果WPF控件中的快捷键在AutoCAD中也已注册，会造成两个命令同时工作
            if (e.Handled == false && e.Key == Key.F1)
            {
                // F1 opens the CUI help topic and is not passed to the base handler; every other
                // key is.
                ZwSoft.ZwCAD.ApplicationServices.Application.InvokeHelp(null, "CUI");
            }
            else
            {
                base.OnKeyDown(e);
            }
            return;
        }

    }
}
