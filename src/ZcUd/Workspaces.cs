using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZcUd
{
    public enum WSUpdateType
    {
        UpdateGeneral = 0,
        UpdateChangeWorkspace,
    }

    public enum eRibbonTabDisplay
    {
        wsShown = 0,
        wsOnlyShown,
        wsHidden,
    }

    public class WorkspaceRoot : CuiObject, ICuiTreeNode
    {
        public WorkspaceRoot(Database db) : base(db) { }

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            // Only workspaces can be placed here. Anything else is refused with null.
            return obj is WorkspaceConfig ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            // A new workspace is made without a database, named "Workspace", and shown.
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewWorkspace", () => new WorkspaceConfig(null) { PropName = "Workspace", Display = true }));
        }
    }

    /// <summary>A workspace as the list of workspaces holds it: its name, whether it is shown, current or the default, and its contents.</summary>
    public class WorkspaceConfig : CuiObject, ICuiTreeNode, ICuiWorkspaceContentRoot
    {
        public WorkspaceConfig(Database db) : base(db) { }

        public Name WorkspaceName => Child<Name>();

        [XmlIgnore]
        public override string PropName
        {
            // The name is kept in the Name child, so renaming writes there and is not stored
            // twice.
            get { return WorkspaceName.Value; }
            set { WorkspaceName.Value = value; }
        }

        public bool Display { get; set; } = true;

        /// <summary>The workspace the host runs now.</summary>
        public bool myWorkspace { get; set; }

        /// <summary>"true" for the default workspace.</summary>
        public string DefaultWorkspace { get; set; }

        public Workspace Workspace => Child<Workspace>();

        /// <summary>
        /// The tree shows the workspace's own roots directly under the workspace name.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => Workspace.SubNodeList;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;
    }

    /// <summary>What a workspace shows: its quick access toolbar, ribbon tabs, toolbars, menus and palettes.</summary>
    public class Workspace : CuiObject, ICuiTreeNode, ICuiWorkspaceContentRoot
    {
        public Workspace(Database db) : base(db) { }

        public WSQuickAccessToolbarRoot WSQuickAccessToolbarRoot => Child<WSQuickAccessToolbarRoot>();

        public WSRibbonRoot RibbonRoot => Child<WSRibbonRoot>();

        public WSToolBarRoot WSToolBarRoot => Child<WSToolBarRoot>();

        public WSPopRoot WSPopRoot => Child<WSPopRoot>();

        public WSESWRoot WSESWRoot => Child<WSESWRoot>();

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            // Palettes (WSESWRoot) are not listed, so the tree never shows them.
            get { return new List<ICuiTreeNode> { WSQuickAccessToolbarRoot, RibbonRoot, WSToolBarRoot, WSPopRoot }; }
        }

        /// <summary>The entry of this workspace that shows obj (a menu, toolbar, ribbon tab or quick access toolbar); null when it has none.</summary>
        public CuiObject getWorkSpaceObject(CuiObject obj)
        {
            // An object with no database has no group to look under, so nothing is found.
            if (obj == null || obj.Database == null)
                return null;
            string group = obj.Database.MenuGroupName;
            if (obj is PopMenu)
                return WSPopRoot.getWSPopByPUID(group, obj.UID);
            if (obj is Toolbar)
                return WSToolBarRoot.getWSToolBarByPUID(group, obj.UID);
            if (obj is RibbonTabSource)
                return RibbonRoot.WSRibbonTabSourceReferences.OfType<WSRibbonTabSourceReference>().FirstOrDefault(r => r.TabId == obj.UID && SameGroup(r.MenuGroup, group));
            if (obj is QuickAccessToolbar)
            {
                // Only the one reference is checked, by ToolbarId alone. Its group is not compared
                // here.
                WSQuickAccessToolbarReference qat = WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference;
                return qat != null && qat.ToolbarId == obj.UID ? qat : null;
            }
            return null;
        }

        internal static bool SameGroup(string a, string b)
        {
            // Groups match when either side is null or empty, and otherwise ignoring case. So
            // "ACAD" matches "acad", and null matches any group. An entry that has no group is
            // therefore found under every group.
            return string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b) || string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>What a workspace entry shows, found in the loaded file of its menu group.</summary>
        internal static CuiObject Ref(CuiObject entry, string group, Func<Database, CuiObject> find)
        {
            Database db = entry.Database;
            // A named group picks that group's loaded database from the set. With no group, no
            // set, or no database of that name, the entry's own database is searched instead. Null
            // comes back only when there is no database at all.
            if (db != null && db.DatabaseSetContext != null && !string.IsNullOrEmpty(group))
                db = db.DatabaseSetContext.getDatabaseByName(group) ?? db;
            return db != null ? find(db) : null;
        }

        /// <summary>The name of what a workspace entry shows.</summary>
        internal static object RefName(CuiObject obj)
        {
            // Null when the shown object cannot be found in its group's database, so a dangling
            // entry shows no name.
            return obj != null ? obj.getData() : null;
        }

        /// <summary>Takes the entries of a partial file's workspace, for that file's menu group.</summary>
        internal void MergeFrom(Workspace source, string groupName)
        {
            // The two arrays are paired by index: menus go to menus and toolbars to toolbars. Both
            // must keep the same order.
            WSEntryRoot[] sources = { source.WSPopRoot, source.WSToolBarRoot };
            WSEntryRoot[] roots = { WSPopRoot, WSToolBarRoot };
            for (int i = 0; i < roots.Length; i++)
            {
                foreach (WSEntry entry in sources[i].SubElements.OfType<WSEntry>())
                {
                    // Entries the workspace already holds for this group and UID are skipped, so
                    // merging the same file twice adds nothing. Because of SameGroup, an existing
                    // entry with no group also counts as present.
                    if (roots[i].FindEntry(groupName, entry.pUID) == null)
                    {
                        WSEntry copy = (WSEntry)entry.clone(null);
                        // The copy is stamped with the partial file's group so that RemoveGroup
                        // can later drop exactly these entries.
                        copy.MenuGroup = groupName;
                        roots[i].AddSubElement(copy);
                    }
                }
            }
            // Ribbon tabs sit in a container of their own, not in a WSEntryRoot, so they are
            // merged here with the same group rule.
            foreach (WSRibbonTabSourceReference tab in source.RibbonRoot.WSRibbonTabSourceReferences.OfType<WSRibbonTabSourceReference>())
            {
                if (!RibbonRoot.WSRibbonTabSourceReferences.OfType<WSRibbonTabSourceReference>().Any(r => r.TabId == tab.TabId && SameGroup(r.MenuGroup, groupName)))
                {
                    CuiObject copy = tab.clone(null);
                    ((WSRibbonTabSourceReference)copy).MenuGroup = groupName;
                    RibbonRoot.WSRibbonTabSourceReferences.add(copy);
                }
            }
        }

        /// <summary>Drops the entries of a menu group (an unloaded partial file).</summary>
        internal void RemoveGroup(string groupName)
        {
            foreach (WSEntryRoot root in new WSEntryRoot[] { WSPopRoot, WSToolBarRoot })
            {
                // Removing uses a plain case-insensitive match, not SameGroup, so entries with a
                // null or empty group are kept. The list is copied first because the loop removes
                // from the elements it walks.
                foreach (WSEntry entry in root.SubElements.OfType<WSEntry>().Where(p => string.Equals(p.MenuGroup, groupName, StringComparison.OrdinalIgnoreCase)).ToList())
                    root.RemoveSubElement(entry);
            }
            CuiObjectContainer tabs = RibbonRoot.WSRibbonTabSourceReferences;
            foreach (WSRibbonTabSourceReference tab in tabs.OfType<WSRibbonTabSourceReference>().Where(p => string.Equals(p.MenuGroup, groupName, StringComparison.OrdinalIgnoreCase)).ToList())
                tabs.RemoveSubElement(tab);
            // A quick access toolbar from the dropped group is cleared as well, through the
            // setter.
            WSQuickAccessToolbarReference qat = WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference;
            if (qat != null && string.Equals(qat.MenuGroup, groupName, StringComparison.OrdinalIgnoreCase))
                WSQuickAccessToolbarRoot.WSQuickAccessToolbarReference = null;
        }
    }

    /// <summary>The menus or toolbars of a workspace: one entry for each one it shows or hides, by group and UID.</summary>
    public abstract class WSEntryRoot : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        protected WSEntryRoot(Database db) : base(db) { }

        /// <summary>Whether obj is of the kind this root lists (a menu, a toolbar).</summary>
        protected abstract bool Lists(CuiObject obj);

        internal abstract WSEntry NewEntry(string menuGroup, string uid, string display);

        internal WSEntry FindEntry(string menuGroup, string uid)
        {
            return SubElements.OfType<WSEntry>().FirstOrDefault(p => p.pUID == uid && Workspace.SameGroup(p.MenuGroup, menuGroup));
        }

        public override bool IsContainer => true;

        /// <summary>A menu or toolbar ticked into the workspace: shown again, or added.</summary>
        protected override CuiObject Accept(CuiObject obj)
        {
            // The new entry is shown ("1") and takes the group of the object's database, or null
            // when it has none.
            return Lists(obj) ? NewEntry(obj.Database != null ? obj.Database.MenuGroupName : null, obj.UID, "1") : null;
        }

        public override bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            // An existing entry for this menu or toolbar is only shown again. The base insert runs
            // only when the workspace has none.
            return Show(obj, "1") || base.insertCuiObject(target, obj, bClone, bInsertBefore, op);
        }

        /// <summary>A menu or toolbar ticked out of the workspace: its entry is kept, not shown. An entry itself is removed.</summary>
        public override bool removeCuiObject(CuiObject obj)
        {
            // A menu or toolbar that has an entry is hidden with "0" rather than removed. Anything
            // else, such as an entry itself, goes to the base removal.
            return Show(obj, "0") || base.removeCuiObject(obj);
        }

        /// <summary>Sets whether the entry of a menu or toolbar this root lists is shown ("1") or not ("0"); false when it has none.</summary>
        private bool Show(CuiObject obj, string display)
        {
            // An object without a database, or of a kind this root does not list, finds no entry.
            WSEntry entry = Lists(obj) && obj.Database != null ? FindEntry(obj.Database.MenuGroupName, obj.UID) : null;
            if (entry == null)
                return false;
            entry.Display = display;
            // Marks the workspace modified only when an entry was actually changed.
            ChangeModifiedRev(true);
            return true;
        }
    }

    /// <summary>A menu or toolbar of a workspace: its group and UID, and whether it shows ("1") or not ("0").</summary>
    public abstract class WSEntry : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        protected WSEntry(Database db) : base(db) { }

        public string MenuGroup { get; set; }

        public string pUID { get; set; }

        public string Display { get; set; }

        public override object getData()
        {
            return Workspace.RefName(getRefObject());
        }
    }

    /// <summary>The menus of a workspace.</summary>
    public class WSPopRoot : WSEntryRoot
    {
        public WSPopRoot(Database db) : base(db) { }

        public WSPop getWSPopByPUID(string menuGroup, string uid)
        {
            return (WSPop)FindEntry(menuGroup, uid);
        }

        protected override bool Lists(CuiObject obj) => obj is PopMenu;

        internal override WSEntry NewEntry(string menuGroup, string uid, string display)
        {
            return new WSPop(null) { MenuGroup = menuGroup, pUID = uid, Display = display };
        }
    }

    public class WSPop : WSEntry
    {
        public WSPop(Database db) : base(db) { }

        internal override CuiObject getRefObject()
        {
            // The menu is looked up by UID in the database of the entry's group.
            return Workspace.Ref(this, MenuGroup, db => db.PopMenuRoot.GetPopMenuByUID(pUID));
        }
    }

    /// <summary>The toolbars of a workspace.</summary>
    public class WSToolBarRoot : WSEntryRoot
    {
        public WSToolBarRoot(Database db) : base(db) { }

        public WSToolBar getWSToolBarByPUID(string menuGroup, string uid)
        {
            return (WSToolBar)FindEntry(menuGroup, uid);
        }

        protected override bool Lists(CuiObject obj) => obj is Toolbar;

        internal override WSEntry NewEntry(string menuGroup, string uid, string display)
        {
            return new WSToolBar(null) { MenuGroup = menuGroup, pUID = uid, Display = display };
        }
    }

    public class WSToolBar : WSEntry
    {
        public WSToolBar(Database db) : base(db) { }

        public string ToolbarOrient { get; set; }

        public int xval { get; set; }

        public int yval { get; set; }

        public int rows { get; set; }

        internal override CuiObject getRefObject()
        {
            // The toolbar is looked up by UID in the database of the entry's group.
            return Workspace.Ref(this, MenuGroup, db => db.ToolbarRoot.Toolbars.FirstOrDefault(t => t.UID == pUID));
        }
    }

    /// <summary>The palettes of a workspace.</summary>
    public class WSESWRoot : CuiObject
    {
        public WSESWRoot(Database db) : base(db) { }
    }

    /// <summary>A palette of a workspace, by the command that opens it.</summary>
    public class WSESW : CuiObject, ICuiWSTreeNode
    {
        public WSESW(Database db) : base(db) { }

        public string CommandName { get; set; }

        public string Show { get; set; }
    }

    /// <summary>The ribbon tabs of a workspace.</summary>
    public class WSRibbonRoot : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        public WSRibbonRoot(Database db) : base(db) { }

        public CuiObjectContainer WSRibbonTabSourceReferences => Container("WSRibbonTabSourceReferences");

        public override bool IsContainer => true;

        protected override CuiObject InsertTarget
        {
            get { return WSRibbonTabSourceReferences; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is RibbonTabSource ? obj : null;
        }

        public override bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            if (!canInsertCuiObject(obj, false))
                return false;
            AddTabReference((RibbonTabSource)obj, true);
            // Runs after a successful add or re-show, since an existing reference may only have
            // been shown again.
            ChangeModifiedRev(true);
            return true;
        }

        /// <summary>Removes the reference to a tab (or a reference itself).</summary>
        public override bool removeCuiObject(CuiObject obj)
        {
            // A tab is mapped to its reference by id and group. Any other object is removed as
            // given.
            CuiObject reference = obj is RibbonTabSource ? WSRibbonTabSourceReferences.OfType<WSRibbonTabSourceReference>()
                .FirstOrDefault(r => r.TabId == obj.UID && obj.Database != null && Workspace.SameGroup(r.MenuGroup, obj.Database.MenuGroupName)) : obj;
            return base.removeCuiObject(reference);
        }

        /// <summary>Shows a tab and its panels in this workspace, unless it shows it already.</summary>
        internal void AddTabReference(RibbonTabSource tab, bool bShow)
        {
            string group = tab.Database != null ? tab.Database.MenuGroupName : null;
            WSRibbonTabSourceReference old = WSRibbonTabSourceReferences.OfType<WSRibbonTabSourceReference>().FirstOrDefault(r => r.TabId == tab.UID && Workspace.SameGroup(r.MenuGroup, group));
            // When a reference already exists, bShow true shows it again. bShow false leaves it as
            // it is, not hidden, and its panel references are not touched.
            if (old != null)
            {
                if (bShow)
                    old.Show = "true";
                return;
            }
            WSRibbonTabSourceReference reference = new WSRibbonTabSourceReference(null) { MenuGroup = group, TabId = tab.UID, Show = bShow ? "true" : "false" };
            // Panels are taken once, when the reference is made, and each gets the same Show as
            // the tab.
            foreach (RibbonPanelSourceReference panel in tab.RibbonPanelSourceReferences.OfType<RibbonPanelSourceReference>())
                reference.WSRibbonPanelSourceReferences.add(new WSRibbonPanelSourceReference(null) { PanelId = panel.PanelId, Show = bShow ? "true" : "false" });
            WSRibbonTabSourceReferences.add(reference);
        }
    }

    /// <summary>A tab of a workspace: its group and id, whether it shows, and its panels.</summary>
    public class WSRibbonTabSourceReference : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        public WSRibbonTabSourceReference(Database db) : base(db) { }

        public string MenuGroup { get; set; }

        public string TabId { get; set; }

        public string Show { get; set; } = "true";

        public CuiObjectContainer WSRibbonPanelSourceReferences => Container("WSRibbonPanelSourceReferences");

        /// <summary>The reference to the panel panelId, taking the index-th of them (counted from 0) when the tab holds it more than once.</summary>
        public WSRibbonPanelSourceReference getWSRPanelSourRefByPanelIdAndIndex(string panelId, int index)
        {
            // Several references can carry the same PanelId. For example, with a panel held twice,
            // index 1 gives the second and index 2 gives null. A negative index also gives null.
            List<WSRibbonPanelSourceReference> refs = WSRibbonPanelSourceReferences.OfType<WSRibbonPanelSourceReference>().Where(r => r.PanelId == panelId).ToList();
            return index >= 0 && index < refs.Count ? refs[index] : null;
        }

        public override object getData()
        {
            return Workspace.RefName(getRefObject());
        }

        internal override CuiObject getRefObject()
        {
            return Workspace.Ref(this, MenuGroup, db => db.RibbonRoot.GetTabSourceById(TabId, null));
        }

        /// <summary>A new reference (as the live ribbon's tabs come back) is to a tab of its own database.</summary>
        public override void init()
        {
            // With no database the group is null, and SameGroup then matches it to any group.
            MenuGroup = Database != null ? Database.MenuGroupName : null;
        }
    }

    /// <summary>A panel of a workspace tab, by its id ("group.uid").</summary>
    public class WSRibbonPanelSourceReference : CuiObject, ICuiWSTreeNode
    {
        public WSRibbonPanelSourceReference(Database db) : base(db) { }

        public string PanelId { get; set; }

        public string Show { get; set; } = "true";

        public eRibbonTabDisplay AttShow { get; set; }

        public override object getData()
        {
            return Workspace.RefName(getRefObject());
        }

        internal override CuiObject getRefObject()
        {
            // The group is the text before the last dot, so "A.B.C" gives "A.B". With no dot, or a
            // dot in first place, the group is null and the entry's own database is searched. The
            // full PanelId is still what is looked up.
            int dot = PanelId != null ? PanelId.LastIndexOf('.') : -1;
            return Workspace.Ref(this, dot > 0 ? PanelId.Substring(0, dot) : null, db => db.GetRibbonPanelSource(PanelId, null));
        }
    }

    /// <summary>The quick access toolbar a workspace shows.</summary>
    public class WSQuickAccessToolbarRoot : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        public WSQuickAccessToolbarRoot(Database db) : base(db) { }

        [XmlIgnore]
        public WSQuickAccessToolbarReference WSQuickAccessToolbarReference
        {
            // The setter keeps at most one reference, so the first is the only one.
            get { return SubElements.OfType<WSQuickAccessToolbarReference>().FirstOrDefault(); }
            set
            {
                // All references are removed before the new one is added, and null just clears
                // them. The workspace is marked modified even when nothing changed.
                foreach (WSQuickAccessToolbarReference old in SubElements.OfType<WSQuickAccessToolbarReference>().ToList())
                    RemoveSubElement(old);
                if (value != null)
                    AddSubElement(value);
                ChangeModifiedRev(true);
            }
        }
    }

    public class WSQuickAccessToolbarReference : CuiObject, ICuiTreeNode, ICuiWSTreeNode
    {
        public WSQuickAccessToolbarReference(Database db) : base(db) { }

        public override void init()
        {
            MenuGroup = Database != null ? Database.MenuGroupName : null;
        }

        public string MenuGroup { get; set; }

        public string ToolbarId { get; set; }

        public override object getData()
        {
            return Workspace.RefName(Workspace.Ref(this, MenuGroup, db => db.QuickAccessToolbarRoot.GetQuickAccessToolbarById(ToolbarId)));
        }
    }

    public class QuickAccessToolbarRoot : CuiObject, ICuiTreeNode
    {
        public QuickAccessToolbarRoot(Database db) : base(db) { }

        public IEnumerable<QuickAccessToolbar> QuickAccessToolbars => SubElements.OfType<QuickAccessToolbar>();

        public QuickAccessToolbar GetQuickAccessToolbarById(string uid)
        {
            return QuickAccessToolbars.FirstOrDefault(q => q.UID == uid);
        }

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is QuickAccessToolbar ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewQuickAccessToolbar", () => new QuickAccessToolbar(null) { PropName = "Quick Access Toolbar" }));
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    /// <summary>A quick access toolbar: its items, and the items the host shows now (ForDisplay).</summary>
    public class QuickAccessToolbar : CuiObject, ICuiTreeNode
    {
        public QuickAccessToolbar(Database db) : base(db) { }

        public string QuickAccessToolbarName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return QuickAccessToolbarName; }
            set { QuickAccessToolbarName = value; }
        }

        public CuiObjectContainer QuickAccessToolbarStandardItems => Container("QuickAccessToolbarStandardItems");

        public CuiObjectContainer QuickAccessToolbarStandardItemsForDisplay => Container("QuickAccessToolbarStandardItemsForDisplay");

        public CuiObject GetQuickAccessToolbarItemById(string uid)
        {
            // Only the standard items are searched, not the ForDisplay list.
            return QuickAccessToolbarStandardItems.SubElements.FirstOrDefault(i => i.UID == uid);
        }

        /// <summary>
        /// The tree lists the standard items only.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => QuickAccessToolbarStandardItems.SubElements.OfType<ICuiTreeNode>().ToList();

        public override bool IsContainer => true;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;

        public override bool IsSupportWSCustom => true;

        protected override CuiObject InsertTarget
        {
            get { return QuickAccessToolbarStandardItems; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            // Standard items, command buttons and separators are taken as they are.
            if (obj is QuickAccessToolbarStandardItem || obj is RibbonCommandButton || obj is RibbonSeparator)
                return obj;
            MenuMacro macro = obj as MenuMacro;
            // A macro is wrapped in a new command button that shows its command name and points to
            // it by UID. Anything else is refused.
            return macro != null ? new RibbonCommandButton(null) { Text = macro.PropCommandName, MenuMacroID = macro.UID } : null;
        }
    }

    /// <summary>A built-in item of the quick access toolbar (Undo, Redo, Save, Open, New, Workspace...), by its id.</summary>
    public class QuickAccessToolbarStandardItem : CuiObject, ICuiTreeNode
    {
        public QuickAccessToolbarStandardItem(Database db) : base(db) { }
    }
}
