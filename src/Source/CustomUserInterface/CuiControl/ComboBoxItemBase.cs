using System.Windows.Controls;
using System.Windows;


namespace SollaTro
{
    /// <summary>
    /// UCComboBoxItem的基类
    /// </summary>
    public class ComboBoxItemBase : ComboBoxItem
    {
    }
}
