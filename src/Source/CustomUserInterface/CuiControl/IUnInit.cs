namespace SollaTro
{
    /// <summary>A control that leaves the message centre when it is done with.</summary>
    public interface IUnInit
    {
        void UnInit();
    }
}
