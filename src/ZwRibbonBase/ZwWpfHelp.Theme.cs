namespace ZwRibbonBase
{
    /// <summary>
    /// Temporary: the theme colours the previews paint with (set through Manager's Ribbon*Color properties);
    /// the lead merges this with the Manager helper's file of the same name.
    /// </summary>
    public static partial class ZwWpfHelp
    {
        public static System.Drawing.Color mRibbonMenuBkgColor;
        public static System.Drawing.Color mRibbonMenuBorderBkgColor;
        public static System.Drawing.Color mRibbonMenuForgColor;
        public static System.Drawing.Color mRibbonMenuSelectedBkgColor;
    }
}
