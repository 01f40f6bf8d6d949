/*
 * Context-menu commands for the CUI editor tree and accelerator list.
 * ZwTreeViewItemContextMenuCommand is the WPF ICommand that wraps one CuiObjectMenuCommand. When
 * that command's Execute returns true and the parameter is a ZwTreeViewItem, the wrapper may
 * refresh the node and then broadcasts a data-modified message. That is why commands that only
 * change UI state or hand work off by message return false. Copy and Duplicate store the chosen
 * CuiObject in the shared CuiUCHelp.mCopyNode, and Paste reads it back, so a Paste depends on an
 * earlier Copy or Duplicate. Menu headers come from resource strings looked up through
 * CuiUCHelp.G_CmdString_Map.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ZcUd;
using System.IO;
using ZwRibbonBase;
using ZwRibbonControls;
using ICommand = System.Windows.Input.ICommand;

namespace SollaTro
{
    public class ZwTreeViewItemContextMenuCommand : ICommand
    {
        /// <summary>
        /// The wrapped command. When it is null, CanExecute reports false and Execute does nothing.
        /// </summary>
        protected CuiObjectMenuCommand mCuiCommand;

        /// <summary>
        /// 如果该命令从数据库中读取 为true
        /// 由xml 创建的为false
        /// </summary>
        protected bool mbCmdFromDB = true;

        /// <summary>
        /// bCmdFromDB replaces the field's default of true and decides whether a successful Execute
        /// refreshes the tree node.
        /// </summary>
        public ZwTreeViewItemContextMenuCommand(CuiObjectMenuCommand cuiCommand, bool bCmdFromDB)
        {
            mCuiCommand = cuiCommand;
            mbCmdFromDB = bCmdFromDB;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return (mCuiCommand != null) && mCuiCommand.CanExecute(parameter);
        }

        /// <summary>Runs the command on the tree item it was opened on; a command that changed the data enables Apply, and one of the data refreshes that item.</summary>
        public void Execute(object parameter)
        {
            ZwTreeViewItem node = parameter as ZwTreeViewItem;
            // The wrapped command runs before the node null check. A non-tree-item parameter still
            // executes the command; only the refresh and the notification are skipped.
            if (mCuiCommand == null || !mCuiCommand.Execute(parameter) || node == null)
                return;
            if (mbCmdFromDB)
                node.UpdateNode();
            // The node's Tag, the edited CuiObject, travels as wParam of WM_MODIFYDATA.
            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.WM_MODIFYDATA, node.Tag, null);
        }
    }

    /// <summary>
    /// ZWCAD Creator 右键菜单基类封装
    /// </summary>
    public class CuiDlgMenuCmdBase : CuiObjectMenuCommand
    {
        /// <summary>
        /// The resource text for the key mapped to eSource becomes the header. If the lookup
        /// returns null, the raw map value is shown as the header instead.
        /// </summary>
        public CuiDlgMenuCmdBase(EnumContextMenu eSource)
        {
            string strCommand = CuiResourceUtil.GetString(CuiUCHelp.G_CmdString_Map[eSource]);
            if (strCommand == null)
                Header = CuiUCHelp.G_CmdString_Map[eSource];
            else
                Header = strCommand;
        }

        /// <summary>
        /// Base behaviour: always enabled.
        /// </summary>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Base behaviour: does nothing and reports success. Subclasses that act override this.
        /// </summary>
        public override bool Execute(object parameter)
        {
            return true;
        }
    }

    /// <summary>
    /// 还原CUIX文件
    /// </summary>
    public class RestorCUIXMenuCmd : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Sets the header to the ID_CUI3527 format filled with "&lt;MenuGroupName&gt;.CUIX". It
        /// disables the item when no backup exists beside the loaded CUIX file. If the file path is
        /// null, IsDisable is left as it was.
        /// </summary>
        public RestorCUIXMenuCmd(CuiObject dbObj)
        : base(EnumContextMenu.Cmd_RestorCUIX)
        {
            if (dbObj != null)
            {
                Database db = dbObj.Database;
                if (db != null && db.MenuGroup != null)
                {
                    Header = string.Format(
                        CuiResourceUtil.GetString("ID_CUI3527"), db.MenuGroup.MenuGroupName + ".CUIX");
                    string strFile = db.CuixFilePathName;
                    if (strFile != null)
                    {
                        string strFileName = Path.GetFileNameWithoutExtension(strFile);
                        // The backup path is built by hand from directory, base name and
                        // ".bak.cuix". For example, "dir\main.cuix" is checked as
                        // "dir\main.bak.cuix".
                        string strPath = Path.GetDirectoryName(strFile) + "\\"
                            + strFileName + ".bak.cuix";
                        if (!File.Exists(strPath))
                            IsDisable = true;
                        else
                            IsDisable = false;
                    }
                }
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            // Only a tree item is accepted. Both the restore and its success flag come from the
            // item's RestoreCUIX.
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            return (parameter as ZwTreeViewItem).RestoreCUIX();
        }
    }

    /// <summary>
    /// 重置CUIX文件
    /// </summary>
    public class ResetCUIXMenuCmd : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Sets the header to the ID_CUI3528 format. The item is enabled only when the user data
        /// cache holds a file with the same name as the loaded CUIX.
        /// </summary>
        public ResetCUIXMenuCmd(CuiObject dbObj)
            : base(EnumContextMenu.Cmd_ResetCUIX)
        {
            if (dbObj != null)
            {
                Database db = dbObj.Database;
                if (db != null && db.MenuGroup != null)
                {
                    Header = string.Format(
                        CuiResourceUtil.GetString("ID_CUI3528"), db.MenuGroup.MenuGroupName + ".CUIX");
                    Manager manager = Manager.GetManager();
                    if (manager != null)
                    {
                        string strFileName = Path.GetFileName(db.CuixFilePathName);
                        // No separator is inserted, so the cache path is joined directly to the
                        // file name. For example, cache "C:\cache\" plus "main.cuix" gives
                        // "C:\cache\main.cuix".
                        if (!File.Exists(manager.UserDataCachePath + strFileName))
                            IsDisable = true;
                        else
                            IsDisable = false;
                    }
                }
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            // The reset and its success flag come from the item's ResetCUIX.
            return (parameter as ZwTreeViewItem).ResetCUIX();
        }
    }

    /// <summary>
    /// 重命名
    /// </summary>
    public class CuiObjectRenameMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectRenameMenuCommand()
            : base(EnumContextMenu.Cmd_ReName)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Only switches the item's IsRename flag. Returning false keeps the wrapper from
        /// refreshing the node or sending a modify notification at this point.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            (parameter as ZwTreeViewItem).IsRename = true;
            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// Copy Paste
    /// </summary>
    public class CuiObjectCopyMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectCopyMenuCommand()
            : base(EnumContextMenu.Cmd_Copy)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Records the item's CuiObject as the pending paste source. Nothing in the data changes,
        /// so it reports false.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            // The same static slot is read by Paste and overwritten by Duplicate.
            CuiUCHelp.mCopyNode = currentCuiEntity;

            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// Copy duplicate
    /// </summary>
    public class CuiObjectDuplicateMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectDuplicateMenuCommand()
            : base(EnumContextMenu.Cmd_Duplicate)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Makes the current object the copy source, then inserts it into its own parent using
        /// itself as the position anchor. This gives an in-place duplicate without an intermediate
        /// Paste.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            CuiUCHelp.mCopyNode = currentCuiEntity;

            ZwTreeViewItem parentNode = currentNode.Parent as ZwTreeViewItem;
            if (parentNode == null)
                return false;

            CuiObject parentCuiEntity = parentNode.Tag as CuiObject;
            if (parentCuiEntity == null)
                return false;

            // Insertion is tried only after canInsertCuiObject accepts it. Insertion uses the
            // CuiMenuNoRename mode with the object as both anchor and inserted item.
            if (parentCuiEntity.canInsertCuiObject(currentCuiEntity, true)
                &&
                parentCuiEntity.insertCuiObject(currentCuiEntity, currentCuiEntity, true, false, CuiMenuCmdOp.CuiMenuNoRename))
            {
                // The parent is refreshed first so the tree reflects the new child. Focus then
                // moves to the node that NeedFocusedNode finds for the original object.
                parentNode.UpdateNode();
                ZwTreeViewItem needSelectNode = parentNode.NeedFocusedNode(currentCuiEntity, false, false);
                if (needSelectNode != null)
                {
                    needSelectNode.Focus();
                }

                return true;
            }

            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// Paste 
    /// </summary>
    public class CuiObjectPasteMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectPasteMenuCommand()
            : base(EnumContextMenu.Cmd_Paste)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Inserts the object stored by Copy or Duplicate. A container item receives it inside
        /// itself. Any other item receives it in its parent, positioned relative to that item.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            ZwTreeViewItem targetNode = null;
            CuiObject beforeCuiObject = null;
            // The anchor is null for a container, so the object is inserted there with no sibling
            // to position against.
            if (currentCuiEntity.IsContainer)
            {
                targetNode = currentNode;
                beforeCuiObject = null;
            }
            else
            {
                targetNode = currentNode.Parent as ZwTreeViewItem;
                beforeCuiObject = currentCuiEntity;
            }

            if (targetNode == null)
                return false;


            CuiObject targetCuiEntity = targetNode.Tag as CuiObject;
            if (targetCuiEntity == null)
                return false;

            // The paste source is whatever Copy or Duplicate last stored in CuiUCHelp.mCopyNode.
            CuiObject insertObj = CuiUCHelp.mCopyNode as CuiObject;
            CuiMenuCmdOp eMenuCmdOp = CuiMenuCmdOp.CuiMenuNoRename;

            //跨组粘贴菜单 菜单项名字可能重复 要分析、判断一下
            Database insertDB = insertObj.Database;
            Database targetDB = targetCuiEntity.Database;
            // The mode switches to CuiMenuNoRenameCheckRef only when both databases are known,
            // their menu group names differ, and the pasted object is a PopMenu. In every other
            // case NoRename is kept.
            if (insertDB != null && targetDB != null &&
                insertDB.MenuGroupName != targetDB.MenuGroupName &&
                insertObj is PopMenu)
                eMenuCmdOp = CuiMenuCmdOp.CuiMenuNoRenameCheckRef;

            if (targetCuiEntity.insertCuiObject(beforeCuiObject, insertObj, true, false, eMenuCmdOp))
            {
                targetNode.UpdateNode();

                // Selects, scrolls to and focuses the node found for the anchor. For a paste into
                // a container the anchor is null.
                ZwTreeViewItem needSelectNode = targetNode.NeedFocusedNode(beforeCuiObject, false, false);
                if (needSelectNode != null)
                {
                    needSelectNode.IsSelected = true;
                    needSelectNode.BringIntoView();
                    needSelectNode.Focus();
                }

                // When the paste target was a DialogBoxLauncher, its own tree item is reselected.
                // Quickpro_PopMenu_NodeSelected is then sent so listeners see the launcher as the
                // selected node again.
                if (currentCuiEntity is DialogBoxLauncher)
                {
                    if (currentCuiEntity.CuiObjectEntityNode != null)
                    {
                        ZwTreeViewItem oldItem = currentCuiEntity.CuiObjectEntityNode as ZwTreeViewItem;
                        if (oldItem != null)
                        {
                            oldItem.IsSelected = true;
                            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.Quickpro_PopMenu_NodeSelected, currentCuiEntity, null);
                        }
                    }
                }

                return true;
            }

            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// Delete
    /// </summary>
    public class AcceleratorDeleteMenuCommand : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// The list box showing the accelerators. After a successful delete, the accelerator object
        /// is removed from its Items. It may be null.
        /// </summary>
        protected System.Windows.Controls.ListBox mListBox;
        public AcceleratorDeleteMenuCommand(System.Windows.Controls.ListBox listBox)
            : base(EnumContextMenu.Cmd_Del)
        {
            mListBox = listBox;
        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Asks for confirmation first. Any answer other than Yes returns true immediately, before
        /// the parameter is examined. After that, it expects a ListBoxItem whose Content is an
        /// accelerator owned by a collection, and both must be CuiObjects.
        /// </summary>
        public override bool Execute(object parameter)
        {
            string strMsg = CuiResourceUtil.GetString("ID_CUI4008");
            string strCaption = string.Empty;
            // The dialog caption is the OEM product name. It falls back to "ZWCAD" when no wrapper
            // exists or the name is empty.
            if (CuiRibbon.wrapperObj != null)
            {
                strCaption = CuiRibbon.wrapperObj.getOemProductName();
            }

            if (string.IsNullOrEmpty(strCaption))
            {
                strCaption = "ZWCAD";
            }

            //父节点是quickProperities对话框控件 弹出对话框
            if (System.Windows.Forms.DialogResult.Yes
                != System.Windows.Forms.MessageBox.Show(strMsg, strCaption,
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Question))
            {
                return true;
            }

            if (parameter == null || !(parameter is System.Windows.Controls.ListBoxItem))
                return false;

            ListBoxItem currentListBoxItem = parameter as ListBoxItem;
            if (currentListBoxItem == null)
                return false;

            ICuiAccelerator currentObj = currentListBoxItem.Content as ICuiAccelerator;
            if (currentObj == null)
                return false;

            // The owning collection is the CuiObject the accelerator is removed from.
            ICuiAcceleratorCollection bag = currentObj.ParentObject;
            if (bag == null)
                return false;

            //对象关系需要是 bag－>entity<-obj
            if ((!(bag is CuiObject)) || (!(currentObj is CuiObject)))
            {
                return false;
            }

            CuiObject bagObj = bag as CuiObject;
            CuiObject currentCuiObj = currentObj as CuiObject;
            if (bagObj == null || currentCuiObj == null)
                return false;

            // After removal, the list entry goes away and the collection's tree node is refreshed.
            // UpdateAcceleratorData and CommandSet_Update are then sent, both carrying the
            // collection.
            if (bagObj.removeCuiObject(currentCuiObj))
            {
                if (mListBox != null)
                    mListBox.Items.Remove(currentObj);

                ZwTreeViewItem parentNode = bagObj.CuiObjectEntityNode as ZwTreeViewItem;
                if (parentNode != null)
                {
                    parentNode.UpdateNode();
                }

                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.UpdateAcceleratorData, bagObj, null);

                ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.CommandSet_Update, bagObj, null);

                return true;
            }

            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// 定义工作空间 右键菜单
    /// </summary>
    public class CuiObjectWorkspaceDefineMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectWorkspaceDefineMenuCommand()
            : base(EnumContextMenu.Cmd_DefineWorkspace)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Hands the selected object to workspace customization by sending
        /// MSGTYPE_WPF_COMMONCMD_CUSTOMWS. The work happens in the receiver, so the result is
        /// false.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;
            if (currentNode.Tag == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_CUSTOMWS, currentCuiEntity, null);
            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// 退出工作空间定义状态
    /// </summary>
    public class CuiObjectQuitWSDefineMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectQuitWSDefineMenuCommand()
            : base(EnumContextMenu.Cmd_QuitDefineWorkspace)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Sends MSGTYPE_WPF_COMMONCMD_NORMALWS for the selected object to leave workspace
        /// definition. It returns false like the define command.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;
            if (currentNode.Tag == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            ZwWpfHelp.m_MsgCenter.SendMessage(null, null, MsgType.MSGTYPE_WPF_COMMONCMD_NORMALWS, currentCuiEntity, null);
            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// 定义选项卡可见性
    /// </summary>
    public class CuiObjectRibbonTabSelectorsMenuCommand : CuiDlgMenuCmdBase
    {
        public CuiObjectRibbonTabSelectorsMenuCommand()
            : base(EnumContextMenu.Cmd_RibbonTabVisibilityConsole)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Performs nothing itself and reports success.
        /// </summary>
        public override bool Execute(object parameter)
        {
            return true;
        }
    }

    public class LoadPartialCUIXMenuCmd : CuiDlgMenuCmdBase
    {
        public LoadPartialCUIXMenuCmd()
            : base(EnumContextMenu.Cmd_LoadPartialMenu)
        {
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Loading and its success flag come entirely from the item's LoadPartCustomCUIFile.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            return currentNode.LoadPartCustomCUIFile();
        }
    }

    /// <summary>
    /// 卸载部分CUIX右键菜单
    /// </summary>
    public class UnLoadPartialCUIXMenuCmd : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Sets the header to the ID_CUI3595 format filled with "&lt;MenuGroupName&gt;.CUIX" when
        /// the object's database has a menu group.
        /// </summary>
        public UnLoadPartialCUIXMenuCmd(CuiObject dbObj)
        : base(EnumContextMenu.Cmd_UnLoadPartialMenu)
        {
            if (dbObj != null)
            {
                Database db = dbObj.Database;
                if (db != null && db.MenuGroup != null)
                {
                    Header = string.Format(
                        CuiResourceUtil.GetString("ID_CUI3595"), db.MenuGroup.MenuGroupName + ".CUIX");
                }
            }
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Unloading and its success flag come from the item's UnLoadPartialCUIXFile.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            return currentNode.UnLoadPartialCUIXFile();
        }
    }

    /// <summary>
    /// 另存部分CUIX右键菜单
    /// </summary>
    public class SaveAsPartialCUIXMenuCmd : CuiDlgMenuCmdBase
    {
        public SaveAsPartialCUIXMenuCmd()
        : base(EnumContextMenu.Cmd_SaveAsPartialMenu)
        {
            
        }

        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Requires the item's database to have a non-empty menu group name. The user then picks a
        /// .cuix target, and the whole database is written there. The result is true only when the
        /// write returns FilerNoError; a cancelled dialog gives false.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;

            if (currentNode.Tag == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null || 
                currentCuiEntity.Database == null ||
                currentCuiEntity.Database.MenuGroup == null)
                return false;

            if (string.IsNullOrEmpty(currentCuiEntity.Database.MenuGroup.MenuGroupName))
                return false;

            string strPath = null;
            
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            // The filter is the resource description followed by "(*.cuix)|*.cuix", so only .cuix
            // files are offered.
            dlg.Filter = CuiResourceUtil.GetString("ID_CUI4006") + "(*.cuix)|*.cuix";
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                strPath = dlg.FileName;
                if (!string.IsNullOrEmpty(strPath))
                {
                    return currentCuiEntity.Database.write(strPath) == FilerStatus.FilerNoError;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 从工作空间删除
    /// </summary>
    public class CuiObjectDeleteFromWorkspaceMenuCommand : CuiDlgMenuCmdBase
    {
        /// <summary>
        /// Optional replacement action. When set, Execute runs it with the same parameter instead
        /// of removing the object from its parent.
        /// </summary>
        private readonly CuiObjectMenuCommand mDelete;

        public CuiObjectDeleteFromWorkspaceMenuCommand()
            : base(EnumContextMenu.Cmd_Delete_FromWorkspace)
        {

        }

        /// <summary>Deletes by the data's own Delete command instead of taking the node out of the workspace.</summary>
        public CuiObjectDeleteFromWorkspaceMenuCommand(CuiObjectMenuCommand delete)
            : this()
        {
            mDelete = delete;
        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// Needs both the item and its parent item to carry CuiObjects. Deletes the object,
        /// refreshes the parent, and moves focus to a neighbouring node or, failing that, to the
        /// parent.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;
            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;
            if (currentNode.Tag == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            if (currentNode.Parent == null)
                return false;
            ZwTreeViewItem parentNode = currentNode.Parent as ZwTreeViewItem;
            if (parentNode == null || parentNode.Tag == null)
                return false;

            CuiObject parentCuiEntity = parentNode.Tag as CuiObject;
            if (parentCuiEntity == null)
                return false;

            // The node to select afterwards is found before the delete, while the current item is
            // still in the tree.
            ZwTreeViewItem needselectednode = currentNode.GetNextSelectedItem();
            CuiObject needselectedCuiEntity = null;
            if (needselectednode != null && needselectednode.Tag != null)
            {
                needselectedCuiEntity = needselectednode.Tag as CuiObject;
            }

            // Success of either the injected command or removeCuiObject decides whether the tree
            // is refreshed and true is returned.
            if (mDelete != null ? mDelete.Execute(parameter) : parentCuiEntity.removeCuiObject(currentCuiEntity))
            {
                //需要 强制刷新对话框
                parentNode.UpdateNode();
                ZwTreeViewItem needSelectNode = parentNode.NeedFocusedNode(needselectedCuiEntity, true, false);
                if (needSelectNode != null)
                {
                    needSelectNode.Focus();
                }
                else
                    parentNode.Focus();

                return true;
            }

            return false; // must return false, Don't remove
        }
    }

    /// <summary>
    /// 恢复到出厂设置
    /// </summary>
    public class RestoreDefaultSettingsMenuCmd : CuiDlgMenuCmdBase
    {
        public RestoreDefaultSettingsMenuCmd()
            : base(EnumContextMenu.Cmd_RestoreDefaultSettings)
        {

        }
        public override bool CanExecute(object parameter)
        {
            return true;
        }
        /// <summary>
        /// The _ZW_SHOWQPDEFAULTDLG system variable decides whether a confirmation dialog is shown.
        /// Yes proceeds and turns that variable off, OK proceeds, and any other answer cancels.
        /// When the variable is already off, it proceeds without asking. Proceeding sends
        /// MSG_ID_CuiRetCuiObjectFromCUIFile with the selected object and returns true.
        /// </summary>
        public override bool Execute(object parameter)
        {
            if (parameter == null || !(parameter is ZwTreeViewItem))
                return false;

            ZwTreeViewItem currentNode = parameter as ZwTreeViewItem;
            if (currentNode == null)
                return false;
            if (currentNode.Tag == null)
                return false;

            CuiObject currentCuiEntity = currentNode.Tag as CuiObject;
            if (currentCuiEntity == null)
                return false;

            bool openok = false;
            if (CUIQPHelp.GetQPSysVar("_ZW_SHOWQPDEFAULTDLG"))
            {
                CUIMainForm.ZwFrmQPDefault dlg
                    = new CUIMainForm.ZwFrmQPDefault(true);
                System.Windows.Forms.DialogResult dr
                    = dlg.ShowDialog();
                // The dialog is disposed as soon as its result is read.
                dlg.Dispose();

                if (System.Windows.Forms.DialogResult.Yes == dr)
                {
                    //不再显示
                    openok = true;
                    CUIQPHelp.SetQPSysVar("_ZW_SHOWQPDEFAULTDLG", false);
                }
                else if (System.Windows.Forms.DialogResult.OK == dr)
                {
                    openok = true;
                }
            }
            else
                openok = true;

            if (openok)
            {
                ZwWpfHelp.m_MsgCenter.SendMessage(null, null,
                    MsgType.MSG_ID_CuiRetCuiObjectFromCUIFile, currentCuiEntity, null);

                return true;
            }

            return false; // must return false, Don't remove
        }
    }

}
