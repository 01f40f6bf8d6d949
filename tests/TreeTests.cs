/*
 * Replays in the data model the steps the CUI tree's jobs take. These are building the tree of all
 * files, renaming the root database, and ticking a menu, a ribbon tab and quick access toolbars in
 * and out of a workspace. Databases come from DataModelTests.NewDatabase on a DatabaseSet. Objects
 * are added through Add, which returns the instance the owner actually stored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SollaTro;
using Xunit;
using ZcUd;

namespace CuiEditor.Tests
{
    /// <summary>The data steps the CUI tree's jobs take in the model.</summary>
    public class TreeTests
    {
        /// <summary>
        /// Inserts obj with no anchor and asserts success. It then returns the last sub node cast
        /// to T, so the caller holds what the owner stored, which the test expects at the end of
        /// the list.
        /// </summary>
        private static T Add<T>(CuiObject owner, T obj) where T : CuiObject
        {
            Assert.True(owner.insertCuiObject(null, obj, false, false));
            return (T)owner.SubNodeList.Last();
        }

        [Fact]
        public void TreeOfAllFilesListsTheRootsAndThePartialFiles()
        {
            var set = new DatabaseSet();
            Database main = DataModelTests.NewDatabase(set, "MAIN"), part = DataModelTests.NewDatabase(set, "PART");
            // UCMenuTree.GetTreeNode for all files
            var root = new CUIRootNode(main, true);
            var partials = new CUIPartialNode(main);
            // The partial file's root node is given the ePatrialRoot type and hangs under a
            // CUIPartialNode, not directly under the main root.
            partials.AddSubNode(new CUIRootNode(part, true, CuiRootNodeType.ePatrialRoot));
            root.AddPatrilCuiNode(partials);

            List<ICuiTreeNode> nodes = root.SubNodeList;
            // getData on a root or collection node gives its display name: the menu group name for
            // a database and "Toolbars" for the toolbar root.
            Assert.Equal("MAIN", ((CuiObject)root).getData());
            Assert.Equal("Toolbars", main.ToolbarRoot.getData());
            Assert.Equal("PART", ((CuiObject)partials.SubNodeList.Single()).getData());
            // CommandType 1 opens the shortcut keys under the keyboard shortcuts node
            AccessKeyRoot keys = nodes.OfType<AccessKeyRoot>().Single();
            // The keyboard shortcuts node holds exactly one child, the same accelerator root
            // object the database owns.
            Assert.Same(main.AcceleratorRoot, keys.SubNodeList.Single());
            // the quick properties node is found by its type, not its place
            Assert.Single(nodes, n => n.GetType() == typeof(QuickPropertiesRoot));
        }

        [Fact]
        public void RenamingTheRootRenamesTheMenuGroupAndReKeysTheSet()
        {
            var set = new DatabaseSet();
            Database main = DataModelTests.NewDatabase(set, "MAIN");
            DataModelTests.NewDatabase(set, "PART");
            var root = new CUIRootNode(main, true);

            // The set is keyed by the lower-case group name, so "PART" is found as "part".
            Assert.True(set.NamedDicts.ContainsKey("part")); // IsLegalName refuses a group name in use
            // setData renames the menu group and marks the database modified, but the set keeps
            // its old key. The test therefore removes main, which removeDatabase returns, and adds
            // it again under its new name.
            root.setData("RENAMED");
            // UCMenuTree.UpdateMenuGroupName
            Assert.Same(main, set.removeDatabase(main));
            set.addDatabase(main.MenuGroup.MenuGroupName, main);

            Assert.Same(main, set.getDatabaseByName("RENAMED"));
            Assert.True(main.Modified);
        }

        [Fact]
        public void TickingAMenuInAndOutOfAWorkspace()
        {
            Database db = DataModelTests.NewDatabase(new DatabaseSet(), "MAIN");
            // Adding a WorkspaceConfig named "Drafting" is what lets GetWorkspace("Drafting") find
            // a workspace.
            var config = Add(db.WorkspaceRoot, new WorkspaceConfig(null) { PropName = "Drafting" });
            PopMenu menu = Add(db.PopMenuRoot, new PopMenu(null) { PropName = "File" });
            Workspace ws = db.GetWorkspace("Drafting");
            Assert.IsAssignableFrom<ICuiWorkspaceContentRoot>(config); // UCWSMenuTree.mpWorkSpace as WorkspaceConfig

            // m_check_Checked
            Assert.True(ws.WSPopRoot.canInsertCuiObject(menu, false));
            // Ticking appends a WSPop for the menu whose Display is "1".
            ws.WSPopRoot.insertCuiObject(null, menu, false, true);
            var pop = (WSPop)ws.getWorkSpaceObject(menu);
            Assert.Equal("1", pop.Display);
            // m_check_Unchecked
            ws.WSPopRoot.getWSPopByPUID(menu.MGroupName, menu.UID).Display = "0";
            Assert.Equal("0", ((WSPop)ws.getWorkSpaceObject(menu)).Display);
            // ticked in again: shown again, not added twice
            ws.WSPopRoot.insertCuiObject(null, menu, false, true);
            Assert.Same(pop, ws.WSPopRoot.SubElements.Single());
            Assert.Equal("1", pop.Display);
            // CuiObjectDeleteFromWorkspaceMenuCommand
            Assert.True(ws.WSPopRoot.removeCuiObject(pop));
            Assert.Null(ws.getWorkSpaceObject(menu));
        }

        [Fact]
        public void TickingATabAndAQuickAccessToolbar()
        {
            Database db = DataModelTests.NewDatabase(new DatabaseSet(), "MAIN");
            Add(db.WorkspaceRoot, new WorkspaceConfig(null) { PropName = "Drafting" });
            Workspace ws = db.GetWorkspace("Drafting");
            RibbonTabSource tab = Add(db.RibbonRoot.RibbonTabSourceCollection, new RibbonTabSource(null) { Text = "Home" });
            QuickAccessToolbar qat1 = Add(db.QuickAccessToolbarRoot, new QuickAccessToolbar(null));
            QuickAccessToolbar qat2 = Add(db.QuickAccessToolbarRoot, new QuickAccessToolbar(null));

            var list = new CuiObjectContainer();
            list.add(ws);
            // The merge takes a container of workspaces. With true it adds a reference to the tab
            // in each one, here only ws.
            db.doMergeRibbonTabSource(list, tab, true); // doMergeRibTabSourceInner
            Assert.NotNull(ws.getWorkSpaceObject(tab));
            Assert.True(ws.RibbonRoot.removeCuiObject(tab));
            Assert.Null(ws.getWorkSpaceObject(tab));

            // one quick access toolbar at a time
            foreach (QuickAccessToolbar qat in new[] { qat1, qat2 })
            {
                // Each pass builds a fresh reference, calls init before setting ToolbarId, and
                // assigns it to the single slot. The second assignment replaces the first, leaving
                // only qat2 in the workspace.
                var reference = new WSQuickAccessToolbarReference(db);
                reference.init();
                reference.ToolbarId = qat.UID;
                ws.WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference = reference;
            }
            Assert.Null(ws.getWorkSpaceObject(qat1));
            Assert.NotNull(ws.getWorkSpaceObject(qat2));
        }
    }
}
