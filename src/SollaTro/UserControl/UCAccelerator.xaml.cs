/*
 * A WPF user control that lists accelerator entries (shortcuts and macros) and filters them by two
 * combo boxes, one for type and one for status. SetData or an UpdateAcceleratorData message points
 * mAcceleratorList at a collection's AccelerateKeys, and FreshLstAccelerator then rebuilds the
 * list box from it. While rebuilding, each entry that passes the type filter gets its status
 * recomputed by comparing its main key, ignoring case, with every other entry. Selecting a row is
 * forwarded through SelectedNode, which raises SelectedNodeChangeEvent. The constructor subscribes
 * the control to the message center and UnInit removes that subscription; the copy button puts the
 * visible rows on the clipboard as tab-separated text.
 */
using System.Text;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using ZwRibbonBase;
using ZcUd;

namespace SollaTro
{
    /// <summary>
    /// UCAccelerator.xaml 的交互逻辑
    /// </summary>
    public partial class UCAccelerator : ZwUCBase, IZwWpfMsg
    {
        #region 自定义事件

        /// <summary>
        /// Signature of SelectedNodeChangeEvent; the event args wrap the newly assigned node.
        /// </summary>
        public delegate void SelectedNodeChangeHandle(object sender, ZwWpfEventArgs e);

        /// <summary>
        /// Raised on every assignment to SelectedNode, including null when the list box selection
        /// is cleared.
        /// </summary>
        public event SelectedNodeChangeHandle SelectedNodeChangeEvent;

        #endregion

        #region 成员变量

        /// <summary>
        /// Message center from ZwWpfHelp; the constructor subscribes this control to
        /// UpdateAcceleratorData and UnInit unsubscribes it.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        /// <summary>
        /// Backing field of SelectedNode, set from the list box's selected item.
        /// </summary>
        private object m_ObjNode;

        /// <summary>
        /// Read from the grid resources in the constructor with an as-cast, so it is null if the
        /// resource is missing or is not a DataTemplate.
        /// </summary>
        private DataTemplate LstItemNormal;

        /// <summary>
        /// Applied to a row when it is double-clicked.
        /// </summary>
        private DataTemplate LstItemEdit;

        /// <summary>
        /// Updated by Item_Selected, which first moves the previous value into m_OldSelectedItem.
        /// </summary>
        private ListBoxItem m_SelectedItem;

        private ListBoxItem m_OldSelectedItem;

        /// <summary>
        /// Every entry the list can show, including entries of other types; the status check
        /// compares keys across this whole list. SetData and OnMessage replace it with whatever
        /// AccelerateKeys returns.
        /// </summary>
        List<ICuiAccelerator> mAcceleratorList = new List<ICuiAccelerator>();

        #endregion

        #region 属性方法

        /// <summary>
        /// The setter raises SelectedNodeChangeEvent on every assignment, even when the value is
        /// unchanged.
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
                if (SelectedNodeChangeEvent != null)
                {
                    ZwWpfEventArgs eArgs = new ZwWpfEventArgs(value);

                    SelectedNodeChangeEvent(this, eArgs);
                }
            }
        }

        #endregion

        #region 构造方法  
        public UCAccelerator()
        {
            InitializeComponent();

            // Both templates must be fetched after InitializeComponent, because the grid does not
            // exist before it.
            LstItemNormal = grid.Resources["LstCmdNormal"] as DataTemplate;
            LstItemEdit = grid.Resources["LstCmdEdit"] as DataTemplate;

            // The combo boxes are filled and set to index 0 before their SelectionChanged handlers
            // are attached, so this first selection does not trigger a refresh.
            InitTypeInfo();
            InitStatusInfo();
            ComBoxType.SelectionChanged += Type_SelectionChanged;
            ComBoxStatus.SelectionChanged += Status_SelectionChanged;
            LstAccelerator.SelectionChanged += LstAccelerator_SelectionChanged;
            CopyBtn.Click += CopyBtn_Click;

            // Captions come from resource IDs, so the labels follow the loaded language strings.
            labType.Content = CuiResourceUtil.GetString("ID_CUI3627");
            labStatus.Content = CuiResourceUtil.GetString("ID_CUI3632");
            gvColName.Header = CuiResourceUtil.GetString("ID_CUI3462");
            gvColMainkey.Header = CuiResourceUtil.GetString("ID_CUI3631");
            gvColType.Header = CuiResourceUtil.GetString("ID_CUI4000");
            gvColSource.Header = CuiResourceUtil.GetString("ID_CUI4001");
            CopyBtn.Content = CuiResourceUtil.GetString("ID_CUI3637");

            AcceleratorBtn.Content = CuiResourceUtil.GetString("ID_CUI3639");
            AcceleratorBtn.HorizontalContentAlignment = HorizontalAlignment.Left;

            // Without this subscription, OnMessage would never receive data updates.
            m_MsgCenter.SubscribeMsg(this, MsgType.UpdateAcceleratorData);
        }
        #endregion

        #region 公共方法

        /// <summary>
        /// Applies a fixed dark palette to the control and its child controls: background
        /// RGB(66,75,86), border RGB(110,117,125) and white text.
        /// </summary>
        public void updateStyle()
        {
            Color bgColor1 = new Color();
            Color borderColor1 = new Color();
            Color foreColor1 = new Color();
            bgColor1 = Color.FromRgb(66, 75, 86);
            borderColor1 = Color.FromRgb(110, 117, 125);
            foreColor1 = Color.FromRgb(255, 255, 255);
            Brush FormBackground = new SolidColorBrush(bgColor1);
            Brush FormBorder = new SolidColorBrush(borderColor1);
            Brush FormForeground = new SolidColorBrush(foreColor1);
            this.Background = FormBackground;
            this.frmBD.Background = FormBackground;
            this.frmBD.BorderBrush = FormBorder;
            LstAccelerator.Background = FormBackground;            
            LstAccelerator.Foreground = FormForeground;
            AcceleratorBtn.Background = FormBackground;
            AcceleratorBtn.Foreground = FormForeground;
            
            ComBoxType.Background = FormBackground;
            ComBoxType.Foreground = FormForeground;

            ComBoxStatus.Background = FormBackground;
            ComBoxStatus.Foreground = FormForeground;

            labType.Foreground = FormForeground;
            labStatus.Foreground = FormForeground;

            CopyBtn.Background = FormBackground;
            CopyBtn.Foreground = FormForeground;
        }

        /// <summary>
        /// Call this before discarding the control, so the message center no longer holds it as a
        /// subscriber.
        /// </summary>
        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.UpdateAcceleratorData);
        }
        #endregion

        #region 内部方法

        /// <summary>
        /// Rebuilds the list box from mAcceleratorList, applying the type filter first, then
        /// recomputing the entry's status, then applying the status filter.
        /// </summary>
        private void FreshLstAccelerator()
        {
            if (mAcceleratorList == null)
            {
                return;
            }

            TypeInfo TypeItem = ComBoxType.SelectedItem as TypeInfo;
            StatusInfo StatusItem = ComBoxStatus.SelectedItem as StatusInfo;
            // If either combo box has no selection, the method returns before clearing, so the
            // rows already in the list stay visible.
            if (TypeItem == null || StatusItem == null)
            {
                return;
            }

            // 更新快捷键状态
            LstAccelerator.Items.Clear();
            for (int j = 0; j < mAcceleratorList.Count; j++)
            {
                ICuiAccelerator item = mAcceleratorList.ElementAt(j);
                if (item == null)
                {
                    continue;
                }

                // The None type works as "all": when it is chosen, every type passes.
                if (item.TypeProp != TypeItem.mAcceleratorType && TypeItem.mAcceleratorType != eAcceleratorType.None)
                {
                    continue;
                }

                // An entry with no main key cannot clash with another, so it is marked Ok.
                if (string.IsNullOrEmpty(item.MainKeyProp))
                {
                    item.StatusProp = eAcceleratorStatus.Ok;
                }
                else
                {
                    // Scans all other non-null entries with a case-insensitive compare. For
                    // example, with keys "F5", "f5" and "", the first two become Repeat and the
                    // third becomes Ok.
                    bool bRepet = false;
                    for (int k = 0; k < mAcceleratorList.Count; k++)
                    {
                        ICuiAccelerator cmpitem = mAcceleratorList.ElementAt(k);
                        if (cmpitem == null || k == j)
                        {
                            continue;
                        }
                        if (string.Compare(cmpitem.MainKeyProp, item.MainKeyProp, true) == 0)
                        {
                            item.StatusProp = eAcceleratorStatus.Repeat;
                            bRepet = true;
                            break;
                        }
                    }
                    if (!bRepet)
                    {
                        item.StatusProp = eAcceleratorStatus.Unique;
                    }
                }
                
                // Status is filtered only after it has been recomputed, so the filter sees current
                // values; the None status means "all".
                if (item.StatusProp != StatusItem.mAcceleratorStatus && StatusItem.mAcceleratorStatus != eAcceleratorStatus.None)
                {
                    continue;
                }
                LstAccelerator.Items.Add(item);
            }
        }
        #endregion

        #region IUninControl Member
        /// <summary>
        /// 给控件设置数据
        /// </summary>
        /// <param name="data"></param>
        public void SetData(object data)
        {
            // Accepts either a whole collection or a single accelerator; any other object leaves
            // the list unchanged and only refreshes it.
            if (data is ICuiAcceleratorCollection)
            {
                ICuiAcceleratorCollection pAcceleratorCollection = data as ICuiAcceleratorCollection;
                if (pAcceleratorCollection == null)
                {
                    return;
                }

                mAcceleratorList = pAcceleratorCollection.AccelerateKeys;
                // The indices 0, 1 and 2 follow the order used in InitTypeInfo. Changing the index
                // fires Type_SelectionChanged, which refreshes the list. The combo box stays
                // enabled only when TypeProp is none of these three values.
                if (pAcceleratorCollection.TypeProp == eAcceleratorType.None)
                {
                    ComBoxType.SelectedIndex = 0;
                    ComBoxType.IsEnabled = false;
                }
                else if (pAcceleratorCollection.TypeProp == eAcceleratorType.ShortCut)
                {
                    ComBoxType.SelectedIndex = 1;
                    ComBoxType.IsEnabled = false;
                }
                else if (pAcceleratorCollection.TypeProp == eAcceleratorType.Macro)
                {
                    ComBoxType.SelectedIndex = 2;
                    ComBoxType.IsEnabled = false;
                }
            }
            else if (data is ICuiAccelerator)
            {
                ICuiAccelerator pAccelerator = data as ICuiAccelerator;
                if (pAccelerator == null)
                {
                    return;
                }
                // An accelerator with no parent keeps the list that was loaded before.
                if (pAccelerator.ParentObject != null)
                {
                    mAcceleratorList = pAccelerator.ParentObject.AccelerateKeys;
                }

                // Always locked for a single accelerator; a None type leaves the current index as
                // it is.
                ComBoxType.IsEnabled = false;
                if (pAccelerator.TypeProp == eAcceleratorType.ShortCut)
                {
                    ComBoxType.SelectedIndex = 1;
                }
                else if (pAccelerator.TypeProp == eAcceleratorType.Macro)
                {
                    ComBoxType.SelectedIndex = 2;
                }
            }

            FreshLstAccelerator();
            // Selection succeeds only if the accelerator passed both filters. Setting SelectedItem
            // fires LstAccelerator_SelectionChanged, which updates SelectedNode.
            if (data is ICuiAccelerator)
            {
                LstAccelerator.ScrollIntoView(data);
                LstAccelerator.SelectedItem = data;
            }
        }

        void Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FreshLstAccelerator();
        }

        void Status_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FreshLstAccelerator();
        }

        void LstAccelerator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the selection is cleared, for example when a refresh
            // empties the list, and that null is passed on to SelectedNode.
            this.SelectedNode = (sender as ListBox).SelectedItem;
        }

        /// <summary>
        /// Attaches the right-click handler to each row as it loads.
        /// </summary>
        private void ListBoxItem_Loaded(object sender, RoutedEventArgs e)
        {
            ListBoxItem pItem = sender as ListBoxItem;
            if (pItem == null)
            {
                return;
            }

            // 增加ListeView的右键菜单事件
            pItem.MouseRightButtonUp += new MouseButtonEventHandler(UCAcceleratorItem_MouseRightButtonUp);
        }

        /// <summary>
        /// On each right-button release, builds a new context menu with a single delete entry. The
        /// row is passed as the command parameter, and the entry's enabled state is taken from
        /// IsDisable at the time the menu is built.
        /// </summary>
        private void UCAcceleratorItem_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem pItem = sender as ListBoxItem;
            if (pItem == null)
            {
                return;
            }

            ContextMenu pContextMenu = new ContextMenu();
            AcceleratorDeleteMenuCommand AcceleratorDel = new AcceleratorDeleteMenuCommand(LstAccelerator);
            ZwAcceleratorContextMenuCommand pMenuCommand = new ZwAcceleratorContextMenuCommand(AcceleratorDel);
            System.Windows.Controls.MenuItem pMenuItem = new System.Windows.Controls.MenuItem();
            pMenuItem.CommandParameter = pItem;
            pMenuItem.Command = pMenuCommand;
            pMenuItem.IsEnabled = !AcceleratorDel.IsDisable;
            pMenuItem.Header = AcceleratorDel.Header;
            pContextMenu.Items.Add(pMenuItem);
            pItem.ContextMenu = pContextMenu;
        }
        private void Item_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the previously selected row in m_OldSelectedItem and the newly selected one in
        /// m_SelectedItem.
        /// </summary>
        private void Item_Selected(object sender, RoutedEventArgs e)
        {
            m_OldSelectedItem = m_SelectedItem;
            m_SelectedItem = sender as ListBoxItem;
        }

        private void Item_PreviewMouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// A double-click switches the row to the editing template loaded in the constructor.
        /// </summary>
        private void ListBoxItem_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem pItem = sender as ListBoxItem;
            if (pItem == null)
            {
                return;
            }
            pItem.ContentTemplate = LstItemEdit;
        }

        #endregion

        #region IZwWpfMsg Member

        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {

        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {

        }

        /// <summary>
        /// Replaces the list the same way SetData does, but does not touch the type combo box or
        /// the selection. It refreshes for every UpdateAcceleratorData message, even when wParam is
        /// neither of the expected types.
        /// </summary>
        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            if (nId == MsgType.UpdateAcceleratorData)
            {
                if (wParam is ICuiAcceleratorCollection)
                {
                    ICuiAcceleratorCollection pAcceleratorCollection = wParam as ICuiAcceleratorCollection;
                    if (pAcceleratorCollection != null)
                    {
                        mAcceleratorList = pAcceleratorCollection.AccelerateKeys;
                    }
                }
                else if (wParam is ICuiAccelerator)
                {
                    ICuiAccelerator pAccelerator = wParam as ICuiAccelerator;
                    if (pAccelerator != null && pAccelerator.ParentObject != null)
                    {
                        mAcceleratorList = pAccelerator.ParentObject.AccelerateKeys;
                    }
                }
                FreshLstAccelerator();
            }
        }
        #endregion
        /// <summary>
        /// The order of these calls fixes the indices that SetData relies on: 0 None (all types), 1
        /// ShortCut, 2 Macro.
        /// </summary>
        private void InitTypeInfo()
        {
            ComBoxType.Items.Clear();
            int nCount = 0;
            AddTypeInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3628"), eAcceleratorType.None);
            AddTypeInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3629"), eAcceleratorType.ShortCut);
            AddTypeInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3630"), eAcceleratorType.Macro);

            // 设置当前选项
            ComBoxType.SelectedIndex = 0;
        }
        private void AddTypeInfo(int nIndex, string sName, eAcceleratorType acceleratorType)
        {
            TypeInfo Info = new TypeInfo(nIndex, sName, acceleratorType);
            ComBoxType.Items.Add(Info);
        }
        
        /// <summary>
        /// Indices are 0 None (all statuses), 1 Unique, 2 Repeat, 3 Ok; CopyBtn_Click reuses the
        /// same resource strings for its status column.
        /// </summary>
        private void InitStatusInfo()
        {
            ComBoxStatus.Items.Clear();
            int nCount = 0;
            AddStatusInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3633"), eAcceleratorStatus.None);
            AddStatusInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3634"), eAcceleratorStatus.Unique);
            AddStatusInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3635"), eAcceleratorStatus.Repeat);
            AddStatusInfo(nCount++, CuiResourceUtil.GetString("ID_CUI3636"), eAcceleratorStatus.Ok);

            // 设置当前选项
            ComBoxStatus.SelectedIndex = 0;
        }
        private void AddStatusInfo(int nIndex, string sName, eAcceleratorStatus acceleratorStatus)
        {
            StatusInfo Info = new StatusInfo(nIndex, sName, acceleratorStatus);
            ComBoxStatus.Items.Add(Info);
        }
        /// <summary>
        /// Copies the rows currently shown, in list order. Each line holds status, name, main key,
        /// type and source separated by tabs and ends with CRLF. For example, a unique shortcut
        /// named X on F5 gives "&lt;Unique text&gt;\tX\tF5\t&lt;ShortCut
        /// text&gt;\t&lt;source&gt;\r\n". An empty list still sets an empty string on the
        /// clipboard.
        /// </summary>
        private void CopyBtn_Click(object sender, RoutedEventArgs e)
        {
            string sClipData = "", strStatus = "";
            string strMacroType = "";
            if (mAcceleratorList == null)
            {
                return;
            }
            if (!(ComBoxType.SelectedItem is TypeInfo))
            {
                return;
            }
            if (!(ComBoxStatus.SelectedItem is StatusInfo))
            {
                return;
            }
            for (int j = 0; j < LstAccelerator.Items.Count; j++)
            {
                ICuiAccelerator pAccelerator = LstAccelerator.Items.GetItemAt(j) as ICuiAccelerator;
                if (pAccelerator == null)
                {
                    continue;
                }
                switch (pAccelerator.StatusProp)
                {
                    case eAcceleratorStatus.Unique: strStatus = CuiResourceUtil.GetString("ID_CUI3634"); break;
                    case eAcceleratorStatus.Repeat: strStatus = CuiResourceUtil.GetString("ID_CUI3635"); break;
                    case eAcceleratorStatus.Ok: strStatus = CuiResourceUtil.GetString("ID_CUI3636"); break;
                    // The None status, or any other value, gives an empty cell, so the
                    // tab-separated columns stay aligned.
                    default:
                        strStatus = ""; break;
                }
                switch (pAccelerator.TypeProp)
                {
                    case eAcceleratorType.ShortCut: strMacroType = CuiResourceUtil.GetString("ID_CUI3629"); break;
                    case eAcceleratorType.Macro: strMacroType = CuiResourceUtil.GetString("ID_CUI3630"); break;
                    default: strMacroType = ""; break;
                }
                sClipData = sClipData + strStatus + "\t";
                sClipData = sClipData + pAccelerator.NameProp + "\t";
                sClipData = sClipData + pAccelerator.MainKeyProp + "\t";
                sClipData = sClipData + strMacroType + "\t";
                sClipData = sClipData + pAccelerator.SourceProp + "\r\n";
            }
            System.Windows.Clipboard.SetDataObject(sClipData);
        }
    }


    #region 类型信息类
    /// <summary>
    /// Item type for the type combo box; ComboBox shows ToString for items without a template, so
    /// sName is the text the user sees.
    /// </summary>
    internal class TypeInfo
    {
        internal TypeInfo(int n, string s, eAcceleratorType acceleratorType)
        {
            nIndex = n;
            sName = s;
            mAcceleratorType = acceleratorType;
        }

        internal int nIndex;
        internal string sName;
        internal eAcceleratorType mAcceleratorType;
        public override string ToString()
        {
            return sName;
        }
    }
    #endregion

    #region 状态信息类
    /// <summary>
    /// Item type for the status combo box; ToString supplies the displayed text, and
    /// mAcceleratorStatus is the value FreshLstAccelerator filters on.
    /// </summary>
    internal class StatusInfo
    {
        internal StatusInfo(int n, string s,eAcceleratorStatus acceleratorStatus)
        {
            nIndex = n;
            sName = s;
            mAcceleratorStatus = acceleratorStatus;
        }

        internal int nIndex;
        internal string sName;
        internal eAcceleratorStatus mAcceleratorStatus;
        public override string ToString()
        {
            return sName;
        }
    }
#endregion
}
