using System.Windows.Forms;

namespace SollaTro.CUIMainForm
{
    /// <summary>
    /// Asks to go on with restoring the quick properties defaults (or with removing the unchecked object types).
    /// ShowDialog answers Yes = go on and don't ask again, OK = go on, Cancel = stop.
    /// </summary>
    public class ZwFrmQPDefault : Form
    {
        private CheckBox mChkNotShow = new CheckBox();

        public ZwFrmQPDefault(bool bRestoreDefaults)
        {
            Text = CuiResourceUtil.GetString("IDS_CUI_QP_TITLE");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            // A width of 360 leaves a 12 margin on each side: the label and check box span 12 to
            // 348, and Cancel ends at 273 + 75 = 348.
            ClientSize = new System.Drawing.Size(360, 120);

            Label label = new Label();
            label.Text = CuiResourceUtil.GetString(bRestoreDefaults ? "IDS_CUI_QP_DEFAULT_MSG" : "IDS_CUI_QP_DELETE_MSG");
            label.SetBounds(12, 12, 336, 44);
            mChkNotShow.Text = CuiResourceUtil.GetString("IDS_CUI_QP_NOT_SHOW");
            mChkNotShow.SetBounds(12, 60, 336, 20);

            Button btnOK = new Button();
            btnOK.Text = CuiResourceUtil.GetString("ID_CUI4021");
            btnOK.SetBounds(192, 88, 75, 24);
            // Checking the box turns OK into Yes, which callers read as "don't ask again".
            btnOK.Click += (s, e) => DialogResult = mChkNotShow.Checked ? DialogResult.Yes : DialogResult.OK;
            Button btnCancel = new Button();
            btnCancel.Text = CuiResourceUtil.GetString("ID_CUI4022");
            btnCancel.SetBounds(273, 88, 75, 24);
            btnCancel.DialogResult = DialogResult.Cancel;

            Controls.AddRange(new Control[] { label, mChkNotShow, btnOK, btnCancel });
            // Enter clicks OK, so it also honors the check box; Esc gives Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}
