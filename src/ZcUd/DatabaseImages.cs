using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SollaTro;
using ZwRibbonBase;

namespace ZcUd
{
    /// <summary>The images of a .cuix as the image picker and the previews show them.</summary>
    public static class DatabaseImages
    {
        /// <summary>The image the file holds under name (unpacked with it), else the built-in image of that name; null when neither.</summary>
        public static ImageSource getImageSouce(this Database db, string name, System.Drawing.Size size)
        {
            string file;
            if (string.IsNullOrEmpty(name))
                return null;
            // With no database, no entry, or a file that has since gone, the built-in image is
            // used instead.
            if (db == null || !db.DictImagePathMap.TryGetValue(name, out file) || !File.Exists(file))
                return CuiResourceUtil.GetImageSource(name, EnumResourceType.SmallImage, size);
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole file at EndInit, so no handle stays open on the unpacked
            // file.
            image.CacheOption = BitmapCacheOption.OnLoad;
            // Only the width is set, so the height scales to keep the image's proportions.
            image.DecodePixelWidth = size.Width;
            image.UriSource = new Uri(file);
            image.EndInit();
            // Frozen, the image can be used from other threads and won't change.
            image.Freeze();
            return image;
        }
    }
}
