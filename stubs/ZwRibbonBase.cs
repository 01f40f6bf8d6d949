// Stand-in for the CAD host: the ribbon-side types of ZwRibbonBase (the editor's own messaging lives in src/ZwRibbonBase).
using System;
using System.Collections.Generic;
using System.Windows;

namespace ZwRibbonBase
{
    public enum RibbonContextTab { ID_COMPARE }

    public enum EnumControlType { CT_TOGGLEBUTTON, CT_SPLITBUTTON, CT_COMBOBOX, CT_COMBOBUTTON, CT_SLIDER, CT_LISTBOX, CT_GALLERY, RibbonPanel, RibbonMenu }

    public enum EnumCmdButtonStyle
    {
        ZCUI_CBR_SMALLWITHOUTTEXT_STYLE,
        ZCUI_CBR_SMALLWITHTEXT_STYLE,
        ZCUI_CBR_LARGEWITHTEXT_STYLE,
        ZCUI_CBR_LARGEWITHOUTTEXT_STYLE
    }

    /// <summary>A ribbon element: a WPF element in a tree of elements.</summary>
    public interface IWPFElement
    {
        FrameworkElement FrameworkElm { get; }
        void ClearAllChildElement();
    }

    /// <summary>Builds the element for one piece of CUI data under a parent element.</summary>
    public interface IRibbonElementFactory
    {
        IWPFElement createElement(object cuiObj, IWPFElement parentElm);
    }

    /// <summary>The ribbon menu of a workspace; tabs are named by handles (0 = none).</summary>
    public interface IRibbonMenu
    {
        int CurrentTab { get; set; }
        int getTabHandle(string tabDisplayName);
        int getTabHandle(RibbonContextTab contextTab);
        bool hasTabHandle(int tabHandle);
        bool isContextTabVisible(int tabHandle);
        void modifyTabStatus(int tabHandle, bool bShow);
        void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst);
        void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst, int numbOfTableCellSelected);
        void hideRibbonContextTab();
        void hideRibbonMenu(bool bCloseBtnEnable);
        void minimizeRibbonMenu();
        void restoreRibbonMenu();
        void saveCurTab();
        void updateBEditorVisibilityPanel(int tabHandle, bool bHasVisibilityParameter, int nCurrentStateIndex, List<string> listStates);
    }

    public interface ICUIWorkSpace
    {
        IRibbonMenu RibbonMenu { get; }
    }

    /// <summary>A command as the ribbon shows it: its name and the names of its images.</summary>
    public interface ICommand
    {
        string CommandName { get; }
        string SmallCommandImage { get; }
        string LargeCommandImage { get; }
    }

    /// <summary>A resource library; the images it returns are ImageSources, or null when it has none of that name.</summary>
    public interface IResource
    {
        object getResourceIcon(string name, System.Drawing.Size size);
        object getResourceBitmap(string name, System.Drawing.Size size);
    }

    // The items of the host's ribbon combo boxes; each shows its name.

    public class LayerInfo
    {
        public string LayerName { get; set; }
        /// <summary>A System.Windows.Media.Color.</summary>
        public object LayerColor { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsSwitchOn { get; set; }
        public bool IsLocked { get; set; }
        public bool IsLayFrozen { get; set; }
        public bool IsModified { get; set; }
        public override string ToString() { return LayerName ?? string.Empty; }
    }

    public class LayerMetaInfo
    {
        public string ColorName { get; set; }
        public override string ToString() { return ColorName ?? string.Empty; }
    }

    public class LineWeightInfo
    {
        public string LWName { get; set; }
        /// <summary>A GDI bitmap handle of the sample line, or IntPtr.Zero.</summary>
        public IntPtr hBitmap { get; set; }
        public override string ToString() { return LWName ?? string.Empty; }
    }

    public class LineTypeInfo
    {
        public string LtypeName { get; set; }
        public IntPtr hBitmap { get; set; }
        public override string ToString() { return LtypeName ?? string.Empty; }
    }

    public class FontMetaInfo
    {
        public string sName { get; set; }
        public IntPtr bmpHandle { get; set; }
        public override string ToString() { return sName ?? string.Empty; }
    }

    public class UCSInfo
    {
        public string szUcsName { get; set; }
        public override string ToString() { return szUcsName ?? string.Empty; }
    }

    public class VisualStyleInfo
    {
        public string sName { get; set; }
        public override string ToString() { return sName ?? string.Empty; }
    }

    public class ZwViewListInfo
    {
        public string ViewName { get; set; }
        public override string ToString() { return ViewName ?? string.Empty; }
    }

    public class ZwPointCloudExCropInfo
    {
        public string CropName { get; set; }
        public override string ToString() { return CropName ?? string.Empty; }
    }
}

namespace ZwRibbonBase
{
    /// <summary>The host's loader of resource libraries: a library is a folder of image files, looked up in the resource folder.</summary>
    public class CResourceCenter
    {
        private string mDirectory;

        public void SetResourceFilesDirectory(string dir)
        {
            mDirectory = dir;
        }

        public IResource CreateResourceLibrary(string file, bool bShared, object owner)
        {
            string path = System.IO.Path.IsPathRooted(file) || mDirectory == null ? file : System.IO.Path.Combine(mDirectory, file);
            return System.IO.Directory.Exists(path) ? new FolderResource(path) : null;
        }

        private class FolderResource : IResource
        {
            private readonly string mPath;

            public FolderResource(string path)
            {
                mPath = path;
            }

            public object getResourceIcon(string name, System.Drawing.Size size)
            {
                return getResourceBitmap(name, size);
            }

            public object getResourceBitmap(string name, System.Drawing.Size size)
            {
                foreach (string ext in new[] { ".png", ".bmp", ".ico" })
                {
                    string file = System.IO.Path.Combine(mPath, name + ext);
                    if (System.IO.File.Exists(file))
                        return new System.Windows.Media.Imaging.BitmapImage(new System.Uri(file));
                }
                return null;
            }
        }
    }
}
