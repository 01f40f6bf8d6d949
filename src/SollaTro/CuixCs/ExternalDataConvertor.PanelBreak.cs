using ZwSoft.Windows;

namespace SollaTro
{
    internal static partial class ExternalDataConvertor
    {
        /// <summary>The break between a panel's shown part and its slide-out part, back into CUI data.</summary>
        internal static ZcUd.CuiObject convertRibbonPanelBreak(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            // Only a RibbonPanelBreak is converted; any other item gives null.
            if (targetDb == null || !(itemElm is RibbonPanelBreak))
            {
                return null;
            }

            ZcUd.RibbonPanelBreak cuiElm = new ZcUd.RibbonPanelBreak(targetDb);
            cuiElm.init();
            cuiElm.setTag(itemElm);
            // Without an Id, the UID assigned by init is kept.
            if (!string.IsNullOrEmpty(itemElm.Id))
            {
                cuiElm.UID = itemElm.Id;
            }
            return cuiElm;
        }
    }
}
