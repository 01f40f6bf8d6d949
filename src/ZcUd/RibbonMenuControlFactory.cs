namespace ZcUd
{
    /// <summary>Gives the ribbon panel preview the command and the image of a ribbon element.</summary>
    public class RibbonMenuControlFactory
    {
    }
}
