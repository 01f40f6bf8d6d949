// Stand-in for the CAD host: small libraries of its ribbon: the ribbon controls (ZWSoft.Controls.ZwRibbon), the
// panel element (ZwRibbonControlsLibrary), the drawing look-ups (ZwRibbonSupport) and the command bindings (ZwRibbonBindings).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZwRibbonBase;

namespace ZWSoft.Controls.ZwRibbon
{
    public class Ribbon : ItemsControl { }
    public class RibbonTab : ItemsControl { }
    public class RibbonGroup : ItemsControl { }

    /// <summary>A ribbon button: shows its small or large image and its label.</summary>
    public class RibbonButton : Button
    {
        private readonly Image mImage = new Image();
        private readonly TextBlock mLabel = new TextBlock();
        private ImageSource mSmallImage;
        private ImageSource mLargeImage;

        public RibbonButton()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(mImage);
            panel.Children.Add(mLabel);
            Content = panel;
        }

        public ImageSource SmallImageSource
        {
            get { return mSmallImage; }
            set { mSmallImage = value; mImage.Source = mLargeImage ?? mSmallImage; }
        }

        public ImageSource LargeImageSource
        {
            get { return mLargeImage; }
            set { mLargeImage = value; mImage.Source = mLargeImage ?? mSmallImage; }
        }

        public string Label
        {
            get { return mLabel.Text; }
            set { mLabel.Text = value; }
        }
    }

    public class RibbonSplitButton : RibbonButton { }
    public class RibbonToggleButton : RibbonButton { }
}

namespace ZwRibbonControlsLibrary
{
    using ZwRibbonControls;

    /// <summary>A ribbon panel: the element the panel preview builds its elements under.</summary>
    public class PanleWpfElement : ZwWpfElement
    {
        public PanleWpfElement(string uid, EnumControlType ctrlType, IWPFElement parentElm, FrameworkElement panel)
            : base(uid, ctrlType, parentElm, panel)
        {
        }
    }
}

namespace ZwRibbonSupport
{
    using ZwSoft.ZwCAD.ApplicationServices;

    /// <summary>The text styles of the current drawing.</summary>
    public class ZwTextStyleNet
    {
        private static readonly List<FontMetaInfo> mTextStyles = new List<FontMetaInfo>();

        public static TextSizeManager textSizeManger = new TextSizeManager();

        /// <summary>The text styles the current drawing holds.</summary>
        public static List<FontMetaInfo> TextStyles
        {
            get { return mTextStyles; }
        }

        public List<FontMetaInfo> GetAllTextStylesFromDb()
        {
            return new List<FontMetaInfo>(mTextStyles);
        }
    }

    /// <summary>The current text size, read from the TEXTSIZE system variable.</summary>
    public class TextSizeManager
    {
        public double CurrentSize { get; private set; }

        public void updateFromCurrentDb()
        {
            object size = Application.GetSystemVariable("TEXTSIZE");
            CurrentSize = size is System.IConvertible ? System.Convert.ToDouble(size, System.Globalization.CultureInfo.InvariantCulture) : 0.0;
        }
    }

    public class ZwColorNet
    {
        // the first entries of a colour list: the two logical colours and the seven standard colours (ACI 1 to 7)
        private static readonly string[] mInitColorNames = { "ByLayer", "ByBlock", "Red", "Yellow", "Green", "Cyan", "Blue", "Magenta", "White" };

        public List<LayerMetaInfo> GetInitColorInfoList()
        {
            List<LayerMetaInfo> list = new List<LayerMetaInfo>();
            foreach (string name in mInitColorNames)
                list.Add(new LayerMetaInfo { ColorName = name });
            return list;
        }
    }
}

namespace ZwRibbonBindings
{
    /// <summary>Binds the live ribbon's elements to the host's commands.</summary>
    public static class ElementBindings
    {
        public static bool IsBuilt { get; private set; }

        public static void BuildBindingRelationships()
        {
            IsBuilt = true;
        }
    }
}
