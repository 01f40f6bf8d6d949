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

        /// <summary>
        /// The image of that name among the images unpacked from the file of db, at the given size, else the built-in
        /// image of that name; null when neither has it. cuixPath names the file.
        /// </summary>
        public static ImageSource GetImageFromFile(Database db, string cuixPath, string image, System.Drawing.Size size)
        {
            string file;
            if (db != null && image != null && db.DictImagePathMap.TryGetValue(image, out file) && File.Exists(file))
            {
                BitmapImage bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = new Uri(file);
                bitmap.DecodePixelWidth = size.Width;
                bitmap.DecodePixelHeight = size.Height;
                bitmap.EndInit();
                bitmap.Freeze();
                return bitmap;
            }
            return CuiResourceUtil.GetImageSource(image, EnumResourceType.RTBitmap, size);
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
