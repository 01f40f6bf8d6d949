namespace ZwRibbonBase
{
    /// <summary>
    /// The kind of resource an image is asked for as.
    /// </summary>
    public enum EnumResourceType
    {
        /// <summary>
        /// Members take 0 to 4 in this order, so inserting or reordering one changes the numbers.
        /// </summary>
        IdsName,
        Imagefilename,
        SmallImage,
        RTBitmap,
        RT_SVG
    }
}
