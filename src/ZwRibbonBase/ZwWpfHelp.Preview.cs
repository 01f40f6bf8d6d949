namespace ZwRibbonBase
{
    public static partial class ZwWpfHelp
    {
        /// <summary>
        /// The style of a ribbon button from its ButtonStyle text (LargeWithText, LargeWithHorizontalText, LargeWithoutText,
        /// SmallWithText, SmallWithoutText); horizontal text counts as large with text, no or an unknown text as small with text.
        /// </summary>
        public static EnumCmdButtonStyle String2ButtonStyle(string style)
        {
            switch (style)
            {
                case "LargeWithText":
                case "LargeWithHorizontalText":
                    return EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHTEXT_STYLE;
                case "LargeWithoutText":
                    return EnumCmdButtonStyle.ZCUI_CBR_LARGEWITHOUTTEXT_STYLE;
                case "SmallWithoutText":
                    return EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHOUTTEXT_STYLE;
                default:
                    return EnumCmdButtonStyle.ZCUI_CBR_SMALLWITHTEXT_STYLE;
            }
        }
    }
}
