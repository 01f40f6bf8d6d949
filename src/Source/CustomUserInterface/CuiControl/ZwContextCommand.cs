/*
 * Defines five context-menu commands for the command list, each built on CuiDlgMenuCmdBase with
 * its own menu enum value and localized header. New, rename, duplicate and delete accept only a
 * ListBoxItem and pass it to the matching method of the UCCommand given at construction, returning
 * that method's result. Copy needs no window and stores the item's CuiObject content in the shared
 * CuiUCHelp.mCopyNode. Every CanExecute here returns true, so the parameter is checked only in
 * Execute, where false means nothing was done.
 */
using System.Text;
using ZwRibbonBase;
using System.Windows;
using System.Windows.Controls;
using ZcUd;
using ZwRibbonControls;

namespace SollaTro
{
    /// <summary>
    /// 新建菜单宏菜单命令
    /// </summary>
    public class CmdNewMenuMacroMenuCmd : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Window that performs the actual creation; if it is null, Execute returns false.
        /// </summary>
        private SollaTro.UCCommand ucCommand;
        public CmdNewMenuMacroMenuCmd(SollaTro.UCCommand cmdWnd)
            : base(EnumContextMenu.CMD_LISTBAR_LIST_NEW)
        {
            Header = CuiResourceUtil.GetString("ID_CUI3453");
            ucCommand = cmdWnd;
        }

        /// <summary>
        /// Enabled unconditionally; an unusable parameter is caught in Execute instead.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            // Null and non-ListBoxItem parameters both return false without touching the window.
            if (parameter == null || !(parameter is ListBoxItem))
            {
                return false;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return false;
            }
            if (ucCommand == null)
            {
                return false;
            }
            // The list item is passed through, and the window's own result becomes the command's
            // result.
            return ucCommand.newCommand(item);
        }
    }

    /// <summary>
    /// 重命名菜单命令
    /// </summary>
    public class CmdRenameMenuCommand : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Window that performs the rename; null makes Execute return false.
        /// </summary>
        SollaTro.UCCommand ucCommand;
        public CmdRenameMenuCommand(SollaTro.UCCommand cmdWnd)
            : base(EnumContextMenu.CMD_LISTBAR_LIST_RENAME)
        {
            Header = CuiResourceUtil.GetString("ID_CUI3423");
            ucCommand = cmdWnd;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ListBoxItem))
            {
                return false;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return false;
            }
            if (ucCommand == null)
            {
                return false;
            }
            // Success or failure is whatever renameCommand reports for this item.
            return ucCommand.renameCommand(item);
        }
    }

    /// <summary>
    /// 复制菜单命令
    /// </summary>
    public class CmdCopyMenuCommand : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Unlike the other commands, copy needs no window because it only records the selected
        /// object.
        /// </summary>
        public CmdCopyMenuCommand()
            : base(EnumContextMenu.CMD_LISTBAR_ITEM_COPY)
        {
            Header = CuiResourceUtil.GetString("ID_CUI3111");
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ListBoxItem))
            {
                return false;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return false;
            }
            // An item without content has nothing to copy.
            if (item.Content == null)
            {
                return false;
            }
            // Content that is not a CuiObject returns false and leaves the previous copy in place.
            CuiObject cuiobj = item.Content as CuiObject;
            if (cuiobj == null)
            {
                return false;
            }
            // Overwrites any earlier copy; only one copied object is kept at a time.
            CuiUCHelp.mCopyNode = cuiobj;
            return true;
        }
    }

    /// <summary>
    /// 副本菜单命令
    /// </summary>
    public class CmdDuplicateMenuCommand : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Window that performs the duplication; null makes Execute return false.
        /// </summary>
        SollaTro.UCCommand ucCommand;
        public CmdDuplicateMenuCommand(SollaTro.UCCommand cmdWnd)
            : base(EnumContextMenu.CMD_LISTBAR_ITEM_DUPLICATE)
        {
            Header = CuiResourceUtil.GetString("ID_CUI3420");
            ucCommand = cmdWnd;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ListBoxItem))
            {
                return false;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return false;
            }
            if (ucCommand == null)
            {
                return false;
            }
            // The result of duplicateCommand is returned unchanged.
            return ucCommand.duplicateCommand(item);
        }
    }

    /// <summary>
    /// 删除菜单命令
    /// </summary>
    public class CmdDeleteMenuCommand : CuiDlgMenuCmdBase
    {
        SollaTro.UCCommand ucCommand;
        /// <summary>
        /// Uses the general Cmd_Del menu value rather than a list-bar specific one.
        /// </summary>
        public CmdDeleteMenuCommand(SollaTro.UCCommand cmdWnd)
            : base(EnumContextMenu.Cmd_Del)
        {
            Header = CuiResourceUtil.GetString("ID_CUI3424");
            ucCommand = cmdWnd;
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ListBoxItem))
            {
                return false;
            }
            ListBoxItem item = parameter as ListBoxItem;
            if (item == null)
            {
                return false;
            }
            if (ucCommand == null)
            {
                return false;
            }
            // Deletion is left entirely to the window, and its result is returned.
            return ucCommand.deleteCommand(item);
        }
    }
}
