/*
 * Converts runtime ribbon items into CUI element objects that belong to a target database, so that
 * a live ribbon tree can be stored as customization data. convertRibbonSubElement is the central
 * dispatcher: it picks a converter by the item's runtime type. Panel, split-button, list and
 * sub-panel-source converters call back into it for their children, so the recursion follows the
 * nesting of the source tree. Each converter creates the element, calls init and setTag, then runs
 * the shared copyFromItem or copyFromCmdItem before it sets its type-specific fields. Failures
 * return null, and callers drop null children instead of adding them. The copyFrom overloads build
 * tab and panel sources and the workspace references that point at them by uid.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using ZwSoft.Windows;
using ZwSoft.Internal.Windows;

namespace SollaTro
{
    internal static partial class ExternalDataConvertor
    {
        //RibbonFoldPanel
        internal static ZcUd.RibbonFoldPanel copyFromRibbonFoldPanel(ZcUd.Database targetDb, RibbonFoldPanel srcFoldPanel)
        {
            // Null input gives null instead of an exception; convertRibbonFoldPanel treats that
            // null as a failed conversion.
            if (targetDb == null || srcFoldPanel == null)
            {
                return null;
            }

            // init runs before any property is set, so values assigned later replace the defaults
            // it gives; setTag then links the new element to the source panel.
            ZcUd.RibbonFoldPanel cuiElm = new ZcUd.RibbonFoldPanel(targetDb);
            cuiElm.init();
            cuiElm.setTag(srcFoldPanel);

            // Copies the common item fields first; if the element is not an ItemCuiObject, the
            // whole panel is rejected.
            if (!ExternalDataConvertor.copyFromItem(srcFoldPanel, cuiElm))
                return null;

            // TopJustify is stored as the literal text "true" or "false", not as a bool.
            if (srcFoldPanel.IsTopJustified)
                cuiElm.TopJustify = "true";
            else
                cuiElm.TopJustify = "false";

            // Only None and NoResize are mapped; any other resize style leaves ResizeStyle at
            // whatever init set.
            switch (srcFoldPanel.SubPanelResizeStyle)
            {
                case RibbonFoldPanelResizeStyle.None:
                    cuiElm.ResizeStyle = "None";
                    break;
                case RibbonFoldPanelResizeStyle.NoResize:
                    cuiElm.ResizeStyle = "NoResize";
                    break;
            }

            // The three size switches below map each enum value to its name; a value outside
            // Small, Medium and Large leaves the property unchanged.
            switch (srcFoldPanel.DefaultSize)
            {
                case RibbonFoldPanelSize.Medium:
                    cuiElm.DefaultSize = "Medium";
                    break;

                case RibbonFoldPanelSize.Large:
                    cuiElm.DefaultSize = "Large";
                    break;

                case RibbonFoldPanelSize.Small:
                    cuiElm.DefaultSize = "Small";
                    break;
            }

            switch (srcFoldPanel.MaxSize)
            {
                case RibbonFoldPanelSize.Medium:
                    cuiElm.MaxSize = "Medium";
                    break;

                case RibbonFoldPanelSize.Large:
                    cuiElm.MaxSize = "Large";
                    break;

                case RibbonFoldPanelSize.Small:
                    cuiElm.MaxSize = "Small";
                    break;
            }

            switch (srcFoldPanel.MinSize)
            {
                case RibbonFoldPanelSize.Medium:
                    cuiElm.MinSize = "Medium";
                    break;

                case RibbonFoldPanelSize.Large:
                    cuiElm.MinSize = "Large";
                    break;

                case RibbonFoldPanelSize.Small:
                    cuiElm.MinSize = "Small";
                    break;
            }

            // The priority is stored as text; for example, a priority of 3 becomes "3".
            cuiElm.ResizePriority = Convert.ToString(srcFoldPanel.ResizePriority);

            // The source is converted with its own items, so a panel nested inside it is converted
            // recursively; a null source gives a null Source.
            cuiElm.Source = ExternalDataConvertor.convertRibbonSubPanelSource(targetDb, srcFoldPanel.Source);

            return cuiElm;
        }

        internal static ZcUd.CuiObject convertRibbonFoldPanel(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            // Both arguments must be non-null; otherwise nothing is created.
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonFoldPanel foldPanel = itemElm as RibbonFoldPanel;
            // A fold panel with no items is dropped entirely, so the caller never receives an
            // empty panel.
            if (foldPanel == null || foldPanel.Items == null || foldPanel.Items.Count <= 0)
                return null;

            ZcUd.RibbonFoldPanel cuiElm = ExternalDataConvertor.copyFromRibbonFoldPanel(targetDb, foldPanel);
            if (cuiElm == null)
            {
                return null;
            }

            // Null children are skipped, as are children whose conversion returns null; the
            // remaining ones keep their source order.
            foreach (RibbonItem item in foldPanel.Items)
            {
                if (item != null)
                {
                    ZcUd.CuiObject subElm = ExternalDataConvertor.convertRibbonSubElement(targetDb, item);
                    if (subElm != null)
                        cuiElm.AddSubElement(subElm);
                }
            }

            return cuiElm;
        }

        internal static ZcUd.CuiObject convertRibbonRowPanel(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonRowPanel rowPanel = itemElm as RibbonRowPanel;
            // A row panel with no items yields null, just like an empty fold panel.
            if (rowPanel == null || rowPanel.Items == null || rowPanel.Items.Count <= 0)
                return null;

            ZcUd.RibbonRowPanel cuiElm = ExternalDataConvertor.copyFromRibbonRowPanel(targetDb, rowPanel);
            if (cuiElm == null)
            {
                return null;
            }

            //First insert a RibbonRow as the 1st subElm of RibbonRowPanel.
            ZcUd.RibbonRow ribbonRow = new ZcUd.RibbonRow(targetDb);
            // This first row always exists and is added before any item, so it collects every item
            // that comes before the first row break.
            ribbonRow.init();
            cuiElm.AddSubElement(ribbonRow);

            //Current row in .adscui file format, each row is a RibbonRow in memory.
            ZcUd.RibbonRow curRow = null;

            //Whether the items go into a new RibbonRow of the RibbonRowPanel.
            bool bNewRow = false;

            // Walks the items once and splits them into rows at each RibbonRowBreak. For example,
            // [A, B, break, C, break, D] gives three rows: [A, B], [C] and [D]. With [break, A],
            // the first row stays empty and A goes into a second row.
            foreach (RibbonItem subItem in rowPanel.Items)
            {
                if (subItem == null) //Sometimes this can be null
                    continue;

                //This need to be done firstly to investigate whether to open a new row.
                if (subItem is RibbonRowBreak)
                {
                    // Only clears the current row instead of creating one, so consecutive breaks
                    // or a trailing break add no empty row; the next real item opens the row.
                    bNewRow = true;
                    curRow = null;
                    continue; //Continue to the first item group in the new row.
                }
                // The break check above must come first, because a break is itself a RibbonItem
                // and would otherwise be converted as a plain item.
                ZcUd.CuiObject subElm = convertRibbonSubElement(targetDb, subItem);

                // Once any break has been seen, bNewRow stays true, so later items never return to
                // the first row.
                if (bNewRow == true)
                {
                    //Open the new row at its first item, so that the break after the last row adds no empty row.
                    if (curRow == null)
                    {
                        curRow = new ZcUd.RibbonRow(targetDb);
                        curRow.init();
                        cuiElm.AddSubElement(curRow);
                    }
                    //Insert the item into the new row.
                    curRow.AddSubElement(subElm);
                }
                else
                {
                    // Items before any break go into the first row, which was created before the
                    // loop.
                    ribbonRow.AddSubElement(subElm);
                }
            }
            return cuiElm;
        }

        internal static ZcUd.CuiObject convertDialogLauncher(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            // Only the CAD-specific DialogLauncher type is accepted; any other RibbonItem returns
            // null.
            ZwSoft.ZwCAD.Ribbon.DialogLauncher dlChlElm = itemElm as ZwSoft.ZwCAD.Ribbon.DialogLauncher;
            if (dlChlElm == null)
            {
                return null;
            }

            ZcUd.DialogBoxLauncher cuiElm = new ZcUd.DialogBoxLauncher(targetDb);
            cuiElm.init();
            cuiElm.setTag(dlChlElm);

            // The UID from init is kept when the source Id is null or empty, so the element always
            // has some UID.
            if (!string.IsNullOrEmpty(dlChlElm.Id))
            {
                cuiElm.UID = dlChlElm.Id;
            }

            // Command id and type are copied as they are, with no mapping.
            cuiElm.CommandID = dlChlElm.CommandID;

            cuiElm.CommandType = dlChlElm.CommandType;

            return cuiElm;
        }
        /// <summary>
        /// Dispatches on the runtime type and returns the result of the first test that matches. A
        /// null item or database gives null.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonSubElement(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            // Because the first match wins, a type that is tested after one of its base types is
            // never reached. copyFromCmdItem accepts split, toggle and plain buttons, so these
            // come before the general RibbonCommandItem test. The generic convertRibbonItem is the
            // last resort.
            if (itemElm is RibbonFoldPanel)
                return convertRibbonFoldPanel(targetDb, itemElm);

            if (itemElm is RibbonRowPanel)
                return convertRibbonRowPanel(targetDb, itemElm);

            //==危==：不能再加任何通用类型了，记得把派生类全部加进来。
            if (itemElm is ZwSoft.ZwCAD.Ribbon.RibbonCommandButton)
                return convertCommandButton(targetDb, itemElm);

            // Combos go to convertRibbonCombo, which converts both their list items and their menu
            // items.
            if (itemElm is RibbonCombo)
                return convertRibbonCombo(targetDb, itemElm);

            if (itemElm is RibbonToggleButton)
                return convertToggleButton(targetDb, itemElm);

            if (itemElm is ZwSoft.ZwCAD.Ribbon.RibbonDataBoundDropDown)
                return convertDataBoundDropDown(targetDb, itemElm);

            if (itemElm is RibbonSplitButton)
                return convertSplitButton(targetDb, itemElm);

            // Plain RibbonButton is tested after the split, toggle and command buttons, so those
            // keep their own converters.
            if (itemElm is RibbonButton)
                return convertButton(targetDb, itemElm);

            if (itemElm is RibbonSeparator)
                return convertRibbonSeparator(targetDb, itemElm);

            if (itemElm is RibbonPanelBreak)
                return convertRibbonPanelBreak(targetDb, itemElm);

            // A command item matching none of the button tests above gets only the common and
            // command fields.
            if (itemElm is RibbonCommandItem)
                return convertRibbonCommandItem(targetDb, itemElm);

            if (itemElm is RibbonCustomItem)
                return convertRibbonCustomItem(targetDb, itemElm);

            // Any remaining non-null item becomes a generic ItemCuiObject with only the common
            // fields.
            if (itemElm != null)
                return convertRibbonItem(targetDb, itemElm);

            // This line is reached only when itemElm is null.
            return null;
        }

        internal static ZcUd.CuiObject convertToggleButton(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonToggleButton toggleButtonChl = itemElm as RibbonToggleButton;
            if (toggleButtonChl == null)
            {
                return null;
            }

            ZcUd.RibbonToggleButton cuiElm = new ZcUd.RibbonToggleButton(targetDb);
            cuiElm.init();
            cuiElm.setTag(toggleButtonChl);

            if (!ExternalDataConvertor.copyFromCmdItem(toggleButtonChl, cuiElm))
                return null;

            // The ribbon-wide ItemSize can force a large style even when the button itself is
            // Standard size; see getButtonStyle.
            cuiElm.ButtonStyle = getButtonStyle(toggleButtonChl.ShowText, toggleButtonChl.Size, ZwSoft.Windows.ComponentManager.Ribbon.ItemSize);
            // Orientation is encoded as 0 for Horizontal and 1 for every other value.
            cuiElm.Orientation = (toggleButtonChl.Orientation == Orientation.Horizontal ? 0 : 1);
            cuiElm.CheckState = toggleButtonChl.CheckState;
            cuiElm.IsThreeState = toggleButtonChl.IsThreeState;
            cuiElm.MenuMacroID = toggleButtonChl.MacroId;
            cuiElm.Id = toggleButtonChl.UID;
            return cuiElm;
        }

        /// <summary>
        /// Builds the element through convertSplitButton and copies that result into a
        /// RibbonDataBoundDropDown element, so the drop-down gets every split-button field and
        /// child.
        /// </summary>
        internal static ZcUd.CuiObject convertDataBoundDropDown(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            ZwSoft.ZwCAD.Ribbon.RibbonDataBoundDropDown ddChlElm = itemElm as ZwSoft.ZwCAD.Ribbon.RibbonDataBoundDropDown;
            if (ddChlElm == null)
            {
                return null;
            }

            ZcUd.CuiObject cuiElm = new ZcUd.RibbonDataBoundDropDown(targetDb);
            // The second argument to copyFrom is passed as true; what it controls is decided by
            // the CUI object model.
            cuiElm.copyFrom(ExternalDataConvertor.convertSplitButton(targetDb, itemElm), true);

            return cuiElm;
        }

        /// <summary>
        /// Converts a split button together with its current item and its child items, all through
        /// convertRibbonSubElement.
        /// </summary>
        internal static ZcUd.CuiObject convertSplitButton(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonSplitButton splitButtonChl = itemElm as RibbonSplitButton;
            if (splitButtonChl == null)
            {
                return null;
            }

            ZcUd.RibbonSplitButton cuiElm = new ZcUd.RibbonSplitButton(targetDb);
            cuiElm.init();
            cuiElm.setTag(splitButtonChl);

            if (!copyFromCmdItem(splitButtonChl, cuiElm))
                return null;

            cuiElm.ButtonStyle = getButtonStyle(splitButtonChl.ShowText, splitButtonChl.Size, ZwSoft.Windows.ComponentManager.Ribbon.ItemSize);
            cuiElm.Orientation = (splitButtonChl.Orientation == Orientation.Horizontal ? 0 : 1);

            cuiElm.AllowOrientation = splitButtonChl.AllowOrientation;

            // The current item is converted as a separate element; a null Current gives a null
            // Current here.
            cuiElm.Current = convertRibbonSubElement(targetDb, splitButtonChl.Current);

            cuiElm.IsGrouping = splitButtonChl.IsGrouping;

            cuiElm.IsSplit = splitButtonChl.IsSplit;

            cuiElm.IsSynchronizedWithCurrentItem = splitButtonChl.IsSynchronizedWithCurrentItem;

            //Behavior, as createRibbonSplitButton reads it
            if (!splitButtonChl.IsSynchronizedWithCurrentItem)
                cuiElm.Behavior = "SplitNoFollow";
            else if (splitButtonChl.SynchronizeOption == RibbonListButton.RibbonListButtonSynchronizeOption.Text)
                cuiElm.Behavior = "SplitFollowStaticText";
            else if (splitButtonChl.SynchronizeOption == RibbonListButton.RibbonListButtonSynchronizeOption.ImageText)
                cuiElm.Behavior = "SplitFollow";

            // The numeric option is stored as well as the Behavior text. If the button is
            // synchronized but the option is neither Text nor ImageText, Behavior keeps its init
            // value.
            cuiElm.SynchronizeOption = (int)splitButtonChl.SynchronizeOption;

            // ListStyleEx keeps the exact enum value, while ListStyle is reduced to two names:
            // Icon gives "Icon" and any other style gives "IconText".
            cuiElm.ListStyleEx = (int)splitButtonChl.ListStyle;
            if (splitButtonChl.ListStyle == RibbonSplitButtonListStyle.Icon)
                cuiElm.ListStyle = "Icon";
            else
                cuiElm.ListStyle = "IconText";

            cuiElm.ListImageSize = (int)splitButtonChl.ListImageSize;

            cuiElm.Id = splitButtonChl.UID;

            // Children are converted in order. A null child, or one whose conversion fails, is
            // skipped because convertRibbonSubElement returns null for it.
            if (splitButtonChl.Items != null && splitButtonChl.Items.Count > 0)
            {
                foreach (RibbonItem subItem in splitButtonChl.Items)
                {
                    ZcUd.CuiObject subElm = convertRibbonSubElement(targetDb, subItem);
                    if (subElm != null)
                        cuiElm.AddSubElement(subElm);
                }
            }

            return cuiElm;
        }

        /// <summary>
        /// Combines text visibility and size into one of four style names. Large wins when either
        /// the item size or the ribbon-wide size is Large; a null ribbon size never equals Large.
        /// For example, text shown, item Standard and ribbon size null give "SmallWithText".
        /// </summary>
        static private string getButtonStyle(bool bShowText, RibbonItemSize itemSize, RibbonItemSize? ctrlItemSize)
        {

            if (bShowText)
            {
                // Returns early, so the without-text checks below only run when the text is
                // hidden.
                if (itemSize == ZwSoft.Windows.RibbonItemSize.Large || ctrlItemSize == RibbonItemSize.Large)
                    return "LargeWithText";
                //Commonly, this is RibbonItemSize.Standard
                return "SmallWithText";
            }
            // Text is hidden here: for example, item Large gives "LargeWithoutText", and Standard
            // with a non-Large ribbon size gives "SmallWithoutText".
            if (itemSize == ZwSoft.Windows.RibbonItemSize.Large || ctrlItemSize == RibbonItemSize.Large)
                return "LargeWithoutText";
            //Commonly, this is RibbonItemSize.Standard
            return "SmallWithoutText";

        }

        /// <summary>
        /// Handles plain buttons, and any button type not tested earlier in
        /// convertRibbonSubElement.
        /// </summary>
        internal static ZcUd.CuiObject convertButton(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonButton buttonChl = itemElm as RibbonButton;
            if (buttonChl == null)
            {
                return null;
            }

            ZcUd.RibbonButton cuiElm = new ZcUd.RibbonButton(targetDb);
            cuiElm.init();
            cuiElm.setTag(buttonChl);

            if (!ExternalDataConvertor.copyFromCmdItem(buttonChl, cuiElm))
                return null;

            // Reads ShowText and Size from itemElm, which is the same object as buttonChl.
            cuiElm.ButtonStyle = getButtonStyle(itemElm.ShowText, itemElm.Size, ZwSoft.Windows.ComponentManager.Ribbon.ItemSize);
            cuiElm.Orientation = (buttonChl.Orientation == Orientation.Horizontal ? 0 : 1);
            cuiElm.Id = buttonChl.UID;
            return cuiElm;
        }

        /// <summary>
        /// Separators have no command data, so only the common item fields and the style are
        /// copied.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonSeparator(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonSeparator sepChlElm = itemElm as RibbonSeparator;
            if (sepChlElm == null)
            {
                return null;
            }

            ZcUd.RibbonSeparator cuiElm = new ZcUd.RibbonSeparator(targetDb);
            cuiElm.init();
            cuiElm.setTag(itemElm);

            if (!ExternalDataConvertor.copyFromItem(sepChlElm, cuiElm))
                return null;

            // Line, Spacer and Invisible map to their names; any other style leaves SeparatorStyle
            // at its init value.
            switch (sepChlElm.SeparatorStyle)
            {
                case RibbonSeparatorStyle.Line:
                    cuiElm.SeparatorStyle = "Line";
                    break;

                case RibbonSeparatorStyle.Spacer:
                    cuiElm.SeparatorStyle = "Spacer";
                    break;

                case RibbonSeparatorStyle.Invisible:
                    cuiElm.SeparatorStyle = "Invisible";
                    break;
            }

            return cuiElm;
        }

        /// <summary>
        /// Copies the fields shared by every ribbon item. It returns false only for null input or a
        /// target that is not an ItemCuiObject, and every converter treats false as failure.
        /// </summary>
        private static bool copyFromItem(RibbonItem itemElm, ZcUd.CuiObject cuiObj)
        {
            if (cuiObj == null || itemElm == null)
                return false;

            ZcUd.ItemCuiObject cuiObject = cuiObj as ZcUd.ItemCuiObject;
            if (cuiObject == null)
                return false;

            // A null or empty Id keeps the UID that the target already has.
            if (!string.IsNullOrEmpty(itemElm.Id))
            {
                cuiObject.UID = itemElm.Id;
            }
            cuiObject.ShowImage = itemElm.ShowImage;
            cuiObject.ShowText = itemElm.ShowText;
            // Size is reduced to a flag: 1 for Large and 0 for any other size.
            cuiObject.Size = (itemElm.Size == RibbonItemSize.Large ? 1 : 0);
            cuiObject.DescriptionEx = itemElm.Description;
            cuiObject.GroupNameEx = itemElm.GroupName;
            cuiObject.ImageEx = itemElm.Image;
            cuiObject.LargeImageEx = itemElm.LargeImage;
            cuiObject.IsEnabled = itemElm.IsEnabled;
            cuiObject.IsVisible = itemElm.IsVisible;
            cuiObject.KeyTip = itemElm.KeyTip;
            cuiObject.TagEx = itemElm.Tag;
            cuiObject.NameEx = itemElm.Name;
            cuiObject.Text = itemElm.Text;
            cuiObject.IsToolTipEnabled = itemElm.IsToolTipEnabled;
            cuiObject.IsInitialized = itemElm.IsInitialized;

            return true;
        }

        /// <summary>
        /// Builds on copyFromItem: the target must be a CommandItemCuiObject, the common fields are
        /// copied first, and then the command state is copied.
        /// </summary>
        private static bool copyFromCmdItem(RibbonCommandItem cmdItem, ZcUd.CuiObject cuiObj)
        {
            if (cuiObj == null || cmdItem == null)
                return false;

            ZcUd.CommandItemCuiObject cuiObject = cuiObj as ZcUd.CommandItemCuiObject;
            if (cuiObject == null)
                return false;

            // If the common copy fails, the command fields are never written and the whole
            // conversion fails.
            if (!copyFromItem(cmdItem, cuiObject))
                return false;

            // The command handler and parameter objects are assigned directly, so the CUI element
            // refers to the same instances as the source item.
            cuiObject.IsCheckable = cmdItem.IsCheckable;
            cuiObject.IsChecked = cmdItem.IsChecked;
            cuiObject.IsActive = cmdItem.IsActive;
            cuiObject.CommandHandler = cmdItem.CommandHandler;
            cuiObject.CommandParameter = cmdItem.CommandParameter;

            return true;

        }

        /// <summary>
        /// Copies list-level fields and converts each list entry; it is used for combos, whose
        /// target must be a ZcUd.RibbonList.
        /// </summary>
        private static bool copyFromRibbonList(RibbonList itemElm, ZcUd.ItemCuiObject cuiObject)
        {
            if (cuiObject == null || itemElm == null)
                return false;

            ZcUd.RibbonList cuiElm = cuiObject as ZcUd.RibbonList;
            if (cuiElm == null)
                return false;

            if (!copyFromItem(itemElm, cuiElm))
                return false;

            // Current is assigned as the source object itself, without conversion; split buttons,
            // by contrast, convert their Current.
            cuiElm.Current = itemElm.Current;
            cuiElm.IsGrouping = itemElm.IsGrouping;
            cuiElm.DropDownWidth = itemElm.DropDownWidth;
            cuiElm.MaxDropDownHeight = itemElm.MaxDropDownHeight;

            if (itemElm.Items != null && itemElm.Items.Count > 0)
            {
                // Items are enumerated as plain objects: entries that are not RibbonItem are
                // skipped, and the rest are converted in order.
                foreach (object obj in itemElm.Items)
                {
                    RibbonItem subItem = obj as RibbonItem;
                    if (subItem != null)
                    {
                        // Children are created in the list element's own Database rather than in a
                        // separately passed database.
                        ZcUd.CuiObject subElm = convertRibbonSubElement(cuiElm.Database, subItem);
                        if (subElm != null)
                            cuiElm.Items.add(subElm);
                    }
                }
            }

            return true;

        }
        /// <summary>
        /// The generic fallback: it copies only the common item fields.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonItem(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            // Unlike the typed converters, this one does not call init before setTag and the field
            // copy.
            ZcUd.ItemCuiObject cuiElm = new ZcUd.ItemCuiObject(targetDb);
            cuiElm.setTag(itemElm);
            if (!ExternalDataConvertor.copyFromItem(itemElm, cuiElm))
                return null;

            return cuiElm;
        }

        /// <summary>
        /// The fallback for command items that match no more specific converter.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonCommandItem(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonCommandItem cmdChlElm = itemElm as RibbonCommandItem;
            if (cmdChlElm == null)
            {
                return null;
            }

            // As in convertRibbonItem, no init call is made here.
            ZcUd.CommandItemCuiObject cuiElm = new ZcUd.CommandItemCuiObject(targetDb);
            cuiElm.setTag(cmdChlElm);

            if (!ExternalDataConvertor.copyFromCmdItem(cmdChlElm, cuiElm))
                return null;

            return cuiElm;
        }

        /// <summary>
        /// Custom items become one of two element types: the Control type gives a RibbonControl,
        /// and any other type gives a RibbonGalleryControl.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonCustomItem(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonCustomItem customItemElm = itemElm as RibbonCustomItem;
            if (customItemElm == null)
            {
                return null;
            }

            // Both branches copy the same width, image, UID and Id fields; only the gallery branch
            // adds DisplayMode.
            if (customItemElm.Type == RibbonCustomItemType.Control)
            {
                ZcUd.RibbonControl ribbonCtn = new ZcUd.RibbonControl(targetDb);
                ribbonCtn.init();

                ribbonCtn.setTag(customItemElm);

                if (!copyFromItem(customItemElm, ribbonCtn))
                    return null;

                ribbonCtn.MinWidth = customItemElm.PerMinWidth;
                ribbonCtn.MaxWidth = customItemElm.PerMaxWidth;
                ribbonCtn.SmallImage = customItemElm.SmallImageId;
                ribbonCtn.LargeImage = customItemElm.LargeImageId;

                // The UID is taken from the custom item's UID, replacing the value that
                // copyFromItem may have set from Id; Id is then stored separately.
                ribbonCtn.UID = customItemElm.UID;

                ribbonCtn.Id = customItemElm.Id;

                return ribbonCtn;
            }
            else
            {
                // Every non-Control custom item type goes to this gallery branch.
                ZcUd.RibbonGalleryControl ribbonCtn = new ZcUd.RibbonGalleryControl(targetDb);
                ribbonCtn.init();

                ribbonCtn.setTag(customItemElm);

                if (!copyFromItem(customItemElm, ribbonCtn))
                    return null;

                ribbonCtn.MinWidth = customItemElm.PerMinWidth;
                ribbonCtn.MaxWidth = customItemElm.PerMaxWidth;
                ribbonCtn.SmallImage = customItemElm.SmallImageId;
                ribbonCtn.LargeImage = customItemElm.LargeImageId;
                // DisplayMode exists only on the gallery element, so the Control branch has no
                // equivalent line.
                ribbonCtn.DisplayMode = customItemElm.DisplayMode;

                ribbonCtn.UID = customItemElm.UID;

                ribbonCtn.Id = customItemElm.Id;

                return ribbonCtn;
            }
        }

        /// <summary>
        /// Converts the CAD-specific command button, which carries a macro in addition to the
        /// common command fields.
        /// </summary>
        internal static ZcUd.CuiObject convertCommandButton(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            ZwSoft.ZwCAD.Ribbon.RibbonCommandButton btnChlElm = itemElm as ZwSoft.ZwCAD.Ribbon.RibbonCommandButton;
            if (btnChlElm == null)
            {
                return null;
            }

            ZcUd.RibbonCommandButton cuiElm = new ZcUd.RibbonCommandButton(targetDb);
            cuiElm.init();
            cuiElm.setTag(btnChlElm);

            if (!copyFromCmdItem(btnChlElm, cuiElm))
                return null;

            cuiElm.ButtonStyle = getButtonStyle(itemElm.ShowText, itemElm.Size, ZwSoft.Windows.ComponentManager.Ribbon.ItemSize);
            cuiElm.Orientation = (btnChlElm.Orientation == Orientation.Horizontal ? 0 : 1);
            cuiElm.CheckState = btnChlElm.CheckState;
            // Both the macro text and the menu macro id are copied.
            cuiElm.Macro = btnChlElm.Macro;
            cuiElm.MenuMacroID = btnChlElm.MenuMacroId;
            cuiElm.Id = btnChlElm.UID;

            return cuiElm;
        }

        /// <summary>
        /// A combo holds two child collections: list entries, filled by copyFromRibbonList, and
        /// menu items, filled below.
        /// </summary>
        internal static ZcUd.CuiObject convertRibbonCombo(ZcUd.Database targetDb, RibbonItem itemElm)
        {
            if (targetDb == null || itemElm == null)
            {
                return null;
            }

            RibbonCombo comboChlElm = itemElm as RibbonCombo;
            if (comboChlElm == null)
            {
                return null;
            }

            ZcUd.RibbonCombo cuiElm = new ZcUd.RibbonCombo(targetDb);
            cuiElm.init();
            cuiElm.setTag(itemElm);

            // This call copies the common fields and converts the list entries; if it fails, the
            // combo is rejected.
            if (!copyFromRibbonList(comboChlElm, cuiElm))
                return null;

            // The source's EditableText goes to the target property named EditableTex.
            cuiElm.IsEditable = comboChlElm.IsEditable;
            cuiElm.EditableTex = comboChlElm.EditableText;
            //Members consist of both item members and list members, however ZcUi...RibbonCombo does not have an individual member MenuItems.
            if (comboChlElm.MenuItems != null && comboChlElm.MenuItems.Count > 0)
            {
                // Each menu item is cast to RibbonCommandItem as it is enumerated, then converted
                // through the general dispatcher.
                foreach (RibbonCommandItem subItem in comboChlElm.MenuItems)
                {
                    ZcUd.CuiObject subElm = convertRibbonSubElement(targetDb, subItem);
                    if (subElm != null)
                        cuiElm.MenuItems.add(subElm);
                }
            }

            return cuiElm;
        }

        //RibbonRowPanel
        internal static ZcUd.RibbonRowPanel copyFromRibbonRowPanel(ZcUd.Database targetDb, RibbonRowPanel srcRowPanel)
        {
            // Row-panel counterpart of copyFromRibbonFoldPanel: it copies the panel fields but not
            // the rows, which convertRibbonRowPanel adds.
            if (targetDb == null || srcRowPanel == null)
            {
                return null;
            }

            ZcUd.RibbonRowPanel cuiElm = new ZcUd.RibbonRowPanel(targetDb);
            cuiElm.init();
            cuiElm.setTag(srcRowPanel);

            if (!ExternalDataConvertor.copyFromItem(srcRowPanel, cuiElm))
                return null;

            if (srcRowPanel.IsTopJustified)
                cuiElm.TopJustify = "true";
            else
                cuiElm.TopJustify = "false";

            // The five listed resize styles map to their names; any other value leaves ResizeStyle
            // at its init value.
            switch (srcRowPanel.SubPanelResizeStyle)
            {
                case RibbonRowPanelResizeStyle.None:
                    cuiElm.ResizeStyle = "None";
                    break;
                case RibbonRowPanelResizeStyle.NeverHideText:
                    cuiElm.ResizeStyle = "NeverHideText";
                    break;
                case RibbonRowPanelResizeStyle.NeverShrink:
                    cuiElm.ResizeStyle = "NeverShrink";
                    break;
                case RibbonRowPanelResizeStyle.NeverWrap:
                    cuiElm.ResizeStyle = "NeverWrap";
                    break;
                case RibbonRowPanelResizeStyle.NoResize:
                    cuiElm.ResizeStyle = "NoResize";
                    break;
            }

            // The priority is stored as text, in the same way as for fold panels.
            cuiElm.ResizePriority = Convert.ToString(srcRowPanel.ResizePriority);

            cuiElm.Source = ExternalDataConvertor.convertRibbonSubPanelSource(targetDb, srcRowPanel.Source);

            return cuiElm;
        }

        //RibbonSubPanelSource
        internal static ZcUd.RibbonSubPanelSource convertRibbonSubPanelSource(ZcUd.Database targetDb, RibbonSubPanelSource subPanelSource)
        {
            // Converts a sub-panel source and its items; both panel types attach the result as
            // their Source.
            if (targetDb == null || subPanelSource == null)
            {
                return null;
            }

            ZcUd.RibbonSubPanelSource cuiElm = new ZcUd.RibbonSubPanelSource(targetDb);
            cuiElm.init();
            cuiElm.setTag(subPanelSource);

            // As in copyFromItem, the UID from init is kept when Id is empty.
            if (!string.IsNullOrEmpty(subPanelSource.Id))
            {
                cuiElm.UID = subPanelSource.Id;
            }
            cuiElm.DescriptionEx = subPanelSource.Description;
            cuiElm.NameEx = subPanelSource.Name;
            // Id and UID are crossed over: the source UID is stored in Id, and the source Id in
            // UID.
            cuiElm.Id = subPanelSource.UID;
            cuiElm.TagEx = subPanelSource.Tag;

            // Items are added in order through the dispatcher, so they can themselves be panels;
            // failed conversions are skipped.
            if (subPanelSource.Items != null && subPanelSource.Items.Count > 0)
            {
                ZcUd.CuiObjectContainer cuiElms = cuiElm.RibbonSubPanelSourceSubElements;
                foreach (RibbonItem subItem in subPanelSource.Items)
                {
                    ZcUd.CuiObject subElm = convertRibbonSubElement(targetDb, subItem);
                    if (subElm != null)
                        cuiElms.add(subElm);
                }
            }

            return cuiElm;
        }

        /// <summary>
        /// Builds a workspace reference to a panel source. It records visibility and the panel id,
        /// and the same uid must identify the panel source.
        /// </summary>
        internal static ZcUd.WSRibbonPanelSourceReference copyFrom(bool bFromMainDb, string uid, ZcUd.Database targetDb, RibbonPanel srcPanel, RibbonPanelSource srcPanelSource)
        {
            if (srcPanelSource == null || targetDb == null || srcPanel == null)
            {
                return null;
            }

            ZcUd.WSRibbonPanelSourceReference cuiElm = new ZcUd.WSRibbonPanelSourceReference(targetDb);
            cuiElm.init();

            // Visibility is stored as the text "true" or "false".
            cuiElm.Show = srcPanel.IsVisible ? "true" : "false";
            //Internal panels can be included by all workspaces, so they store their uids.
            if (bFromMainDb)
                cuiElm.PanelId = uid;
            //External panels: store its group name besides uid
            else
                cuiElm.PanelId = targetDb.MenuGroupName + "." + uid;
            // The tag links the reference to the panel source, not to the panel.
            cuiElm.setTag(srcPanelSource);

            return cuiElm;
        }

        /// <summary>
        /// Builds a panel source from a panel and its source. uid is passed by ref so the caller
        /// gets back the id the element actually ends up with.
        /// </summary>
        internal static ZcUd.RibbonPanelSource copyFrom(ref string uid, ZcUd.Database targetDb, RibbonPanel srcPanel, RibbonPanelSource srcPanelSource)
        {
            if (targetDb == null || srcPanel == null || srcPanelSource == null)
            {
                return null;
            }

            ZcUd.RibbonPanelSource cuiElm = new ZcUd.RibbonPanelSource(targetDb);
            cuiElm.init();

            cuiElm.setTag(srcPanelSource);

            // If no uid is given, the element's own UID after init is used and written back
            // through the ref parameter; otherwise the given uid replaces it.
            if (string.IsNullOrEmpty(uid))
                //because the UID may be null when creates from RibbonPanel, in this case, use new UID generate new one.
                uid = cuiElm.UID;
            else
                cuiElm.UID = uid;

            // Enabled and visible state come from the panel, while the text fields below come from
            // the panel source.
            cuiElm.IsEnabled = srcPanel.IsEnabled;
            cuiElm.IsVisible = srcPanel.IsVisible;

            // The title of the source becomes the element's Text.
            cuiElm.Text = srcPanelSource.Title;
            cuiElm.DescriptionEx = srcPanelSource.Description;
            cuiElm.KeyTip = srcPanelSource.KeyTip;
            cuiElm.NameEx = srcPanelSource.Name;
            cuiElm.TagEx = srcPanelSource.Tag;

            // A null launcher also passes this test, so DialogLauncherExternal is then set to
            // null. A CAD DialogLauncher is not stored here.
            RibbonCommandItem dialLauncher = srcPanelSource.DialogLauncher;
            //When a DialogLauncher, just save it according to what it is rather than convert according to What it really is.
            if (!(dialLauncher is ZwSoft.ZwCAD.Ribbon.DialogLauncher))
            {
                //actualXmlDoc is not initializated at the specified reading, so getting sub elms here is impossible, we must do it by IDatabaseAgent.
                cuiElm.DialogLauncherExternal = dialLauncher;
            }

            return cuiElm;
        }

        /// <summary>
        /// Builds a workspace reference to a tab. Unlike the panel reference, the tab id is stored
        /// exactly as given, with no group-name prefix.
        /// </summary>
        internal static ZcUd.WSRibbonTabSourceReference copyFrom(string uid, ZcUd.Database targetDb, RibbonTab srcTab)
        {
            if (targetDb == null || srcTab == null)
            {
                return null;
            }

            ZcUd.WSRibbonTabSourceReference cuiElm = new ZcUd.WSRibbonTabSourceReference(targetDb);
            cuiElm.init();

            // TabId comes from the caller; a null uid is stored as it is.
            cuiElm.TabId = uid;
            cuiElm.Show = srcTab.IsVisible ? "true" : "false";
            cuiElm.setTag(srcTab);

            return cuiElm;
        }

        /// <summary>
        /// Builds a tab source from a runtime tab, using the same uid handling as the panel-source
        /// overload.
        /// </summary>
        internal static ZcUd.RibbonTabSource copyFrom(ref string uid, ZcUd.Database targetDb, RibbonTab srcTab)
        {
            if (targetDb == null || srcTab == null)
            {
                return null;
            }

            ZcUd.RibbonTabSource cuiElm = new ZcUd.RibbonTabSource(targetDb);
            cuiElm.init();
            cuiElm.setTag(srcTab);

            // An empty uid takes the element's UID after init and writes it back, so a later tab
            // reference can use the same id.
            if (string.IsNullOrEmpty(uid))
                //because the UID may be null when creates from RibbonPanel, in this case, use new UID generate new one.
                uid = cuiElm.UID;
            else
                cuiElm.UID = uid;

            cuiElm.Text = srcTab.Title;
            cuiElm.KeyTip = srcTab.KeyTip;
            cuiElm.DescriptionEx = srcTab.Description;
            cuiElm.NameEx = srcTab.Name;
            cuiElm.IsVisible = srcTab.IsVisible;
            // Both contextual-tab flags are copied separately, with no check that they agree.
            cuiElm.IsMergedContextualTab = srcTab.IsMergedContextualTab;
            cuiElm.IsContextualTab = srcTab.IsContextualTab;

            cuiElm.IsEnabled = srcTab.IsEnabled;
            cuiElm.IsPanelEnabled = srcTab.IsPanelEnabled;
            cuiElm.IsActive = srcTab.IsActive;

            cuiElm.TagEx = srcTab.Tag;

            return cuiElm;
        }
    }
}
