namespace ZwRibbonControls.CUIControls
{
    /// <summary>
    /// The toggle tile of the ribbon panel preview: the editor's CUIToggleButton that hosts the previewed control.
    /// </summary>
    public class CUICustomToggleButton : SollaTro.CUIToggleButton
    {
        /// <summary>The control the tile shows, in place of the tile's own image and label.</summary>
        public object objControl
        {
            get { return Content; }
            set { Content = value; }
        }

        /// <summary>Stops listening to the tiles' messages.</summary>
        public void UnRegistMSG()
        {
            UnInit();
        }
    }
}
