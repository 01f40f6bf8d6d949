/*
 * Fills a text block with a summary of a CUI node each time the shared message center delivers a
 * property-value update for a node that implements ICuiInformation. The constructor subscribes to
 * that message and UnInit ends the subscription, so each pane built should be paired with one
 * UnInit call.
 */
using System.Windows;
using System.Windows.Controls;
using ZcUd;
using ZwRibbonBase;

namespace SollaTro
{
    /// <summary>The information pane of the main window: describes the selected node (its name, file and number of items).</summary>
    public class UCInfomation : ZwUCBase, IZwWpfMsg
    {
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        private TextBlock mText = new TextBlock { Margin = new Thickness(6), TextWrapping = TextWrapping.Wrap };

        public UCInfomation()
        {
            Content = mText;
            m_MsgCenter.SubscribeMsg(this, MsgType.MSG_ID_CuiPropertyValueUpdate);
        }

        public void UnInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.MSG_ID_CuiPropertyValueUpdate);
        }

        public void SendMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.SendMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void PostMessage(object sender, object oTarget, MsgType nId, object wParam, object lParam)
        {
            m_MsgCenter.PostMessage(sender, oTarget, nId, wParam, lParam);
        }

        public void OnMessage(MsgType nId, object wParam, object lParam)
        {
            CuiObject node = wParam as CuiObject;
            // Any other message id, or a wParam that is not a CuiObject implementing
            // ICuiInformation, leaves the current text as it is.
            if (nId != MsgType.MSG_ID_CuiPropertyValueUpdate || !(node is ICuiInformation))
                return;
            // Three lines: the node's getData text, then its file path and sub-node count put into
            // format strings from the table. A node with no database passes a null path, which
            // string.Format prints as empty.
            mText.Text = node.getData() + "\n"
                + string.Format(CuiResourceUtil.GetString("IDS_CUI_INFO_FILE"), node.Database != null ? node.Database.CuixFilePathName : null) + "\n"
                + string.Format(CuiResourceUtil.GetString("IDS_CUI_INFO_ITEMS"), node.SubNodeCount);
        }
    }
}
