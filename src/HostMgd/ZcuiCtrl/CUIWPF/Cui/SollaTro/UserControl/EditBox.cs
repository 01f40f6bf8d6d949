namespace SollaTro
{
    /// <summary>A command's name in the command list, renamed in place.</summary>
    public class EditBox : System.Windows.Controls.UserControl
    {
    }
}
