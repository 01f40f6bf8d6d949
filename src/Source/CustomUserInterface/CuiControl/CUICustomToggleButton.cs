namespace ZwRibbonControls.CUIControls
{
    /// <summary>
    /// The toggle tile of the ribbon panel preview: the editor's CUIToggleButton that hosts the previewed control.
    /// </summary>
    public class CUICustomToggleButton : SollaTro.CUIToggleButton
    {
        /// <summary>The control the tile shows.</summary>
        public object objControl { get; set; }
    }
}
