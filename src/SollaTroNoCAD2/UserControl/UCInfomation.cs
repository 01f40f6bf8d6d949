namespace SollaTro
{
    /// <summary>The information pane of the main window: describes the selected node.</summary>
    public class UCInfomation : ZwUCBase
    {
    }
}
