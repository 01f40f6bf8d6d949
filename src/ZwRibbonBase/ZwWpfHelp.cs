using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace ZwRibbonBase
{
    /// <summary>
    /// Helpers shared by the editor's screens.
    /// </summary>
    public static partial class ZwWpfHelp
    {
        /// <summary>
        /// The one message centre; screens copy it in their field initialisers.
        /// </summary>
        public static CWpfMessageCenter m_MsgCenter = new CWpfMessageCenter();

        /// <summary>The host's resource libraries (image DLLs).</summary>
        public static CResourceCenter m_ResCenter = new CResourceCenter();

        /// <summary>The image a view asked for by message (kMsgLoadSmallImage...), set by the screen that answers; an ImageSource.</summary>
        public static object G_TempImage;

        /// <summary>The names of the built-in images.</summary>
        public static IEnumerable<string> G_ImageNames
        {
            get { return SollaTro.CuiStringTable.Images; }
        }

        public static T FindVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            while (obj != null)
            {
                obj = VisualTreeHelper.GetParent(obj) ?? LogicalTreeHelper.GetParent(obj);
                if (obj is T)
                    return (T)obj;
            }
            return null;
        }

        public static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (int i = 0; obj != null && i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
