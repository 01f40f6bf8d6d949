/*
 * Value converters that let WPF bindings in the CUI tree and command lists show icons and text for
 * CUI objects, commands, controls and accelerators. Most converters inspect the bound object's
 * runtime type and pick a value from its properties. They fall back to null, an empty string or a
 * default icon when the object does not qualify. Icons are loaded as 16-pixel images, either from
 * named resources or from image files referenced by the CUI data. All converters are one-way:
 * ConvertBack either throws or returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using ZcUd;
using Microsoft.Win32;
using System.Resources;
using System.Windows.Markup;
using System.Globalization;
using System.Windows.Media.Effects;
using System.Windows.Forms;
using SollaTro;
using ZwRibbonBase;
using ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// Chooses the tree icon for a node, mostly from the node's Name, with overrides for
    /// docked-window, accelerator-menu and root nodes.
    /// </summary>
    public class TreeViewIconConverter : IValueConverter
    {
        /// <summary>
        /// Keys are CuiObject.Name values, matched without regard to case; values are resource
        /// names passed to GetImageSource. Several node kinds share one icon, e.g. RibbonSeparator,
        /// RibbonButton and ToolbarButton all map to ZWRC_CUIITEM.
        /// </summary>
        public static Dictionary<string, string> iconDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                        {
                            {"CUIRootNode", "ZWRC_ZWCAD"},
                            {"WorkspaceRoot","ZWRC_WORKSPACE"},
                            {"WorkspaceConfig", "ZWRC_WORKSPACEITEM"},
                            {"QuickAccessToolbarRoot","ZWRC_QAT"},
                            {"QuickAccessToolbar", "ZWRC_QATITEM"},
                            {"QuickAccessToolbarStandardItem", "ZWRC_RIBBON"},
                            {"RibbonRoot","ZWRC_RIBBON" },
                            {"RibbonPanelSourceCollection", "ZWRC_RIBBONPANEL" },
                            {"RibbonTabSourceCollection", "ZWRC_RIBBONTAB" },
                            {"RibbonTabSelectors", "ZWRC_RIBBONCONTEXTITEM" },
                            {"RibbonTabSource", "ZWRC_RIBBONTABITEM" },
                            {"RibbonPanelSourceReference", "ZWRC_RIBBONPANELITEM" },
                            {"RibbonPanelSource", "ZWRC_RIBBONPANELITEM" },
                            {"DialogBoxLauncher", "ZWRC_RIBBONDIALAUNCH" },
                            {"RibbonRow", "ZWRC_RIBBONTAB" },
                            {"RibbonSplitButton", "ZWRC_CUIPANEL"},
                            {"RibbonRowPanel", "ZWRC_RIBBONTAB"},
                            {"RibbonFoldPanel", "ZWRC_RIBBONTAB"},
                            {"RibbonSeparator", "ZWRC_CUIITEM"},
                            {"RibbonCommandButton", "ZWRC_CUIITEM"},
                            {"RibbonButton", "ZWRC_CUIITEM"},
                            {"RibbonGalleryControl", "ZWRC_RIBBONTAB"},
                            {"RibbonControl", "ZWRC_RIBBONTAB"},
                            {"ToolbarRoot", "ZWRC_CUITOOLBAR1"},
                            {"Toolbar", "ZWRC_CUITOOLBAR2"},
                            {"ToolbarButton", "ZWRC_CUIITEM"},
                            {"ToolbarFlyout", "ZWRC_CUITOOLBAR2"},
                            {"ToolbarControl", "ZWRC_CUIITEM"},
                            {"PopMenuRoot", "ZWRC_CUIMENU1"},
                            {"PopMenuRoot_Documentless", "ZWRC_CUIMENU1"},
                            {"PopMenu", "ZWRC_CUIMENU2"},
                            {"PopMenuItem", "ZWRC_CUIITEM"},
                            {"PopMenuRef", "ZWRC_CUIMENU2"},
                            {"AcceleratorMenuRoot","ZWRC_CUIQMENU1"},
                            {"AccessKeyRoot", "ZWRC_CUISHORTKEY1"},
                            {"MenuAccelerator", "ZWRC_CUISHORTKEY3"},
                            {"Accelerator","ZWRC_CUISHORTKEY4"},
                            {"MouseButtonRoot", "ZWRC_CUIMOUSEBTN1"},
                            {"ButtonGroup", "ZWRC_CUIMOUSEBTN2"},
                            {"ButtonItem", "ZWRC_CUIITEM"},
                            {"DoubleClickRoot","ZWRC_CUIDBCLICK1"},
                            {"DoubleClickAction", "ZWRC_CUIDBCLICK2"},
                            {"MenuItem", "ZWRC_CUIITEM"},
                            {"LSPFiles","ZWRC_CUILISPFILE1"},
                            {"LSPFile", "ZWRC_CUILISPFILE2"},
                            {"WSQuickAccessToolbarRoot","ZWRC_QAT"},
                            {"WSQuickAccessToolbarReference", "ZWRC_QATITEM"},
                            {"WSToolbarRoot","ZWRC_CUITOOLBAR1"},
                            {"WSToolbar", "ZWRC_CUITOOLBAR2"},
                            {"WSPopRoot", "ZWRC_CUIMENU1"},
                            {"WSPop", "ZWRC_CUIMENU2"},
                            {"WSESWRoot", "ZWRC_CUIQPROP"},
                            {"WSRibbonRoot","ZWRC_RIBBONTAB"},
                            {"WSRibbonTabSourceReference", "ZWRC_RIBBONTABITEM"},
                            {"WSRibbonPanelSourceReference", "ZWRC_RIBBONPANELITEM"},
                            {"AcceleratorRoot","ZWRC_CUISHORTKEY2" },
                            {"QuickPropertiesRoot", "ZWRC_CUIQPROP" },
                            {"OverrideRoot", "ZWRC_CUISHORTKEY4"},
                            {"Override","ZWRC_CUISHORTKEY5" },
                            {"CUIPartialNode", "ZWRC_CUIFILE"},

                        };
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            // Default icon for any object whose name is missing, unknown, or that is not a
            // CuiObject at all.
            string strIcoName = "ZWRC_RIBBONTAB";
            if (value is ZcUd.CuiObject)
            {
                ZcUd.CuiObject obj = value as ZcUd.CuiObject;
                if (obj != null && !string.IsNullOrEmpty(obj.Name) && iconDic.ContainsKey(obj.Name))
                {
                    // A DoubleClickAction node whose tree item already shows the duplicate-marker
                    // image keeps that image instead of being reset to its normal icon.
                    if (string.Compare(obj.Name, "DoubleClickAction", true) == 0)
                    {
                        ZwTreeViewItem tvItem = null;
                        if (obj.CuiObjectEntityNode != null && obj.CuiObjectEntityNode is ZwTreeViewItem)
                            tvItem = obj.CuiObjectEntityNode as ZwTreeViewItem;
                        // The check needs a live ZwTreeViewItem with an image; nodes not yet shown
                        // in the tree fall through to the dictionary icon.
                        if (tvItem != null && tvItem.m_image != null && tvItem.m_image.Source == CuiUCHelp.getDuplicateImage())
                        {
                            return tvItem.m_image.Source;
                        }
                        else
                        {
                            strIcoName = iconDic[obj.Name];
                        }
                    }
                    else
                    {
                        strIcoName = iconDic[obj.Name];
                    }
                }
            }
            // These type checks run after the name lookup, and when one matches it replaces the
            // icon chosen above. For example, a PopMenu named "PopMenu" first gets ZWRC_CUIMENU2,
            // but becomes ZWRC_CUIQMENU2 if IsAcceleratorMenu is true.
            if (value is ZcUd.WSESW)
            {
                ZcUd.WSESW wsesw = value as ZcUd.WSESW;
                if (wsesw != null)
                {
                    // The command name is uppercased so the comparisons below ignore case, e.g.
                    // "Properties" becomes "PROPERTIES" and gets ZWRC_PROPERTIES. A null or
                    // unlisted name leaves the earlier choice in place.
                    string strApName = wsesw.CommandName == null ? null : wsesw.CommandName.ToUpper();
                    if (!string.IsNullOrEmpty(strApName))
                    {
                        if (strApName.Equals("RIBBON"))
                        {
                            strIcoName = "ZWRC_RIBBON";
                        }
                        else if (strApName.Equals("COMMANDLINE"))
                        {
                            strIcoName = "ZWRC_COMMANDLINES";
                        }
                        else if (strApName.Equals("PROPERTIES"))
                        {
                            strIcoName = "ZWRC_PROPERTIES";
                        }
                        else if (strApName.Equals("TOOLPALETTES"))
                        {
                            strIcoName = "ZWRC_TPALETTE";
                        }
                        else if (strApName.Equals("QUICKCALC"))
                        {
                            strIcoName = "ZWRC_QUICKCALC";
                        }
                        else if (strApName.Equals("LAYER"))
                        {
                            strIcoName = "ZWRC_LAYERS";
                        }
                    }
                }
            }
            else if (value is ZcUd.PopMenu)
            {
                ZcUd.PopMenu popMenu = value as ZcUd.PopMenu;
                if (popMenu != null && popMenu.IsAcceleratorMenu)
                {
                    strIcoName = "ZWRC_CUIQMENU2";
                }
            }
            // The root node's resource icon is replaced by the application icon from the ribbon
            // wrapper when one is available; a null result falls back to the named resource below.
            if (string.Compare(strIcoName, "ZWRC_ZWCAD", true) == 0)
            {
                System.Windows.Media.ImageSource imgSource = ZwRibbonControls.CuiRibbon.wrapperObj.getOemAppIcon(false);
                if (imgSource != null)
                {
                    return imgSource;
                }
            }
            // Every path not returned earlier ends here, loading the chosen resource name as a
            // 16-pixel image.
            return CuiResourceUtil.GetImageSource(strIcoName, ZwRibbonBase.EnumResourceType.IdsName, 16);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Icons cannot be turned back into tree nodes, so this converter is valid only in
            // one-way bindings.
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Loads a command's small image from the file the command names. It returns null for anything
    /// that is not an ICuiCommand, has no small image, or is not also a CuiObject.
    /// </summary>
    public class CommandIconConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.ImageSource source = null;
            if (value == null || !(value is ICuiCommand))
                return source;
            ICuiCommand obj = value as ICuiCommand;
            if (obj == null)
            {
                return source;
            }
            if (string.IsNullOrEmpty(obj.CmdSmallImage))
                return source;
            CuiObject cuiObject = obj as CuiObject;
            if (cuiObject == null)
                return source;
            // The image is resolved relative to the CUI file that owns the object, and through the
            // object's database. This lets commands from different CUI files that use the same
            // image name resolve to different files.
            string strCuiFile = CuiUCHelp.GetCuiFileFullPathNameByObj(cuiObject);
            source = UiCreatorResUtil.GetImageFromFile(cuiObject.Database, strCuiFile, obj.CmdSmallImage, new System.Drawing.Size(16, 16));
            return source;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Display text for a list row: the local name of a command or the name of a control. Any other
    /// value gives an empty string, never null.
    /// </summary>
    public class CommandTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strText = string.Empty;
            if (value == null)
                return strText;
            // Commands are tested before controls, so an object implementing both interfaces shows
            // its command name.
            if (value is ICuiCommand)
            {
                ICuiCommand cmd = value as ICuiCommand;
                if (cmd != null && !string.IsNullOrEmpty(cmd.CommandLocalName))
                {
                    strText = cmd.CommandLocalName;
                }
            }
            else if (value is ICuiControl)
            {
                ICuiControl control = value as ICuiControl;
                if (control != null && !string.IsNullOrEmpty(control.ControlName))
                {
                    strText = control.ControlName;
                }
            }
            return strText; 
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }

    /// <summary>
    /// Type column text: a command's source in upper case, or a control's ControlType as stored.
    /// </summary>
    public class CommandTypeTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string strType = string.Empty;
            if (value == null)
                return strType;
            if (value is ICuiCommand)
            {
                ICuiCommand cmd = value as ICuiCommand;
                if (cmd != null && !string.IsNullOrEmpty(cmd.CommandSource))
                {
                    strType = cmd.CommandSource.ToUpper();
                }
                // Only commands get the localized fallback when their source is empty; a control
                // with no type gives an empty string.
                if(string.IsNullOrEmpty(strType))
                    strType = CuiResourceUtil.GetString("ID_CUI3004");
            }
            else if (value is ICuiControl)
            {
                ICuiControl control = value as ICuiControl;
                if (control != null && !string.IsNullOrEmpty(control.ControlType))
                {
                    strType = control.ControlType;
                }
            }
            return strType;

        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps an accelerator's status to one of three status icons.
    /// </summary>
    public class AcceleratorIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Media.ImageSource source = null;
            if (value == null)
            {
                return source;
            }
            if (!(value is ICuiAccelerator))
            {
                return source;
            }
            eAcceleratorStatus statusProp = (value as ICuiAccelerator).StatusProp;
            var strIco = "";

            // Only eActive, eNotActive and eNotSigned have icons. Any other status leaves strIco
            // empty, and the converter then returns null instead of loading an image.
            if (statusProp == eAcceleratorStatus.eActive)
            {
                strIco = "ZWRC_ACC_ACTIVE";
            }
            else if (statusProp == eAcceleratorStatus.eNotActive)
            {
                strIco = "ZWRC_ACC_NOTACTIVE";
            }
            else if (statusProp == eAcceleratorStatus.eNotSigned)
            {
                strIco = "ZWRC_ACC_NOTSIGNED";
            }

            if (!string.IsNullOrEmpty(strIco))
            {
                source = CuiResourceUtil.GetImageSource(strIco, EnumResourceType.IdsName, new System.Drawing.Size(16, 16));
            }
            return source;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
