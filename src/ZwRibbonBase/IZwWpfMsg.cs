namespace ZwRibbonBase
{
    /// <summary>
    /// A screen that takes part in the message centre: it forwards its sends and posts to the centre and handles what it subscribed to.
    /// </summary>
    public interface IZwWpfMsg
    {
        void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam);

        void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam);

        void OnMessage(MsgType nId, object wParam, object lParam);
    }
}
