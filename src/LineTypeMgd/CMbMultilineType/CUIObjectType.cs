namespace SollaTro
{
    /// <summary>An object type of the quick properties or rollover tooltips.</summary>
    public class CUIObjectType
    {
    }

    /// <summary>A subtype of an object type.</summary>
    public class CUISubtype : CUIObjectType
    {
    }

    public enum CuiState
    {
        CuiState_On = 0,
        CuiState_Off,
    }

    public static class CUIQPHelp
    {
    }
}
