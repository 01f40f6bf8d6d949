/*
 * A TreeView base that implements IZwWpfMsg by handing send and post calls straight to the shared
 * message center. OnMessage is empty, so incoming messages are ignored unless a derived view
 * overrides it.
 */
using System.Windows.Controls;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>
    /// UCTreeView的基类
    /// </summary>
    public class UCTreeViewBase : TreeView, IZwWpfMsg
    {
        #region IZwWpfMsg 成员

        /// <summary>
        /// One shared center from ZwWpfHelp; every instance talks through the same object.
        /// </summary>
        protected CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        public virtual void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public virtual void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        public virtual void OnMessage(MsgType nId, object wParam, object lParam)
        {

        }

        #endregion
    }
}
