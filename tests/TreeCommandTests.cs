/*
 * Checks the tree's context commands. Every enum value starting with Cmd_ or CMD_LISTBAR_ must map
 * through G_CmdString_Map to an id the string table knows. The restore command for a database with
 * no backup file must be disabled, and restore and unload name the menu group in upper case with a
 * .CUIX suffix.
 */
using System;
using System.IO;
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;

namespace CuiEditor.Tests
{
    /// <summary>The captions and enable rules of the tree's context commands.</summary>
    public class TreeCommandTests
    {
        [Fact]
        public void EveryDialogCommandHasACaptionInTheTable()
        {
            new CuiResourceUtil("en-US");
            foreach (EnumContextMenu cmd in Enum.GetValues(typeof(EnumContextMenu)).Cast<EnumContextMenu>()
                .Where(c => c.ToString().StartsWith("Cmd_") || c.ToString().StartsWith("CMD_LISTBAR_")))
                Assert.NotNull(CuiResourceUtil.GetString(CuiUCHelp.G_CmdString_Map[cmd]));
            Assert.Equal("Paste", new CuiObjectPasteMenuCommand().Header);
            Assert.Equal("Remove from Workspace", new CuiObjectDeleteFromWorkspaceMenuCommand().Header);
        }

        [Fact]
        public void RestoreIsDisabledWithoutABackupAndNamesTheFile()
        {
            Database db = new DatabaseSet().createDatabase("MAIN", out bool exists);
            db.MenuGroup.MenuGroupName = "MAIN";
            // A random folder under the temp path that the test never creates, so no backup can
            // exist beside main.cuix.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            db.CuixFilePathName = Path.Combine(dir, "main.cuix");

            var restore = new RestorCUIXMenuCmd(new CUIRootNode(db, true));
            Assert.True(restore.IsDisable);
            // The header uses the group name "MAIN" upper-cased, not the lower-case file name
            // "main.cuix".
            Assert.Equal("Restore MAIN.CUIX", restore.Header);
            Assert.Equal("Unload MAIN.CUIX", new UnLoadPartialCUIXMenuCmd(db.ToolbarRoot).Header);
        }
    }
}
