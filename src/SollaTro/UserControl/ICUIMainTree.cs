namespace SollaTro
{
    /// <summary>The main CUI tree, as the workspace-contents tree knows it.</summary>
    public interface ICUIMainTree
    {
    }
}

// UCMenuTree imports this namespace; nothing in it is used.
namespace SollaTro.Controls
{
}
