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
    }
}
