namespace SollaTro
{
    /// <summary>The editor window: a WinForms form hosting CuiMainWnd.</summary>
    public class ZwFrmCUI : System.Windows.Forms.Form
    {
    }
}
