/*
 * Code-behind for a resource dictionary whose constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ZwRibbonBase;
using ZwRibbonControls;
using SollaTro;

namespace ZwRibbonControl.UIManage
{
    public partial class CZwUIHelpSkin : ResourceDictionary
    {
        public CZwUIHelpSkin()
        {
            InitializeComponent();
        }
    }
}
