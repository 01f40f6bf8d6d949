namespace SollaTro.CUIMainForm
{
    /// <summary>Asks whether to restore the quick properties defaults.</summary>
    public class ZwFrmQPDefault : System.Windows.Forms.Form
    {
    }
}
