using System.Windows.Controls;
using System.Windows;
using ZwRibbonBase;


namespace SollaTro
{
    /// <summary>
    /// ComboBox的基类
    /// </summary>
    public class ComboBoxBase : ComboBox
    {
       
    }
}
