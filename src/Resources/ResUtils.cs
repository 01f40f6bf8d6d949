using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SollaTro;
using ZwRibbonBase;

namespace ZcUd
{
    /// <summary>Labels of the data model's properties, from the one string table.</summary>
    public static class DbResourceUtil
    {
        public static string GetString(string id)
        {
            return CuiStringTable.GetString(id);
        }
    }

    /// <summary>Strings of the panel preview, from the one string table.</summary>
    public static class UiCreatorResUtil
    {
        public static string GetString(string id)
        {
            return CuiStringTable.GetString(id);
        }

        public static void UpdateUIStyle()
        {
        }

        /// <summary>An image of the .cuix db (read from cuixPath) by name, at size.</summary>
        public static ImageSource GetImageFromFile(Database db, string cuixPath, string image, System.Drawing.Size size)
        {
            return db.getImageSouce(image, size);
        }
    }
}

namespace ZwRibbonControls
{
    /// <summary>Strings and placeholder images of the ribbon controls, from the one string table.</summary>
    public static class RibbonControlResUtil
    {
        public static string GetString(string id)
        {
            return CuiStringTable.GetString(id);
        }

        public static ImageSource GetImageSource(string name, EnumResourceType type, int size)
        {
            return CuiResourceUtil.GetImageSource(name, type, size);
        }

        public static void UpdateUIStyle()
        {
        }
    }
}
