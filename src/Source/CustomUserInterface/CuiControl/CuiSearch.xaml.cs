/*
 * A search panel for finding commands. Init localizes the captions, records which target receives
 * searches, and wires the buttons and Alt+N. Each Next press trims the query and notes whether it
 * repeats the previous one ignoring case. The query is then moved to the top of the drop-down
 * history and sent, with that flag, to the message center under a message type picked by the
 * source. Close raises CuiSearchCancelEvent. The store and restore methods copy the history to and
 * from the shared ZwUCHelp list.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SollaTro.CuiSearch;
using ZwRibbonBase;
using ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// CuiSearch.xaml 的交互逻辑
    /// </summary>
    public partial class CuiSearch : UserControl
    {
        /// <summary>
        /// CUI UI创建器中用于搜索命令的搜索控件，目前具有向前搜索和向后搜索，忽略大小写，具体实现逻辑在CuiUnitCtrl.xaml.cs中
        /// 每次窗口加载完成之后注册到CWpfMessageCenter中，
        /// 点击搜索窗口中的关闭按钮，会传递一个回调事件到CuiUnitCtrl.xaml.cs，注销该消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void CuiSearchCancelHandle(object sender, ZwWpfEventArgs e); // 按钮点击事件回调
        public event CuiSearchCancelHandle CuiSearchCancelEvent;
        /// <summary>
        /// Stays -1 until Init sets it; while -1, Next does nothing. Value 0 and 1 pick the message
        /// sent; other values send nothing.
        /// </summary>
        private int m_nSource = -1;
        /// <summary>
        /// True when the query differs from the last one, telling the receiver to start a new
        /// search rather than continue.
        /// </summary>
        private bool bFirstSearch = true;
        private string m_txt = string.Empty;
        public CuiSearch()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Must run before the panel is used, because it sets the source and attaches the button
        /// and key handlers.
        /// </summary>
        public void Init(int nSource)
        {
            TabFind.Header = CuiResourceUtil.GetString("ID_RB3457");
            tbSearch.Text = CuiResourceUtil.GetString("ID_RB3454");
            rbIgnore.Content = CuiResourceUtil.GetString("ID_RB3459");

            BtnNext.Content = CuiResourceUtil.GetString("ID_RB3456");
            BtnClose.Content = CuiResourceUtil.GetString("ID_RB3151");
            cmbFindText.IsEditable = true;
            m_nSource = nSource;
            BtnNext.Click += BtnNext_Click;
            BtnClose.Click += BtnClose_Click;

            this.PreviewKeyDown += CuiSearch_PreviewKeyDown;
        }

        private void CuiSearch_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While Alt is held, WPF reports the real key in SystemKey, so Alt+N is detected there
            // rather than in e.Key.
            if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.N)
            {
                BtnNext_Click(this, null);
            }
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            // The true payload carries no data beyond signalling that the panel was closed.
            ZwWpfEventArgs args = new ZwWpfEventArgs(true); // 携带参数
            if (CuiSearchCancelEvent != null)
            {
                CuiSearchCancelEvent(this, args);
            }
        }

        /// <summary>
        /// 点击搜索按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only query, or a panel not yet initialized, sends nothing.
            if (m_nSource == -1 || string.IsNullOrEmpty(cmbFindText.Text.Trim()))
            {
                return;
            }
            // Example: a previous query of "Line" and a new one of "line" compare equal ignoring
            // case, so the flag is false and the search continues. A new query of "Arc" sets it
            // true.
            if (!string.IsNullOrEmpty(m_txt) && string.Compare(m_txt, cmbFindText.Text.Trim(), true) == 0)
                bFirstSearch = false;
            else
                bFirstSearch = true;
            m_txt = cmbFindText.Text.Trim();
            // Contains matches strings exactly, so "Line" and "line" can both stay in the history
            // even though the repeat check ignores case.
            if (cmbFindText.Items.Contains(m_txt))
                cmbFindText.Items.RemoveAt(cmbFindText.Items.IndexOf(m_txt));
            // Inserting at index 0 keeps the most recent query first in the drop-down.
            cmbFindText.Items.Insert(0, m_txt);
            // Puts the trimmed query back in the editable box after the list changes.
            cmbFindText.Text = m_txt;
            if (m_nSource == 0)
            {
                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.CUIMSG_LOAD_AND_SELECTED, cmbFindText.Text.Trim(), bFirstSearch);
            }
            else if (m_nSource == 1)
            {
                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_MASK, cmbFindText.Text.Trim(), bFirstSearch);
            }
        }
        
        public void RestroeSearchRecords()
        {
            // A null or empty shared list leaves the current drop-down items untouched.
            if (ZwUCHelp.m_cuiSearchRecords == null || ZwUCHelp.m_cuiSearchRecords.Count == 0)
                return;
            cmbFindText.Items.Clear();
            foreach (string itemT in ZwUCHelp.m_cuiSearchRecords)
            {
                cmbFindText.Items.Add(itemT);
            }
        }

        /// <summary>
        /// An empty drop-down leaves the shared list as it was, so an unused panel does not wipe
        /// earlier history.
        /// </summary>
        public void StroeSearchRecords()
        {
            if (cmbFindText.Items.Count == 0)
                return;
            ZwUCHelp.m_cuiSearchRecords.Clear();
            foreach (var item in cmbFindText.Items)
            {
                // Items that are not strings are stored as null.
                ZwUCHelp.m_cuiSearchRecords.Add(item as string);
            }
        }
    }
}
