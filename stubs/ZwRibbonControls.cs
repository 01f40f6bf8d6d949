// Stand-in for the CAD host: its WPF ribbon (ZwRibbonControls): CuiRibbon and its bridge to the host, the element
// wrappers, and the combo boxes, sliders and galleries the panel preview shows. WPF controls are plain subclasses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ZwRibbonBase;
using ZwSoft.Windows;

namespace ZwRibbonControls
{
    /// <summary>The bridge to the host: file search path, OEM product name and icon.</summary>
    public class CuiRibbonWrapper
    {
        /// <summary>
        /// Holds the host ribbon's state as plain properties and collections that later calls read
        /// back: CuiRibbon keeps shared static objects, a static list of recorded exception texts,
        /// and the last values given to its notify and data-exchange methods. ZwWpfElement wraps
        /// one WPF element, and its constructor adds it to its parent's child list when that parent
        /// is another ZwWpfElement, so ClearAllChildElement and updateUIStyle walk the tree that
        /// construction built. ZwRibbonMenu reads and changes the tabs of ComponentManager.Ribbon
        /// directly, turning a 1-based handle into a list index and giving 0 when no tab matches,
        /// so handles shift when tabs are added or removed.
        /// </summary>
        private readonly List<string> mSearchPaths = new List<string>();

        /// <summary>The folders of the host's file search path, searched in order.</summary>
        public List<string> SearchPaths
        {
            get { return mSearchPaths; }
        }

        public string OemProductName { get; set; }
        public ImageSource OemAppIcon { get; set; }
        public ImageSource OemAppIconLarge { get; set; }

        /// <summary>The full path of the file: itself when it exists, else the first search folder holding it; null when absent.</summary>
        public string findFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            try
            {
                if (Path.IsPathRooted(fileName) && File.Exists(fileName))
                    return Path.GetFullPath(fileName);
                string relative = fileName.TrimStart('\\', '/');
                foreach (string folder in mSearchPaths)
                {
                    if (string.IsNullOrEmpty(folder))
                        continue;
                    string candidate = Path.Combine(folder, relative);
                    if (File.Exists(candidate))
                        return Path.GetFullPath(candidate);
                }
            }
            catch (ArgumentException)
            {
            }
            return null;
        }

        /// <summary>Whether a file of that name lies in one of the search folders.</summary>
        public bool fileNameInFileSearchPath(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return false;
            string name = Path.GetFileName(fileName);
            foreach (string folder in mSearchPaths)
            {
                if (!string.IsNullOrEmpty(folder) && File.Exists(Path.Combine(folder, name)))
                    return true;
            }
            return false;
        }

        public string getOemProductName()
        {
            return OemProductName;
        }

        public ImageSource getOemAppIcon(bool bLarge)
        {
            return bLarge ? OemAppIconLarge : OemAppIcon;
        }
    }

    /// <summary>The host's multiline-text editor state, shown by the Mtext contextual tab.</summary>
    public class ZwMtextNet
    {
        public bool NeedSetValue { get; set; }
        public string StyleName { get; set; }
        public double TextSize { get; set; }
        public double ObliqueAngle { get; set; }
        public double TrackingPercent { get; set; }
        public double XScale { get; set; }

        public string getStyleName() { return StyleName; }
        public double textSize() { return TextSize; }
        public double obliqueAngle() { return ObliqueAngle; }
        public double trackingPercent() { return TrackingPercent; }
        public double xScale() { return XScale; }
    }

    public class ZwPointCloudExNet
    {
        public bool NeedSetValue { get; set; }
    }

    /// <summary>The host's ribbon window; it shows the tabs of ComponentManager.Ribbon.</summary>
    public class CuiRibbon : UserControl
    {
        public static CuiRibbonWrapper wrapperObj = new CuiRibbonWrapper();
        public static ZwMtextNet MtextNet = new ZwMtextNet();
        public static ZwPointCloudExNet PointCloudExNet = new ZwPointCloudExNet();

        private static readonly List<string> mRecordedExceptions = new List<string>();
        private string mRibbonTitle;
        private string mCaptionHead;

        public static IList<string> RecordedExceptions
        {
            get { return mRecordedExceptions; }
        }

        public static void recordRibbonException(string info)
        {
            mRecordedExceptions.Add(info);
        }

        public bool IsAppHeadEnabled { get; private set; }
        public string ChildTitle { get; private set; }
        public bool IsMenubarShown { get; private set; }
        public bool IsRibbonShown { get; private set; }
        public bool AreRibbonElementsShown { get; private set; }
        public int RecreatedCount { get; private set; }
        /// <summary>The values last passed to ZwDataExchange, by id.</summary>
        public Dictionary<int, int> ExchangedData { get; } = new Dictionary<int, int>();
        private int mIncreasedHeight;

        public void EnableAppHead(bool bEnable) { IsAppHeadEnabled = bEnable; }
        public string GetRibbonTitle() { return mRibbonTitle; }
        public void SetRibbonTitle(string title) { mRibbonTitle = title; }
        public string GetCaptionHead() { return mCaptionHead; }
        public void SetCaptionHead(string head) { mCaptionHead = head; }
        public void SetChildTitle(string title) { ChildTitle = title; }
        public void ZwDataExchange(int nId, int iVal) { ExchangedData[nId] = iVal; }

        public void notifyWillShowRibbon(bool bRibbonMenuBarVisible, bool bWillShowRibbon)
        {
            IsMenubarShown = bRibbonMenuBarVisible;
            IsRibbonShown = bWillShowRibbon;
        }

        public void notifyShowMenubar(bool bShowMenubar) { IsMenubarShown = bShowMenubar; }

        public void notifyShowRibbon(bool bShowRibbon)
        {
            IsRibbonShown = bShowRibbon;
            Visibility = bShowRibbon ? Visibility.Visible : Visibility.Collapsed;
        }

        public void notifyShowRibbonElements(bool bRibbonMenuBarVisible, bool bShowRibbonElements)
        {
            IsMenubarShown = bRibbonMenuBarVisible;
            AreRibbonElementsShown = bShowRibbonElements;
        }

        /// <summary>The height the tabs were moved by, as last given to notifyChangeRibbonTabPosition.</summary>
        public int getIncreasedHeight() { return mIncreasedHeight; }
        public void notifyChangeRibbonTabPosition(int nIncreasedHeight) { mIncreasedHeight = nIncreasedHeight; }
        public void notifyRibbonUIRecreated() { RecreatedCount++; }

        public int numbOfRibbonTabs(bool bCheckRibbonTabVisible)
        {
            RibbonControl ribbon = ComponentManager.Ribbon;
            if (ribbon == null)
                return 0;
            int count = 0;
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                if (tab != null && (!bCheckRibbonTabVisible || tab.IsVisible))
                    count++;
            }
            return count;
        }
    }

    /// <summary>The host's second ribbon control.</summary>
    public class Ribbon2 : UserControl
    {
    }

    /// <summary>
    /// A ribbon element: wraps a WPF element, keeps its parent and the elements created under it.
    /// </summary>
    public class ZwWpfElement : IWPFElement
    {
        private readonly List<IWPFElement> mChildElements = new List<IWPFElement>();

        public ZwWpfElement(string uid, EnumControlType ctrlType, IWPFElement parentElm, FrameworkElement frameworkElm)
        {
            UID = uid;
            ControlType = ctrlType;
            ParentElm = parentElm;
            FrameworkElm = frameworkElm;
            ZwWpfElement parent = parentElm as ZwWpfElement;
            if (parent != null)
                parent.mChildElements.Add(this);
        }

        public string UID { get; private set; }
        public EnumControlType ControlType { get; private set; }
        public IWPFElement ParentElm { get; private set; }
        public FrameworkElement FrameworkElm { get; protected set; }
        /// <summary>The CUI data the element shows.</summary>
        public object Data { get; set; }

        public IList<IWPFElement> ChildElements
        {
            get { return mChildElements; }
        }

        public double Width
        {
            get { return FrameworkElm.Width; }
            set { FrameworkElm.Width = value; }
        }

        public double Height
        {
            get { return FrameworkElm.Height; }
            set { FrameworkElm.Height = value; }
        }

        public Thickness Margin
        {
            get { return FrameworkElm.Margin; }
            set { FrameworkElm.Margin = value; }
        }

        public object Tag
        {
            get { return FrameworkElm.Tag; }
            set { FrameworkElm.Tag = value; }
        }

        /// <summary>Drops the elements created under this one, and their WPF elements when this one is a panel.</summary>
        public virtual void ClearAllChildElement()
        {
            foreach (IWPFElement child in mChildElements)
                child.ClearAllChildElement();
            mChildElements.Clear();
            Panel panel = FrameworkElm as Panel;
            if (panel != null)
                panel.Children.Clear();
        }

        /// <summary>Applies the current colours to this element and the ones under it.</summary>
        public virtual void updateUIStyle()
        {
            foreach (IWPFElement child in mChildElements)
            {
                ZwWpfElement elm = child as ZwWpfElement;
                if (elm != null)
                    elm.updateUIStyle();
            }
        }
    }

    public class ZwStackPanel : ZwWpfElement
    {
        public ZwStackPanel(string uid, IWPFElement parentElm, StackPanel panel)
            : base(uid, EnumControlType.RibbonPanel, parentElm, panel)
        {
        }
    }

    /// <summary>The ribbon menu of the host: its tabs are those of ComponentManager.Ribbon, handle = position + 1.</summary>
    public class ZwRibbonMenu : ZwWpfElement, IRibbonMenu
    {
        private int mSavedTab;

        public ZwRibbonMenu(string uid, CuiRibbon ribbon)
            : base(uid, EnumControlType.RibbonMenu, null, ribbon)
        {
        }

        public bool IsHidden { get; private set; }
        public bool IsCloseButtonEnabled { get; private set; }
        public bool IsMinimized { get; private set; }
        /// <summary>The block editor's visibility states last given, by tab handle.</summary>
        public Dictionary<int, List<string>> VisibilityStates { get; } = new Dictionary<int, List<string>>();
        public Dictionary<int, int> CurrentVisibilityState { get; } = new Dictionary<int, int>();

        private static IList<RibbonTab> Tabs
        {
            get { return ComponentManager.Ribbon != null ? (IList<RibbonTab>)ComponentManager.Ribbon.Tabs : new RibbonTab[0]; }
        }

        private static RibbonTab TabOf(int tabHandle)
        {
            IList<RibbonTab> tabs = Tabs;
            return tabHandle >= 1 && tabHandle <= tabs.Count ? tabs[tabHandle - 1] : null;
        }

        public int CurrentTab
        {
            get
            {
                IList<RibbonTab> tabs = Tabs;
                for (int i = 0; i < tabs.Count; i++)
                {
                    if (tabs[i] != null && tabs[i].IsActive)
                        return i + 1;
                }
                return 0;
            }
            set
            {
                IList<RibbonTab> tabs = Tabs;
                for (int i = 0; i < tabs.Count; i++)
                {
                    if (tabs[i] != null)
                        tabs[i].IsActive = (i + 1 == value);
                }
            }
        }

        public int getTabHandle(string tabDisplayName)
        {
            IList<RibbonTab> tabs = Tabs;
            for (int i = 0; i < tabs.Count; i++)
            {
                if (tabs[i] != null && string.Equals(tabs[i].Title, tabDisplayName, StringComparison.CurrentCultureIgnoreCase))
                    return i + 1;
            }
            return 0;
        }

        /// <summary>The contextual tab whose Name, or Id after its menu group, is the enum name.</summary>
        public int getTabHandle(RibbonContextTab contextTab)
        {
            string name = contextTab.ToString();
            IList<RibbonTab> tabs = Tabs;
            for (int i = 0; i < tabs.Count; i++)
            {
                RibbonTab tab = tabs[i];
                if (tab == null || !tab.IsContextualTab)
                    continue;
                string id = tab.Id ?? string.Empty;
                if (tab.Name == name || id == name || id.EndsWith("." + name, StringComparison.Ordinal))
                    return i + 1;
            }
            return 0;
        }

        public bool hasTabHandle(int tabHandle) { return TabOf(tabHandle) != null; }

        public bool isContextTabVisible(int tabHandle)
        {
            RibbonTab tab = TabOf(tabHandle);
            return tab != null && tab.IsContextualTab && tab.IsVisible;
        }

        public void modifyTabStatus(int tabHandle, bool bShow)
        {
            RibbonTab tab = TabOf(tabHandle);
            if (tab == null)
                return;
            tab.IsVisible = bShow;
            if (bShow && tab.IsContextualTab)
                CurrentTab = tabHandle;
        }

        public void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst)
        {
            modifyTabStatus(tabHandle, bShow);
        }

        public void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst, int numbOfTableCellSelected)
        {
            modifyTabStatus(tabHandle, bShow);
        }

        public void hideRibbonContextTab()
        {
            foreach (RibbonTab tab in Tabs)
            {
                if (tab != null && tab.IsContextualTab)
                    tab.IsVisible = false;
            }
        }

        public void hideRibbonMenu(bool bCloseBtnEnable)
        {
            IsHidden = true;
            IsCloseButtonEnabled = bCloseBtnEnable;
        }

        public void minimizeRibbonMenu() { IsMinimized = true; }

        public void restoreRibbonMenu()
        {
            IsMinimized = false;
            IsHidden = false;
            if (mSavedTab != 0)
                CurrentTab = mSavedTab;
        }

        public void saveCurTab() { mSavedTab = CurrentTab; }

        public void updateBEditorVisibilityPanel(int tabHandle, bool bHasVisibilityParameter, int nCurrentStateIndex, List<string> listStates)
        {
            if (!bHasVisibilityParameter)
            {
                VisibilityStates.Remove(tabHandle);
                CurrentVisibilityState.Remove(tabHandle);
                return;
            }
            VisibilityStates[tabHandle] = listStates != null ? new List<string>(listStates) : new List<string>();
            CurrentVisibilityState[tabHandle] = nCurrentStateIndex;
        }

        public void UpdateUIStyle() { updateUIStyle(); }
    }

    public class ZwRibbonToggleButton : ZwWpfElement
    {
        public ZwRibbonToggleButton(string uid, EnumControlType ctrlType, IWPFElement parentElm, ZWSoft.Controls.ZwRibbon.RibbonToggleButton button)
            : base(uid, ctrlType, parentElm, button)
        {
        }

        public ZwRibbonBase.ICommand Command { get; set; }
    }

    public class ZwRibbonCommandButton : ZwWpfElement
    {
        private readonly ZWSoft.Controls.ZwRibbon.RibbonButton mButton;

        public ZwRibbonCommandButton(string uid, EnumControlType ctrlType, IWPFElement parentElm, ZWSoft.Controls.ZwRibbon.RibbonButton button)
            : base(uid, ctrlType, parentElm, button)
        {
            mButton = button;
        }

        public ZwRibbonBase.ICommand Command { get; set; }

        public ImageSource SmallImageSource
        {
            get { return mButton.SmallImageSource; }
            set { mButton.SmallImageSource = value; }
        }

        public ImageSource LargeImageSource
        {
            get { return mButton.LargeImageSource; }
            set { mButton.LargeImageSource = value; }
        }

        public string Label
        {
            get { return mButton.Label; }
            set { mButton.Label = value; }
        }
    }

    /// <summary>A slider with a caption.</summary>
    public class ZwSliderControl : UserControl
    {
        public Slider m_slider = new Slider();
        private readonly TextBlock mText = new TextBlock();

        public ZwSliderControl()
        {
            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Horizontal;
            panel.Children.Add(mText);
            panel.Children.Add(m_slider);
            Content = panel;
        }

        public string Text
        {
            get { return mText.Text; }
            set { mText.Text = value; }
        }
    }

    public class ZwRibbonSlider : ZwWpfElement
    {
        public ZwRibbonSlider(string uid, IWPFElement parentElm, ZwSliderControl slider)
            : base(uid, EnumControlType.CT_SLIDER, parentElm, slider)
        {
        }
    }

    public class ZwListBox4MtextStyleGallery : ListBox { }

    public class ZwRibbonListBoxBase : ZwWpfElement
    {
        public ZwRibbonListBoxBase(string uid, IWPFElement parentElm, ListBox listBox)
            : base(uid, EnumControlType.CT_LISTBOX, parentElm, listBox)
        {
        }
    }

    public class ZwComboBox4MtextFontStyle : ComboBox { }
    public class ZwComboBox4MtextFontSize : ComboBox { }
    public class ZwComboBox4MtextAutoHeight : ComboBox { }
    public class ZwComboBox4Color : ComboBox { }

    public class ZwComboBox4PointCloudExCropState : ComboBox
    {
        public string PointCloudCropStateBtnName1 { get; set; }
        public string PointCloudCropStateBtnName2 { get; set; }
    }

    public class ZwRibbonComboBoxBase : ZwWpfElement
    {
        public ZwRibbonComboBoxBase(string uid, IWPFElement parentElm, ComboBox comboBox)
            : base(uid, EnumControlType.CT_COMBOBOX, parentElm, comboBox)
        {
        }
    }

    public class ZwRibbonGalleryCtrlBase : ZwWpfElement
    {
        public ZwRibbonGalleryCtrlBase(string uid, IWPFElement parentElm, ComboBox comboBox)
            : base(uid, EnumControlType.CT_GALLERY, parentElm, comboBox)
        {
        }
    }

    /// <summary>A gallery: an image, the combo box and a button, side by side in a grid.</summary>
    public class ZwRibbonGalleryControl : ZwWpfElement
    {
        private readonly Image mImage = new Image();
        private readonly Button mButton = new Button();

        public ZwRibbonGalleryControl(string uid, IWPFElement parentElm, ComboBox comboBox)
            : base(uid, EnumControlType.CT_GALLERY, parentElm, new Grid())
        {
            Grid grid = (Grid)FrameworkElm;
            for (int i = 0; i < 3; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = i == 1 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
            Grid.SetColumn(mImage, 0);
            Grid.SetColumn(comboBox, 1);
            Grid.SetColumn(mButton, 2);
            grid.Children.Add(mImage);
            grid.Children.Add(comboBox);
            grid.Children.Add(mButton);
        }

        /// <summary>The element holding the whole gallery.</summary>
        public IWPFElement ZwGrid
        {
            get { return this; }
        }

        public string BtnName
        {
            get { return mButton.Content as string; }
            set { mButton.Content = value; }
        }

        public void hiddenImage()
        {
            mImage.Visibility = Visibility.Collapsed;
        }
    }

    public class RibbonToggleButtonWpfElement : ZwWpfElement
    {
        public RibbonToggleButtonWpfElement(string uid, EnumControlType ctrlType, IWPFElement parentElm, FrameworkElement button)
            : base(uid, ctrlType, parentElm, button)
        {
        }
    }

    public class RibbonSplitButtonWpfElement : ZwWpfElement
    {
        public RibbonSplitButtonWpfElement(string uid, EnumControlType ctrlType, IWPFElement parentElm, FrameworkElement button)
            : base(uid, ctrlType, parentElm, button)
        {
        }
    }

    // The combo boxes and lists of the panel preview.
    public class CUIPreviewComboBox : ComboBox { }
    public class CUIPreviewComboBoxLayer : ComboBox { }
    public class CUIPreviewComboBoxColor : ComboBox { }
    public class CUIPreviewComboBoxLineWeight : ComboBox { }
    public class CUIPreviewComboBoxLineType : ComboBox { }
    public class CUIPreviewComboBoxTextStyle : ComboBox { }
    public class CUIPreviewComboBoxNamedUcs : ComboBox { }
    public class CUIPreviewComboBoxVisualStyle : ComboBox { }
    public class CUIPreviewComboBoxViewportList : ComboBox { }
    public class CUIPreviewListBoxVisual : ListBox { }

    /// <summary>The find-text box of the preview.</summary>
    public class CUIPreviewComboBoxFindText : UserControl
    {
        public TextBox TxtFind = new TextBox();

        public CUIPreviewComboBoxFindText()
        {
            Content = TxtFind;
        }
    }

    /// <summary>A number box: Value stays within Minimum and Maximum and shows with Precision decimals.</summary>
    public class NumericSpinnerControl : UserControl
    {
        private readonly TextBox mText = new TextBox();
        private double mValue;
        private int mPrecision;

        public NumericSpinnerControl()
        {
            Minimum = double.MinValue;
            Maximum = double.MaxValue;
            IncrementValue = 1;
            Content = mText;
            ShowValue();
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double IncrementValue { get; set; }

        public int Precision
        {
            get { return mPrecision; }
            set { mPrecision = Math.Max(0, value); ShowValue(); }
        }

        public double Value
        {
            get { return mValue; }
            set { mValue = Math.Min(Maximum, Math.Max(Minimum, value)); ShowValue(); }
        }

        private void ShowValue()
        {
            mText.Text = mValue.ToString("F" + mPrecision, CultureInfo.CurrentCulture);
        }
    }
}
