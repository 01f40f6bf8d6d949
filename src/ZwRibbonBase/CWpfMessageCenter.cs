using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace ZwRibbonBase
{
    /// <summary>
    /// The editor's message bus: each screen subscribes to the messages it handles.
    /// SendMessage delivers at once to every subscriber of the message (the sender too), or only to oTarget when it is given;
    /// PostMessage delivers the same later, on the dispatcher of the thread that posted it.
    /// </summary>
    public class CWpfMessageCenter
    {
        private readonly Dictionary<MsgType, List<IZwWpfMsg>> m_Subscribers = new Dictionary<MsgType, List<IZwWpfMsg>>();

        public void SubscribeMsg(IZwWpfMsg obj, MsgType nId)
        {
            List<IZwWpfMsg> list;
            if (!m_Subscribers.TryGetValue(nId, out list))
                m_Subscribers[nId] = list = new List<IZwWpfMsg>();
            if (!list.Contains(obj))
                list.Add(obj);
        }

        public void UnSubscribeMsg(IZwWpfMsg obj, MsgType nId)
        {
            List<IZwWpfMsg> list;
            if (m_Subscribers.TryGetValue(nId, out list))
                list.Remove(obj);
        }

        public void UnSubscribeMsg(MsgType nId)
        {
            m_Subscribers.Remove(nId);
        }

        public void UnRegAllObj()
        {
            m_Subscribers.Clear();
        }

        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            List<IZwWpfMsg> list;
            if (!m_Subscribers.TryGetValue(nId, out list))
                return;
            // a copy: a handler may subscribe or unsubscribe while the message goes round
            foreach (IZwWpfMsg obj in list.ToArray())
            {
                if (oTarget == null || ReferenceEquals(obj, oTarget))
                    obj.OnMessage(nId, wParam, lParam);
            }
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => SendMessage(sender, oTarget, nId, wParam, lParam)));
        }
    }
}
