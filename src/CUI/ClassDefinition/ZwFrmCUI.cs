/*
 * Hosts the WPF editor control CuiMainWnd in a WinForms form through an ElementHost that fills it.
 * The control's end event closes the form, so ending from the form or from the control runs the
 * same cleanup. Init must run before SetQuickPropertySelect, which reads the command type Init
 * sets and the database set InitData loads.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using ZwRibbonBase;
using ZwSoft.ZwCAD.Internal.PropertyInspector;

namespace SollaTro
{
    /// <summary>The editor window: a WinForms form hosting CuiMainWnd; it closes when OK or Cancel ends the editing.</summary>
    public class ZwFrmCUI : Form
    {
        ElementHost m_host = new ElementHost();

        CuiMainWnd m_wnd = new CuiMainWnd();

        public ZwFrmCUI(IntPtr hWndParent)
        {
            this.Text = CuiResourceUtil.GetString("ID_CUI3001");
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Size = new System.Drawing.Size(1000, 720);
            this.ShowInTaskbar = false;
            m_host.Dock = DockStyle.Fill;
            this.Controls.Add(m_host);
            m_host.Child = m_wnd;
            m_wnd.MainFrameHwnd = hWndParent;
            // Close raises FormClosing, so ending from the control also reaches the cleanup
            // handler.
            m_wnd.CuiWindowEndEvent += (sender, e) => Close();
            this.FormClosing += new FormClosingEventHandler(ZwFrmCUI_FormClosing);
        }

        public void Init(Manager manager, int commandType)
        {
            m_wnd.CommandType = commandType;
            m_wnd.InitData(manager);
        }

        /// <summary>Opened for the quick properties of an entity: shows the quick properties node with the entity's type selected.</summary>
        public void SetQuickPropertySelect()
        {
            string strEntity = ObjectPropertyManagerPropertyUtility.GetQuickPropertyEntity();
            // Only command type 0 with a named entity and a loaded first database selects
            // anything; otherwise the tree keeps its own selection.
            if (m_wnd.CommandType != 0 || string.IsNullOrEmpty(strEntity) || m_wnd.EditDatabaseSet == null || m_wnd.EditDatabaseSet.FirstDatabase == null)
                return;
            System.Windows.Controls.TreeViewItem item = m_wnd.EditDatabaseSet.FirstDatabase.QuickPropertiesRoot.CuiObjectEntityNode as System.Windows.Controls.TreeViewItem;
            if (item == null)
                return;
            item.IsSelected = true;
            item.BringIntoView();
            item.Focus();
            // FindWithName gives null when no listed type has the class name, such as AcDbLine
            // missing from the list.
            m_wnd.quickProperty.SetCurrentObjectTypeAsSelection(CUIQPHelp.FindWithName(strEntity, m_wnd.quickProperty.ObjectTypeList));
        }

        private void ZwFrmCUI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // updateUI runs only when edits are pending, and before UnInit tears the control down.
            if (m_wnd.Modified)
                m_wnd.updateUI();
            m_wnd.closeImageFile();
            m_wnd.UnInit();
        }
    }
}
