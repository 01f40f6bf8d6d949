// Stand-in for the CAD host: the ribbon classes of its API (ZwSoft.ZwCAD.Ribbon), plain classes holding what is set on them.
using ZwSoft.Windows;

namespace ZwSoft.ZwCAD.Ribbon
{
    /// <summary>A ribbon button that runs a CUI command (a menu macro).</summary>
    public class RibbonCommandButton : ZwSoft.Windows.RibbonButton
    {
        public bool CheckState { get; set; }
        public string Macro { get; set; }
        public string MenuMacroId { get; set; }
    }

    /// <summary>The button in a panel's title bar that opens a dialog.</summary>
    public class DialogLauncher : RibbonCommandItem
    {
        public string CommandID { get; set; }
        public string CommandType { get; set; }
    }

    public class RibbonDataBoundDropDown : ZwSoft.Windows.RibbonSplitButton
    {
    }

    public static class RibbonServices
    {
        /// <summary>Creates the ribbon palette, whose ribbon becomes ComponentManager.Ribbon; keeps one already there.</summary>
        public static void CreateRibbonPaletteSet()
        {
            if (ComponentManager.Ribbon == null)
                ComponentManager.Ribbon = new RibbonControl();
        }
    }
}
