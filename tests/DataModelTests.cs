/*
 * Exercises the CUI data model through DatabaseSet and Database. The tests cover creating,
 * finding, removing and saving files, the rules for what may be dropped under what, and moving or
 * copying with kept or new UIDs. They also cover images carried through a saved CUIX, removal and
 * delete commands, workspace look-ups and the context commands of tree nodes. Most tests start
 * from NewDatabase, which clears Modified, so the later asserts on Modified see only the step
 * under test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;

namespace CuiEditor.Tests
{
    public class DataModelTests
    {
        /// <summary>A new file of the set, named name, not yet changed.</summary>
        internal static Database NewDatabase(DatabaseSet set, string name)
        {
            bool exists;
            Database db = set.createDatabase(name, out exists);
            db.MenuGroup.MenuGroupName = name;
            db.Modified = false;
            return db;
        }

        /// <summary>
        /// Creating the command through NewCustomMenuMacro puts it in the file's User macro group,
        /// as CommandListTests shows.
        /// </summary>
        private static MenuMacro NewCommand(Database db, string name)
        {
            MenuMacro macro = db.MenuGroup.NewCustomMenuMacro();
            macro.PropCommandName = name;
            return macro;
        }

        [Fact]
        public void CreateDatabaseBuildsAnEmptyMainFileOnce()
        {
            DatabaseSet set = new DatabaseSet();
            bool exists;
            Database db = set.createDatabase("MAIN", out exists);
            Assert.False(exists);
            Assert.NotNull(db.ToolbarRoot);
            Assert.Empty(db.ToolbarRoot.Toolbars);
            // The look-up ignores case: "main" returns the file made as "MAIN" and reports that it
            // exists instead of making a second one.
            Assert.Same(db, set.createDatabase("main", out exists));
            Assert.True(exists);
            // A file made by createDatabase alone keeps the group name CUSTOM whatever the file is
            // called; NewDatabase is what renames it.
            Assert.Equal(new[] { "CUSTOM" }, set.getMenuGroupNames());
            // removeDatabase hands back the file it took out, leaving the set empty.
            Assert.Same(db, set.removeDatabase("MAIN"));
            Assert.Equal(0, set.Count);
        }

        [Fact]
        public void SaveToCuixReportsEachOutcome()
        {
            DatabaseSet set = new DatabaseSet();
            NewDatabase(set, "MAIN");
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".cuix");
            // A name no file of the set carries gives kNoDatabase before the path is looked at.
            Assert.Equal(eCuixSave.kNoDatabase, set.saveToCuix(path, "OTHER", true));
            Assert.Equal(eCuixSave.kInvalidPath, set.saveToCuix("", "MAIN", true));
            // The first save with the last argument false writes the file; the next one with false
            // finds it there and gives kFileAlreadyExist.
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix(path, "MAIN", false));
            Assert.Equal(eCuixSave.kFileAlreadyExist, set.saveToCuix(path, "MAIN", false));
            File.WriteAllText(path + ".tmp", ""); // left by a save that failed midway
            // With true the existing file is written over, and the leftover .tmp beside it does
            // not stop the save.
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix(path, "MAIN", true));
            File.Delete(path);
        }

        [Fact]
        public void ACommandDroppedOnAToolbarBecomesAButtonCallingIt()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            Toolbar toolbar = new Toolbar(null) { PropName = "Draw" };
            Assert.True(db.ToolbarRoot.insertCuiObject(null, toolbar, false, false));
            MenuMacro line = NewCommand(db, "Line");
            // Modified is cleared after the command is made, so the asserts that follow show that
            // canInsertCuiObject only checks and changes nothing.
            db.Modified = false;

            Assert.True(toolbar.canInsertCuiObject(line, true));
            Assert.Empty(toolbar.SubElements);
            Assert.False(db.Modified);

            // The drop wraps the command in a ToolbarButton that refers to the macro by UID and
            // takes its command name as label; the macro itself stays in the file's command list.
            Assert.True(toolbar.insertCuiObject(null, line, false, false));
            ToolbarButton button = Assert.IsType<ToolbarButton>(toolbar.SubElements.Single());
            Assert.Equal(line.UID, button.CommandMenuMacroID);
            Assert.Equal("Line", button.CommandLocalName);
            Assert.True(db.Modified);
            Assert.Same(line, db.GetMenuMarco(line.UID));
        }

        [Fact]
        public void WhatMayGoUnderWhat()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            Toolbar toolbar = new Toolbar(null);
            db.ToolbarRoot.AddSubElement(toolbar);
            PopMenu menu = new PopMenu(null);
            db.PopMenuRoot.AddSubElement(menu);

            Assert.False(toolbar.canInsertCuiObject(menu, false));
            Assert.False(db.ToolbarRoot.canInsertCuiObject(menu, false));
            Assert.True(db.PopMenuRoot.canInsertCuiObject(menu, false));
            Assert.False(toolbar.canInsertCuiObject(toolbar, false));
            Assert.False(new ToolbarButton(null).canInsertCuiObject(NewCommand(db, "Line"), false));
            // A refused insert returns false and leaves the toolbar as it was.
            Assert.False(toolbar.insertCuiObject(null, menu, true, false));
            Assert.Empty(toolbar.SubElements);

            // a menu of the no-drawing menus dropped on another one of them is its sub-menu
            PopMenuRoot_Documentless docless = new PopMenuRoot_Documentless(db);
            PopMenu start = new PopMenu(null), recent = new PopMenu(null) { PropName = "Recent" };
            docless.AddSubElement(start);
            docless.AddSubElement(recent);
            Assert.True(start.insertCuiObject(null, recent, false, false));
            // The dropped menu is held as a PopMenuRef whose data is the dropped menu's name; the
            // menu itself is not moved under start.
            Assert.Equal("Recent", start.SubElements.OfType<PopMenuRef>().Single().getData());
        }

        [Fact]
        public void MoveKeepsTheUidAndCopyGivesNewOnesBeforeOrAfterTheTarget()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            Toolbar a = new Toolbar(null) { PropName = "A" }, b = new Toolbar(null) { PropName = "B" }, c = new Toolbar(null) { PropName = "C" };
            foreach (Toolbar t in new[] { a, b, c })
                db.ToolbarRoot.AddSubElement(t);
            ToolbarButton button = new ToolbarButton(null);
            a.AddSubElement(button);
            string uid = c.UID;

            // C is dropped on A and ends up just before it, giving C, A, B; its UID is unchanged
            // because the toolbar was moved, not copied.
            Assert.True(db.ToolbarRoot.insertCuiObject(a, c, false, true, CuiMenuCmdOp.CopyFromOther));
            Assert.Equal(new[] { "C", "A", "B" }, db.ToolbarRoot.Toolbars.Select(t => t.PropName));
            Assert.Equal(uid, db.ToolbarRoot.Toolbars.First().UID);

            // A dropped on itself with CuiMenuNoRename adds a copy right after A that keeps the
            // name A.
            Assert.True(db.ToolbarRoot.insertCuiObject(a, a, true, false, CuiMenuCmdOp.CuiMenuNoRename));
            List<Toolbar> toolbars = db.ToolbarRoot.Toolbars.ToList();
            Assert.Equal(new[] { "C", "A", "A", "B" }, toolbars.Select(t => t.PropName));
            // The copy and its button both get new UIDs, so the two toolbars never share an id.
            Assert.NotEqual(a.UID, toolbars[2].UID);
            Assert.NotEqual(button.UID, toolbars[2].SubElements.Single().UID);
            Assert.Same(a, toolbars[1]);
        }

        [Fact]
        public void CopyFromAnotherGroupBringsTheCommandsItCalls()
        {
            DatabaseSet set = new DatabaseSet();
            Database main = NewDatabase(set, "MAIN"), partial = NewDatabase(set, "PART");
            Toolbar source = new Toolbar(null) { PropName = "Tools" };
            partial.ToolbarRoot.AddSubElement(source);
            MenuMacro macro = NewCommand(partial, "Measure");
            // The drop makes a button in PART that calls Measure by its UID.
            source.insertCuiObject(null, macro, false, false);

            // Copying across files must bring the called command along, or the copied button would
            // point at a macro MAIN does not hold.
            Assert.True(main.ToolbarRoot.insertCuiObject(null, source, true, false, CuiMenuCmdOp.CopyFromOtherMenuGroup));
            Toolbar copy = main.ToolbarRoot.Toolbars.Single();
            Assert.Same(main, copy.Database);
            // The source stays in PART with nothing taken out, so this is a copy, not a move.
            Assert.Single(partial.ToolbarRoot.Toolbars);
            Assert.Equal("Measure", main.GetMenuMarco(macro.UID).PropCommandName);
            // The command keeps its UID in MAIN, so the copied button still resolves to it.
            Assert.Equal(macro.UID, ((ToolbarButton)copy.SubElements.Single()).CommandMenuMacroID);
        }

        [Fact]
        public void ImagesLoadedFromFilesAreWrittenIntoTheCuix()
        {
            DatabaseSet set = new DatabaseSet();
            Database db = NewDatabase(set, "MAIN");
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string[] picked = { Path.Combine(dir, "a.bmp"), Path.Combine(dir, "b.ico") };
            // Each file holds its own path as text, so the read-back further down can tell which
            // file a map entry points to.
            foreach (string file in picked)
                File.WriteAllText(file, file);
            db.addImageFiles(picked);
            string path = Path.Combine(dir, "main.cuix");
            Assert.Equal(FilerStatus.eOk, db.write(path));
            Database read = new Database(set, true);
            Assert.Equal(FilerStatus.eOk, read.read(path, false));
            // The map read back is keyed by the bare file names, without their folder.
            Assert.Equal(new[] { "a.bmp", "b.ico" }, read.DictImagePathMap.Keys.OrderBy(k => k));
            // The path stored for b.ico leads to a file with b.ico's original content, so the data
            // went through the CUIX and not just the name.
            Assert.Equal(picked[1], File.ReadAllText(read.DictImagePathMap["b.ico"]));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RemoveTakesAChildOutAndMarksTheFileChanged()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            Toolbar toolbar = new Toolbar(null);
            db.ToolbarRoot.AddSubElement(toolbar);
            db.Modified = false;
            // A root that does not hold the toolbar refuses to remove it and returns false.
            Assert.False(db.PopMenuRoot.removeCuiObject(toolbar));
            Assert.True(db.ToolbarRoot.removeCuiObject(toolbar));
            Assert.Empty(db.ToolbarRoot.Toolbars);
            Assert.True(db.Modified);
        }

        [Fact]
        public void DeleteTakesAnItemOutOfItsListAndRootsAndFixedListsOfferNone()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            RibbonTabSource tab = new RibbonTabSource(null);
            db.RibbonRoot.RibbonTabSourceCollection.add(tab);
            tab.insertCuiObject(null, new RibbonPanelSource(null), false, false);
            List<CuiObjectMenuCommand> commands = new List<CuiObjectMenuCommand>();
            db.ToolbarRoot.getMenuCommands(commands);
            db.RibbonRoot.RibbonTabSourceCollection.getMenuCommands(commands);
            // Neither the toolbar root nor the tab list offers Delete; those nodes can only be
            // emptied from below.
            Assert.DoesNotContain(commands, c => c.Header == "Delete");

            commands.Clear();
            // The panel reference the insert made under the tab offers Delete as its only command,
            // and running it empties the tab's references.
            tab.RibbonPanelSourceReferences.SubElements.Single().getMenuCommands(commands);
            Assert.Equal("Delete", commands.Single().Header);
            Assert.True(commands.Single().Execute(null));
            Assert.Empty(tab.RibbonPanelSourceReferences.SubElements);

            // a menu of a partial file, shown as a sub-menu there and in a workspace of the main file
            Database part = NewDatabase(db.DatabaseSetContext as DatabaseSet, "PART");
            PopMenu file = new PopMenu(null) { PropName = "File" };
            part.PopMenuRoot.AddSubElement(file);
            commands.Clear();
            file.getMenuCommands(commands);
            Assert.True(commands.First().Execute(null)); // New Sub-menu
            // The new sub-menu is added as the last menu of PART's root, and File gets a reference
            // to it.
            PopMenu sub = part.PopMenuRoot.PopMenus.Last();
            WorkspaceConfig config = new WorkspaceConfig(null) { PropName = "Drafting" };
            db.WorkspaceRoot.AddSubElement(config);
            // The sub-menu is also put into a workspace of MAIN, so its delete has to reach across
            // both files.
            config.Workspace.WSPopRoot.insertCuiObject(null, sub, false, true);
            db.Modified = false;

            commands.Clear();
            sub.getMenuCommands(commands);
            // The sub-menu's last command deletes it: the reference under File and the workspace
            // entry in MAIN both go, and MAIN is marked modified.
            Assert.True(commands.Last().Execute(null));
            Assert.Empty(file.SubElements.OfType<PopMenuRef>());
            Assert.Empty(config.Workspace.WSPopRoot.SubElements);
            Assert.True(db.Modified);
        }

        [Fact]
        public void ACommandDroppedOnADialogBoxLauncherIsTheOneItCallsAndNamesIt()
        {
            DialogBoxLauncher launcher = new DialogBoxLauncher(null);
            // Until a command is dropped on it, the launcher shows this placeholder as its data.
            Assert.Equal("<Panel Dialog Box Launcher>", launcher.getData());
            MenuMacro macro = NewCommand(NewDatabase(new DatabaseSet(), "MAIN"), "Options");

            Assert.True(launcher.insertCuiObject(null, macro, false, false));
            Assert.Equal(macro.UID, launcher.CommandID);
            // The launcher keeps the command's UID and shows the command's name in place of the
            // placeholder.
            Assert.Equal("Options", launcher.getData());
        }

        [Fact]
        public void ANewTopLevelMenuGetsTheNextFreePopAlias()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            PopMenu file = new PopMenu(null);
            // POP1 is already taken by the existing menu, so the new menu the root's only command
            // adds gets POP2 as its single alias.
            file.Aliass.add(new Alias(null) { Value = "POP1" });
            db.PopMenuRoot.AddSubElement(file);
            List<CuiObjectMenuCommand> commands = new List<CuiObjectMenuCommand>();
            db.PopMenuRoot.getMenuCommands(commands);

            Assert.True(commands.Single().Execute(null));
            Assert.Equal("POP2", db.PopMenuRoot.PopMenus.Last().Aliass.OfType<Alias>().Single().Value);
        }

        [Fact]
        public void WorkspaceLookups()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            // DefaultWorkspace is a string property, so "true" here is text and not a bool.
            WorkspaceConfig drafting = new WorkspaceConfig(null) { PropName = "Drafting", DefaultWorkspace = "true" };
            WorkspaceConfig hidden = new WorkspaceConfig(null) { PropName = "Hidden", Display = false };
            db.WorkspaceRoot.AddSubElement(hidden);
            db.WorkspaceRoot.AddSubElement(drafting);
            PopMenu menu = new PopMenu(null) { PropName = "File" };
            db.PopMenuRoot.AddSubElement(menu);

            Assert.Equal("Drafting", db.DefaultWorkspaceName);
            // The workspace look-up by name ignores case, as "drafting" finds "Drafting".
            Assert.Same(drafting.Workspace, db.GetWorkspace("drafting"));
            Assert.True(db.hasWorkSpace("Hidden", false));
            // With the second argument true, a workspace whose Display is false no longer counts.
            Assert.False(db.hasWorkSpace("Hidden", true));
            Assert.Null(db.GetWorkspace("None"));

            Workspace ws = drafting.Workspace;
            // A menu has no workspace object until it is inserted into that workspace.
            Assert.Null(ws.getWorkSpaceObject(menu));
            ws.WSPopRoot.insertCuiObject(null, menu, false, true);
            Assert.Equal("File", ws.getWorkSpaceObject(menu).getData());

            RibbonTabSource tab = new RibbonTabSource(null);
            db.RibbonRoot.RibbonTabSourceCollection.add(tab);
            // A reference for the tab already exists with Show "false"; inserting the tab again
            // returns true and the reference then found for it shows "true".
            ws.RibbonRoot.WSRibbonTabSourceReferences.add(new WSRibbonTabSourceReference(null) { MenuGroup = "MAIN", TabId = tab.UID, Show = "false" });
            Assert.True(ws.RibbonRoot.insertCuiObject(null, tab, false, true));
            Assert.Equal("true", ((WSRibbonTabSourceReference)ws.getWorkSpaceObject(tab)).Show);
        }

        [Fact]
        public void UntickingTheMenusRootHidesEachMenuOfTheWorkspace()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            WorkspaceConfig config = new WorkspaceConfig(null) { PropName = "Drafting" };
            db.WorkspaceRoot.AddSubElement(config);
            WSPopRoot root = config.Workspace.WSPopRoot;
            PopMenu[] menus = { new PopMenu(null), new PopMenu(null) };
            foreach (PopMenu menu in menus)
            {
                db.PopMenuRoot.AddSubElement(menu);
                root.insertCuiObject(null, menu, false, true);
            }
            db.Modified = false;

            foreach (PopMenu menu in menus)
                Assert.True(root.removeCuiObject(menu));
            // Assert.All also passes on an empty set, so this checks only that no WSPop left under
            // the root is still displayed.
            Assert.All(root.SubElements.OfType<WSPop>(), p => Assert.Equal("0", p.Display));
            Assert.True(db.Modified);
            // The workspace's toolbar root does not hold the menu, so it refuses to remove it.
            Assert.False(config.Workspace.WSToolBarRoot.removeCuiObject(menus[0]));
        }

        [Fact]
        public void TheDataCommandsOfANodeAddWhatTheySay()
        {
            Database db = NewDatabase(new DatabaseSet(), "MAIN");
            List<CuiObjectMenuCommand> commands = new List<CuiObjectMenuCommand>();
            db.RibbonRoot.RibbonPanelSourceCollection.getMenuCommands(commands);
            CuiObjectMenuCommand newPanel = commands.Single();
            Assert.Equal("New Panel", newPanel.Header);
            Assert.True(newPanel.CanExecute(null));
            Assert.True(newPanel.Execute(null));
            RibbonPanelSource panel = db.RibbonRoot.RibbonPanelSourceCollection.OfType<RibbonPanelSource>().Single();
            // A panel made by New Panel starts with one row and nothing else.
            Assert.IsType<RibbonRow>(panel.SubElements.Single());

            commands.Clear();
            panel.getMenuCommands(commands);
            Assert.Equal(new[] { "New Row", "New Sub-Panel", "New Fold Panel", "Delete" }, commands.Select(c => c.Header));
            // Index 2 is New Fold Panel in the order asserted above; the fold panel lands inside
            // the panel's last sub-element and holds one row of its own.
            Assert.True(commands[2].Execute(null));
            RibbonFoldPanel fold = Assert.IsType<RibbonFoldPanel>(panel.SubElements.Last().SubElements.Single());
            Assert.IsType<RibbonRow>(fold.SubElements.Single());

            commands.Clear();
            db.ToolbarRoot.getMenuCommands(commands);
            // The toolbar root's only command adds the toolbar the next lines read with Single.
            commands.Single().Execute(null);
            commands.Clear();
            db.ToolbarRoot.Toolbars.Single().getMenuCommands(commands);
            Assert.True(commands.Single(c => c.Header == "New Separator").Execute(null));
            // The separator is itself an ICuiCommand marked by CmdIsSeparator, not a separate item
            // type.
            Assert.True(((ICuiCommand)db.ToolbarRoot.Toolbars.Single().SubElements.Single()).CmdIsSeparator);
        }
    }
}
