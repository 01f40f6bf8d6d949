/*
 * A base WPF ICommand for ribbon menus that carries a command text, a name and a numeric id.
 * CanExecute always returns true and is not virtual. Execute does nothing unless a derived class
 * overrides it, as ZwFrameWorkContextMenuCommand does.
 */
using System;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Forms;
using ZwRibbonBase;
using SollaTro;
using System.Windows;
using ICommand = System.Windows.Input.ICommand;


namespace SollaTro
{
    public class MenuCommand : ICommand
    {
        private String m_strCommand;
        private String m_strName;
        private int m_ID;

        /// <summary>
        /// 菜单的命令行
        /// </summary>
        public String CommandText
        {
            get { return m_strCommand; }
            set { m_strCommand = value; }
        }

        /// <summary>
        /// 菜单的ID
        /// </summary>
        public int CommandID
        {
            get { return m_ID; }
            set { m_ID = value; }
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public String CommandName
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        #region ICommand 成员

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Declared for the interface but never raised, which matches a CanExecute that never
        /// changes.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Empty by design of the base; subclasses put their behaviour here.
        /// </summary>
        public virtual void Execute(object parameter)
        {

        }

        #endregion
    }
}
