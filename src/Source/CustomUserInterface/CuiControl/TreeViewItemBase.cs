using System.Windows.Controls;
using System.Windows;

namespace SollaTro
{
    /// <summary>
    /// UCTreeViewItem的基类
    /// </summary>
    public class TreeViewItemBase : TreeViewItem
    {
    }
}
