/*
 * Turns native bitmap handles held by line-weight, line-type and font info objects into WPF
 * BitmapImage values for data binding, and can repaint the pure-white pixels of the first two with
 * a color passed as the binding parameter. Each converter builds a System.Drawing bitmap from the
 * handle, saves it as BMP into a memory stream, rewinds the stream and hands it to a BitmapImage;
 * none of them converts back. CuiUCHelp holds static helpers for the CUI editor: two lazily cached
 * icons, a menu item that relays messages through the shared message center, lookups from a tree
 * item to its window's edited database set, a search for double-click actions by DXF name, the
 * cuix file behind a CUI object, and a table from context-menu entries to string identifiers. Two
 * CuiObject subclasses with no members of their own close the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using ZwRibbonBase;
using Drawing = System.Drawing;
using Media = System.Windows.Media;

namespace SollaTro
{
    /// <summary>
    /// 线宽转换
    /// </summary>
    [ValueConversion(typeof(LineWeightInfo), typeof(BitmapImage))]
    public class PreviewLineWeightCmbConventor : IValueConverter
    {
        /// <summary>
        /// Returns null when there is nothing to draw, otherwise a new BitmapImage built from
        /// LineWeightInfo.hBitmap, so a binding shows no image rather than failing.
        /// </summary>
        public object? Convert(object? value, Type? targetType, object? parameter,
                                System.Globalization.CultureInfo? culture)
        {
            // An empty ToString() result is treated the same as a null value, so such items bind
            // to no image.
            if (value == null || value.ToString() == "")
                return null;

            IntPtr ptr_img = (value as LineWeightInfo).hBitmap;
            // A zero handle means the item has no preview bitmap; returning early keeps
            // FromHbitmap from being called with it.
            if (IntPtr.Zero == ptr_img)
                return null;

            Drawing.Bitmap bitmap = Drawing.Image.FromHbitmap(ptr_img);
            // Recoloring only runs when the parameter is a boxed System.Windows.Media.Color of
            // exactly that type; a Brush, a string or no parameter leaves the bitmap unchanged.
            if (parameter != null && parameter.GetType() == typeof(Media.Color))
            {
                Media.Color itemColor = (Media.Color)parameter;
                // The parameter's alpha is ignored and forced to 255, so a semi-transparent color
                // still paints opaque pixels; for example Colors.Red gives ARGB (255, 255, 0, 0).
                System.Drawing.Color cur_color = System.Drawing.Color.FromArgb(255,
                                                        itemColor.R,
                                                        itemColor.G,
                                                        itemColor.B);
                // Only pixels that are exactly opaque white are replaced; near-white or partly
                // transparent pixels keep their color.
                System.Drawing.Color color_255 = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                int width = bitmap.Size.Width;
                int height = bitmap.Size.Height;
                // Every pixel is read and, when it matches, written one at a time with
                // GetPixel/SetPixel, so a 16×16 preview costs 256 reads and a wider line preview
                // grows with width × height.
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        //设置掩码部分的颜色
                        if (bitmap.GetPixel(i, j).Equals(color_255))
                        {
                            bitmap.SetPixel(i, j, cur_color);
                        }
                    }
                }
            }

            // The bitmap is written out as BMP bytes so that WPF decodes its own copy instead of
            // sharing the GDI+ object.
            var ms_Bitmap = new MemoryStream();
            bitmap.Save(ms_Bitmap, Drawing.Imaging.ImageFormat.Bmp);
            // The GDI+ bitmap can be disposed here because its pixels are already in the stream.
            bitmap.Dispose();
            // Save leaves the stream at its end; without rewinding, BitmapImage would start
            // reading after the last byte and find no image data.
            ms_Bitmap.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms_Bitmap;
            // EndInit starts decoding from StreamSource, so the stream must be positioned and
            // filled before this call.
            image.EndInit();

            return image;
        }

        /// <summary>
        /// The conversion is one-way: any value coming back from the target yields null.
        /// </summary>
        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            return null;
        }
    }

    [ValueConversion(typeof(LineTypeInfo), typeof(BitmapImage))]
    public class PreviewLineTypeCmbConventor : IValueConverter
    {
        /// <summary>
        /// Same pipeline as the line-weight converter, including the optional white-pixel
        /// recoloring, but the handle comes from LineTypeInfo.hBitmap.
        /// </summary>
        public object? Convert(object? value, Type? targetType, object? parameter,
                                 System.Globalization.CultureInfo? culture)
        {
            if (value == null || value.ToString() == "")
                return null;

            IntPtr ptr_img = (value as LineTypeInfo).hBitmap;
            if (IntPtr.Zero == ptr_img)
                return null;

            Drawing.Bitmap bitmap = Drawing.Image.FromHbitmap(ptr_img);
            // The recolor step repeats the line-weight logic: only an exact Media.Color parameter
            // triggers it, alpha is forced to 255, and only opaque white pixels change.
            if (parameter != null && parameter.GetType() == typeof(Media.Color))
            {
                Media.Color itemColor = (Media.Color)parameter;
                System.Drawing.Color cur_color = System.Drawing.Color.FromArgb(255,
                                                           itemColor.R,
                                                           itemColor.G,
                                                           itemColor.B);
                System.Drawing.Color color_255 = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                int width = bitmap.Size.Width;
                int height = bitmap.Size.Height;
                for (int i = 0; i < width; ++i)
                {
                    for (int j = 0; j < height; ++j)
                    {
                        //设置掩码部分的颜色
                        if (bitmap.GetPixel(i, j).Equals(color_255))
                        {
                            bitmap.SetPixel(i, j, cur_color);
                        }
                    }
                }
            }

            // BMP bytes go into a fresh stream per call, so each returned BitmapImage reads its
            // own data.
            var ms = new MemoryStream();
            bitmap.Save(ms, Drawing.Imaging.ImageFormat.Bmp);
            bitmap.Dispose();
            // Rewinding is required for the same reason as in the line-weight converter.
            ms.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms;
            image.EndInit();

            return image;
        }

        /// <summary>
        /// No reverse conversion; always returns null.
        /// </summary>
        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            return null;
        }
    }

    [ValueConversion(typeof(FontMetaInfo), typeof(BitmapImage))]
    public class PreviewFontImageConventor : IValueConverter
    {
        /// <summary>
        /// Builds an image from FontMetaInfo.bmpHandle with no recoloring; the parameter is not
        /// read at all, so font previews keep their original colors.
        /// </summary>
        public object? Convert(object? value, Type? targetType, object? parameter,
                                 System.Globalization.CultureInfo? culture)
        {
            if (value == null || value.ToString() == "")
                return null;

            // The handle field here is bmpHandle rather than hBitmap; a zero handle yields no
            // image.
            IntPtr ptr_img = (value as FontMetaInfo).bmpHandle;
            if (IntPtr.Zero == ptr_img)
                return null;

            Drawing.Bitmap bitmap = Drawing.Image.FromHbitmap(ptr_img);

            // Same BMP round trip as the other converters: save, dispose the GDI+ bitmap, rewind,
            // then decode.
            var ms = new MemoryStream();
            bitmap.Save(ms, Drawing.Imaging.ImageFormat.Bmp);
            bitmap.Dispose();
            ms.Position = 0;
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = ms;
            image.EndInit();

            return image;
        }

        public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
        {
            // One-way converter; returns null for any input.
            return null;
        }
    }

    /// <summary>
    /// Static state and helpers shared across the CUI editor; all members are static apart from the
    /// nested menu item class.
    /// </summary>
    public class CuiUCHelp
    {
        /// <summary>
        /// 获取菜单项复制的元素
        /// </summary>
        public static object? mCopyNode = null;

        // ImageSources kept as object, so that the class loads where WPF does not
        public static object? mDuplicateImage = null;
        /// <summary>
        /// Both image fields stay null until their getter is first called and are then reused by
        /// every later call.
        /// </summary>
        public static object? mNormalImage = null;

        /// <summary>
        /// Loads the icon at size 16 on first use and caches it; if the lookup returns null, the
        /// field stays null and the next call tries again.
        /// </summary>
        public static System.Windows.Media.ImageSource? getDuplicateImage()
        {
            if (mDuplicateImage == null)
            {
                mDuplicateImage = ZwRibbonControls.RibbonControlResUtil.GetImageSource
                        ("ZWRC_CUIDBCLICK3", EnumResourceType.Imagefilename, 16);
            }
            // The cast restores the WPF type that the field stores only as object.
            return (System.Windows.Media.ImageSource?)mDuplicateImage;
        }

        /// <summary>
        /// Same lazy caching as getDuplicateImage, for a different image name.
        /// </summary>
        public static System.Windows.Media.ImageSource? getNormalImage()
        {
            if (mNormalImage == null)
            {
                mNormalImage = ZwRibbonControls.RibbonControlResUtil.GetImageSource
                            ("ZWRC_CUIDBCLICK2", EnumResourceType.Imagefilename, 16);
            }
            return (System.Windows.Media.ImageSource?)mNormalImage;
        }

        /// <summary>
        /// A WPF MenuItem that takes part in the message system: Send and Post forward to the
        /// single static message center, and incoming messages are ignored.
        /// </summary>
        public class ZwMenuItem : System.Windows.Controls.MenuItem, IZwWpfMsg
        {
            public void SendMessage(
                                object? sender,
                                object? oTarget,
                                MsgType nId,
                                object? wParam,
                                object? lParam)
            {
                // Forwards unchanged, so routing to oTarget is decided entirely by the message
                // center.
                ZwWpfHelp.m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
            }

            public void PostMessage(
                                object? sender,
                                object? oTarget,
                                MsgType nId,
                                object? wParam,
                                object? lParam)
            {
                ZwWpfHelp.m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
            }

            /// <summary>
            /// Empty body, so any message delivered to this menu item has no effect.
            /// </summary>
            public void OnMessage(
                                MsgType nId,
                                object? wParam,
                                object? lParam)
            {
            }
        }

        /// <summary>
        /// Walks up the visual tree from a ZwTreeViewItem to the enclosing CuiMainWnd and returns
        /// that window's EditDatabaseSet.
        /// </summary>
        public static DatabaseSet? getEditDatabaseSet(object? obj)
        {
            // Any object that is not a ZwTreeViewItem, including null, gives null straight away.
            if (obj == null || !(obj is ZwTreeViewItem))
                return null;
            CuiMainWnd? wnd = null;
            ZwTreeViewItem? treeViewItem = obj as ZwTreeViewItem;
            if (treeViewItem != null)
                wnd = ZwRibbonBase.ZwWpfHelp.FindVisualParent<CuiMainWnd>(treeViewItem);
            // A tree item outside a CuiMainWnd, or a window with no edit set, also gives null.
            if (wnd == null || wnd.EditDatabaseSet == null)
                return null;
            return wnd.EditDatabaseSet;
        }

        /// <summary>
        ///  This func is used for ZwTreeView OnDuplicateTreeViewItem method
        /// </summary>
        public static List<ZcUd.DoubleClickAction>? getDuplicateDClickActions(
                        DatabaseSet? dbSet, string? strDxfNameTarget)
        {
            // Returns null, not an empty list, when there is no database set, no named
            // dictionaries, or a blank target; callers must tell these cases apart from "no
            // matches".
            if (dbSet == null || dbSet.NamedDicts == null)
                return null;

            // The target is trimmed before the emptiness test, so a name made only of spaces
            // counts as blank.
            if (strDxfNameTarget != null)
                strDxfNameTarget = strDxfNameTarget.Trim();

            if (string.IsNullOrEmpty(strDxfNameTarget))
                return null;

            // From here on the result is a list, possibly empty, of actions from every named
            // dictionary.
            List<ZcUd.DoubleClickAction>? rstLst = new List<ZcUd.DoubleClickAction>();
            // Every named sub-database is scanned, so an action present in several databases is
            // added once for each of them.
            foreach (KeyValuePair<string, ZcUd.Database> pair in dbSet.NamedDicts)
            {
                ZcUd.Database? temDb = null;
                // Entries with a null key or null value are skipped.
                if (pair.Key != null && pair.Value != null)//命名子字典的key对应的value值
                {
                    temDb = pair.Value;
                }
                if (temDb != null)
                {
                    if (temDb.DoubleClickRoot != null)
                    {
                        ZcUd.DoubleClickRoot items = temDb.DoubleClickRoot;
                        if (items.DoubleClickActions != null)
                        {
                            foreach (ZcUd.DoubleClickAction curDClick in
                                                items.DoubleClickActions)
                            {
                                if (curDClick != null)
                                {
                                    // Null entries and actions whose DXF name trims to empty are
                                    // skipped.
                                    string? strDxfName = curDClick.DxfName;
                                    if (strDxfName != null)
                                        strDxfName = strDxfName.Trim();

                                    // Matching uses trimmed names and ignores case under the
                                    // current culture; for example a target " LINE " becomes
                                    // "LINE" and matches an action whose DxfName is "line".
                                    if (!string.IsNullOrEmpty(strDxfName) &&
                                        string.Compare(strDxfName, strDxfNameTarget, true) == 0)
                                    {
                                        rstLst.Add(curDClick);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return rstLst;
        }

        /// <summary>
        /// 取出cui对象是属于哪个cui文件
        /// </summary>
        public static string? GetCuiFileNameByObj(ZcUd.CuiObject cuiObj)
        {
            // Gives only the bare file name: null if the object has no database, no path, or the
            // path does not exist on disk; otherwise "main.cuix" yields "main".
            if (cuiObj == null || cuiObj.Database == null)
                return null;
            string? strFileName = cuiObj.Database.CuixFilePathName;
            if (string.IsNullOrEmpty(strFileName) || (!System.IO.File.Exists(strFileName)))
                return null;
            return Path.GetFileNameWithoutExtension(strFileName);
        }

        /// <summary>
        /// 获取cui对象对应的cui文件路径名 
        /// </summary>
        public static string? GetCuiFileFullPathNameByObj(ZcUd.CuiObject cuiObj)
        {
            // Unlike GetCuiFileNameByObj, this returns the stored full path as is, without an
            // existence check.
            if (cuiObj == null || cuiObj.Database == null)
                return null;
            // The null-forgiving operator only silences the compiler warning; whatever the
            // property holds, including null, is returned.
            return cuiObj.Database.CuixFilePathName!;
        }

        /// <summary>
        /// Maps each context-menu entry to a string identifier. Keys must be unique, because a
        /// repeated key in this initializer throws while the class is initialized. Values may
        /// repeat: for example Cmd_ReName and CMD_LISTBAR_LIST_RENAME both map to "ID_CUI3423", and
        /// Cmd_Paste shares "ID_CUI3524" with TOOLBARSCONTAINER_POP_EDIT_TOOL_PASET.
        /// </summary>
        public static Dictionary<EnumContextMenu, string?> G_CmdString_Map =
            new Dictionary<EnumContextMenu, string?>()
            {
                { EnumContextMenu.PROPERTYGROUPSCONATINER_POP_NEW,"ID_CUI3403"},

                { EnumContextMenu.PROPERTYGROUPSCONATINER_POP_NEWSEPARATOR,"ID_CUI3404"},

                { EnumContextMenu.TOOLBARSCONTAINER_POP_NEW_ACHECK, "ID_CUI3525"},

                {EnumContextMenu.TOOLBARSCONTAINER_POP_NEW_UNACHECK,"ID_CUI3526"},

                { EnumContextMenu.TOOLBARSCONTAINER_POP_NEW_TOOLBAR,"ID_CUI3405"},

                {EnumContextMenu.TOOLBARSCONTAINER_POP_NEW_TOOLBARSEPARTOR,"ID_CUI3406"},

                //IDC_POINTFILTER_NEWFILTER
                {EnumContextMenu.POINTFILTERSCONTAINER_POP_NEW_POINTFILTER,"ID_CUI3402"},

                //IDC_POINTFILTER_NEWSEPARATOR
                {EnumContextMenu.POINTFILTERSCONTAINER_POP_NEW_POINTFILTER_SEPARATOR,"ID_CUI3173"},

                {EnumContextMenu.ALIASCONATINER_POP_NEW_ALIAS,"ID_CUI3407"},

                {EnumContextMenu.ALIASCONATINER_POP_NEW_ALIAS_SEPARTOR,"ID_CUI3408"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUGROUP,"ID_CUI3409"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUSEPARATOR,"ID_CUI3410"},

                //cui_cmd_strID_CUI3110
                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUBAR,"ID_CUI3110"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUHIDEOPTION,"ID_CUI3411"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUSHOWOPTION,"ID_CUI3412"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENU,"ID_CUI3418"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENU_INNER,"ID_CUI3413"},

                {EnumContextMenu.WORKSPACECOTAINER_POP_NEW_WORKSPACE,"ID_CUI3414"},

                //cui_cmd_str_ID_CUI3415
                {EnumContextMenu.WORKSPACECOTAINER_POP_NEW_WORKSPACESEPARATOR,"ID_CUI3415"},

                //cui_cmd_str_ID_CUI3416
                {EnumContextMenu.WORKSPACECOTAINER_POP_NEW_WORKSPACESHOW,"ID_CUI3416"},

                //cui_cmd_str_ID_CUI3417
                {EnumContextMenu.WORKSPACECOTAINER_POP_NEW_WORKSPACEXSHOW,"ID_CUI3417"},

                {EnumContextMenu.MENUCONATINER_POP_NEW_MENUBARSHOWOPTION,"ID_CUI3419"},

                //"ID_CUI3523"
                { EnumContextMenu.TOOLBARSCONTAINER_POP_EDIT_TOOL_COPY,
                    "ID_CUI3523"},

                //"ID_CUI3524"
                { EnumContextMenu.TOOLBARSCONTAINER_POP_EDIT_TOOL_PASET,
                    "ID_CUI3524"},

                //ID_CUI3529
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_COPY,
                    "ID_CUI3529"},

                //"ID_CUI3530"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_PASTE,
                    "ID_CUI3530"},

                //"ID_CUI3590"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_CONTASEPRATOR,
                    "ID_CUI3590"},

                //"ID_CUI3531"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_ADDBLANK,
                    "ID_CUI3531"},

                //"ID_CUI3545"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_ADDSEPRATOR,
                    "ID_CUI3541"},

                //"ID_CUI3542"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_MOVEFIRST,
                    "ID_CUI3542"},

                //"ID_CUI3543"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_MOVEFRONT,
                    "ID_CUI3543"},

                //"ID_CUI3544"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_MOVEBACK,
                    "ID_CUI3544"},

                //"ID_CUI3545"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_MOVEEND,
                    "ID_CUI3545"},

                //"ID_CUI3546"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_REMOVE,
                    "ID_CUI3546"},

                //"ID_CUI3539"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_LARGEICON,
                    "ID_CUI3539"},

                //"ID_CUI3537"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_SMALLIOCN,
                    "ID_CUI3537"},

                //"ID_CUI3538"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_ONLYICON,
                    "ID_CUI3538"},

                //"ID_CUI3536"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_ICONANDLABEL,
                    "ID_CUI3536"},

                //"ID_CUI3534"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_BINGLEROW,
                    "ID_CUI3534"},

                //""ID_CUI3535""
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_TWOROWS,
                    "ID_CUI3535"},

                //"ID_CUI3532"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_UPANDLEFTJUSTIFY,
                 "ID_CUI3532"},

                //"ID_CUI3533"
                { EnumContextMenu.BUTTONPROPERTIES_POP_EDIT_LEFTJUSTFY,
                "ID_CUI3533"},

                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_COPY,
                 "ID_CUI3596"},

                //"ID_CUI3589"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_VIEWDOC,
                 "ID_CUI3589"},

                // "ID_CUI3586"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_VIEWMACROS,
                 "ID_CUI3586"},

                // "ID_CUI3452"
                {EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_COMTEXT_KEYCHANGE,
                 "ID_CUI3452"},

                // "ID_CUI3495"
                {EnumContextMenu.COMMANDLISTCTRL_POP_EDIT_COMTEXTSEARCH,
                 "ID_CUI3495" },

                // "ID_CUI3425"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_COMTEXT_RENAME,
                  "ID_CUI3425"},

                // "ID_CUI3010"
                { EnumContextMenu.MACRO_POP_EDIT_Properties,
                 "ID_CUI3010"},

                //"ID_CUI3418"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_INSERT_NEWMACRO,
                 "ID_CUI3428"},

                //"ID_CUI3810"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_EDIT_TOUCHSCREEN_MAKEKEY,
                  "ID_CUI3810" },

                //"ID_CUI4100"
                { EnumContextMenu.COMMANDLISTCONTAINERCTRL_POP_INSERT_ADDCOMMAND,
                  "ID_CUI4100" },

                { EnumContextMenu.Cmd_RestorCUIX, "ID_CUI3527" },
                { EnumContextMenu.Cmd_ResetCUIX, "ID_CUI3528" },
                { EnumContextMenu.Cmd_ReName, "ID_CUI3423" },
                { EnumContextMenu.Cmd_Copy, "ID_CUI3111" },
                { EnumContextMenu.Cmd_Duplicate, "ID_CUI3420" },
                { EnumContextMenu.Cmd_Paste, "ID_CUI3524" },
                { EnumContextMenu.Cmd_Del, "ID_CUI3424" },
                { EnumContextMenu.Cmd_DefineWorkspace, "ID_CUI3487" },
                { EnumContextMenu.Cmd_QuitDefineWorkspace, "ID_CUI3494" },
                { EnumContextMenu.Cmd_RibbonTabVisibilityConsole, "ID_CUI3591" },
                { EnumContextMenu.Cmd_LoadPartialMenu, "ID_CUI3008" },
                { EnumContextMenu.Cmd_UnLoadPartialMenu, "ID_CUI3595" },
                { EnumContextMenu.Cmd_SaveAsPartialMenu, "ID_CUI3592" },
                { EnumContextMenu.Cmd_Delete_FromWorkspace, "ID_CUI3593" },
                { EnumContextMenu.Cmd_RestoreDefaultSettings, "ID_CUI3600" },
                { EnumContextMenu.CMD_LISTBAR_LIST_NEW, "ID_CUI3453" },
                { EnumContextMenu.CMD_LISTBAR_LIST_RENAME, "ID_CUI3423" },
                { EnumContextMenu.CMD_LISTBAR_ITEM_COPY, "ID_CUI3111" },
                { EnumContextMenu.CMD_LISTBAR_ITEM_DUPLICATE, "ID_CUI3420" },
                { EnumContextMenu.CMD_LIST_LOADFROMFILE, "IDS_CUI_IMAGES_LOADFROMFILE" },
        };

    }

    /// <summary>
    /// A CuiObject subtype that adds no state and passes null as the base constructor argument; its
    /// runtime type is all that sets it apart from other CUI objects.
    /// </summary>
    public class CuiPropSeparator : ZcUd.CuiObject
    {
        public CuiPropSeparator()
            : base(null)
        {
        }
    }

    /// <summary>
    /// Like CuiPropSeparator, it adds no members and passes null to the CuiObject constructor, so
    /// only its type distinguishes it.
    /// </summary>
    public class CuiBlankButtonItem : ZcUd.CuiObject
    {
        public CuiBlankButtonItem() : base(null)
        {
        }
    }
}
