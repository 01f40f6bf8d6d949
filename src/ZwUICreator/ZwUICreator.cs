namespace ZwUICreator
{
    /// <summary>The result of building a part of the live ribbon; 0 is success.</summary>
    public enum CreateResult
    {
        eSuccess = 0,
        /// <summary>
        /// Numbered on from eSuccess, so this is 1 and eOutOfMemory is 2.
        /// </summary>
        eUnknownError,
        eOutOfMemory,
    }

    /// <summary>A panel of the CUI data and the live panel built for it, filled in once all tabs are built.</summary>
    public class PanelPairs
    {
        public ZcUd.RibbonPanelSource mPanelSrc;
        public ZwSoft.Windows.RibbonPanelSource mPanelSrcExternal;

        /// <summary>
        /// Keeps both references as given; neither is checked for null.
        /// </summary>
        public PanelPairs(ZcUd.RibbonPanelSource panelSrc, ZwSoft.Windows.RibbonPanelSource panelSrcExternal)
        {
            mPanelSrc = panelSrc;
            mPanelSrcExternal = panelSrcExternal;
        }
    }
}
