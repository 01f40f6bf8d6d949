/*
 * Checks two model steps behind previews: dropping a toolbar onto a button of another toolbar, and
 * resolving the commands of ribbon elements through RibbonMenuControlFactory. Each fact starts
 * from a fresh database.
 */
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;

namespace CuiEditor.Tests
{
    public class PreviewTests
    {
        private static Database NewDatabase()
        {
            // The out flag from createDatabase is not used; only the new "MAIN" database is
            // returned.
            bool exists;
            return new DatabaseSet().createDatabase("MAIN", out exists);
        }

        [Fact]
        public void AToolbarDroppedOnAToolbarPreviewBecomesAFlyoutBeforeTheTarget()
        {
            Database db = NewDatabase();
            Toolbar draw = new Toolbar(null) { PropName = "Draw" }, modify = new Toolbar(null) { PropName = "Modify" };
            db.ToolbarRoot.AddSubElement(draw);
            db.ToolbarRoot.AddSubElement(modify);
            ToolbarButton target = new ToolbarButton(null);
            draw.AddSubElement(target);

            // Dropping modify before target does not move the toolbar. It inserts a ToolbarFlyout
            // pointing at modify's UID at index 0, pushing target to index 1. The root still holds
            // both toolbars, and modify refuses the flyout that refers to itself.
            Assert.True(draw.insertCuiObject(target, modify, false, true, CuiMenuCmdOp.kNPasteOp));
            ToolbarFlyout flyout = Assert.IsType<ToolbarFlyout>(draw.SubElements[0]);
            Assert.Equal(modify.UID, flyout.ToolbarId);
            Assert.Same(target, draw.SubElements[1]);
            Assert.Equal(2, db.ToolbarRoot.Toolbars.Count());
            Assert.False(modify.canInsertCuiObject(flyout, true));
        }

        [Fact]
        public void ARibbonElementTakesTheCommandOfItsIdWithItsImages()
        {
            Database db = NewDatabase();
            MenuMacro macro = db.MenuGroup.NewCustomMenuMacro();
            macro.PropCommandName = "Line";
            macro.CmdSmallImage = "line16.bmp";
            macro.CmdBigImage = "line32.bmp";
            RibbonMenuControlFactory factory = new RibbonMenuControlFactory();

            // The toggle button finds its macro through Id = macro UID and takes the command name
            // and both images from it.
            ZwRibbonBase.ICommand cmd = factory.GetElementCommand(new RibbonToggleButton(db) { Id = macro.UID });
            Assert.Equal(new[] { "Line", "line16.bmp", "line32.bmp" }, new[] { cmd.CommandName, cmd.SmallCommandImage, cmd.LargeCommandImage });
            // An id that matches no macro gives null.
            Assert.Null(factory.GetElementCommand(db, "NONE"));
            // The overload taking a name first returns a command carrying that name and no images.
            cmd = factory.GetElementCommand("ZwMtextTrackingSpinner", db);
            Assert.Equal("ZwMtextTrackingSpinner", cmd.CommandName);
            Assert.Null(cmd.SmallCommandImage);
        }
    }
}
