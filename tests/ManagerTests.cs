/*
 * Runs Manager's file and ribbon work against real files in a new temporary directory for each
 * test instance. The constructor empties the shared named set, fixes the product version and
 * resets the back copy, and Dispose deletes the directory. Build fills a Database with one item of
 * each kind, all tied to a single Line macro by its UID, so checks can follow references through
 * the workspace, ribbon, accelerators, mouse buttons and double-click actions. Most facts save
 * with DatabaseSet.saveToCuix, reload with Manager.loadCuixFile and compare what comes back.
 * Others drive createRibbonControl and convertExternalData to move data between the databases and
 * the live ribbon.
 */
using System;
using System.IO;
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;
using ZwSoft.Internal.Windows;
using ZwSoft.Windows;

namespace CuiEditor.Tests
{
    /// <summary>
    /// Manager's file jobs, live ribbon and host queries. Manager is one for all, so each test sets up what it needs.
    /// (Loading partials through the search path, and the ribbon items, reach WPF types and are not run here.)
    /// </summary>
    public class ManagerTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format has no hyphens and differs on each run, so no two test instances
        /// share a directory or its files.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "cuimgr_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Every instance gets the same object back, so whatever one fact leaves in it is still
        /// there for the next, and the constructor resets it.
        /// </summary>
        private readonly Manager mMgr = Manager.GetManager();
        /// <summary>
        /// Passed to every load and stored as ProductVersion. The round-trip fact expects it back
        /// as the loaded file's MainVersion.
        /// </summary>
        private readonly Version mVersion = new Version(2, 0);

        /// <summary>
        /// xUnit creates a new instance for each fact, so this runs before every one. Clearing the
        /// named set and resetting the back database keeps databases built by an earlier fact out
        /// of this fact's ribbon and query results.
        /// </summary>
        public ManagerTests()
        {
            Directory.CreateDirectory(mDir);
            mMgr.InternalNamedDatabaseSet.clear();
            mMgr.ProductVersion = mVersion;
            Manager.resetBackDatabase();
        }

        public void Dispose()
        {
            // Recursive, so saved files, partials and backups written under the directory are
            // removed with it.
            Directory.Delete(mDir, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(mDir, name);
        }

        /// <summary>A file of every kind of data, its menu group named group; lineId is its one command.</summary>
        private Database Build(DatabaseSet set, string group, out string lineId)
        {
            // createDatabase registers the new database in the set under the group name. The
            // exists flag is not checked, because each fact builds into a new or cleared set.
            Database db = set.createDatabase(group, out bool exists);
            db.MenuGroup.MenuGroupName = group;
            // The path is stored on the database so that the parameterless saveToCuix on the set
            // knows where each database is written.
            db.CuixFilePathName = PathOf(group + ".cuix");
            var line = new MenuMacro(null) { PropCommandName = "Line" };
            line.Macro.Command.NameText = "^C^C_line";
            line.Macro.SmallImage.SmallImageName = "img.bmp";
            ((MacroGroup)db.MenuGroup.MacroGroups[0]).MenuMacros.add(line);
            // Every reference built below points at this UID. This lets the host queries resolve
            // accelerators, mouse buttons and double-clicks back to the ^C^C_line command.
            lineId = line.UID;
            var pop = new PopMenu(null) { PropName = "File" };
            pop.Aliass.add(new Alias(null) { Value = "POP1" });
            db.PopMenuRoot.AddSubElement(pop);
            db.ToolbarRoot.AddSubElement(new Toolbar(null) { ToolbarName = "Draw", ToolbarVisible = "Show" });

            var ws = new WorkspaceConfig(null) { PropName = "Drafting", myWorkspace = true, DefaultWorkspace = "true" };
            db.WorkspaceRoot.AddSubElement(ws);
            // The workspace pop entry refers to the menu by group name plus the menu's UID, and
            // the round-trip fact looks it up by that same pair.
            ws.Workspace.WSPopRoot.AddSubElement(new WSPop(null) { MenuGroup = group, pUID = pop.UID, Display = "1" });
            var qat = new QuickAccessToolbar(null) { QuickAccessToolbarName = "QAT" };
            foreach (string id in new[] { "ID_QTUndo", "ID_QTSave", "ID_QTWorkspace" })
                qat.QuickAccessToolbarStandardItems.add(new QuickAccessToolbarStandardItem(null) { Id = id });
            db.QuickAccessToolbarRoot.AddSubElement(qat);
            // The quick access toolbar is tied to the workspace the same way, by group name and
            // toolbar UID.
            ws.Workspace.WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference = new WSQuickAccessToolbarReference(null) { MenuGroup = group, ToolbarId = qat.UID };

            // The contextual flag and key tip are given non-default values so the round trip can
            // show they are written and read back.
            var tab = new ZcUd.RibbonTabSource(null) { Text = "Home", KeyTip = "H", IsContextualTab = true };
            var panel = new ZcUd.RibbonPanelSource(null) { Text = "Draw" };
            var row = new RibbonRow(null);
            // ButtonStyle, Orientation, ListImageSize and the spacer style are likewise values
            // that the round-trip fact checks after reload.
            row.AddSubElement(new ZcUd.RibbonCommandButton(null) { Text = "Line", MenuMacroID = line.UID, ButtonStyle = "LargeWithText", Orientation = 1 });
            var split = new ZcUd.RibbonSplitButton(null) { Behavior = "SplitNoFollow", ListImageSize = 1 };
            split.RibboSplitButtonSubElements.add(new ZcUd.RibbonCommandButton(null) { MenuMacroID = line.UID });
            row.AddSubElement(split);
            row.AddSubElement(new ZcUd.RibbonSeparator(null) { SeparatorStyle = "Spacer" });
            panel.AddSubElement(row);
            tab.RibbonPanelSourceReferences.add(new RibbonPanelSourceReference(null) { PanelId = panel.UID });
            db.RibbonRoot.RibbonTabSourceCollection.add(tab);
            db.RibbonRoot.RibbonPanelSourceCollection.add(panel);
            var tabRef = new WSRibbonTabSourceReference(null) { MenuGroup = group, TabId = tab.UID };
            // The panel reference is hidden with wsOnlyShown, a pair that the round-trip fact
            // checks survives the save and load.
            tabRef.WSRibbonPanelSourceReferences.add(new WSRibbonPanelSourceReference(null) { PanelId = panel.UID, Show = "false", AttShow = eRibbonTabDisplay.wsOnlyShown });
            ws.Workspace.RibbonRoot.WSRibbonTabSourceReferences.add(tabRef);

            var acc = new MenuAccelerator(null);
            acc.Accelerator.KeyCombo.accKeys = "CONTROL";
            acc.Accelerator.KeyCombo.AccelChar = "L";
            acc.Accelerator.MenuItem.MacroRef.MenuMacroID = line.UID;
            db.AcceleratorRoot.AddSubElement(acc);
            // Two names in one alias string. getMouseButtonGroups is expected to return one entry
            // per name with the leading space dropped: "AUX1,^C^C_line" and "AUX2,^C^C_line".
            var buttons = new ButtonGroup(null) { PropAliasName = "AUX1, AUX2" };
            var button = new ButtonItem(null);
            button.MenuItem.MacroRef.MenuMacroID = line.UID;
            buttons.AddSubElement(button);
            db.MouseButtonRoot.AddSubElement(buttons);
            var dblClick = new DoubleClickAction(null) { DxfName = "LINE" };
            dblClick.MenuItem.MacroRef.MenuMacroID = line.UID;
            db.DoubleClickRoot.AddSubElement(dblClick);
            db.LSPFiles.AddSubElement(new LSPFile(null) { LSPFilePath = "tools.lsp" });
            // Quick properties and rollover tooltips use the same QuickObjectType in separate
            // roots. Each root gets a different class, so a mix-up between them would show in the
            // checks.
            db.QuickPropertiesRoot.AddSubElement(new QuickObjectType(null) { QuickClassName = "AcDbLine", Properties = "Color;Layer" });
            db.RolloverTooltipRoot.AddSubElement(new QuickObjectType(null) { QuickClassName = "AcDbCircle", Properties = "Radius" });
            // A real file is written and mapped by name so the image can be packed with the file
            // and found again after loading.
            File.WriteAllText(PathOf("img.bmp"), "BM");
            db.DictImagePathMap["img.bmp"] = PathOf("img.bmp");
            // The flag is set here, and the round-trip fact expects a loaded database to come back
            // with it cleared.
            db.Modified = true;
            return db;
        }

        [Fact]
        public void MainFileAndTwoPartialsSurviveSaveAndLoad()
        {
            var set = new DatabaseSet();
            Database main = Build(set, "MAIN", out string lineId);
            // P1 is added with true and P2 with false. After reload, P1 is listed as the bare name
            // "P1.cuix" and P2 as its full path, so the flag decides whether the entry is
            // relative.
            main.addPartialCuix(PathOf("P1.cuix"), true);
            main.addPartialCuix(PathOf("P2.cuix"), false);
            Build(set, "P1", out _);
            Build(set, "P2", out _);
            // The parameterless save writes each database in the set to its own CuixFilePathName,
            // which gives MAIN, P1 and P2 their own files.
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix());

            var loaded = new DatabaseSet();
            Assert.Equal(FilerStatus.eOk, Manager.loadCuixFile(PathOf("MAIN.cuix"), true, loaded, mVersion));
            Database db = loaded.FirstDatabase;
            Assert.Equal(new[] { "P1.cuix", PathOf("P2.cuix") }, db.PartialCuixs.OfType<PartialMenuFile>().Select(f => f.Value));
            // Each listed partial is loaded into the same set. GetFileName turns both the bare
            // "P1.cuix" and P2's full path into a name under the temp directory.
            foreach (PartialMenuFile file in db.PartialCuixs)
                Assert.Equal(FilerStatus.eOk, Manager.loadCuixFile(PathOf(Path.GetFileName(file.Value)), true, loaded, mVersion));
            Assert.Equal(new[] { "MAIN", "P1", "P2" }, loaded.getMenuGroupNames());

            Assert.False(db.Modified);
            Assert.Equal(mVersion, db.MainVersion);
            Assert.True(File.Exists(db.DictImagePathMap["img.bmp"]));
            // Images are unpacked into the loaded database's temp folder, so the map now points
            // there rather than at the file Build wrote.
            Assert.StartsWith(db.CuixTempPath, db.DictImagePathMap["img.bmp"]);
            MenuMacro line = db.GetMenuMarco(lineId);
            Assert.Equal("^C^C_line", line.Macro.Command.NameText);
            Assert.Equal("img.bmp", line.Macro.SmallImage.SmallImageName);
            PopMenu pop = db.PopMenuRoot.PopMenus.Single();
            Assert.Equal("POP1", ((Alias)pop.Aliass[0]).Value);
            Assert.Equal("Show", db.ToolbarRoot.Toolbars.Single().ToolbarVisible);

            Assert.Equal("Drafting", db.DefaultWorkspaceName);
            Workspace ws = db.GetWorkspace("Drafting");
            // The lookup by group and UID succeeds only if the pop reference kept the menu's UID
            // through the round trip.
            Assert.Equal(pop.UID, ws.WSPopRoot.getWSPopByPUID("MAIN", pop.UID).pUID);
            var panelRef = (WSRibbonPanelSourceReference)((WSRibbonTabSourceReference)ws.RibbonRoot.WSRibbonTabSourceReferences[0]).WSRibbonPanelSourceReferences[0];
            Assert.Equal("false", panelRef.Show);
            Assert.Equal(eRibbonTabDisplay.wsOnlyShown, panelRef.AttShow);
            QuickAccessToolbar qat = db.QuickAccessToolbarRoot.GetQuickAccessToolbarById(ws.WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference.ToolbarId);
            Assert.Equal("ID_QTSave", qat.QuickAccessToolbarStandardItems[1].Id);

            // The tab is reached by following the workspace reference's TabId, and its panel by
            // the tab's PanelId, so these checks also prove the links still resolve.
            ZcUd.RibbonTabSource tab = db.RibbonRoot.GetTabSourceById(((WSRibbonTabSourceReference)ws.RibbonRoot.WSRibbonTabSourceReferences[0]).TabId, null);
            Assert.True(tab.IsContextualTab);
            Assert.Equal("H", tab.KeyTip);
            ZcUd.RibbonPanelSource panel = db.GetRibbonPanelSource(((RibbonPanelSourceReference)tab.RibbonPanelSourceReferences[0]).PanelId, null);
            // The panel holds one row whose items keep the order they were added in: command
            // button, split button, separator.
            CuiObject[] items = panel.Children.OfType<RibbonRow>().Single().SubElements.ToArray();
            var command = (ZcUd.RibbonCommandButton)items[0];
            Assert.Equal(new object[] { "LargeWithText", 1, lineId }, new object[] { command.ButtonStyle, command.Orientation, command.MenuMacroID });
            var split = (ZcUd.RibbonSplitButton)items[1];
            // A ChildCount of 1 is the split button's one nested command button.
            Assert.Equal(new object[] { "SplitNoFollow", 1, 1 }, new object[] { split.Behavior, split.ListImageSize, split.RibboSplitButtonSubElements.ChildCount });
            Assert.Equal("Spacer", ((ZcUd.RibbonSeparator)items[2]).SeparatorStyle);
            Assert.Equal("Color;Layer", ((QuickObjectType)db.QuickPropertiesRoot.SubElements.Single()).Properties);
            Assert.Equal("AcDbCircle", ((QuickObjectType)db.RolloverTooltipRoot.SubElements.Single()).QuickClassName);
        }

        [Fact]
        public void UnloadingAPartialTakesItsWorkspaceItemsAway()
        {
            var set = new DatabaseSet();
            Database main = Build(set, "MAIN", out _);
            Database partial = Build(set, "P1", out _);
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix());
            // The partial is dropped and loaded back from disk before it is attached, so main
            // merges the saved partial rather than the one Build returned.
            set.removeDatabase("P1");
            Assert.Equal(FilerStatus.eOk, Manager.loadCuixFile(PathOf("P1.cuix"), true, set, mVersion));
            partial = set["P1"];
            main.addPartialCuix(partial.CuixFilePathName, false);
            // Merging brings the partial's workspace items into main's Drafting workspace,
            // including a ribbon tab reference tagged with group P1.
            main.mergePartialCuixToWorkspaceRoot(partial, null);
            CuiObjectContainer tabs = main.GetWorkspace("Drafting").RibbonRoot.WSRibbonTabSourceReferences;
            Assert.Contains(tabs.OfType<WSRibbonTabSourceReference>(), t => t.MenuGroup == "P1");

            // Unloading removes the database from the set and its entry from main's partial list.
            // It also takes away the merged tab references and the partial's unpacked temp folder.
            Assert.True(Manager.unloadPartialCuixGroup(set, "P1"));
            Assert.Null(set["P1"]);
            Assert.False(main.hasPartialCuix);
            Assert.DoesNotContain(tabs.OfType<WSRibbonTabSourceReference>(), t => t.MenuGroup == "P1");
            Assert.False(Directory.Exists(partial.CuixTempPath));
        }

        [Fact]
        public void CloneKeepsTheMainFileAndItsListedPartialsOnly()
        {
            var set = new DatabaseSet();
            Database main = Build(set, "MAIN", out _);
            Build(set, "P1", out _);
            Build(set, "OTHER", out _);
            main.addPartialCuix(PathOf("P1.cuix"), true);
            // Only the main database and the partials it lists are copied into the manager's named
            // set, so OTHER is left out. The copy is a different object from the main database
            // built here.
            mMgr.updateUnmergedDatabase(set);
            Assert.Equal(new[] { "MAIN", "P1" }, mMgr.InternalNamedDatabaseSet.getMenuGroupNames());
            Assert.NotSame(main, mMgr.MainDatabase);
        }

        [Fact]
        public void MissingAndDamagedFilesGiveTheirStatus()
        {
            // A missing path gives invalidPathname and leaves the out database null. A file that
            // exists but is plain text gives readError and leaves the manager not loaded.
            Assert.Equal(FilerStatus.invalidPathname, mMgr.loadCuixNoMerge(PathOf("none.cuix"), out Database db));
            Assert.Null(db);
            File.WriteAllText(PathOf("text.cuix"), "not a package");
            Assert.Equal(FilerStatus.readError, mMgr.loadCuixFile(PathOf("text.cuix"), true));
            Assert.False(mMgr.IsLoaded);
        }

        [Fact]
        public void SavingOverAnExistingFileNeedsOverwrite()
        {
            Build(mMgr.InternalNamedDatabaseSet, "MAIN", out _);
            File.WriteAllText(PathOf("old.cuix"), "old");
            // Without overwrite, an existing file is reported and left as it was. With overwrite,
            // the save completes and the file loads back with group MAIN.
            Assert.Equal(eCuixSave.kFileAlreadyExist, mMgr.saveToCuix(PathOf("old.cuix"), "MAIN", false));
            Assert.Equal("old", File.ReadAllText(PathOf("old.cuix")));
            Assert.Equal(eCuixSave.kComplete, mMgr.saveToCuix(PathOf("old.cuix"), "MAIN", true));
            Assert.Equal(FilerStatus.eOk, mMgr.loadCuixNoMerge(PathOf("old.cuix"), out Database db));
            Assert.Equal("MAIN", db.MenuGroupName);
        }

        [Fact]
        public void BackupCopyRestoresTheFileAsItWas()
        {
            var set = new DatabaseSet();
            Database main = Build(set, "MAIN", out _);
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix());
            // The backup is taken before the second LISP file is added and saved. Reloading
            // MAIN.bak.cuix then lists only tools.lsp, not later.lsp.
            Assert.True(mMgr.bakeupCUIXFile(main));
            main.LSPFiles.AddSubElement(new LSPFile(null) { LSPFilePath = "later.lsp" });
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix(PathOf("MAIN.cuix"), "MAIN", true));

            // The unpacked folders are removed and the set is cleared, so the backup loads into an
            // empty set and FirstDatabase is the backup's database.
            Manager.deleteCuixUnCompressDirectory(set);
            set.clear();
            Assert.Equal(FilerStatus.eOk, Manager.loadCuixFile(PathOf("MAIN.bak.cuix"), true, set, mVersion));
            Assert.Equal(new[] { "tools.lsp" }, set.FirstDatabase.LSPFiles.LISPFiles.Select(f => f.LSPFilePath));
        }

        [Fact]
        public void RibbonAndQuickAccessToolbarAreBuiltFromTheCurrentWorkspace()
        {
            Database db = Build(mMgr.InternalNamedDatabaseSet, "MAIN", out _);
            // Both live controls are cleared so that createRibbonControl builds them from the
            // current workspace.
            ComponentManager.Ribbon = null;
            ComponentManager.QuickAccessToolBar = null;
            mMgr.createRibbonControl();

            Assert.Equal("Drafting", mMgr.CurrentWorkSpace);
            RibbonTab tab = ComponentManager.Ribbon.Tabs.Single();
            ZcUd.RibbonTabSource tabData = db.RibbonRoot.RibbonTabSourceCollection.OfType<ZcUd.RibbonTabSource>().Single();
            // The live tab's id joins the menu group and the tab's UID with a dot, for example
            // "MAIN." followed by the UID. Title, key tip and contextual flag are copied from the
            // tab data.
            Assert.Equal(new object[] { "MAIN." + tabData.UID, "Home", "H", true }, new object[] { tab.Id, tab.Title, tab.KeyTip, tab.IsContextualTab });
            Assert.Equal("Draw", tab.Panels.Single().Source.Title);
            Assert.Equal(new[] { "ID_QTUndo", "ID_QTSave", "ID_QTWorkspace" }, ComponentManager.QuickAccessToolBar.StandardCommands.Select(i => i.Id));
            // The workspace item becomes a combo rather than a plain command, and building the
            // ribbon leaves RibbonControlManager unmodified.
            Assert.IsType<ZwSoft.Windows.RibbonCombo>(ComponentManager.QuickAccessToolBar.StandardCommands[2]);
            Assert.False(RibbonControlManager.Modified);
        }

        [Fact]
        public void ATabChangedOnTheRibbonComesBackIntoTheData()
        {
            Build(mMgr.InternalNamedDatabaseSet, "MAIN", out _);
            ComponentManager.Ribbon = null;
            mMgr.createRibbonControl();
            RibbonTab tab = ComponentManager.Ribbon.Tabs[0];
            tab.Title = "Start";
            ComponentManager.Ribbon.Tabs[0] = tab;

            // The live ribbon is converted into the back copy. The renamed tab, and a workspace
            // reference with group MAIN and its one panel, land there. MainDatabase keeps the
            // title Home.
            Assert.True(mMgr.convertExternalData());
            Database back = mMgr.InternalNamedDatabaseSetBack.FirstDatabase;
            Assert.Equal("Start", back.RibbonRoot.RibbonTabSourceCollection.OfType<ZcUd.RibbonTabSource>().Single().Text);
            var tabRef = (WSRibbonTabSourceReference)back.GetWorkspace("Drafting").RibbonRoot.WSRibbonTabSourceReferences.SubElements.Single();
            Assert.Equal("MAIN", tabRef.MenuGroup);
            Assert.Single(tabRef.WSRibbonPanelSourceReferences);
            Assert.Equal("Home", mMgr.MainDatabase.RibbonRoot.RibbonTabSourceCollection.OfType<ZcUd.RibbonTabSource>().Single().Text);
        }

        [Fact]
        public void QuickAccessToolbarDisplayItemsFollowItsItemsAndTheLiveCopy()
        {
            Database db = Build(mMgr.InternalNamedDatabaseSet, "MAIN", out _);
            // After syncing, the display list holds the standard items in their original order.
            mMgr.synQuickAccessToolbarDisplayItems(mMgr.InternalNamedDatabaseSet);
            QuickAccessToolbar qat = db.QuickAccessToolbarRoot.QuickAccessToolbars.Single();
            Assert.Equal(new[] { "ID_QTUndo", "ID_QTSave", "ID_QTWorkspace" }, qat.QuickAccessToolbarStandardItemsForDisplay.OfType<CuiObject>().Select(i => i.Id));

            QuickAccessToolbar backQat = mMgr.InternalNamedDatabaseSetBack.FirstDatabase.QuickAccessToolbarRoot.QuickAccessToolbars.Single();
            // The first display item is removed in the back copy. updateQuickAccessToolbarData
            // carries that removal into the main data, leaving Save and Workspace.
            backQat.QuickAccessToolbarStandardItemsForDisplay.RemoveSubElement(backQat.QuickAccessToolbarStandardItemsForDisplay[0]);
            mMgr.updateQuickAccessToolbarData();
            Assert.Equal(new[] { "ID_QTSave", "ID_QTWorkspace" }, qat.QuickAccessToolbarStandardItemsForDisplay.OfType<CuiObject>().Select(i => i.Id));
        }

        [Fact]
        public void HostQueriesAnswerFromTheLoadedFile()
        {
            var set = new DatabaseSet();
            Build(set, "MAIN", out string lineId);
            Assert.Equal(eCuixSave.kComplete, set.saveToCuix());
            // This overload loads into the manager's own set, which all the queries below read.
            Assert.Equal(FilerStatus.eOk, mMgr.loadCuixFile(PathOf("MAIN.cuix"), true));

            Assert.True(mMgr.IsLoaded);
            Assert.Equal("MAIN", mMgr.MainDatabase.MenuGroupName);
            // Each query flattens its items into comma-joined strings. Accelerators give keys,
            // character and macro, as in "CONTROL,L,^C^C_line". Mouse buttons give one entry per
            // alias, and double-click actions give the DXF name and macro.
            Assert.Equal(new[] { "CONTROL,L,^C^C_line" }, mMgr.getAcceleratorList());
            Assert.Equal(new[] { "AUX1,^C^C_line", "AUX2,^C^C_line" }, mMgr.getMouseButtonGroups());
            Assert.Equal(new[] { "LINE,^C^C_line" }, mMgr.getDoubleClickActions());
            Assert.Equal(new[] { "tools.lsp" }, mMgr.getLispFilesList());
            Assert.Equal("Line", mMgr.getMenuMacroByMenuId(lineId).PropCommandName);
            Assert.Equal(new[] { "MAIN" }, mMgr.getMenuGroupNames());
            // With true, "drafting" matches the Drafting workspace despite the case. The
            // main-group check likewise accepts "main" for MAIN.
            Assert.True(mMgr.hasWorkspaceName("drafting", true));
            Assert.False(mMgr.hasWorkspaceName("Modeling", false));
            Assert.True(mMgr.isSameMenuGroupNameWithMainDb("main"));
        }
    }
}
