/*
 * Checks how CWpfMessageCenter routes messages. Listeners subscribe by message type. A send with
 * no target reaches every subscriber of that type, and a send with a target reaches only that
 * target. Unsubscribing by listener, by type or all at once silences them, and a post waits until
 * the WPF dispatcher runs. Each fact builds its own centre, so no subscriptions carry over between
 * facts.
 */
using System.Collections.Generic;
using System.Windows.Threading;
using Xunit;
using ZwRibbonBase;

namespace CuiEditor.Tests
{
    public class MessageCentreTests
    {
        /// <summary>
        /// Test double for IZwWpfMsg that hands its send and post calls to the centre it was built
        /// with. It records only the wParam of each delivered message, in arrival order.
        /// </summary>
        private class Listener : IZwWpfMsg
        {
            public readonly List<object> Got = new List<object>();
            private readonly CWpfMessageCenter m_Center;
            public Listener(CWpfMessageCenter center) { m_Center = center; }
            /// <summary>
            /// Calling a.SendMessage(a, ...) is therefore the same as calling the centre directly
            /// with a as the sender.
            /// </summary>
            public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam) { m_Center.SendMessage(sender, oTarget, nId, wParam, lParam); }
            public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam) { m_Center.PostMessage(sender, oTarget, nId, wParam, lParam); }
            public void OnMessage(MsgType nId, object wParam, object lParam) { Got.Add(wParam); }
        }

        [Fact]
        public void SendReachesEverySubscriberAndTheSender()
        {
            var center = new CWpfMessageCenter();
            // other subscribes to TestMsg only, so a WM_MODIFYDATA send must leave it empty.
            Listener a = new Listener(center), b = new Listener(center), other = new Listener(center);
            center.SubscribeMsg(a, MsgType.WM_MODIFYDATA);
            center.SubscribeMsg(b, MsgType.WM_MODIFYDATA);
            center.SubscribeMsg(other, MsgType.TestMsg);
            // a is both the sender and a subscriber, and the first assert expects it to get its
            // own message back.
            a.SendMessage(a, null, MsgType.WM_MODIFYDATA, "x", null);
            Assert.Equal(new object[] { "x" }, a.Got);
            Assert.Equal(new object[] { "x" }, b.Got);
            Assert.Empty(other.Got);
        }

        [Fact]
        public void TargetedSendReachesOnlyTheTarget()
        {
            var center = new CWpfMessageCenter();
            Listener a = new Listener(center), b = new Listener(center);
            center.SubscribeMsg(a, MsgType.WM_UPDATE_DOUBLECLICK);
            center.SubscribeMsg(b, MsgType.WM_UPDATE_DOUBLECLICK);
            // Naming b as oTarget overrides the subscription list: a is subscribed to the same
            // type but gets nothing.
            center.SendMessage(null, b, MsgType.WM_UPDATE_DOUBLECLICK, 1, null);
            Assert.Empty(a.Got);
            Assert.Single(b.Got);
        }

        [Fact]
        public void UnsubscribedListenersHearNothing()
        {
            var center = new CWpfMessageCenter();
            Listener a = new Listener(center), b = new Listener(center), c = new Listener(center);
            center.SubscribeMsg(a, MsgType.TestMsg);
            center.SubscribeMsg(b, MsgType.TestMsg);
            center.SubscribeMsg(c, MsgType.WM_MODIFYDATA);
            // Removes a from TestMsg only, so b still hears the send of 1.
            center.UnSubscribeMsg(a, MsgType.TestMsg);
            center.SendMessage(null, null, MsgType.TestMsg, 1, null);
            Assert.Empty(a.Got);
            Assert.Single(b.Got);
            // Drops every remaining TestMsg listener, so b's list stays at the single value 1
            // after the send of 2.
            center.UnSubscribeMsg(MsgType.TestMsg);
            center.SendMessage(null, null, MsgType.TestMsg, 2, null);
            Assert.Single(b.Got);
            // Clears every subscription of every type, including c's to WM_MODIFYDATA.
            center.UnRegAllObj();
            center.SendMessage(null, null, MsgType.WM_MODIFYDATA, 3, null);
            Assert.Empty(c.Got);
        }

        [Fact]
        public void PostIsDeliveredLaterOnTheDispatcher()
        {
            var center = new CWpfMessageCenter();
            var a = new Listener(center);
            center.SubscribeMsg(a, MsgType.TestMsg);
            // Only "CUI" is recorded; the lParam 3 is not kept by Listener. The assert right after
            // shows nothing is delivered during the call.
            a.PostMessage(null, null, MsgType.TestMsg, "CUI", 3);
            Assert.Empty(a.Got);
            // PushFrame pumps the current dispatcher until the frame's Continue is false. The
            // Background-priority callback sets it false, and the next assert expects the post to
            // have been handled before then.
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
            Assert.Equal(new object[] { "CUI" }, a.Got);
        }
    }
}
