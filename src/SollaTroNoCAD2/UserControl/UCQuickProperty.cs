namespace SollaTro
{
    /// <summary>The quick properties (or rollover tooltips) pane: object types and the properties shown for each.</summary>
    public class UCQuickProperty : ZwUCBase
    {
    }
}
