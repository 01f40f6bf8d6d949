using System.Windows.Controls;
using System.Windows;


namespace SollaTro
{
    /// <summary>
    /// UCListBox的基类
    /// </summary>
    public class ListBoxBase : ListBox
    {
    }
}
