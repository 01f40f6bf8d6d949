using ZwRibbonBase;
using ZwRibbonControls;

// the tests reach Manager's internal file jobs (restore, clone of the unmerged set) as the editor calls them
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CuiEditor.Tests")]

namespace SollaTro
{
    public partial class Manager
    {
        /// <summary>The workspace of the host's ribbon window: the ribbon menu that Manager forwards its ribbon calls to.</summary>
        private class CuiWorkSpace : ICUIWorkSpace
        {
            public IRibbonMenu RibbonMenu { get; set; }
        }

        /// <summary>Creates the ribbon window and its ribbon menu; returns the window, the root visual of mHwndRoot.</summary>
        public object createRibbonMenu()
        {
            CuiRibbon ribbon = new CuiRibbon();
            ZwRibbonMenu menu = new ZwRibbonMenu("RibbonMenu", ribbon);
            // Replacing mCuiWS points every forwarding call at the new menu. refreshRibbonUI
            // empties the old menu through destroyRibbonMenu before it calls this, so the old menu
            // gets no more forwarded calls.
            mCuiWS = new CuiWorkSpace { RibbonMenu = menu };
            // the panel preview builds the controls that belong to the live ribbon only once it exists
            UiCreator.sRibbonRootCtrl = menu;
            return ribbon;
        }
    }
}
