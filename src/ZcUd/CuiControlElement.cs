/*
 * Lists the controls offered for dragging onto toolbars or ribbon panels, from two fixed name
 * arrays. Each call turns every name into a fresh ICuiControl: toolbar names go into
 * ToolbarControl.Control, ribbon names into RibbonControl.Id. The objects are made with no
 * database.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZcUd
{
    /// <summary>The controls the command list offers to drag onto a toolbar or a ribbon panel, one new object per control.</summary>
    public static class CuiControlElement
    {
        /// <summary>
        /// Toolbar control names; the returned list keeps this order.
        /// </summary>
        private static readonly string[] sToolbarControls =
        {
            "ColorControl", "DimStyleControl", "LayerControl", "LinetypeControl", "LineweightControl", "MLeaderStyleControl",
            "NamedViewControl", "PlotStyleControl", "RefEditControl", "TableStyleControl", "TextStyleControl", "UCSControl",
            "UndoSkipListControl", "RedoSkipListControl", "ViewportScaleControl", "VisualStyleControl", "WorkspaceControl",
        };

        /// <summary>The ribbon controls the panel preview draws.</summary>
        private static readonly string[] sRibbonControls =
        {
            "LayerControl", "ZwObjectColorCombo", "ZwLineWeightCombo", "ZwLinetypeCombo", "ZwTextStyleCombo", "ZwRibbonFindTextControl",
            "ZwTFontSizeCombo", "ZwDimensionStyleCombo", "ZwMultiLeaderStyleCombo", "ZwTableStyleCombo", "ZwNamedUcsCombo", "ZwTransCombo",
            "ZwVisualStyleGalleryControl", "ZwArcCircleSmoothingSpinner", "ZwTransparencySpinner", "ZwNamedViewControl", "ZwViewPortList",
            "ZwPlotStyleCombo", "ZwLayerStateCombo", "ZwBlockVisibilitiesCombo",
        };

        public static List<ICuiControl> GetToolbarCtrlElem()
        {
            // New objects on every call, so a caller can insert or edit one without changing
            // another call's list.
            return sToolbarControls.Select(name => (ICuiControl)new ToolbarControl(null) { Control = name }).ToList();
        }

        public static List<ICuiControl> GetRibbonCtrlElem()
        {
            // Ribbon controls are keyed by Id rather than by a Control name.
            return sRibbonControls.Select(id => (ICuiControl)new RibbonControl(null) { Id = id }).ToList();
        }
    }
}
