/*
 * Adapts a CuiObjectMenuCommand to WPF's ICommand so a list menu can bind to it with the clicked
 * list item as parameter. CanExecute asks the wrapped command with the raw parameter. Execute
 * forwards only when the parameter is a ListBoxItem, and otherwise does nothing.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Forms;
using ZwRibbonBase;
using SollaTro;
using System.Windows;
using ZcUd;
using ZwRibbonControls;
using ICommand = System.Windows.Input.ICommand;


namespace SollaTro
{
    /// <summary>
    /// 列表菜单的中加载快捷键的菜单命令
    /// </summary>
    public class ZwAcceleratorContextMenuCommand : ICommand
    {
        /// <summary>
        /// May be null, in which case CanExecute reports false and Execute does nothing.
        /// </summary>
        protected CuiObjectMenuCommand mCuiCommand;
        /// <summary>
        /// 构造函数，传入一个CUI菜单命令
        /// </summary>
        /// <param name="cuiCommand"></param>
        public ZwAcceleratorContextMenuCommand(CuiObjectMenuCommand cuiCommand)
            : base()
        {
            mCuiCommand = cuiCommand;
        }
        /// <summary>
        /// 向上基类传递过来的变化
        /// </summary>
        public event EventHandler CanExecuteChanged;


        /// <summary>
        /// 执行菜单命令的方法
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            //菜单的命令不为空
            if (mCuiCommand == null)
            {
                // Without a wrapped command there is nothing to run.
                return;
            }
            //传入的菜单命令参数不为空，且属于ListBoxItem类型
            if (parameter == null || !(parameter is ListBoxItem))
            {
                // Any parameter that is not a ListBoxItem, including null, is ignored.
                return;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return;
            }
            if (mCuiCommand != null)
            {
                // The wrapped command receives the item itself, not its content.
                mCuiCommand.Execute(item);
            }
        }
        #region ICommand 成员
        /// <summary>
        /// 菜单是否可用
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // Availability is decided entirely by the wrapped command, checked with the parameter
            // as given.
            return mCuiCommand != null && mCuiCommand.CanExecute(parameter);
        }
        #endregion
    }
}
