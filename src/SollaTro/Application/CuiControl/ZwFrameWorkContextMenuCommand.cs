/*
 * Binds one WPF element to one context-menu choice and runs that choice when the menu fires.
 * Execute dispatches on the enum value. For the load-from-file choice, the user picks BMP or ICO
 * files, which are added to the first database of the element's edit set. The image control then
 * reloads, and a data-modified message carrying the database's menu group goes out through the
 * shared message center.
 */
using System.Windows.Controls;
using System.Windows.Forms;
using ZwRibbonBase;
using SollaTro;
using System.Windows;


namespace SollaTro
{
    public class ZwFrameWorkContextMenuCommand : MenuCommand
    {
        private EnumContextMenu m_MenuCommand;

        private FrameworkElement m_obj;

        /// <summary>
        /// Shared message center taken from ZwWpfHelp when the object is built; it is used only to
        /// announce the change after images are added.
        /// </summary>
        private CWpfMessageCenter m_MsgCenter = ZwWpfHelp.m_MsgCenter;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="obj"></param>
        public ZwFrameWorkContextMenuCommand(FrameworkElement obj, EnumContextMenu eCmd)
        {
            m_obj = obj;
            m_MenuCommand = eCmd;

        }

        /// <summary>
        /// 重写父类执行菜单命令
        /// </summary>
        /// <param name="parameter"></param>
        public override void Execute(object parameter)
        {
            // With no target element there is nothing to load into, so every menu choice does
            // nothing.
            if (m_obj == null)
            {
                return;
            }
            // Only CMD_LIST_LOADFROMFILE is handled; any other enum value falls through and
            // nothing happens.
            switch (m_MenuCommand)
            {
                case EnumContextMenu.CMD_LIST_LOADFROMFILE:
                    LoadFromFile();
                    break;
            }
        }

        private void LoadFromFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "BMP|*.bmp|ICON|*.ico";
            dlg.AutoUpgradeEnabled = true;
            // Multiselect lets several bitmaps or icons be added in one pass; FileNames then holds
            // all of them.
            dlg.Multiselect = true;
            dlg.AddExtension = true;
            UCImages images = m_obj as UCImages;
            // The dialog is shown first. The method returns with no change if the user cancels, or
            // if the element is not a UCImages with an edit set and a first database.
            if (dlg.ShowDialog() != DialogResult.OK || images == null || images.EditDatabaseSet == null || images.EditDatabaseSet.FirstDatabase == null)
                return;
            ZcUd.Database db = images.EditDatabaseSet.FirstDatabase;
            db.addImageFiles(dlg.FileNames);
            // The control reloads only after the database holds the new files, so the refreshed
            // list includes them.
            images.LoadFileImage();
            m_MsgCenter.SendMessage(null, null, MsgType.WM_MODIFYDATA, db.MenuGroup, null);
        }
    }
}
