/*
 * Hosts the WPF CuiSearch control inside a WinForms dialog through an ElementHost that fills the
 * client area. The control's search records are restored when the form loads and stored again when
 * it closes. A cancel event raised from inside the WPF control ends the dialog. Callers choose
 * what is searched through SetSource.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows;
using ZcUd;
using ZwRibbonBase;
using System.Windows.Forms.Integration;

namespace SollaTro
{
    public partial class ZwFrmSearch : Form
    {
        ElementHost m_host = new ElementHost();

        CuiSearch m_wnd = new CuiSearch();
        /// <summary>
        /// Holds -1 until SetSource is called; the value is only forwarded to the control and is
        /// not read again here.
        /// </summary>
        int m_nSource = -1;

        public ZwFrmSearch()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            this.ShowInTaskbar = false;
            m_host.Dock = DockStyle.Fill;
            this.Controls.Add(m_host);
            m_wnd.InitializeComponent();
            // The WPF control is initialized before it becomes the host's child, so it is fully
            // built when the form first lays it out.
            m_host.Child = m_wnd;
            this.Text = CuiResourceUtil.GetString("ID_RB3453");
            this.Load += new EventHandler(ZwFrmSearch_Load);
            this.FormClosing += new FormClosingEventHandler(ZwFrmSearch_FormClosing);
            m_wnd.CuiSearchCancelEvent += new CuiSearch.CuiSearchCancelHandle(m_wnd_CuiSearchCancelEvent);
        }

        private void ZwFrmSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_wnd.StroeSearchRecords();
        }

        private void ZwFrmSearch_Load(object sender, EventArgs e)
        {
            m_wnd.RestroeSearchRecords();
        }

        public void SetSource(int nIndex)
        {
            m_nSource = nIndex;
            // Init is given the new index on every call, so calling SetSource again re-targets the
            // same control instance.
            m_wnd.Init(m_nSource);
        }

        void m_wnd_CuiSearchCancelEvent(object sender, ZwRibbonBase.ZwWpfEventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it, so the control's
            // cancel button dismisses the whole dialog.
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

    }
}
