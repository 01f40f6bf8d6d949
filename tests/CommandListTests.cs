/*
 * Checks four behaviours of the CUI editor's command list. A new custom command goes into a macro
 * group named User and flags its file modified. The property grid's labels and categories equal
 * resource strings, and the context-menu wrapper runs only for a non-null, enabled command. Each
 * call for the toolbar control list hands out fresh control objects that a toolbar accepts.
 */
using System.ComponentModel;
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;

namespace CuiEditor.Tests
{
    public class CommandListTests
    {
        [Fact]
        public void NewCommandGoesToTheUserMacroGroupAndMarksTheFileModified()
        {
            var db = new Database(null, false);
            // An ACAD group already exists and Modified is cleared, so the asserts see only what
            // NewCustomMenuMacro does: the command must go to User, not to the existing group, and
            // set Modified itself.
            db.MenuGroup.MacroGroups.add(new MacroGroup(null) { MacroGroupName = "ACAD" });
            db.Modified = false;

            MenuMacro macro = db.MenuGroup.NewCustomMenuMacro();

            Assert.Equal("User", macro.MacroGroup.MacroGroupName);
            Assert.True(macro.isCustomMenuMacro);
            Assert.True(db.Modified);
            // The first command is found again through the second command's group, so both
            // commands share one User group.
            Assert.Same(macro, db.MenuGroup.NewCustomMenuMacro().MacroGroup.GetMenuMacroById(macro.UID));
        }

        [Fact]
        public void PropertyGridLabelsAreTheTextsTheGridComparesWith()
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(new MenuMacro(null));

            // The expected texts come from DbResourceUtil rather than literals, so the test holds
            // whatever text the resources carry.
            Assert.Equal(DbResourceUtil.GetString("ZcUd_PropCommandName_DisplayName"), props["PropCommandName"].DisplayName);
            Assert.Equal(DbResourceUtil.GetString("IDPC_COMMAND_NAME"), props["PropCommandName"].Category);
            Assert.Equal(DbResourceUtil.GetString("ZcUd_PropSmallImage_DisplayName"), props["CmdSmallImage"].DisplayName);
            Assert.Equal(DbResourceUtil.GetString("IDPC_IMAGE_NAME"), props["CmdBigImage"].Category);
            Assert.Equal(DbResourceUtil.GetString("ZcUd_PropName_DisplayName"), props["PropName"].DisplayName);
        }

        [Fact]
        public void ContextCommandRunsOnlyWhenItsCommandIsEnabled()
        {
            Assert.True(new ZwListCommandContextMenuCommand(new CuiObjectMenuCommand()).CanExecute(null));
            Assert.False(new ZwListCommandContextMenuCommand(new CuiObjectMenuCommand { IsDisable = true }).CanExecute(null));
            // A wrapper around no command at all counts as not executable, just like a disabled
            // one.
            Assert.False(new ZwListCommandContextMenuCommand(null).CanExecute(null));
        }

        [Fact]
        public void ControlListOffersNewToolbarControlsAToolbarTakes()
        {
            ICuiControl layer = CuiControlElement.GetToolbarCtrlElem().First(c => c.ControlName == "LayerControl");

            // A second call gives a different object for the same control name, so each insertion
            // gets its own element.
            Assert.NotSame(layer, CuiControlElement.GetToolbarCtrlElem().First(c => c.ControlName == "LayerControl"));
            Assert.Equal("LayerControl", ((ToolbarControl)layer).CommandLocalName);
            Assert.True(new Toolbar(null).canInsertCuiObject((CuiObject)layer, true));
        }
    }
}
