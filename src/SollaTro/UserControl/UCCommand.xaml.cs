/*
 * Shows the menu macros of the edited CUI database set in a filterable list, with optional toolbar
 * and ribbon controls, and lets the user create, rename, delete, duplicate, copy and drag them.
 * InitData or ResetCUIData fill one list of commands per menu group in mDicCmdGroup and a "User"
 * subset in mDicCustomCmd. These are merged by UID into mDicMenuItem, and that dictionary feeds
 * LstCommand. A category chosen in CmbCmd rebuilds mDicMenuItem and the list from those
 * dictionaries, while the search box filters only within that set. Other editor parts drive this
 * control through the shared message center, which reaches OnMessage for each type subscribed in
 * Init; UnInit has to drop the same set of types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using ZcUd;
using MenuItem = System.Windows.Controls.MenuItem;
using System.Windows.Controls;
using System.Windows.Media;
using ZwRibbonBase;
using System.Windows.Input;

namespace SollaTro
{
    /// <summary>
    /// UCCommand.xaml 的交互逻辑
    /// </summary>
    public partial class UCCommand : ZwUCBase, IZwWpfMsg
    {
        /// <summary>
        /// 当前页对话框
        /// </summary>
        private CuiMainWnd mParentForm = null;
        /// <summary>
        /// Registered with ListBoxItem as the owner type and a default of false, so the "IsRename"
        /// name belongs to ListBoxItem rather than to this control.
        /// </summary>
        public static DependencyProperty IsRenameProperty = DependencyProperty.Register ( "IsRename" , typeof ( Boolean ) , 
            typeof ( ListBoxItem ) , new FrameworkPropertyMetadata ( false ) );

        /// <summary>
        /// 当前选中的节点
        /// </summary>
        private object m_ObjNode;

        /// <summary>
        /// Holds whatever object was last chosen in the list, which can be a MenuMacro or a toolbar
        /// or ribbon control.
        /// </summary>
        public object SelectedNode
        {
            get { return m_ObjNode; }
            set 
            { 
                // The setter raises SelectedNodeChangeEvent on every assignment, even when the new
                // value equals the old one, and wraps the value in a ZwWpfEventArgs.
                m_ObjNode = value;
                ZwWpfEventArgs e = new ZwWpfEventArgs ( value );
                // With no subscribers the event field is null, so this check skips the call.
                if ( SelectedNodeChangeEvent != null )
                    SelectedNodeChangeEvent ( this , e );
            }
        }

        /// <summary>
        /// Signature used for SelectedNodeChangeEvent; the event is raised only from the
        /// SelectedNode setter.
        /// </summary>
        public delegate void SelectedNodeChangeHandle(object sender, ZwWpfEventArgs e);
        public event SelectedNodeChangeHandle SelectedNodeChangeEvent;


        /// <summary>
        /// 当前选中项
        /// </summary>
        private ListBoxItem m_SelectedItem = null;

        /// <summary>
        /// 上一个选中项
        /// </summary>
        private ListBoxItem m_OldSelectedItem = null;

        /// <summary>
        /// 消息中心
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        // 是否是新建命令
        private bool m_bIsNewCommand = false;

        // 新建菜单
        MenuItem m_newMenuItem = null;

        private Dictionary<string, string> m_DicCmdType = new Dictionary<string, string> ( StringComparer.OrdinalIgnoreCase );
        private List<string> m_controlType = new List<string> ();

        // 是否在重命名
        private bool m_bInRename = false;
        /// <summary>
        /// Gates the SelectedNode update in the left-button-up handler; OnMessage clears it while
        /// it reselects an item on behalf of another part of the editor, then sets it again.
        /// </summary>
        private bool m_bChangeNode = true;
        // 工具栏中的控件
        private List<ICuiControl> mToolbarControls = null;
        // 功能区中的控件
        private List<ICuiControl> mRibbonControls = null;



        /// <summary>
        /// 当前菜单组
        /// </summary>
        private string msCurrentMenuGroup = null;

        // 列表中显示的指令，按UID索引
        private Dictionary<string , MenuMacro> mDicMenuItem =
            new Dictionary<string , MenuMacro> ( StringComparer.OrdinalIgnoreCase );

        // 每个菜单组的，初始的cuiCommand
        private Dictionary<string, List<ICuiCommand>> mDicCmdGroup =
            new Dictionary<string, List<ICuiCommand>> ( StringComparer.OrdinalIgnoreCase );

        // 每个菜单组的用户指令
        private Dictionary<string, List<ICuiCommand>> mDicCustomCmd =
            new Dictionary<string, List<ICuiCommand>> ( StringComparer.OrdinalIgnoreCase );

        /// <summary>
        /// Set true by CUIMSG_TABSELCHANGED and false by CUIMSG_MENUCUST_LEAVING; while it is true,
        /// clicking an item broadcasts the selection but leaves SelectedNode unchanged.
        /// </summary>
        private bool m_bInCustom = false;


        /// <summary>
        /// Resolves through the parent window, so it stays null until InitData has stored
        /// mParentForm; every loader in this class stops early when it is null.
        /// </summary>
        internal DatabaseSet EditDatabaseSet
        {
            get
            {
                if ( mParentForm == null )
                    return null;

                return mParentForm.EditDatabaseSet;
            }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public UCCommand ()
        {
            // Must run first, because LoadImage, Init and the header assignments below all touch
            // elements that are created by the XAML.
            InitializeComponent ();

            LoadImage ();

            // Init wires the events and message subscriptions and loads the toolbar and ribbon
            // control lists, but no commands yet; InitData fills the list later.
            Init ();


            gvColName.Header = CuiResourceUtil.GetString ( "ID_CUI3461" );
            gvColsource.Header = CuiResourceUtil.GetString ( "ID_CUI4001" );

            // Applies the theme colours once at construction; callers can run updateStyle again
            // when the theme changes.
            updateStyle ();

        }

        /// <summary>
        /// 根据当前界面主题设置列表的颜色
        /// </summary>
        public void updateStyle ()
        {
            // Fallback colours, used only when Manager.GetManager returns null.
            Color listBkgColor = Color.FromRgb ( 66 , 75 , 86 );
            Color listBorderColor = Color.FromRgb ( 110 , 117 , 125 );
            Color listForeColor = Color.FromRgb ( 255 , 255 , 255 );
            Color itemHoverColor = Color.FromRgb ( 56 , 62 , 70 );
            Color itemBkgColor = Color.FromRgb ( 56 , 62 , 70 );
            Color itemSelColor = Color.FromRgb ( 56 , 62 , 70 );
            Color itemBorderSelColor = Color.FromRgb ( 110 , 117 , 125 );
            Color itemBorderHoverColor = Color.FromRgb ( 110 , 117 , 125 );

            Manager manager = Manager.GetManager ();
            if ( manager != null )
            {
                // Only the R, G and B channels are copied, so every brush built here is fully
                // opaque whatever alpha the theme colour carries.
                listBkgColor = Color.FromRgb ( manager.RibbonListCtrlBkgColor.R , manager.RibbonListCtrlBkgColor.G , manager.RibbonListCtrlBkgColor.B );
                listForeColor = Color.FromRgb ( manager.RibbonEditCtrlForgColor.R , manager.RibbonEditCtrlForgColor.G , manager.RibbonEditCtrlForgColor.B );
                listBorderColor = Color.FromRgb ( manager.RibbonListCtrlBorderColor.R , manager.RibbonListCtrlBorderColor.G , manager.RibbonListCtrlBorderColor.B );
                itemHoverColor = Color.FromRgb ( manager.RibbonListCtrlItemBkgHoverColor.R , manager.RibbonListCtrlItemBkgHoverColor.G , manager.RibbonListCtrlItemBkgHoverColor.B );
                itemBkgColor = Color.FromRgb ( manager.RibbonListCtrlItemBkgColor.R , manager.RibbonListCtrlItemBkgColor.G , manager.RibbonListCtrlItemBkgColor.B );
                itemSelColor = Color.FromRgb ( manager.RibbonListCtrlItemBkgSelectColor.R , manager.RibbonListCtrlItemBkgSelectColor.G , manager.RibbonListCtrlItemBkgSelectColor.B );
                itemBorderSelColor = Color.FromRgb ( manager.RibbonListCtrlItemBorderSelectColor.R , manager.RibbonListCtrlItemBorderSelectColor.G , manager.RibbonListCtrlItemBorderSelectColor.B );
                itemBorderHoverColor = Color.FromRgb ( manager.RibbonListCtrlItemBorderHoverColor.R , manager.RibbonListCtrlItemBorderHoverColor.G , manager.RibbonListCtrlItemBorderHoverColor.B );
            }

            // The same two brush instances are set directly on LstCommand and also stored as
            // resources below.
            Brush foreBrush = new SolidColorBrush ( listForeColor );
            Brush borderBrush = new SolidColorBrush ( listBorderColor );

            LstCommand.Foreground = foreBrush;
            LstCommand.BorderBrush = borderBrush;
            // Each brush is stored under a string key in LstCommand.Resources, so any style inside
            // the list that looks up one of these keys picks up the new brush.
            LstCommand.Resources["ListCtrlBkgBrush"] = new SolidColorBrush ( listBkgColor );
            LstCommand.Resources["ListCtrlForegBrush"] = foreBrush;
            LstCommand.Resources["ListCtrlBorderBrush"] = borderBrush;
            LstCommand.Resources["ListItemBkgHoverBrush"] = new SolidColorBrush ( itemHoverColor );
            LstCommand.Resources["ListItemBkgSelBrush"] = new SolidColorBrush ( itemSelColor );
            LstCommand.Resources["ListItemBkgBrush"] = new SolidColorBrush ( itemBkgColor );
            LstCommand.Resources["ListItemBorderHoverBrush"] = new SolidColorBrush ( itemBorderHoverColor );
            LstCommand.Resources["ListItemBorderSelBrush"] = new SolidColorBrush ( itemBorderSelColor );
        }


        /// <summary>
        /// 获取菜单宏组的里面的MenuMacro
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        private List<ICuiCommand> GetCommandList ( Database db , string sMacroGroupName )
        {
            // Returns null rather than an empty list when the database, its MenuGroup or its
            // MacroGroups container is missing; callers store that null in the dictionaries, and
            // every later reader checks for it.
            if ( db == null )
                return null;

            MenuGroup menugroup = db.MenuGroup;
            if ( menugroup == null )
                return null;

            CuiObjectContainer container = menugroup.MacroGroups;
            if ( container == null )
                return null;

            List<ICuiCommand> list = new List<ICuiCommand> ();

            for (int i = 0; i < container.ChildCount; i++ )
            {
                MacroGroup item = container[ i ] as MacroGroup;
                if ( item == null )
                    continue;

                // A null sMacroGroupName collects macros from every macro group, while a name
                // keeps only the group with that exact, case-sensitive name. For example, passing
                // "User" returns just the user group, so each mDicCustomCmd list is a subset of
                // the matching mDicCmdGroup list.
                if ( sMacroGroupName == null || ( sMacroGroupName != null && item.MacroGroupName == sMacroGroupName) )
                {
                    CuiObjectContainer macros = item.MenuMacros;
                    if ( macros == null )
                        continue;

                    // The foreach casts each child to MenuMacro, so every child of MenuMacros is
                    // expected to be a MenuMacro.
                    foreach ( MenuMacro macro in macros )
                    {
                        list.Add ( macro );

                    }
                }

               
            }

            return list;
        }

        private ZcUd.Database GetDataBasebyGroupName ( string sMGName )
        {
            // Returns null for a null or empty group name, or when no database set is available
            // yet; otherwise the lookup is left to the DatabaseSet indexer.
            if ( string.IsNullOrEmpty ( sMGName ) )
                return null;

            if ( EditDatabaseSet == null )
                return null;

            return EditDatabaseSet[sMGName];
        }

        private void LoadImage ()
        {
            // Loads the icon for the new-item button as a 16-pixel small image from the CUI
            // resources.
            ImageNewItem.Source = CuiResourceUtil.GetImageSource ( "ZWRC_CUINEWITEM" , EnumResourceType.SmallImage , 16 );
        }

        private void InitCmdType ()
        {
        }

        private void Init ()
        {
            // The button caption comes from a resource string and is left-aligned.
            CmdBtn.Content = CuiResourceUtil.GetString ( "ID_CUI3444" );
            CmdBtn.HorizontalContentAlignment = HorizontalAlignment.Left;

            InitCmdType ();

            // 新建按钮
            rNew.ToolTip = CuiResourceUtil.GetString ( "ID_CUI3451" );
            imgFind.ToolTip = CuiResourceUtil.GetString ( "ID_RB3453" );


            

            // Tooltips and captions throughout Init come from CuiResourceUtil string IDs, so they
            // follow the UI language.
            CmbCmd.ToolTip = CuiResourceUtil.GetString ( "ID_CUI3769" );


            // Single selection keeps one current item, which the rename, delete, duplicate and
            // drag handlers rely on.
            LstCommand.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            rNew.Click += BtnClick_NewCommand;

            // The types subscribed here must match the list in UnInit. Types that have no case in
            // OnMessage fall to its default branch and are ignored.
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_COMMANDLISTTEXTCHANGING );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_TABSEL_COMMAND );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_QDLG_CHANGE_COMOBOXSEL );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_LOAD_AND_SELECTED );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_UPDATE_CMDLIST_SEL );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_POSTLOADMENU );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_OPERATION_CHANGEGROUPLISTSEL );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_TABSELCHANGED );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_MENUCUST_LEAVING );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_TREEVIEW_SELCHANGED1 );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_RENEWICON );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_OPERATION_GROUPSWITCHINGONOFF );
            m_MsgCenter.SubscribeMsg ( this , MsgType.CUIMSG_CUIMAINWND_PREDELETE_TREENODE );
            m_MsgCenter.SubscribeMsg ( this , MsgType.WM_ECHO_CURRENT_ITEM );
            m_MsgCenter.SubscribeMsg ( this , MsgType.MSG_CUX_SORT_TYPE_TO_LIST );
            m_MsgCenter.SubscribeMsg ( this , MsgType.MSG_CUR_CUIX_TYPE_CHANGED );
            m_MsgCenter.SubscribeMsg ( this , MsgType.MSG_UTILES_CUIX_PART_LOAD );
            m_MsgCenter.SubscribeMsg ( this , MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE );


            // The italic resource text acts as a hint placeholder; GotFocus removes it and
            // LostFocus puts it back when the box is empty.
            TxtSearch.FontStyle = FontStyles.Italic;
            TxtSearch.Text = CuiResourceUtil.GetString ( "ID_CUI3735" );

            TxtSearch.GotFocus += TxtSearch_GotFocus;
            TxtSearch.LostFocus += TxtSearch_LostFocus;
            // Hooked before InitData runs, so the SelectedIndex assignments in InitData,
            // ResetCUIData, newCommand and OnMessage can rebuild the list through this handler.
            CmbCmd.SelectionChanged += CmbCmd_SelectionChanged;

            // 加载可用于指令列表的控件列表数据
            AddToolbarControls ();

            // 加载功能区中的控件列表数据
            AddRibbonControls ();
        }


        private void TxtSearch_GotFocus ( object sender , RoutedEventArgs e )
        {
            string sSearch = CuiResourceUtil.GetString ( "ID_CUI3735" );
            // The text is cleared only when it equals the placeholder, ignoring case and
            // surrounding spaces, so a search the user already typed is kept. The clear runs
            // before TextChanged is subscribed, so removing the placeholder does not filter the
            // list.
            if ( !string.IsNullOrEmpty ( sSearch ) && string.Compare ( sSearch.Trim () , TxtSearch.Text.Trim () , true ) == 0 )
            {
                // 清空原有的搜索内容
                TxtSearch.Text = string.Empty;
            }

            // 设置文本框中字体样式为正常样式
            TxtSearch.FontStyle = FontStyles.Normal;

            // 函数响应
            TxtSearch.TextChanged += TxtSearch_TextChanged;
        }


        private void TxtSearch_LostFocus ( object sender , RoutedEventArgs e )
        {
            // TextChanged is unsubscribed before the placeholder is restored; otherwise the
            // placeholder text would be used as a search term and would empty the list.
            TxtSearch.TextChanged -= TxtSearch_TextChanged;

            // Text that is empty after trimming is treated as no search, and the hint comes back
            // in italics.
            if ( string.IsNullOrEmpty ( TxtSearch.Text.Trim () ) )
            {
                TxtSearch.Text = CuiResourceUtil.GetString ( "ID_CUI3735" );

                // 设置文本框中字体样式为斜体
                TxtSearch.FontStyle = FontStyles.Italic;
            }


        }

        /// <summary>
        /// 取消消息订阅并清空列表
        /// </summary>
        public void UnInit ()
        {
            // Mirrors the subscriptions made in Init, one for each type.
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_COMMANDLISTTEXTCHANGING );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_TABSEL_COMMAND );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_QDLG_CHANGE_COMOBOXSEL );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_LOAD_AND_SELECTED );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_UPDATE_CMDLIST_SEL );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_POSTLOADMENU );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_OPERATION_CHANGEGROUPLISTSEL );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_TABSELCHANGED );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_MENUCUST_LEAVING );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_TREEVIEW_SELCHANGED1 );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_RENEWICON );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_OPERATION_GROUPSWITCHINGONOFF );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.CUIMSG_CUIMAINWND_PREDELETE_TREENODE );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.WM_ECHO_CURRENT_ITEM );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.MSG_CUX_SORT_TYPE_TO_LIST );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.MSG_CUR_CUIX_TYPE_CHANGED );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.MSG_UTILES_CUIX_PART_LOAD );
            m_MsgCenter.UnSubscribeMsg ( this , MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE );


            // Only the visible list and mDicMenuItem are emptied; the per-group dictionaries keep
            // their contents until InitData or ResetCUIData clears them.
            LstCommand.Items.Clear ();
            mDicMenuItem.Clear ();
        }

        /// <summary>
        /// Walks the dictionary in its own enumeration order and adds each group's commands through
        /// addCmdListData, which skips UIDs that are already listed.
        /// </summary>
        private void traversalCmdGroup ( Dictionary<string , List<ICuiCommand>> dicCmdGroup )
        {
            if ( dicCmdGroup.Values == null )
                return;

            foreach ( List<ICuiCommand> commandList in dicCmdGroup.Values )
            {
                if ( commandList == null )
                    continue;

                addCmdListData ( commandList );
            }
        }


        /// <summary>
        /// Adds each macro to both mDicMenuItem and LstCommand unless its UID is already present
        /// (compared without case), so a macro held in both the full group list and the "User" list
        /// is shown once. Because the foreach casts every entry to MenuMacro, these lists are
        /// expected to hold only MenuMacro objects.
        /// </summary>
        private void addCmdListData ( List<ICuiCommand> cuiCmdList)
        {
            if ( cuiCmdList == null )
                return;

            foreach ( MenuMacro item in cuiCmdList )
            {
                if ( item == null )
                    continue;

                // This UID check decides what "shown last" means for custom commands. Every "User"
                // macro loaded from the database is already added on the first pass over
                // mDicCmdGroup, so only macros made by newCommand, which go only into
                // mDicCustomCmd, are appended by the second pass.
                if ( mDicMenuItem.Keys.Contains ( item.UID ) )
                    continue;

                mDicMenuItem.Add ( item.UID , item );

                LstCommand.Items.Add ( item );
            }
        }

        /// <summary>
        /// Controls are added straight to the list, with no de-duplication and no entry in
        /// mDicMenuItem, so the search handler takes them from mToolbarControls and mRibbonControls
        /// again.
        /// </summary>
        private void addControlList ( List<ICuiControl> controlsList )
        {
            if ( controlsList == null )
                return;

            foreach ( ICuiControl control in controlsList )
            {
                if ( control == null )
                    continue;

                LstCommand.Items.Add ( control );
            }
        }

        // 修改选择项，导致类别项显示变化
        private void CmbCmd_SelectionChanged ( object sender , System.Windows.Controls.SelectionChangedEventArgs e )
        {
            // mDicMenuItem is cleared together with the list, so afterwards it holds exactly the
            // commands of the chosen category; TxtSearch_TextChanged then searches within that
            // set.
            LstCommand.Items.Clear ();
            mDicMenuItem.Clear ();

            CmbInfo info = CmbCmd.SelectedItem as CmbInfo;
            if ( info == null )
                return;

            // 类别：菜单宏组名对应的cuiCommand及用户自定义指令cuiCommand, 所有group的cuiCommand及用户自定义指令cuiCommand
            // 两个都显示
            switch ( info.mCmdType )
            {
                // Lists every group's commands, then any custom commands not yet shown.
                case EnumCmdType.OnlyAllCmd:
                    // mDic中所有键值对中value中cuiCommand数据的拼接
                    traversalCmdGroup ( mDicCmdGroup );
                    traversalCmdGroup ( mDicCustomCmd ); // 用户create的cuiCommand显示在最后
                    break;

                // Same as the previous category, followed by the toolbar controls and then the
                // ribbon controls.
                case EnumCmdType.AllCmdAndControl:
                    // mDic中所有键值对中value中cuiCommand数据的拼接
                    traversalCmdGroup ( mDicCmdGroup );
                    traversalCmdGroup ( mDicCustomCmd ); // 用户create的cuiCommand显示在最后

                    // 工具栏中的button控件
                    addControlList ( mToolbarControls );

                    // ribbon中的button控件
                    addControlList ( mRibbonControls );
                    break;

                // 类别：菜单宏组名对应的cuiCommand及用户自定义指令cuiCommand
                case EnumCmdType.MenuGroupCmd:
                    // A group entry filters by its own sMGName, not by msCurrentMenuGroup, so any
                    // loaded group can be shown on its own.
                    if ( info.sMGName == null )
                        return;

                    if ( mDicCmdGroup == null || !mDicCmdGroup.ContainsKey ( info.sMGName ) )
                        return;

                    List<ICuiCommand> lstMenuGroupCmd = mDicCmdGroup[info.sMGName];
                    if ( lstMenuGroupCmd == null )
                        break;

                    addCmdListData ( lstMenuGroupCmd );


                    // 用户自定义的cuiCommand数据
                    if ( mDicCustomCmd == null )
                        break;

                    // InitData and ResetCUIData always add a group key to mDicCmdGroup and
                    // mDicCustomCmd together, so the key checked in mDicCmdGroup above is expected
                    // to be present here as well.
                    List<ICuiCommand> lstCustomCmd = mDicCustomCmd[info.sMGName];
                    if ( lstCustomCmd == null || lstCustomCmd.Count <= 0 )
                        break;

                    addCmdListData ( lstCustomCmd );
                    break;

                // 类别：用户自定义指令cuiCommand
                case EnumCmdType.Custom:
                    // Ignores the entry's sMGName and walks the custom lists of every loaded
                    // group.
                    traversalCmdGroup ( mDicCustomCmd );
                    break;

                // 类别： ribbon中button指令
                case EnumCmdType.RibbonControl:
                    addControlList ( mRibbonControls );
                    break;

                // 类别： 工具栏中button指令
                case EnumCmdType.ToolBarControl:
                    addControlList ( mToolbarControls );
                    break;

                // Covers the menu categories (File through Legacy) and Any. The enum name is
                // compared, ignoring case, with each macro's Macro.type, and only within the
                // current menu group. For example, EnumCmdType.Draw gives "Draw", which matches a
                // macro whose type is "draw".
                default:
                    string sInfo = Enum.GetName ( typeof ( EnumCmdType ) , info.mCmdType );
                    if ( sInfo != null && msCurrentMenuGroup != null )
                    {
                        if ( mDicCmdGroup == null || !mDicCmdGroup.ContainsKey ( msCurrentMenuGroup ) )
                            return;

                        List<ICuiCommand> commandList = mDicCmdGroup[msCurrentMenuGroup];
                        if ( commandList == null )
                            break;

                        foreach ( MenuMacro item in commandList )
                        {
                            if ( item == null )
                                continue;

                            if ( item.Macro == null )
                                continue;

                            string sType = item.Macro.type;
                            if ( string.Compare ( sInfo , sType , true ) != 0 )
                                continue;

                            if ( mDicMenuItem.Keys.Contains ( item.UID ) )
                                continue;

                            mDicMenuItem.Add ( item.UID , item );

                            LstCommand.Items.Add ( item );
                        }
                    }
                    break;

            }
        }

        private void TxtSearch_TextChanged ( object sender , System.Windows.Controls.TextChangedEventArgs e )
        {
            // Only the visible list is cleared; mDicMenuItem keeps the commands of the current
            // category and is the source that is searched.
            LstCommand.Items.Clear ();

            CmbInfo info = CmbCmd.SelectedItem as CmbInfo;

            // 输入框字符为空，显示全部的指令
            if ( string.IsNullOrEmpty ( TxtSearch.Text ) )
            {
                // 查询
                foreach ( MenuMacro item in mDicMenuItem.Values )
                {
                    if ( item == null )
                        continue;

                    LstCommand.Items.Add ( item );
                }


                if ( info == null )
                    return;

                switch ( info.mCmdType )
                {
                    // Controls are added only for the three categories that include them; the
                    // other categories show commands only.
                    case EnumCmdType.AllCmdAndControl:
                        // 显示工具栏中的button控件
                        addControlList ( mToolbarControls );

                        // 显示ribbon中的button控件
                        addControlList ( mRibbonControls );
                        break;

                    case EnumCmdType.ToolBarControl:
                        addControlList ( mToolbarControls );
                        break;
                    case EnumCmdType.RibbonControl:
                        addControlList ( mRibbonControls );
                        break;
                    default:
                        break;
                }

                return;
            }


            // 输入框输入过字符
            foreach ( MenuMacro item in mDicMenuItem.Values )
            {
                if ( item == null )
                    continue;

                // 根据输入的内容，筛选cuiCommand信息如果输入内容包涵在PropCommandName中
                string sName = item.PropCommandName;
                if ( string.IsNullOrEmpty ( sName ) )
                    continue;

                sName = sName.ToUpper ();
                string sText = TxtSearch.Text.ToUpper ();

                if ( sName.Contains ( sText ) )
                    LstCommand.Items.Add ( item );
            }

            if ( info == null )
                return;


            List<ICuiControl> lstControls = null;

            // Collects the control lists that belong to the category, so they can be filtered by
            // ControlName in the same way as the commands.
            switch ( info.mCmdType )
            {
                // 所有group中的cuiCommand 及ribbon中的button指令
                case EnumCmdType.AllCmdAndControl:
                    if ( lstControls == null )
                        lstControls = new List<ICuiControl> ();

                    lstControls.AddRange ( mToolbarControls );
                    lstControls.AddRange ( mRibbonControls );
                    break;

                // 类别： 工具栏中button指令
                case EnumCmdType.ToolBarControl:
                    if ( lstControls == null )
                        lstControls = new List<ICuiControl> ();

                    lstControls.AddRange ( mToolbarControls );
                    break;

                // 类别： ribbon中button指令
                case EnumCmdType.RibbonControl:
                    if ( lstControls == null )
                        lstControls = new List<ICuiControl> ();

                    lstControls.AddRange ( mRibbonControls );
                    break;

                default:
                    break;
            }

            if ( lstControls == null )
                return;

            // Controls are filtered by ControlName with the same upper-cased substring test as the
            // commands.
            foreach ( ICuiControl item in lstControls )
            {
                if ( item == null )
                    continue;

                // 控件的名字
                string sName = item.ControlName;
                if ( string.IsNullOrEmpty ( sName ) )
                    continue;

                sName = sName.ToUpper ();
                string sText = TxtSearch.Text.ToUpper ();

                if ( sName.Contains ( sText ) )
                    LstCommand.Items.Add ( item );
            }
        }


        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitData ( CuiMainWnd pParent )
        {
            // Storing the parent is what makes EditDatabaseSet available to every later loader, so
            // this call has to come before the other data methods.
            mParentForm = pParent;

            // All three dictionaries are emptied first; if there is still no database set, the
            // control stays empty and msCurrentMenuGroup keeps its previous value.
            mDicMenuItem.Clear ();
            mDicCmdGroup.Clear ();
            mDicCustomCmd.Clear ();

            if ( EditDatabaseSet == null || EditDatabaseSet.NamedDicts == null )
                return;


            int i = 0;
            // key为菜单宏组名，value为数据
            foreach ( KeyValuePair<string , Database> item in EditDatabaseSet.NamedDicts )
            {
                if ( item.Key == null )
                    continue;

                if ( item.Value == null )
                    continue;

                Database db = item.Value;
                if ( db == null )
                    continue;

                // The counter rises only for entries that have a key and a database, so the first
                // such group becomes the current menu group, which newCommand and
                // GenerateNewCommandName use.
                i++;
                if ( i == 1 )
                    msCurrentMenuGroup = item.Key;

                // 菜单宏组的数据（菜单宏组名等）；MenuMacro 里面没有macroGroupName。
                mDicCmdGroup.Add ( item.Key , GetCommandList ( db , null ) );

                // 数据分开是为了可以当0号菜单组为当前菜单组页面时，用户自定义的cuiCommand时，可以分开操作。
                // key为菜单宏组名，
                mDicCustomCmd.Add ( item.Key , GetCommandList ( db , "User" ) );
            }

            // InitCmbInfo clears the combo items, which drops the selection, so setting index 0
            // raises SelectionChanged and fills the list unsorted from the new dictionaries.
            InitCmbInfo ();

            // 设置自定义用户UI界面的选择项数据过滤器
            CmbCmd.SelectedIndex = 0;

            // 加载 mDicCmdGroup 数据
            foreach ( List<ICuiCommand> commandList in mDicCmdGroup.Values )
            {
                if ( commandList == null )
                    continue;

                foreach ( MenuMacro item in commandList )
                {
                    if ( item == null )
                        continue;

                    if ( mDicMenuItem.Keys.Contains ( item.UID ) )
                        continue;

                    mDicMenuItem.Add ( item.UID , item );
                }
            }

            LstCommand.Items.Clear ();
            // The list is rebuilt sorted by PropCommandName with the default string comparer,
            // replacing the unsorted fill from the selection handler; macros with a null name sort
            // first.
            foreach ( KeyValuePair<string , MenuMacro> item in mDicMenuItem.OrderBy ( s => s.Value.PropCommandName ) )
            {
                LstCommand.Items.Add ( item.Value );
            }

        }

        /// <summary>
        /// Reloads commands either for one group or, when isAllGroup is true, for every group in
        /// the database set. msCurrentMenuGroup is set to sGroupName even when no group of that
        /// name exists. The combo entries are not rebuilt here.
        /// </summary>
        public void ResetCUIData ( string sGroupName,bool isAllGroup = false )
        {
            LstCommand.Items.Clear ();
            mDicMenuItem.Clear ();
            mDicCmdGroup.Clear ();
            mDicCustomCmd.Clear ();

            // 设置自定义用户UI界面的选择项数据过滤器
            CmbCmd.SelectedIndex = 0;

            if ( EditDatabaseSet == null || EditDatabaseSet.NamedDicts == null )
                return;

            if ( sGroupName == null )
                return;

            msCurrentMenuGroup = sGroupName;

            foreach ( KeyValuePair<string , Database> item in EditDatabaseSet.NamedDicts )
            {
                if ( item.Key == null )
                    continue;

                if ( item.Value == null )
                    continue;

                Database db = item.Value;
                if ( db == null )
                    continue;

                // The group name is matched with ==, which is case-sensitive. Once the named group
                // is found the loop stops, so in single-group mode the dictionaries hold at most
                // one key.
                if ( !isAllGroup && sGroupName == item.Key )
                {
                    mDicCmdGroup.Add ( item.Key , GetCommandList ( db , null ) );
                    mDicCustomCmd.Add ( item.Key , GetCommandList ( db , "User" ) );

                    break;
                }

                // In all-group mode every group is loaded and sGroupName only sets which group
                // counts as current.
                if ( isAllGroup )
                {
                    // key为菜单宏组名，value为数据
                    mDicCmdGroup.Add ( item.Key , GetCommandList ( db , null ) );

                    mDicCustomCmd.Add ( item.Key , GetCommandList ( db , "User" ) );
                }
                
                
            }


            // 加载 mDicCmdGroup 数据
            // LstCommand 数据
            foreach ( List<ICuiCommand> commandList in mDicCmdGroup.Values )
            {
                if ( commandList == null )
                    continue;

                foreach ( MenuMacro item in commandList )
                {
                    if ( item == null )
                        continue;

                    if ( mDicMenuItem.Keys.Contains ( item.UID ) )
                        continue;

                    mDicMenuItem.Add ( item.UID , item );
                }
            }

            // As in InitData, the visible list ends up sorted by PropCommandName.
            foreach ( KeyValuePair<string , MenuMacro> item in mDicMenuItem.OrderBy ( s => s.Value.PropCommandName ) )
            {
                LstCommand.Items.Add ( item.Value );
            }
        }

        /// <summary>
        /// 将工具栏控件存入 mToolbarControls
        /// </summary>
        private void AddToolbarControls ()
        {
            // The previous list is cleared before the field is replaced with the list returned by
            // CuiControlElement.
            if ( mToolbarControls != null )
                mToolbarControls.Clear ();

            mToolbarControls = CuiControlElement.GetToolbarCtrlElem ();
        }


        /// <summary>
        /// 将功能区控件存入 mRibbonControls
        /// </summary>
        private void AddRibbonControls ()
        {
            // Same pattern as for the toolbar: clear the old list, then take the new one from
            // CuiControlElement.
            if ( mRibbonControls != null )
                mRibbonControls.Clear ();

            mRibbonControls = CuiControlElement.GetRibbonCtrlElem ();
        }


        private void Item_PreviewMouseLeftButtonDown ( object sender , MouseButtonEventArgs e )
        {

        }

        /// <summary>
        /// Keeps the current and the previous selected containers; the drag, F2 and rename logic
        /// read m_SelectedItem.
        /// </summary>
        private void Item_Selected ( object sender , RoutedEventArgs e )
        {
            // 记录上一次所选中的项
            m_OldSelectedItem = m_SelectedItem;
            // 记录本次点击所选中的项
            m_SelectedItem = sender as ListBoxItem;
        }

        private void Item_PreviewMouseMove ( object sender , MouseEventArgs e )
        {
            // A drag starts from the stored selected container, not from the item under the mouse,
            // and only once an item has been selected.
            if ( m_SelectedItem == null || m_SelectedItem.Content == null )
                return;

            EditBox eb = ZwWpfHelp.FindVisualChild<EditBox> ( m_SelectedItem );
            if ( eb == null )
                return;

            // No drag starts while the item's EditBox is editing, so mouse moves during an
            // in-place rename select text instead.
            if ( eb.IsEditing )
                return;

            if ( e.LeftButton == MouseButtonState.Pressed )
            {
                DataObject obj = new DataObject ();
                // The list content travels under one format for any CUI object. A MenuMacro also
                // travels as its hash code while the macro itself is placed on the shared
                // CmdDraghelper, so a drop target can match the two.
                obj.SetData ( "ZcUd.CuiObject_DRAG" , m_SelectedItem.Content );

                CmdDraghelper draghelper = CmdDraghelper.GetDraghelper ();
                MenuMacro macro = m_SelectedItem.Content as MenuMacro;
                if ( draghelper != null && macro != null )
                {
                    int nHashCode = macro.GetHashCode ();
                    obj.SetData ( "CUI_COMMAND_DRAG" , nHashCode );

                    draghelper.DragMenuMacro = macro;
                }

                // DoDragDrop in WPF blocks until the drop ends, and only the Copy effect is
                // offered, so the item is not removed from the list.
                DragDrop.DoDragDrop ( m_SelectedItem , obj , DragDropEffects.Copy );

            }
        }

        private void ListBoxItem_Loaded ( object sender , RoutedEventArgs e )
        {
            // Wires the per-item handlers when a container loads. Loaded can fire again for the
            // same container, so every handler is removed before it is added, which keeps each one
            // attached only once.
            ListBoxItem lbi = sender as ListBoxItem;
            if ( lbi == null )
                return;

            if ( lbi.Content == null )
                return;

            bool bIsCustome = false;

            // 只有自定指令才可以进行rename和delete的操作
            MenuMacro macro = lbi.Content as MenuMacro;
            // Only custom macros get the Delete-key handler below; rename through F2 is wired for
            // every item.
            if ( macro != null && macro.isCustomMenuMacro )
                bIsCustome = true;

            // 分辨是否为New一条command数据--是否是新建命令
            if ( m_bIsNewCommand )
            {
                m_OldSelectedItem = m_SelectedItem;
                m_SelectedItem = lbi;
                m_bIsNewCommand = false;
                renameCommand ( lbi );
            }

            lbi.KeyUp -= UCCommand_KeyUp;
            lbi.KeyDown -= newItem_KeyDown;
            lbi.MouseRightButtonUp -= UCCommandItem_MouseRightButtonUp;
            lbi.PreviewMouseLeftButtonUp -= newItem_PreviewMouseLeftButtonUp;
            lbi.ContextMenuClosing -= newItem_ContextMenuClosing;


            if ( bIsCustome )
                lbi.KeyUp += UCCommand_KeyUp; 

            lbi.KeyDown += newItem_KeyDown;
            lbi.MouseRightButtonUp += UCCommandItem_MouseRightButtonUp;
            lbi.PreviewMouseLeftButtonUp += newItem_PreviewMouseLeftButtonUp;

            // 在上下文关闭最后发生，以使用户可以查询附加UI元素的状态。
            // Raised when the Popup state switches from IsOpen = true to IsOpen = false.
            lbi.ContextMenuClosing += newItem_ContextMenuClosing;

        }


        /// <summary>
        /// Builds a new context menu on every right-button release and attaches it to the item;
        /// newItem_ContextMenuClosing removes it again. Content that is not a CuiObject gets no
        /// menu.
        /// </summary>
        private void UCCommandItem_MouseRightButtonUp ( object sender , MouseButtonEventArgs e )
        {
            ListBoxItem lbi = sender as ListBoxItem;
            if ( lbi == null )
                return;

            if ( lbi.Content == null )
                return;

            bool bIsCustome = false;
            bool bIsControl = false;

            CuiObject obj = lbi.Content as CuiObject;
            if ( obj == null )
                return;

            if ( obj is MenuMacro )
            {
                MenuMacro macro = obj as MenuMacro;
                if ( macro != null && macro.isCustomMenuMacro )
                    bIsCustome = true;
            }
            else if ( obj is ICuiControl )
            {
                bIsControl = true;
            }

            // New, the separator and Copy are always present. Rename and Duplicate are added for
            // anything that is not a control, and Delete only for custom macros. Each item's
            // enabled state is read from its command's IsDisable when the menu is built, and each
            // command receives the ListBoxItem as its parameter.
            ContextMenu cm = new ContextMenu ();
            // 1.新建命令
            CmdNewMenuMacroMenuCmd newMenuMacroCmd = new CmdNewMenuMacroMenuCmd ( this );
            ZwListCommandContextMenuCommand newMenuCommand = new ZwListCommandContextMenuCommand ( newMenuMacroCmd );
            MenuItem menuItem_new = new MenuItem ();
            menuItem_new.CommandParameter = lbi;
            menuItem_new.Command = newMenuCommand;
            menuItem_new.IsEnabled = !newMenuMacroCmd.IsDisable;
            menuItem_new.Header = newMenuMacroCmd.Header;
            cm.Items.Add ( menuItem_new );

            // 分割线
            cm.Items.Add ( new Separator () );

            // 重命名
            if ( !bIsControl )
            {
                CmdRenameMenuCommand renameCmd = new CmdRenameMenuCommand ( this );
                ZwListCommandContextMenuCommand renameMenuCommand = new ZwListCommandContextMenuCommand ( renameCmd );
                MenuItem menuitem = new MenuItem ();
                menuitem.CommandParameter = lbi;
                menuitem.Command = renameMenuCommand;
                menuitem.IsEnabled = !renameCmd.IsDisable;
                menuitem.Header = renameCmd.Header;

                cm.Items.Add ( menuitem );
            }

            //删除指令
            if ( bIsCustome )
            {
                CmdDeleteMenuCommand deleMacroCmd = new CmdDeleteMenuCommand ( this );
                ZwListCommandContextMenuCommand cmdDeleMacro = new ZwListCommandContextMenuCommand ( deleMacroCmd );
                MenuItem deleMacroItem = new MenuItem ();
                deleMacroItem.CommandParameter = lbi;
                deleMacroItem.Command = cmdDeleMacro;
                deleMacroItem.IsEnabled = !deleMacroCmd.IsDisable;
                deleMacroItem.Header = deleMacroCmd.Header;

                cm.Items.Add ( deleMacroItem );
            }

            // 复制
            CmdCopyMenuCommand copyMacroCmd = new CmdCopyMenuCommand ();
            ZwListCommandContextMenuCommand cmdCopyMacro = new ZwListCommandContextMenuCommand ( copyMacroCmd );
            MenuItem copyMacroItem = new MenuItem ();
            copyMacroItem.CommandParameter = lbi;
            copyMacroItem.Command = cmdCopyMacro;
            copyMacroItem.IsEnabled = !copyMacroCmd.IsDisable;
            copyMacroItem.Header = copyMacroCmd.Header;
            cm.Items.Add ( copyMacroItem );

            // 复制指令
            if ( !bIsControl )
            {
                CmdDuplicateMenuCommand copyWithMacroPasteCmd = new CmdDuplicateMenuCommand ( this );
                ZwListCommandContextMenuCommand cmdCopyWithMacroPaste = new ZwListCommandContextMenuCommand ( copyWithMacroPasteCmd );
                MenuItem copyWithMacroPasteItem = new MenuItem ();

                copyWithMacroPasteItem.CommandParameter = lbi;
                copyWithMacroPasteItem.Command = cmdCopyWithMacroPaste;
                copyWithMacroPasteItem.IsEnabled = !copyWithMacroPasteCmd.IsDisable;
                copyWithMacroPasteItem.Header = copyWithMacroPasteCmd.Header;

                cm.Items.Add ( copyWithMacroPasteItem );
            }
             
            lbi.ContextMenu = cm;
        }

        private void newItem_PreviewMouseLeftButtonUp ( object sender , MouseButtonEventArgs e )
        {
            // 响应消息
            m_SelectedItem = sender as ListBoxItem;
            // SelectedNode is taken from LstCommand.SelectedItem rather than from the clicked
            // container. It is skipped while the customize tab is active or while OnMessage is
            // reselecting an item.
            if ( !m_bInCustom && m_bChangeNode )
                SelectedNode = LstCommand.SelectedItem;

            if ( m_SelectedItem != null )
            {
                // The selection is broadcast with this control as both sender and lParam, even
                // when SelectedNode was not updated.
                m_MsgCenter.SendMessage ( this , null , MsgType.CUIMSG_NEWITEM_SELECTED , m_SelectedItem.Content , this );
            }
        }

        /// <summary>
        /// 右键菜单关闭时清除控件的右键菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newItem_ContextMenuClosing ( object sender , ContextMenuEventArgs e )
        {
            ( sender as ListBoxItem ).ContextMenu = null;
        }

        /// <summary>
        /// 按F2时对选中的 ListBoxItem 进行重命名
        /// </summary>
        private void newItem_KeyDown ( object sender , KeyEventArgs e )
        {
            // F2 starts an in-place rename only when the key event comes from the container that
            // is already recorded as selected.
            ListBoxItem lbi = null;
            if ( sender is ListBoxItem)
                lbi = sender as ListBoxItem;

            if ( lbi != null && lbi == m_SelectedItem && e.Key == Key.F2 )
            {
                EditBox eb = ZwWpfHelp.FindVisualChild<EditBox> ( lbi );
                // The EditBox found in the item template is used without a null check, so every
                // item template is expected to contain one. m_bInRename stays true until
                // OnTextBlockEdit clears it.
                eb.IsEditing = true;
                m_bInRename = true;
            }
        }

        private void UCCommand_KeyUp ( object sender , KeyEventArgs e )
        {
            // This handler is attached only to custom macros, so Delete removes nothing else.
            ListBoxItem lbi = sender as ListBoxItem;
            if ( lbi == null )
                return;

            // Delete is ignored while renaming, so pressing it inside the edit box edits the text
            // instead of removing the command. Handled stops the key from reaching the list as
            // well.
            if ( e.Key == Key.Delete && !m_bInRename )
            {
                CmdDeleteMenuCommand delCmd = new CmdDeleteMenuCommand ( this );
                delCmd.Execute ( lbi );

                e.Handled = true;
            }
        }

        private void BtnClick_NewCommand ( object sender , RoutedEventArgs e )
        {
            // The toolbar button passes no list item; newCommand works from msCurrentMenuGroup
            // only.
            newCommand ( null );
        }

        /// <summary>
        /// 编辑框结束编辑后更新指令名称
        /// </summary>
        public override void OnTextBlockEdit ( object sender , object mParent )
        {
            // The parent is expected to be a ListViewItem whose content is the command being
            // renamed; any early return here leaves m_bInRename set.
            if ( sender == null )
                return;

            if ( mParent == null )
                return;

            TextBox tb = sender as TextBox;
            ListViewItem listViewItem = mParent as ListViewItem;
            if ( tb == null )
                return;

            if ( listViewItem == null )
                return;

            if ( listViewItem.Content == null )
                return;

            // 设置小部件的数据
            ICuiCommand cmd = listViewItem.Content as ICuiCommand;
            if ( cmd != null )
            {
                // The edited text is stored as given, with no trimming or empty check. For a
                // MenuMacro, its Macro is marked modified as well.
                cmd.CommandLocalName = tb.Text;
                MenuMacro macro = cmd as MenuMacro;
                if ( macro != null )
                {
                    if ( macro.Macro != null )
                    {
                        macro.Macro.ChangeModifiedRev ( true );
                    }
                }
            }

            // Ending the rename lets the Delete key work again.
            m_bInRename = false;


            // Both messages are sent even when the content was not an ICuiCommand, in which case a
            // null command is passed.
            m_MsgCenter.SendMessage ( null , null , MsgType.CUIMSG_LISTBOX_UPDATENODENAME , cmd , null );

            // 修改界面属性的显示
            m_MsgCenter.SendMessage ( null , null , MsgType.CUIMSG_UPDATE_CUSCOMMAND , cmd , null );
        }


        /// <summary>
        /// Name the new menu macro name as the user creates a new command.
        /// </summary>
        /// <returns></returns>
        private string GenerateNewCommandName ()
        {


            // The resource string is a format taking the index as its argument. Starting at 1, the
            // index goes up while the current group's custom list already holds that name
            // (case-insensitive). For example, with names for 1 and 2 taken, the result uses 3;
            // with only 2 taken, it uses 1.
            string sFormat = CuiResourceUtil.GetString ( "ID_CUI3734" );
            int nIndex = 1;

            // Null is returned when the current group has no custom list, and newCommand stores
            // that null as the new macro's name.
            if ( mDicCustomCmd == null )
                return null;

            if ( !mDicCustomCmd.ContainsKey ( msCurrentMenuGroup ) )
                return null;

            List<ICuiCommand> commandList = mDicCustomCmd[msCurrentMenuGroup];
            if ( commandList == null )
                return null;

            if ( commandList.Find ( ( s => { return string.Compare ( s.CommandLocalName , string.Format ( sFormat , nIndex ) , true ) == 0; } ) ) != null )
            {
                nIndex++;
                while ( commandList.Find ( s => { return string.Compare ( s.CommandLocalName , string.Format ( sFormat , nIndex ) , true ) == 0; } ) != null )
                {
                    nIndex++;
                }
            }

            return string.Format ( sFormat , nIndex );
        }

        /// <summary>
        /// 删除所选的指令
        /// </summary>
        public bool deleteCommand ( object listItem )
        {
            // Removes a macro from its database, from the per-group lists, from the visible list
            // and from mDicMenuItem, then moves focus to a nearby item and marks the database
            // modified.
            if ( listItem == null || !( listItem is ListBoxItem ))
                return false;


            ListBoxItem lbi = listItem as ListBoxItem;
            if ( lbi == null )
                return false;

            if ( lbi.Content == null )
                return false;

            MenuMacro macro = lbi.Content as MenuMacro;
            if ( macro == null )
                return false;


            MacroGroup group = macro.MacroGroup;
            if ( group == null )
                return false;

            Database db = macro.Database;
            if ( db == null )
                return false;



            // The macro group is looked up again by name in the macro's database; when none is
            // found, the macro's own MacroGroup is used.
            group = db.GetMacroGroup ( group.MacroGroupName );
            if ( group == null )
                group = macro.MacroGroup;

            group.RemoveMenuMacro ( macro );

            // The same macro instance can sit in its group's full list and in its "User" list, so
            // it is removed from every list in both dictionaries; ?. skips the null lists
            // GetCommandList may have stored.
            foreach ( List<ICuiCommand> commandList in mDicCmdGroup.Values.Concat ( mDicCustomCmd.Values ) )
                commandList?.Remove ( macro );

            //从ListBox控件中移除元素
            int nIndex = LstCommand.Items.IndexOf ( macro );
            // A macro that is not currently shown gives -1 here; nothing is removed from the list
            // and the focus step is skipped.
            if ( nIndex >= 0 )
                LstCommand.Items.RemoveAt ( nIndex );

            // Focus moves to the item that took the removed slot, or to the new last item. For
            // example, removing index 4 from five items leaves four, so index 3 gets focus;
            // removing the only item leaves -1 and nothing is focused.
            if ( nIndex >= LstCommand.Items.Count )
                nIndex = LstCommand.Items.Count - 1;

            // 将焦点设置到下一个command
            // 设置滚动条的位置
            if ( nIndex >= 0 )
            {
                // ContainerFromIndex can return null for an item with no generated container,
                // hence the ?. before Focus.
                ListBoxItem tmp = LstCommand.ItemContainerGenerator.ContainerFromIndex ( nIndex ) as ListBoxItem;
                tmp?.Focus ();
                LstCommand.ScrollIntoView ( LstCommand.Items[nIndex] );
            }

            // 从ListBox数据源中移除元素
            mDicMenuItem.Remove ( macro.UID );


            // 标记文件为修改
            db.Modified = true;

            // Other views are told about the removal through CUIMSG_UPDATE_CUSCOMMAND with the
            // deleted macro.
            SendMessage ( null , null , MsgType.CUIMSG_UPDATE_CUSCOMMAND , macro , null );

            return true;
        }

        /// <summary>
        /// 创建一个新指令
        /// </summary>
        public bool newCommand ( object listItem )
        {
            // 获取database
            Database db = GetDataBasebyGroupName ( msCurrentMenuGroup ); // msCurrentMenuGroup可以理解为菜单宏组名
            // The new command is created in the database of the current menu group, which InitData
            // or ResetCUIData set.
            if ( db == null )
                return false;

            // 获取MenuGroup
            MenuGroup menuGroup = db.MenuGroup;
            if ( menuGroup == null )
                return false;

            // 新建一条指令
            MenuMacro macro = menuGroup.NewCustomMenuMacro ();
            // The MenuGroup creates the custom macro; this method then names it and records it in
            // this control's dictionaries and list.
            if ( macro == null )
                return false;

            // Generate new command name.
            macro.PropCommandName = GenerateNewCommandName ();

            // 添加指令数据到集合
            if ( mDicCustomCmd == null )
                return false;

            if ( !mDicCustomCmd.ContainsKey ( msCurrentMenuGroup ) )
                return false;

            // 获取菜单组(菜单宏组 例：checkin checkin_context scr3d等)
            List<ICuiCommand> commandList = mDicCustomCmd[msCurrentMenuGroup];
            // A null custom list is replaced by a new one and stored back under the group key.
            if ( commandList == null )
                commandList = new List<ICuiCommand> ();

            commandList.Add ( macro );
            mDicCustomCmd[msCurrentMenuGroup] = commandList;

            if ( !mDicCustomCmd.ContainsKey ( msCurrentMenuGroup ) )
                mDicCustomCmd.Add ( msCurrentMenuGroup , commandList );


            // If the new UID is already listed, the method returns false without adding the macro
            // to the list.
            if ( mDicMenuItem.ContainsKey ( macro.UID ) )
                return false;

            // push一条指令数据到指令列表（ListBox）
            LstCommand.Items.Add ( macro );
            mDicMenuItem.Add ( macro.UID , macro );


            // 设置选项和所有下拉框选项为当前菜单组所选项
            CmbCmd.SelectedIndex = 0;
            LstCommand.SelectedItem = macro;


            // The new macro becomes SelectedNode directly, whatever the customize-tab state.
            SelectedNode = LstCommand.SelectedItem;

            // 设置滚动条的位置
            LstCommand.ScrollIntoView ( LstCommand.SelectedItem );

            // 用来强制设置用户对选择项进行重命名操作
            // Flag: 是否是新建命令
            m_bIsNewCommand = true;


            // CUI database modified and mark it modified.
            db.Modified = true;

            // The new macro is broadcast the same way as a delete or a duplicate.
            SendMessage ( null , null , MsgType.CUIMSG_UPDATE_CUSCOMMAND , macro , null );

            return true;
        }

        public bool renameCommand ( object listItem )
        {
            if ( listItem == null || !(       listItem is ListBoxItem       ))
                return false;

            ListBoxItem lbi = listItem as ListBoxItem;
            if ( lbi == null )
                return false;

            // As with F2, the EditBox is expected in the item template and is used without a null
            // check.
            EditBox eb = ZwWpfHelp.FindVisualChild<EditBox> ( lbi );

            eb.IsEditing = true;
            m_bInRename = true;

            // The selection is broadcast with a null sender, unlike the mouse handler, which
            // passes this control.
            m_MsgCenter.SendMessage ( null , null , MsgType.CUIMSG_NEWITEM_SELECTED , lbi.Content , null );
            return true;
        }

        /// <summary>
        /// Copies the macro into the same macro group under a new UID, adds the copy to every
        /// command list that already holds the original so it appears in the same categories, and
        /// selects it.
        /// </summary>
        public bool duplicateCommand ( object listItem )
        {
            if ( listItem == null || !( listItem is ListBoxItem ))
                return false;

            ListBoxItem lbi = listItem as ListBoxItem;
            if ( lbi == null )
                return false;

            if ( lbi.Content == null )
                return false;

            MenuMacro copyMacro = lbi.Content as MenuMacro;
            if ( copyMacro == null )
                return false;

            // The original is recorded as the shared copy node before any of the checks below.
            CuiUCHelp.mCopyNode = copyMacro;

            MacroGroup group = copyMacro.MacroGroup;
            if ( group == null )
                return false;

            Database db = copyMacro.Database;
            if ( db == null )
                return false;



            // As in deleteCommand, the group is looked up again by name in the macro's database,
            // falling back to the macro's own group.
            group = db.GetMacroGroup ( group.MacroGroupName );
            if ( group == null )
                group = copyMacro.MacroGroup;

            if ( group.canInsertCuiObject ( copyMacro , true ) )
            {
                
                // The clone is made against the original's own database.
                CuiObject cloneObj = copyMacro.clone ( copyMacro.Database );
                if ( cloneObj == null && !(cloneObj is MenuMacro))
                    return false;


                MenuMacro clonedMacro = cloneObj as MenuMacro;
                // A clone that is not a MenuMacro ends the duplicate with false.
                if ( clonedMacro == null )
                    return false;

                // The new UID is a fixed prefix plus the text returned by CuiRandom.GetRandom.
                clonedMacro.UID = 
                    "ID_MM_181_" + 
                    CuiRandom.GetRandom ( 5 , true );

                // UID随机数重复
                if ( mDicMenuItem.ContainsKey ( clonedMacro.UID ) )
                    return false;

                // The clone is added to the model group first, then to each list that holds the
                // original, whether a full group list, a "User" list, or both.
                group.MenuMacros.add ( clonedMacro );
                foreach ( List<ICuiCommand> commandList in mDicCmdGroup.Values.Concat ( mDicCustomCmd.Values ) )
                    if ( commandList != null && commandList.Contains ( copyMacro ) )
                        commandList.Add ( clonedMacro );

                // 将新增数据push
                LstCommand.Items.Add ( clonedMacro );
                mDicMenuItem.Add ( clonedMacro.UID , clonedMacro );

                // 设置选中的命令显示当前的selecteditem
                LstCommand.SelectedItem = clonedMacro;
                // The copy becomes SelectedNode and is scrolled into view, as in newCommand, but
                // no rename is forced.
                SelectedNode = LstCommand.SelectedItem;


                // 滚动条位置为新增的命令
                LstCommand.ScrollIntoView ( LstCommand.SelectedItem );

                db.Modified = true;

                SendMessage ( null , null , MsgType.CUIMSG_UPDATE_CUSCOMMAND , clonedMacro , null );
                return true;
            }
            return false;
        }

        #region IZwMsg 成员
        /// <summary>
        /// Forwards to the shared message center, so a message sent from here reaches every
        /// subscriber of that type.
        /// </summary>
        public void SendMessage ( object sender , object oTarget , MsgType nId , object wParam , object lParam )
        {
            m_MsgCenter.SendMessage ( sender , oTarget , nId , wParam , lParam );
        }

        public void PostMessage ( object sender , object oTarget , MsgType nId , object wParam , object lParam )
        {
            m_MsgCenter.PostMessage ( sender , oTarget , nId , wParam , lParam );
        }

        /// <summary>
        /// Dispatches the message types subscribed in Init. Several of them reload the data through
        /// ResetCUIData, and others change only the selection or the text and icon of an item
        /// already shown.
        /// </summary>
        public void OnMessage ( MsgType nId , object wParam , object lParam )
        {
            switch ( nId )
            {
                case MsgType.CUIMSG_TABSEL_COMMAND: // 选中指令
                case MsgType.CUIMSG_TREEVIEW_SELCHANGED1:
                case MsgType.WM_ECHO_CURRENT_ITEM:
                    {
                        // The command's CommandMenuMacroID is matched against the UID keys of
                        // mDicMenuItem, ignoring case.
                        if ( wParam == null || !( wParam is ICuiCommand ) )
                            return;


                        // 查找数据，设置wParam中的传递的数据选中项
                        ICuiCommand cmd = wParam as ICuiCommand;
                        if ( cmd == null )
                            return;

                        string sId = cmd.CommandMenuMacroID;
                        if ( sId == null )
                            return;
                        // 重置CustomCommand下拉框中的选择项
                        m_bChangeNode = false;

                        // Resetting the combo to its first entry rebuilds the list with every
                        // command, if the index actually changes, so the target macro can be
                        // found; m_bChangeNode is cleared around this work.
                        CmbCmd.SelectedIndex = 0;

                        if ( mDicMenuItem.Keys.Contains ( sId ) )
                        {
                            MenuMacro macro = mDicMenuItem[sId];
                            if ( macro != null )
                            {
                                LstCommand.ScrollIntoView ( macro );
                                LstCommand.SelectedItem = macro;
                            }
                        }
                        m_bChangeNode = true;
                    }
                    break;

                case MsgType.CUIMSG_LOAD_AND_SELECTED: // 选择
                    {
                        // Searches for the next command whose CommandLocalName contains the text,
                        // case-sensitively, and wraps around. For example, with ten items and
                        // index 3 selected, it checks 4 to 9 and then 0 to 3. With nothing
                        // selected, the start is 0 and the second pass is empty.
                        int i = LstCommand.SelectedIndex + 1;
                        int j = i;
                        bool isFind = false;

                        for ( ; i < LstCommand.Items.Count; i++)
                        {
                            ICuiCommand item = LstCommand.Items[i] as ICuiCommand;
                            if ( item == null )
                                continue;

                            string text = item.CommandLocalName;
                            if ( text != null && text.Contains ( wParam.ToString () ) )
                            {
                                LstCommand.SelectedIndex = i;
                                LstCommand.ScrollIntoView ( LstCommand.SelectedItem );
                                isFind = true;
                                break;
                            }
                        }

                        i = 0;

                        if ( isFind )
                            return;

                        // The wrapped pass selects a match but does not scroll to it.
                        for ( ; i < j; i++)
                        {
                            ICuiCommand item = LstCommand.Items[i] as ICuiCommand;
                            if ( item == null )
                                continue;

                            string text = item.CommandLocalName;
                            if ( text != null && text.Contains ( wParam.ToString () ) )
                            {
                                LstCommand.SelectedIndex = i;
                                isFind = true;
                                return;
                            }
                        }
                    }
                    break;

                // 将指令编辑后的名称显示到指令列表中
                case MsgType.CUIMSG_UPDATE_CMDLIST_SEL:
                    {
                        if ( wParam == null || !(wParam is ICuiCommand) )
                            break;

                        ICuiCommand cmd = wParam as ICuiCommand;

                        // The command is found by case-insensitive CommandMenuMacroID, and only
                        // its displayed text is updated. Nothing happens when the item has no
                        // container yet.
                        ICuiCommand commandItem = LstCommand.Items.OfType<ICuiCommand> ().FirstOrDefault ( s => string.Compare ( cmd.CommandMenuMacroID, s.CommandMenuMacroID, true ) == 0 );
                        if ( commandItem == null )
                            break;

                        ListBoxItem listItem = LstCommand.ItemContainerGenerator.ContainerFromItem ( commandItem ) as ListBoxItem;
                        if ( listItem == null )
                            break;

                        EditBox eb = ZwWpfHelp.FindVisualChild<EditBox> ( listItem );
                        if ( eb == null ||eb.TextBlockEdit == null)
                            break;

                        eb.TextBlockEdit.Text = commandItem.CommandLocalName;
                    }
                    break;

                // 加载了新的菜单组
                case MsgType.CUIMSG_POSTLOADMENU:
                case MsgType.MSG_UTILES_CUIX_PART_LOAD:
                    {
                        // wParam is only checked to be a string. The group name comes from lParam,
                        // that one group is reloaded, and a combo entry is added for it.
                        if ( wParam == null || lParam == null )
                            break;

                        if ( !( wParam is string ) )
                            break;

                        string sGroupName = lParam as string;
                        if ( sGroupName == null )
                            break;

                        ResetCUIData ( sGroupName , false );
                        InsertCmbInfo ( sGroupName );
                    }
                    break;

                // 切换菜单组
                case MsgType.CUIMSG_OPERATION_CHANGEGROUPLISTSEL:
                case MsgType.MSG_CUX_SORT_TYPE_TO_LIST:
                    {
                        string sGroupName = wParam as string;
                        // lParam must be an int: 0 reloads every group, and any other value
                        // reloads only the named group.
                        if ( sGroupName == null || lParam == null || !( lParam is int ) )
                            break;

                        if ( Convert.ToInt32 ( lParam ) == 0 )
                            ResetCUIData ( sGroupName , true );
                        else
                            ResetCUIData ( sGroupName , false );
                    }
                    break;

                // 加载或卸载了局部CUIX：按原来的菜单组（一组或全部）重新加载
                case MsgType.MSG_CUR_CUIX_TYPE_CHANGED:
                    // More than one loaded group means all-group mode was in use. For example,
                    // three groups reload all groups, while one group reloads only
                    // msCurrentMenuGroup.
                    ResetCUIData ( msCurrentMenuGroup , mDicCmdGroup.Count > 1 );
                    break;

                case MsgType.CUIMSG_TABSELCHANGED: // 进入指令自定义的选项卡
                    m_bInCustom = true;
                    break;
                case MsgType.CUIMSG_MENUCUST_LEAVING: // 进入自定义以外的选项卡
                    m_bInCustom = false;
                    break;

                // 强制刷新指令的图标
                case MsgType.CUIMSG_RENEWICON:
                case MsgType.ID_MSG_UPDATEMENU_COMMAND_POPUPRANDSMALLIMAGE:
                    {
                        if ( wParam == null || !( wParam is ICuiCommand ) )
                            break;

                        ICuiCommand cmd = wParam as ICuiCommand;
                        if ( cmd == null )
                            break;

                        // Only an item whose container exists and holds an Image can be refreshed.
                        ICuiCommand commandItem = LstCommand.Items.OfType<ICuiCommand> ().FirstOrDefault ( s => string.Compare ( cmd.CommandMenuMacroID, s.CommandMenuMacroID, true ) == 0 );
                        if ( commandItem == null )
                            break;

                        ListBoxItem listItem = LstCommand.ItemContainerGenerator.ContainerFromItem ( commandItem ) as ListBoxItem;
                        if ( listItem == null )
                            break;

                        Image image = ZwWpfHelp.FindVisualChild<Image> ( listItem );

                        if ( image == null )
                            break;

                        // The image is read from ZwWpfHelp.G_TempImage right after
                        // CUIMSG_CuiUpdateAllImageData is sent with the command in lParam. A value
                        // there that is not an ImageSource becomes null.
                        ZwWpfHelp.m_MsgCenter.SendMessage ( null , null , MsgType.MsgType_CuiUpdateAllImageData , null , commandItem );
                        image.Source = ZwWpfHelp.G_TempImage as ImageSource;
                    }
                    break;

                default:
                    break;
            }
        }
        #endregion


        private void imgFind_PreviewMouseLeftButtonDown ( object sender , MouseButtonEventArgs e )
        {
            // Opens the search dialog modally, so this handler returns only after the dialog
            // closes.
            ZwFrmSearch fs = new ZwFrmSearch ();
            fs.SetSource ( 0 );

            fs.ShowDialog ();
        }

        private void imgNew_PreviewMouseLeftButtonDown ( object sender , MouseButtonEventArgs e )
        {
            // Does nothing while m_newMenuItem is null.
            if ( m_newMenuItem != null )
                m_newMenuItem.Command.Execute ( this );
        }


        /// <summary>
        /// 初始化select队列中的信息
        /// </summary>
        private void InitCmbInfo ()
        {
            // Entry order matters. Index 0 lists every command, and InitData, ResetCUIData,
            // newCommand and OnMessage select it by index; index 1 adds the controls. Then comes
            // one entry per menu group, the first with nIndex 2, followed by the fixed categories.
            // The numbers in the comments below assume a single group.
            CmbCmd.Items.Clear ();

            // 设置界面的类型显示：所有、用户、菜单组
            int i = 0;

            // (0)筛选所有指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3551" ) , EnumCmdType.OnlyAllCmd , null );

            // (1)筛选所有指令及工具栏、功能区控件
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3445" ) , EnumCmdType.AllCmdAndControl , null );

            // 菜单组中的指令
            foreach ( KeyValuePair<string , List<ICuiCommand>> item in mDicCmdGroup )
            {
                if ( item.Key == null )
                    continue;

                if ( item.Value == null )
                    continue;

                // 筛选菜单组对应指令组：指令命令，对应mDicCmdGroup
                string sSuffix = CuiResourceUtil.GetString ( "ID_CUI3461" );
                // Each group entry is labelled with the group name followed by the suffix
                // resource, the same format InsertCmbInfo uses.
                AddCmbInfo ( i++ , item.Key + " " + sSuffix , EnumCmdType.MenuGroupCmd , item.Key );
            }


            // (3)筛选用户自定义指令cuiCommand		 
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3448" ) , EnumCmdType.Custom , msCurrentMenuGroup );

            // (4) 筛选工具栏控件
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3561" ) , EnumCmdType.ToolBarControl , msCurrentMenuGroup );

            // (5)筛选功能区控件
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3560" ) , EnumCmdType.RibbonControl , msCurrentMenuGroup );

            // (6) 筛选文件菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3558" ) , EnumCmdType.File , msCurrentMenuGroup );

            // (7) 筛选编辑菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3762" ) , EnumCmdType.Edit , msCurrentMenuGroup );

            // (8) 筛选视图菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3285" ) , EnumCmdType.View , msCurrentMenuGroup );

            // (9) 筛选插入菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3580" ) , EnumCmdType.Insert , msCurrentMenuGroup );

            // (a) 筛选格式菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3576" ) , EnumCmdType.Format , msCurrentMenuGroup );

            // (b) 筛选工具菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3577" ) , EnumCmdType.Tools , msCurrentMenuGroup );

            // (c) 筛选绘图菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3578" ) , EnumCmdType.Draw , msCurrentMenuGroup );

            // (d) 筛选标注菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3574" ) , EnumCmdType.Dimension , msCurrentMenuGroup );

            // (e) 筛选修改菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3575" ) , EnumCmdType.Modify , msCurrentMenuGroup );

            // (f) 筛选窗口菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3276" ) , EnumCmdType.Window , msCurrentMenuGroup );

            // (10) 筛选帮助菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3579" ) , EnumCmdType.Help , msCurrentMenuGroup );

            // (11) 筛选经典菜单下的指令
            AddCmbInfo ( i++ , CuiResourceUtil.GetString ( "ID_CUI3573" ) , EnumCmdType.Legacy , msCurrentMenuGroup );
        }

        private void AddCmbInfo ( int nIndex , string sName , EnumCmdType sType , string sGroupName )
        {
            // CmbInfo.ToString returns sName, so that text is what the combo box displays.
            CmbInfo info = new CmbInfo ( nIndex , sName , sType , sGroupName );
            CmbCmd.Items.Add ( info );
        }

        private void InsertCmbInfo ( string sGroupName )
        {
            // Finds the first entry created with nIndex 2, which is the first menu-group entry,
            // and inserts before it. If there is none, the position equals the item count and the
            // entry is appended.
            int i = 0; // 插入位置
            foreach ( CmbInfo info in CmbCmd.Items )
            {
                // 插入到菜单组类别的起始位置。
                if ( info.nIndex == 2 )
                    break;
                
                i++;
            }


            // The new entry gets Count + 1 as its nIndex. For example, with 20 items it gets 21,
            // so it never becomes the anchor that later insertions look for.
            int nIndex = CmbCmd.Items.Count + 1;
            string sText = sGroupName + " " + CuiResourceUtil.GetString ( "ID_CUI3461" );
            CmbInfo newCmbInfo = new CmbInfo ( nIndex , sText , EnumCmdType.MenuGroupCmd , sGroupName );
            CmbCmd.Items.Insert ( i , newCmbInfo );
        }


        /// <summary>
        /// One combo choice: the category type, the group it applies to and the display text.
        /// </summary>
        internal class CmbInfo
        {
            /// <summary>
            /// The position assigned when the entry was created; InsertCmbInfo uses the value 2 to
            /// find where the group entries start.
            /// </summary>
            internal int nIndex; 

            internal string sName;

            internal EnumCmdType mCmdType;

            /// <summary>
            /// Set to the group name for MenuGroupCmd entries and null for the first two entries;
            /// the Custom and default branches do not read it.
            /// </summary>
            internal string sMGName;
            
            internal CmbInfo ( int n , string s , EnumCmdType cmdType , string groupName )
            {
                nIndex = n;
                sName = s;
                mCmdType = cmdType;
                sMGName = groupName;
            }

            public override string ToString ()
            {
                return sName;
            }
        }

        // 列表显示方式
        private enum EnumCmdDspType
        {
            eAll = 0 , // 列表中显示全部指令
            eMain = 1 , // 只显示主指令
            eCustom = 2 , // 只显示自定义指令
        };

        // 列表显示的类型
        public enum EnumCmdType
        {
            /// <summary>
            /// The numeric values are not used in calculations. The names of File to Legacy matter,
            /// because the default branch compares them with each macro's type string.
            /// </summary>
            OnlyAllCmd = 0 , // 列表中显示全部cuiCommand指令
            AllCmdAndControl = 1 , // 全部:指令栏目显示全部菜单组的cuiCommand及工具栏中的按钮指令+ribbon状态栏中的按钮指令
            MenuGroupCmd = 2 , // 对应的菜单组名称：指令栏目显示菜单组名称acad/acad_psprv等菜单组对应的指令及用户自定义的指令cuiCommand
            /// <summary>
            /// InitCmbInfo creates no entry for this value; if it were selected, it would go
            /// through the default branch and match macros whose type is "Any".
            /// </summary>
            Any = 3 ,
            File = 4 , // 文件菜单下的指令
            Edit = 5 , // 编辑菜单下的指令
            View = 6 , // 视图菜单下的命令
            Insert = 7 , // 插入菜单下的指令
            Format = 8 , // 格式菜单下的指令
            Tools = 9 , // 工具菜单下的指令
            Draw = 10 , // 绘图菜单下的指令
            Dimension = 11 , // 标注菜单下的指令
            Modify = 12 , // 修改菜单下的指令
            Window = 13 , // 窗口菜单下的指令
            Help = 14 , // 帮助菜单下的指令
            Legacy = 15 , // 经典菜单下的指令
            /// <summary>
            /// Declared after Legacy but numbered 18, after the two control types.
            /// </summary>
            Custom = 18 , // 用户自定义指令
            RibbonControl = 16 , // 功能区按钮指令
            ToolBarControl = 17 , // 工具栏按钮指令
        };
    }
}
