// Stand-in for the CAD host: its ribbon runtime (ZwSoft.Windows, ZwSoft.Internal.Windows), plain classes holding what is set on them.
// Kept free of WPF types except where the editor's code hands them over (RibbonItem images, RibbonButton.Orientation);
// those are stored in plain fields, so the classes load where WPF is missing.
using System;
using System.Collections.ObjectModel;
using ZwSoft.Internal.Windows;

namespace ZwSoft.Windows
{
    public enum RibbonItemSize { Small, Large }
    public enum RibbonImageSize { Standard, Large }
    public enum RibbonSplitButtonListStyle { List, Icon, IconText, Descriptive }
    public enum RibbonSeparatorStyle { Line, Spacer, Invisible }
    public enum RibbonRowPanelResizeStyle { None, NeverHideText, NeverShrink, NeverWrap, NoResize }
    public enum RibbonFoldPanelResizeStyle { None, NoResize }
    public enum RibbonFoldPanelSize { Small, Medium, Large }
    public enum QuickAccessStandardCommands { Undo, Redo, Save, Open, New }

    /// <summary>
    /// The ribbon's collections: a change made from outside the conversion of CUI data marks the ribbon (or the quick
    /// access toolbar) modified in RibbonControlManager.
    /// </summary>
    public class RibbonCollection<T> : Collection<T>
    {
        private readonly RibbonControlManager.Options mOwner;

        public RibbonCollection()
            : this(RibbonControlManager.Options.Ribbon)
        {
        }

        internal RibbonCollection(RibbonControlManager.Options owner)
        {
            mOwner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            RibbonControlManager.NoteChange(mOwner);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            RibbonControlManager.NoteChange(mOwner);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            RibbonControlManager.NoteChange(mOwner);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            RibbonControlManager.NoteChange(mOwner);
        }
    }

    public class RibbonItemCollection : RibbonCollection<RibbonItem>
    {
        public RibbonItemCollection()
        {
        }

        internal RibbonItemCollection(RibbonControlManager.Options owner)
            : base(owner)
        {
        }
    }

    /// <summary>An item collection that refuses null items.</summary>
    public class ValidatingRibbonItemCollection : RibbonItemCollection
    {
        internal ValidatingRibbonItemCollection(RibbonControlManager.Options owner)
            : base(owner)
        {
        }

        protected override void InsertItem(int index, RibbonItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, RibbonItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            base.SetItem(index, item);
        }
    }

    /// <summary>The host's live ribbon and quick access toolbar; null until the host creates them.</summary>
    public static class ComponentManager
    {
        public static RibbonControl Ribbon { get; set; }
        public static QuickAccessToolBarSource QuickAccessToolBar { get; set; }
    }

    public class RibbonControl
    {
        private readonly RibbonCollection<RibbonTab> mTabs = new RibbonCollection<RibbonTab>();

        public RibbonCollection<RibbonTab> Tabs
        {
            get { return mTabs; }
        }

        /// <summary>A size forced on every item, or null to let each item keep its own.</summary>
        public RibbonItemSize? ItemSize { get; set; }
    }

    public class RibbonTab
    {
        private readonly RibbonCollection<RibbonPanel> mPanels = new RibbonCollection<RibbonPanel>();

        public RibbonTab()
        {
            IsVisible = true;
            IsEnabled = true;
            IsPanelEnabled = true;
        }

        public string Id { get; set; }
        public string Title { get; set; }
        public string KeyTip { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool IsVisible { get; set; }
        public bool IsMergedContextualTab { get; set; }
        public bool IsContextualTab { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsPanelEnabled { get; set; }
        public bool IsActive { get; set; }

        public RibbonCollection<RibbonPanel> Panels
        {
            get { return mPanels; }
        }
    }

    public class RibbonPanel
    {
        public RibbonPanel()
        {
            IsVisible = true;
            IsEnabled = true;
        }

        public string UID { get; set; }
        public bool IsVisible { get; set; }
        public bool IsEnabled { get; set; }
        public RibbonPanelSource Source { get; set; }
    }

    public class RibbonPanelSource
    {
        private readonly RibbonItemCollection mItems = new RibbonItemCollection();

        public string Id { get; set; }
        public string Title { get; set; }
        public string KeyTip { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public RibbonCommandItem DialogLauncher { get; set; }

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }
    }

    public class RibbonSubPanelSource
    {
        private readonly RibbonItemCollection mItems = new RibbonItemCollection();

        public string Id { get; set; }
        public string UID { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }
    }

    public class RibbonItem
    {
        // the images are WPF ImageSources; they are kept in object fields so that the class loads without WPF
        private object mImage;
        private object mLargeImage;

        public RibbonItem()
        {
            ShowImage = true;
            IsEnabled = true;
            IsVisible = true;
            IsToolTipEnabled = true;
        }

        public string Id { get; set; }
        public string UID { get; set; }
        public string Text { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string GroupName { get; set; }
        public string KeyTip { get; set; }
        public bool ShowText { get; set; }
        public bool ShowImage { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsVisible { get; set; }
        public bool IsToolTipEnabled { get; set; }
        /// <summary>Set by RibbonControlManager.IsInitialized.</summary>
        public bool IsInitialized { get; internal set; }
        public RibbonItemSize Size { get; set; }
        public object Tag { get; set; }

        public System.Windows.Media.ImageSource Image
        {
            get { return (System.Windows.Media.ImageSource)mImage; }
            set { mImage = value; }
        }

        public System.Windows.Media.ImageSource LargeImage
        {
            get { return (System.Windows.Media.ImageSource)mLargeImage; }
            set { mLargeImage = value; }
        }
    }

    public class RibbonCommandItem : RibbonItem
    {
        public bool IsCheckable { get; set; }
        public bool IsChecked { get; set; }
        public bool IsActive { get; set; }
        public object CommandHandler { get; set; }
        public object CommandParameter { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
        // System.Windows.Controls.Orientation kept as its int value (Horizontal = 0, Vertical = 1)
        private int mOrientation;

        public System.Windows.Controls.Orientation Orientation
        {
            get { return (System.Windows.Controls.Orientation)mOrientation; }
            set { mOrientation = (int)value; }
        }
    }

    public class RibbonToggleButton : RibbonButton
    {
        public bool CheckState { get; set; }
        public bool IsThreeState { get; set; }
        /// <summary>The menu macro the button follows; set by RibbonControlManager.UpdateRibbonToggleButton.</summary>
        public string MacroId { get; set; }
    }

    public class RibbonListButton : RibbonButton
    {
        public enum RibbonListButtonSynchronizeOption { Image, Text, ImageText }

        private readonly RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonListButton()
        {
            IsSynchronizedWithCurrentItem = true;
        }

        public RibbonItem Current { get; set; }
        public bool IsSynchronizedWithCurrentItem { get; set; }
        public RibbonListButtonSynchronizeOption SynchronizeOption { get; set; }

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }
    }

    public class RibbonSplitButton : RibbonListButton
    {
        public bool AllowOrientation { get; set; }
        public bool IsGrouping { get; set; }
        public bool IsSplit { get; set; }
        public RibbonSplitButtonListStyle ListStyle { get; set; }
        public RibbonImageSize ListImageSize { get; set; }
    }

    public class RibbonList : RibbonItem
    {
        private readonly RibbonCollection<object> mItems = new RibbonCollection<object>();

        public object Current { get; set; }
        public bool IsGrouping { get; set; }
        public double DropDownWidth { get; set; }
        public double MaxDropDownHeight { get; set; }

        public RibbonCollection<object> Items
        {
            get { return mItems; }
        }
    }

    public class RibbonCombo : RibbonList
    {
        private readonly RibbonCollection<RibbonCommandItem> mMenuItems = new RibbonCollection<RibbonCommandItem>();

        public bool IsEditable { get; set; }
        public string EditableText { get; set; }

        public RibbonCollection<RibbonCommandItem> MenuItems
        {
            get { return mMenuItems; }
        }
    }

    public class RibbonRowPanel : RibbonItem
    {
        private readonly RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }

        public RibbonSubPanelSource Source { get; set; }
        public bool IsTopJustified { get; set; }
        public int ResizePriority { get; set; }
        public RibbonRowPanelResizeStyle SubPanelResizeStyle { get; set; }
    }

    public class RibbonFoldPanel : RibbonRowPanel
    {
        public new RibbonFoldPanelResizeStyle SubPanelResizeStyle { get; set; }
        public RibbonFoldPanelSize DefaultSize { get; set; }
        public RibbonFoldPanelSize MaxSize { get; set; }
        public RibbonFoldPanelSize MinSize { get; set; }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }

    public class RibbonRowBreak : RibbonItem
    {
    }

    public class RibbonPanelBreak : RibbonItem
    {
    }

    /// <summary>The quick access toolbar: its items are the standard commands and the items added to them.</summary>
    public class QuickAccessToolBarSource
    {
        private readonly RibbonItemCollection mStandardCommands = new ValidatingRibbonItemCollection(RibbonControlManager.Options.QuickAccessToolBar);

        public RibbonItemCollection StandardCommands
        {
            get { return mStandardCommands; }
        }

        public void AddStandardItem(RibbonItem item)
        {
            if (item != null && !mStandardCommands.Contains(item))
                mStandardCommands.Add(item);
        }
    }
}

namespace ZwSoft.Internal.Windows
{
    using ZwSoft.Windows;

    /// <summary>The kinds of RibbonCustomItem, as the int values RibbonCustomItem.Type holds.</summary>
    public static class RibbonCustomItemType
    {
        public const int Control = 0;
        public const int GalleryControl = 1;
    }

    /// <summary>A control or gallery the host builds itself, named by Id.</summary>
    public class RibbonCustomItem : RibbonItem
    {
        /// <summary>One of RibbonCustomItemType.</summary>
        public int Type { get; set; }
        public int PerMinWidth { get; set; }
        public int PerMaxWidth { get; set; }
        public string SmallImageId { get; set; }
        public string LargeImageId { get; set; }
        public string DisplayMode { get; set; }
    }

    /// <summary>
    /// Builds the host ribbon and keeps its dirty state: a change made while FromInternal is false marks it modified.
    /// </summary>
    public static class RibbonControlManager
    {
        [Flags]
        public enum Options { None = 0, Ribbon = 1, QuickAccessToolBar = 2 }

        public static bool Modified { get; set; }
        /// <summary>True while the editor converts its CUI data into the ribbon.</summary>
        public static bool FromInternal { get; set; }
        public static Options ModifiedOptions { get; set; }

        internal static void NoteChange(Options owner)
        {
            if (FromInternal)
                return;
            Modified = true;
            ModifiedOptions |= owner;
        }

        /// <summary>Creates the quick access toolbar (the ribbon comes with RibbonServices.CreateRibbonPaletteSet) and starts clean.</summary>
        public static void buildRibbonControl()
        {
            if (ComponentManager.QuickAccessToolBar == null)
                ComponentManager.QuickAccessToolBar = new QuickAccessToolBarSource();
            Modified = false;
            ModifiedOptions = Options.None;
        }

        public static void ClearAllStandardItems(QuickAccessToolBarSource source)
        {
            if (source != null)
                source.StandardCommands.Clear();
        }

        /// <summary>Puts the item on the quick access toolbar as one of its standard commands.</summary>
        public static void BuildStandardCommand(QuickAccessStandardCommands command, RibbonItem item)
        {
            QuickAccessToolBarSource source = ComponentManager.QuickAccessToolBar;
            if (source != null)
                source.AddStandardItem(item);
        }

        public static void IsInitialized(RibbonItem item, bool bInitialized)
        {
            if (item != null)
                item.IsInitialized = bInitialized;
        }

        public static void UpdateRibbonToggleButton(RibbonToggleButton button, string macroId)
        {
            if (button != null)
                button.MacroId = macroId;
        }
    }
}
