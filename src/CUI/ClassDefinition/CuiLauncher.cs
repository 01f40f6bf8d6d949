/*
 * Opens the CUI editor window in two steps through the shared message center. excuteCuiCommand
 * stores the parent window handle, subscribes this control to TestMsg, and posts a TestMsg to
 * itself carrying "CUI" and the command number. OnMessage later handles it: it builds ZwFrmCUI on
 * that handle, initializes it with the manager and the number, shows it modeless, and selects its
 * quick-properties tab. Any exception during that step is recorded through
 * CuiRibbon.recordRibbonException and does not propagate.
 */
using System;
using System.Windows.Controls;
using ZwRibbonBase;
using ZcUd;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// Interaction logic for CuiLauncher.xaml
    /// </summary>
    public partial class CuiLauncher : UserControl, IZwWpfMsg
    {
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;

        private IntPtr mhWndParent = IntPtr.Zero;

        /// <summary>
        /// Built during field initialization, so Manager.GetManager() must return an instance when
        /// the control is constructed.
        /// </summary>
        private CuiResourceUtil mCuiResUtil = new CuiResourceUtil(Manager.GetManager().ProductLocaleIdString);

        public CuiLauncher()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The finalizer drops the TestMsg subscription that init added.
        /// </summary>
        ~CuiLauncher()
        {
            unInit();
        }

        public void init()
        {
            m_MsgCenter.SubscribeMsg(this, MsgType.TestMsg);
        }

        public void unInit()
        {
            m_MsgCenter.UnSubscribeMsg(this, MsgType.TestMsg);
        }

        /// <summary>
        /// 根据传入命令号 开启对应对话框 
        /// </summary>
        /// <param name="hWndParent"></param>
        /// <param name="commandtype"></param>
        public void excuteCuiCommand(IntPtr hWndParent, int commandtype)
        {
            // The handle is kept because the window is created later, when the posted message
            // arrives.
            mhWndParent = hWndParent;
            init();
            m_MsgCenter.PostMessage(null, this, MsgType.TestMsg, "CUI", commandtype);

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
            switch (nId)
            {
                case MsgType.TestMsg:
                    {
                        if (wParam == null)
                            return;

                        string strValue = Convert.ToString(wParam);
                        if (string.IsNullOrEmpty(strValue))
                            return;

                        // The string comparison ignores case.
                        if (string.Compare(strValue, "CUI", true) == 0)
                        {
                            try
                            {
                                ZwFrmCUI dlg = new ZwFrmCUI(mhWndParent);
                                // lParam is the command number posted by excuteCuiCommand and is
                                // unboxed as int.
                                int ntype = (int)lParam;

                                dlg.Init(Manager.GetManager(), ntype);

                                Application.ShowModelessDialog(dlg);

                                //激活选项卡 属性界面
                                dlg.SetQuickPropertySelect();
                            }
                            catch (Exception ex)
                            {

                                if (ex != null)
                                {
                                    // The recorded text is this prefix followed by the exception's
                                    // full ToString output.
                                    string strExceptionInfo = "Creator CUI window:";
                                    string strExceptionMessage = ex.ToString();
                                    if (!string.IsNullOrEmpty(strExceptionMessage))
                                    {
                                        strExceptionInfo += strExceptionMessage;
                                    }

                                    CuiRibbon.recordRibbonException(strExceptionInfo);
                                }
                            }

                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }


}
