using System.Collections.Generic;

namespace SollaTro
{
    /// <summary>State the editor's dialogs keep while the program runs.</summary>
    public static class ZwUCHelp
    {
        /// <summary>The texts searched for in the find dialog, the most recent first.</summary>
        public static List<string> m_cuiSearchRecords = new List<string>();
    }
}
