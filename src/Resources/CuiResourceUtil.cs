using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>
    /// The editor's strings and images by id, read from the one string table.
    /// Images are blank placeholders of the asked size; no art is drawn.
    /// </summary>
    public class CuiResourceUtil
    {
        /// <summary>Loads the table; it holds English texts only, whatever the locale.</summary>
        public CuiResourceUtil(string localeId)
        {
            CuiStringTable.Load();
        }

        public static string GetString(string id)
        {
            return CuiStringTable.GetString(id);
        }

        public static ImageSource GetImageSource(string name, EnumResourceType type, System.Drawing.Size size)
        {
            if (!CuiStringTable.IsImage(name))
                return null;
            int width = Math.Max(1, size.Width), height = Math.Max(1, size.Height);
            BitmapSource image = BitmapSource.Create(width, height, 96, 96, PixelFormats.Bgra32, null,
                new byte[width * height * 4], width * 4);
            image.Freeze();
            return image;
        }

        public static ImageSource GetImageSource(string name, EnumResourceType type, int size)
        {
            return GetImageSource(name, type, new System.Drawing.Size(size, size));
        }

        /// <summary>Follows a theme change; the placeholders have no theme.</summary>
        public static void UpdateUIStyle()
        {
        }
    }
}
