using System.Collections.Generic;
using System.Windows.Controls;
using ZcUd;
using ZwRibbonBase;
using ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// Builds the preview of a ribbon panel: its rows and sub-panels as stack panels, and the element of each item,
    /// which its ControlFactory makes.
    /// </summary>
    public class UiCreator
    {
        /// <summary>The root element of the host's live ribbon, when there is one; the elements bound to it are made only then.</summary>
        public static IWPFElement sRibbonRootCtrl;

        /// <summary>databaseSetContext: the files the panels come from; each panel reaches its own file through its data.</summary>
        public UiCreator(object databaseSetContext)
        {
        }

        /// <summary>
        /// Must be set before CreatePanels runs. It is called for every item that is not a row or
        /// sub-panel.
        /// </summary>
        public IRibbonElementFactory ControlFactory { get; set; }

        /// <summary>Builds the panel under parent, whose element is a Panel: its rows one above the other.</summary>
        public void CreatePanels(IWPFElement parent, ZcUd.RibbonPanelSource panelSource)
        {
            // The panel becomes a vertical stack under parent. parent.FrameworkElm must be a
            // Panel, or the cast throws.
            CreateElements(CreateStack(parent, panelSource, Orientation.Vertical), panelSource.SubElements);
        }

        // a row shows its items side by side, a sub-panel its rows one above the other
        private void CreateElements(ZwStackPanel owner, IEnumerable<CuiObject> items)
        {
            // Rows and sub-panels recurse with their own stack and never reach ControlFactory. A
            // null element from the factory is left out.
            foreach (CuiObject item in items)
            {
                if (item is RibbonRow || item is RibbonRowPanel)
                {
                    CreateElements(CreateStack(owner, item, item is RibbonRow ? Orientation.Horizontal : Orientation.Vertical), item.SubElements);
                    continue;
                }
                IWPFElement element = ControlFactory.createElement(item, owner);
                if (element != null)
                {
                    ((Panel)owner.FrameworkElm).Children.Add(element.FrameworkElm);
                }
            }
        }

        private static ZwStackPanel CreateStack(IWPFElement parent, CuiObject data, Orientation orientation)
        {
            // The stack is added to the parent's Panel before it is wrapped. The wrapper takes the
            // data's UID, so every row and sub-panel item needs one.
            StackPanel panel = new StackPanel();
            panel.Orientation = orientation;
            ((Panel)parent.FrameworkElm).Children.Add(panel);
            return new ZwStackPanel(data.UID, parent, panel);
        }
    }
}
