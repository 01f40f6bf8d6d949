/*
 * Lists selectable small images as toggle buttons in panel and reports the one the user clicks.
 * Init(parent) fills the list once, in order. First come the small-image names of macros in the
 * main CUIX, or the ZwWpfHelp.G_ImageNames fallback when there is no edit database set. Next come
 * bmp, ico and png files from each loaded CUIX image map, then extension-less resource images from
 * a DLL with the same base name beside each CUIX file. m_UIButtons, m_FileImages and
 * mDllImageNames record what has been added, prevent duplicates, and are emptied by UnInit.
 * OnMessage updates the preview when a command is selected and loads a command's small image into
 * ZwWpfHelp.G_TempImage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZcUd;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwRibbonBase;
using ZwRibbonControlsLibrary;

namespace SollaTro
{
    /// <summary>
    /// 图片预览控件
    /// </summary>
    public partial class UCImages : UserControl, IZwWpfMsg
    {
        /// <summary>
        /// UI消息处理中心
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        /// <summary>
        /// 按钮列表
        /// </summary>
        List<CUIToggleButton> m_UIButtons = new List<CUIToggleButton>();
        /// <summary>
        /// 显示一级父窗口
        /// </summary>
        private CuiMainWnd mParentForm = null;

        /// <summary>
        /// Returns null when no parent window has been given yet, or whatever the parent window
        /// currently reports.
        /// </summary>
        internal DatabaseSet EditDatabaseSet
        {
            get
            {
                if (mParentForm == null)
                {
                    return null;
                }
                return mParentForm.EditDatabaseSet;
            }
        }
        /// <summary>
        /// 非资源图片列表
        /// </summary>
        private List<string> m_FileImages = new List<string>();
        /// <summary>
        /// 资源Dll及对应的图片有哪些可以使用
        /// </summary>
        public Dictionary<string, List<string>> mDllImageNames = new Dictionary<string, List<string>>();

        public UCImages()
        {
            InitializeComponent();
            // From here until UnInit, OnMessage receives selection changes, command selection,
            // image-data updates and small-image load requests.
            m_MsgCenter.SubscribeMsg(this, MsgType.MsgType_SelectChanged);
            m_MsgCenter.SubscribeMsg(this, MsgType.MsgType_CuiUpdateAllImageData);
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_CuiSelectCommand);
            m_MsgCenter.SubscribeMsg(this, MsgType.kMsgLoadSmallImage);

            BtnEdit.Click += BtnEdit_Click;

            BtnEdit.Content = CuiResourceUtil.GetString("ID_CUI3168");
            BtnOut.Content = CuiResourceUtil.GetString("ID_CUI3346");
            this.rBtnSmall.Content = CuiResourceUtil.GetString("ID_CUI3464");
            this.rBtnLarge.Content = CuiResourceUtil.GetString("ID_CUI3465");
            this.rBtnBoth.Content = CuiResourceUtil.GetString("ID_CUI3497");
            // The label text gets a colon appended after the localized resource string.
            this.labName.Content = CuiResourceUtil.GetString("ID_CUI3462") + ":";
            BtnOut.Click += BtnOut_Click;
            this.MouseLeftButtonDown += UCImages_MouseLeftButtonDown;
            // The context menu has one item, whose caption is found by mapping the load-from-file
            // enum to a string ID and then to its localized text.
            System.Windows.Controls.MenuItem loadItem = new System.Windows.Controls.MenuItem();
            loadItem.Header = CuiResourceUtil.GetString(CuiUCHelp.G_CmdString_Map[EnumContextMenu.CMD_LIST_LOADFROMFILE]);
            // The command object is built with this control and the enum value, which ties the
            // menu item to this instance.
            loadItem.Command = new ZwFrameWorkContextMenuCommand(this, EnumContextMenu.CMD_LIST_LOADFROMFILE);
            this.ContextMenu = new ContextMenu();
            this.ContextMenu.Items.Add(loadItem);

            // Colors are applied once at construction; later theme changes need another call to
            // updateStyle.
            updateStyle();
        }
        /// <summary>
        /// 更新样式-外观-明或暗
        /// </summary>
        public void updateStyle()
        {
            // Fixed RGB defaults, used unchanged when Manager.GetManager returns null.
            System.Windows.Media.Color imagepanelbkg = System.Windows.Media.Color.FromRgb(66, 75, 86);
            System.Windows.Media.Color bdColor = System.Windows.Media.Color.FromRgb(110, 117, 125);
            System.Windows.Media.Color scolor = System.Windows.Media.Color.FromRgb(255, 255, 255);
            System.Windows.Media.Color imgborder = System.Windows.Media.Color.FromRgb(56, 62, 70);
            System.Windows.Media.Color imghoverborder = System.Windows.Media.Color.FromRgb(82, 92, 103);
            Manager mgr = Manager.GetManager();
            // With a manager present, every default is replaced by the ribbon list and button
            // colors; the panel border and the image border both come from
            // RibbonButtonBorderBkgColor.
            if (mgr != null)
            {
                imagepanelbkg = System.Windows.Media.Color.FromRgb(mgr.RibbonListCtrlBkgColor.R, mgr.RibbonListCtrlBkgColor.G, mgr.RibbonListCtrlBkgColor.B);
                scolor = System.Windows.Media.Color.FromRgb(mgr.RibbonListCtrlForgColor.R, mgr.RibbonListCtrlForgColor.G, mgr.RibbonListCtrlForgColor.B);
                bdColor = System.Windows.Media.Color.FromRgb(mgr.RibbonButtonBorderBkgColor.R, mgr.RibbonButtonBorderBkgColor.G, mgr.RibbonButtonBorderBkgColor.B);
                imgborder = System.Windows.Media.Color.FromRgb(mgr.RibbonButtonBorderBkgColor.R, mgr.RibbonButtonBorderBkgColor.G, mgr.RibbonButtonBorderBkgColor.B);
                imghoverborder = System.Windows.Media.Color.FromRgb(mgr.RibbonButtonBorderHoverHLBkgColor.R, mgr.RibbonButtonBorderHoverHLBkgColor.G, mgr.RibbonButtonBorderHoverHLBkgColor.B);
            }
            System.Windows.Media.Brush imagePanelBackBrush = new System.Windows.Media.SolidColorBrush(imagepanelbkg);
            System.Windows.Media.Brush borderBrush = new System.Windows.Media.SolidColorBrush(bdColor);
            System.Windows.Media.Brush foreBrush = new System.Windows.Media.SolidColorBrush(scolor);
            System.Windows.Media.Brush imgbordeBrush = new System.Windows.Media.SolidColorBrush(imgborder);
            System.Windows.Media.Brush imghoverborderBrush = new System.Windows.Media.SolidColorBrush(imghoverborder);

            // The same background brush goes on the frame, grid, image panel, label, name box and
            // scroll viewer, so they read as one surface.
            this.frmBD.Background = imagePanelBackBrush;
            this.frmBD.BorderBrush = borderBrush;
            this.gridImages.Background = imagePanelBackBrush;
            this.imagePanel.Background = imagePanelBackBrush;
            this.rBtnSmall.Foreground = foreBrush;
            this.rBtnLarge.Foreground = foreBrush;
            this.rBtnBoth.Foreground = foreBrush;
            this.labName.Background = imagePanelBackBrush;
            this.labName.Foreground = foreBrush;
            this.imageName.Background = imagePanelBackBrush;
            this.imageName.Foreground = foreBrush;
            this.scroll.Background = imagePanelBackBrush;
        }
        /// <summary>
        /// UnInit
        /// </summary>
        public void UnInit()
        {
            // Unsubscribes the four message types taken in the constructor, plus
            // MsgType_CuiImageButtonClicked.
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MsgType_SelectChanged);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MsgType_CuiUpdateAllImageData);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_CuiSelectCommand);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.kMsgLoadSmallImage);
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MsgType_CuiImageButtonClicked);
            // Emptying panel matters beyond cleanup: Init returns early while panel has children,
            // so this is what lets a later Init reload the list.
            panel.Children.Clear();
            // Each button's own UnInit runs before the list is cleared.
            foreach (CUIToggleButton btn in m_UIButtons)
            {
                btn.UnInit();
            }
            m_UIButtons.Clear();
            mDllImageNames.Clear();
            m_FileImages.Clear();
        }
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UCImages_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// 导出按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOut_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 编辑按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Treats a name as a resource identifier when it has no file extension. For example, "ABC"
        /// has no dot and returns true, and "a.png" yields ".png" and returns false. If
        /// GetExtension throws on a malformed name, the exception is caught and the name also
        /// counts as a resource.
        /// </summary>
        private bool IsResourceImage(string sName)
        {
            string sExternName = string.Empty;
            if (sName.Contains("."))
            {
                try
                {
                    sExternName = System.IO.Path.GetExtension(sName);
                    if (string.IsNullOrEmpty(sExternName))
                    {
                        sExternName = string.Empty;
                    }
                }
                catch
                {
                    sExternName = string.Empty;
                }
            }
            if (string.IsNullOrEmpty(sExternName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one button per name, in the set's sort order. A 16x16 Size lookup is tried first,
        /// then the overload taking 16. A button is still added when both lookups return null,
        /// leaving it without an image.
        /// </summary>
        private void LoadDataFromList(SortedSet<string> list)
        {
            foreach (string imgPath in list)
            {
                {
                    CUIToggleButton btn = new CUIToggleButton();
                    {
                        btn.IsSmall = true;
                        btn.SmallImageSource = CuiResourceUtil.GetImageSource(imgPath, EnumResourceType.RTBitmap, new System.Drawing.Size(16, 16));
                        if (btn.SmallImageSource == null)
                        {
                            btn.SmallImageSource = CuiResourceUtil.GetImageSource(imgPath, EnumResourceType.RTBitmap, 16);
                        }
                        // objData holds the image name that btn_IsCheckedChangeEvent sends with
                        // the selection message.
                        btn.objData = imgPath;
                        btn.ToolTip = imgPath;
                        panel.Children.Add(btn);
                        m_UIButtons.Add(btn);
                        btn.IsCheckedChangeEvent += new CUIToggleButton.IsCheckedChangeHandle(btn_IsCheckedChangeEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when there is no edit database set or no NamedDicts. With a database
        /// it returns true even if no names were found, so Init uses G_ImageNames only when no
        /// database is available.
        /// </summary>
        private bool LoadCuixImageData()
        {
            if (EditDatabaseSet == null || EditDatabaseSet.NamedDicts == null)
            {
                return false;
            }
            // The sorted set removes duplicate names when several macros share the same small
            // image.
            SortedSet<string> setImageName = new SortedSet<string>();
            // The CUIX to scan is chosen by base file name. The registry CUI name is used, or
            // "ZWCAD" when that is empty. Comparison ignores case, so with an empty registry name
            // a file "zwcad.cuix" gives "zwcad" and matches.
            string strCuiFileName = ZwSoft.ZwCAD.ApplicationServices.Utilities.getRegCUIFileName();
            if (string.IsNullOrEmpty(strCuiFileName))
            {
                strCuiFileName = "ZWCAD";
            }
            foreach (var item in EditDatabaseSet.NamedDicts)
            {
                if (item.Key != null && item.Value != null)
                {
                    var cuiData = item.Value;
                    string tmpFile = cuiData.CuixFilePathName;
                    string tmpPath = System.IO.Path.GetDirectoryName(tmpFile);
                    if (string.Compare(System.IO.Path.GetFileNameWithoutExtension(tmpFile), strCuiFileName, true) == 0)
                    {
                        var menuGrp = cuiData.MenuGroup;
                        if (menuGrp != null)
                        {
                            var container = menuGrp.MacroGroups;
                            if (container != null)
                            {
                                foreach (MacroGroup macroGrp in container)
                                {
                                    if (macroGrp != null)
                                    {
                                        var cont = macroGrp.MenuMacros;
                                        if (cont != null)
                                        {
                                            foreach (MenuMacro macro in cont)
                                            {
                                                if (macro != null)
                                                {
                                                    var m = macro.Macro;
                                                    if (m != null)
                                                    {
                                                        var smallImage = m.SmallImage;
                                                        if (smallImage != null)
                                                        {
                                                            // Names are collected whether or not they have an
                                                            // extension; LoadDataFromList resolves each through
                                                            // CuiResourceUtil.
                                                            setImageName.Add(smallImage.SmallImageName);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            this.LoadDataFromList(setImageName);
            return true;
        }

        /// <summary>
        /// Adds buttons for image files recorded in each CUIX data's DictImagePathMap. A CUIX is
        /// scanned only when its CuixTempPath directory exists.
        /// </summary>
        internal void LoadFileImage()
        {
            if (EditDatabaseSet == null || EditDatabaseSet.NamedDicts == null)
            {
                return;
            }
            foreach (var item in EditDatabaseSet.NamedDicts)
            {
                if (item.Key != null && item.Value != null)
                {
                    var cuiData = item.Value;
                    if (cuiData != null)
                    {
                        //从临时文件夹中进行查询文件
                        string tmpCuiPath = cuiData.CuixTempPath;
                        if (Directory.Exists(tmpCuiPath))
                        {
                            var files = cuiData.DictImagePathMap.Values;
                            foreach (var f in files)
                            {
                                if (f != null)
                                {
                                    string sExtension = System.IO.Path.GetExtension(f);
                                    if (!string.IsNullOrEmpty(sExtension))
                                    {
                                        // Only .bmp, .ico and .png are kept, compared
                                        // case-insensitively; entries without an extension are
                                        // skipped.
                                        if (string.Compare(sExtension, ".bmp", true) == 0 ||
                                            string.Compare(sExtension, ".ico", true) == 0 ||
                                            string.Compare(sExtension, ".png", true) == 0)
                                        {
                                            string tmpImage = f;
                                            if (!File.Exists(tmpImage))
                                            {
                                                Uri uri = new Uri(tmpImage, UriKind.RelativeOrAbsolute);
                                                if (uri.IsAbsoluteUri)
                                                    tmpImage = uri.AbsolutePath;
                                            }
                                            string tmpName = System.IO.Path.GetFileName(tmpImage);
                                            // Duplicates are detected by file name alone, so the
                                            // first CUIX that supplies a given name wins.
                                            if (!m_FileImages.Contains(tmpName))
                                            {
                                                try
                                                {
                                                    System.Windows.Media.ImageSource imgSrc = null;
                                                    // The image is loaded from the CUIX data by file
                                                    // name at 16x16, not from the full path.
                                                    imgSrc = cuiData.getImageSouce(tmpName, new System.Drawing.Size(16, 16));
                                                    // No image means no button; continue moves on to the
                                                    // next map entry.
                                                    if (imgSrc == null)
                                                        continue;
                                                    {
                                                        CUIToggleButton btn = new CUIToggleButton();
                                                        {
                                                            btn.IsSmall = true;
                                                            btn.SmallImageSource = imgSrc;
                                                            btn.objData = tmpName;
                                                            btn.ToolTip = tmpName;
                                                            panel.Children.Add(btn);
                                                            m_UIButtons.Add(btn);
                                                            // The name is recorded only after its button is
                                                            // added, so a failed load can be retried by a later
                                                            // call.
                                                            m_FileImages.Add(tmpName);
                                                            btn.IsCheckedChangeEvent += new CUIToggleButton.IsCheckedChangeHandle(btn_IsCheckedChangeEvent);
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each loaded CUIX, looks for a resource DLL with the same base name in the same
        /// folder and adds buttons for the macros' extension-less small-image names that the DLL
        /// can supply.
        /// </summary>
        private void LoadCustomDllImage()
        {
            if (EditDatabaseSet == null || EditDatabaseSet.NamedDicts == null)
            {
                return;
            }
            // Libraries opened during this call are cached by full DLL path, ignoring case, so a
            // DLL is opened once per call.
            Dictionary<string, ZwRibbonBase.IResource> dictLibrary = new Dictionary<string, IResource>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in EditDatabaseSet.NamedDicts)
            {
                if (item.Key != null && item.Value != null)
                {
                    var cuiData = item.Value;
                    if (cuiData != null)
                    {
                        string tmpFile = cuiData.CuixFilePathName;
                        string tmpPath = System.IO.Path.GetDirectoryName(tmpFile);
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(tmpFile);
                        //查找同名资源Dll文件
                        string dllFile = tmpPath + "\\" + fileName + ".dll";
                        if (File.Exists(dllFile))
                        {
                            ZwRibbonBase.IResource res = null;
                            if (dictLibrary.ContainsKey(dllFile))
                            {
                                res = dictLibrary[dllFile];
                            }
                            else
                            {
                                // A library that fails to open is not cached, so the same path is
                                // tried again if another CUIX points to it.
                                res = ZwWpfHelp.m_ResCenter.CreateResourceLibrary(dllFile, false, null);
                                if (res != null)
                                {
                                    dictLibrary.Add(dllFile, res);
                                }
                            }
                            if (res != null && this.mDllImageNames != null)
                            {
                                List<string> imageNames = null;
                                // The list is found or created by base name, so CUIX files with
                                // the same base name in different folders share one list; a name
                                // added from the first DLL is not added again from the second.
                                if (this.mDllImageNames.ContainsKey(fileName))
                                {
                                    imageNames = this.mDllImageNames[fileName];
                                }
                                else
                                {
                                    imageNames = new List<string>();
                                    this.mDllImageNames.Add(fileName, imageNames);
                                }
                                if (imageNames != null)
                                {
                                    var menuGrp = cuiData.MenuGroup;
                                    if (menuGrp != null)
                                    {
                                        var container = menuGrp.MacroGroups;
                                        if (container != null)
                                        {
                                            foreach (MacroGroup macroGrp in container)
                                            {
                                                if (macroGrp != null)
                                                {
                                                    var cont = macroGrp.MenuMacros;
                                                    if (cont != null)
                                                    {
                                                        foreach (MenuMacro macro in cont)
                                                        {
                                                            if (macro != null)
                                                            {
                                                                var m = macro.Macro;
                                                                if (m != null)
                                                                {
                                                                    var smallImage = m.SmallImage;
                                                                    if (smallImage != null)
                                                                    {
                                                                        string image = smallImage.SmallImageName;
                                                                        // Names with an extension are left to LoadFileImage;
                                                                        // here only resource identifiers not yet shown for
                                                                        // this DLL are considered.
                                                                        if (IsResourceImage(image) && !imageNames.Contains(image))
                                                                        {
                                                                            System.Windows.Media.ImageSource imgSrc = null;
                                                                            // The icon resource is tried first, then a bitmap
                                                                            // resource, both requested at 16x16.
                                                                            object resImg = res.getResourceIcon(image, new System.Drawing.Size(16, 16));
                                                                            if (resImg == null)
                                                                            {
                                                                                resImg = res.getResourceBitmap(image, new System.Drawing.Size(16, 16));
                                                                            }
                                                                            if (resImg != null)
                                                                            {
                                                                                // A resource object that is not a WPF ImageSource is
                                                                                // dropped without recording its name, so another
                                                                                // macro using the same name may try it again.
                                                                                imgSrc = resImg as ImageSource;
                                                                                if (imgSrc != null)
                                                                                {
                                                                                    CUIToggleButton btn = new CUIToggleButton();
                                                                                    btn.IsSmall = true;
                                                                                    btn.SmallImageSource = imgSrc;
                                                                                    btn.objData = image;
                                                                                    btn.ToolTip = image;
                                                                                    panel.Children.Add(btn);
                                                                                    m_UIButtons.Add(btn);
                                                                                    btn.IsCheckedChangeEvent += new CUIToggleButton.IsCheckedChangeHandle(btn_IsCheckedChangeEvent);
                                                                                    imageNames.Add(image);
                                                                                    this.mDllImageNames[fileName] = imageNames;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parent is stored on every call, but the list is filled only while panel is empty. A
        /// second call after loading just updates the parent, until UnInit clears panel.
        /// </summary>
        public void Init(CuiMainWnd pParent)
        {
            this.mParentForm = pParent;
            if (panel.Children.Count > 0)
                return;
            //清空
            panel.Children.Clear();
            // The duplicate-tracking collections are reset so the loaders start from nothing.
            mDllImageNames.Clear();
            m_FileImages.Clear();
            // The fallback list is used only when there is no edit database set. In that case
            // LoadFileImage and LoadCustomDllImage also return at once, so G_ImageNames is the
            // whole list.
            if (!this.LoadCuixImageData())
            {
                foreach (string imgPath in ZwWpfHelp.G_ImageNames)
                {
                    {
                        // Built the same way as LoadDataFromList: a 16x16 Size lookup first, then
                        // the overload taking 16.
                        CUIToggleButton btn = new CUIToggleButton();
                        {
                            btn.IsSmall = true;
                            btn.SmallImageSource = CuiResourceUtil.GetImageSource(imgPath, EnumResourceType.RTBitmap, new System.Drawing.Size(16, 16));
                            if (btn.SmallImageSource == null)
                            {
                                btn.SmallImageSource = CuiResourceUtil.GetImageSource(imgPath, EnumResourceType.RTBitmap, 16);
                            }
                            btn.objData = imgPath;
                            btn.ToolTip = imgPath;
                            panel.Children.Add(btn);
                            m_UIButtons.Add(btn);
                            btn.IsCheckedChangeEvent += new CUIToggleButton.IsCheckedChangeHandle(btn_IsCheckedChangeEvent);
                        }
                    }
                }
            }
            // File images and DLL images are appended after the CUIX names, in that order.
            LoadFileImage();
            LoadCustomDllImage();
        }

        /// <summary>
        /// Reports the clicked image to the shared center, shows it in the preview and enables or
        /// disables the edit and export buttons to match.
        /// </summary>
        void btn_IsCheckedChangeEvent(object sender, ZwWpfEventArgs e)
        {
            CUIToggleButton btn = sender as CUIToggleButton;
            // Size flag sent as lParam: 1 when the small radio button is checked, 2 for large, 0
            // otherwise, which includes the both option.
            int flag = 0;//非状态
            if (rBtnSmall.IsChecked.Value)
            {
                flag = 1;
            }
            else if (rBtnLarge.IsChecked.Value)
            {
                flag = 2;
            }
            else
            {
                flag = 0;
            }
            // Sent synchronously, with the image name as wParam, before the preview is updated.
            ZwWpfHelp.m_MsgCenter.SendMessage(btn, null, MsgType.ID_MSG_PROPERTY_CMD_IMAGE_SELECTED, btn.objData, flag);
            ImgCurrent.Source = btn.SmallImageSource;
            if (btn.objData is string)
            {
                imageName.Text = btn.objData as string;
            }
            // Unchecks the clicked button after reporting it, so no image stays checked in the
            // list.
            btn.IsChecked = false;
            // Edit and export are enabled only when the clicked button has an image.
            if (ImgCurrent.Source == null)
            {
                BtnEdit.IsEnabled = false;
                BtnOut.IsEnabled = false;
            }
            else
            {
                BtnEdit.IsEnabled = true;
                BtnOut.IsEnabled = true;
            }
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="sender">消息发送者</param>
        /// <param name="oTarget">对象</param>
        /// <param name="nId">消息ID</param>
        /// <param name="wParam">参数</param>
        /// <param name="lParam">参数</param>
        public void SendMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }
        /// <summary>
        /// 发送异步消息
        /// </summary>
        /// <param name="sender">消息发送者</param>
        /// <param name="oTarget"></param>
        /// <param name="nId">消息ID</param>
        /// <param name="wParam">参数</param>
        /// <param name="lParam">参数</param>
        public void PostMessage(Object sender, Object oTarget, MsgType nId, Object wParam, Object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="nId"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        public void OnMessage(MsgType nId, Object wParam, Object lParam)
        {
            // Two message groups are handled. Selection messages update the preview from a
            // command's image. Image-data messages load a command's small image into the shared
            // G_TempImage.
            switch (nId)
            {
                case MsgType.MsgType_SelectChanged:
                case MsgType.MSG_ID_CuiSelectCommand:
                    {
                        // Only a command that is also a CuiObject is processed; any other wParam
                        // is ignored.
                        if (wParam != null && wParam is ICuiCommand)
                        {
                            ICuiCommand cmd = wParam as ICuiCommand;
                            if (cmd != null)
                            {
                                CuiObject cmdObj = cmd as CuiObject;
                                if (cmdObj != null)
                                {
                                    // The command's full CUIX path is needed to resolve its image
                                    // names through UiCreatorResUtil.
                                    string cuiFile = CuiUCHelp.GetCuiFileFullPathNameByObj(cmd as ZcUd.CuiObject);
                                    ImgCurrent.Source = ZcUd.UiCreatorResUtil.GetImageFromFile(cmdObj.Database, cuiFile, cmd.CmdSmallImage, new System.Drawing.Size(16, 16));
                                    if (ImgCurrent.Source != null)
                                    {
                                        if (!string.IsNullOrEmpty(cmd.CommandMenuMacroID))
                                        {
                                            MenuMacro mc = null;
                                            if (cmd is MenuMacro)
                                            {
                                                mc = cmd as MenuMacro;
                                            }
                                            else
                                            {
                                                // When the command is not itself a macro, its macro
                                                // is looked up in the command's database by
                                                // CommandMenuMacroID.
                                                mc = cmdObj.Database.GetMenuMarco(cmd.CommandMenuMacroID);
                                            }
                                            // A macro flagged IsCustomImage gets one button for
                                            // its custom image. Clearing the flag first means a
                                            // repeated selection does not add the button again
                                            // unless the flag is set anew.
                                            if (mc != null && mc.IsCustomImage)
                                            {
                                                mc.IsCustomImage = false;
                                                CUIToggleButton btn = new CUIToggleButton();
                                                {
                                                    btn.IsSmall = true;
                                                    panel.Children.Add(btn);
                                                    m_UIButtons.Add(btn);
                                                    // lParam, when not null, must be a boxed bool. When
                                                    // it is true, the big image name is listed but still
                                                    // loaded at 16x16. Otherwise the small image name is
                                                    // listed and the preview image is reused.
                                                    if (lParam != null && (bool)lParam)
                                                    {
                                                        btn.objData = cmd.CmdBigImage;
                                                        btn.ToolTip = cmd.CmdBigImage;
                                                        btn.SmallImageSource = ZcUd.UiCreatorResUtil.GetImageFromFile(cmdObj.Database, cuiFile, cmd.CmdBigImage, new System.Drawing.Size(16, 16));
                                                        // The name is recorded in m_FileImages, so a later
                                                        // LoadFileImage pass does not add a second button
                                                        // for it.
                                                        m_FileImages.Add(cmd.CmdBigImage);
                                                    }
                                                    else
                                                    {
                                                        btn.objData = cmd.CmdSmallImage;
                                                        btn.ToolTip = cmd.CmdSmallImage;
                                                        btn.SmallImageSource = ImgCurrent.Source;
                                                        m_FileImages.Add(cmd.CmdSmallImage);
                                                    }
                                                    btn.IsCheckedChangeEvent += new CUIToggleButton.IsCheckedChangeHandle(btn_IsCheckedChangeEvent);
                                                }
                                            }
                                        }
                                    }
                                    // When the small image cannot be loaded, a fixed fallback
                                    // image name is tried before giving up.
                                    if (ImgCurrent.Source == null)
                                    {
                                        ImgCurrent.Source = ZcUd.UiCreatorResUtil.GetImageFromFile(cmdObj.Database, cuiFile, "ZWRC_TB_SMILEY", new System.Drawing.Size(16, 16));
                                    }
                                    // Edit and export follow whether any preview image, including
                                    // the fallback, was found.
                                    if (ImgCurrent.Source == null)
                                    {
                                        BtnEdit.IsEnabled = false;
                                        BtnOut.IsEnabled = false;
                                    }
                                    else
                                    {
                                        BtnEdit.IsEnabled = true;
                                        BtnOut.IsEnabled = true;
                                    }
                                    // The name box always shows the small image name, even when
                                    // the big image was the one listed.
                                    imageName.Text = cmd.CmdSmallImage;
                                }
                            }
                        }
                    }
                    break;
                case MsgType.MsgType_CuiUpdateAllImageData:
                case MsgType.kMsgLoadSmallImage:
                    {
                        // Only an ICuiCommand passed as lParam is handled. The result goes to
                        // ZwWpfHelp.G_TempImage, not to this control's preview.
                        if (lParam != null)
                        {
                            if (lParam is ICuiCommand)
                            {
                                ICuiCommand cmd = lParam as ICuiCommand;
                                if (cmd != null)
                                {
                                    // Cleared first, so a command that fails to resolve leaves
                                    // null rather than the previous command's image.
                                    ZwWpfHelp.G_TempImage = null;
                                    CuiObject cmdObj = cmd as CuiObject;
                                    if (cmdObj != null)
                                    {
                                        string cuiFile = CuiUCHelp.GetCuiFileFullPathNameByObj(cmdObj);
                                        ZwWpfHelp.G_TempImage = ZcUd.UiCreatorResUtil.GetImageFromFile(cmdObj.Database, cuiFile, cmd.CmdSmallImage, new System.Drawing.Size(16, 16));
                                        if (ZwWpfHelp.G_TempImage == null)
                                        {
                                            if (ZwWpfHelp.G_TempImage == null)
                                            {
                                                // The same fixed fallback name used for the preview
                                                // is tried when the command's own small image cannot
                                                // be loaded.
                                                ZwWpfHelp.G_TempImage = ZcUd.UiCreatorResUtil.GetImageFromFile(cmdObj.Database, cuiFile, "ZWRC_TB_SMILEY", new System.Drawing.Size(16, 16));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
