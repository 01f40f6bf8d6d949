/*
 * Models a ribbon as a tree of CUI objects: a root with a tab collection and a panel collection,
 * tabs that refer to panels by id, and panels whose rows hold items and sub-panels. Each type's
 * Accept decides what may be placed inside it and converts some objects on the way in. A panel
 * placed on a tab becomes a RibbonPanelSourceReference, and a MenuMacro placed on a row or split
 * button becomes a RibbonCommandButton. Panel references and command macros are resolved through
 * the Database by stored ids. Items, rows and sub-panels find their panel by walking up Parent
 * links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;

namespace ZcUd
{
    /// <summary>An element that lives inside a ribbon panel source, and knows that panel.</summary>
    public interface ICuiRibbonPanelSourceChildren
    {
        /// <summary>
        /// The nearest RibbonPanelSource above the element. Every implementer in this file gets it
        /// from RibbonRow.RibbonPanelOf, so it is null when no panel is above.
        /// </summary>
        RibbonPanelSource RibbonPanelSource { get; }
    }

    /// <summary>The ribbon of a file: its tabs and its panels.</summary>
    public class RibbonRoot : CuiObject, ICuiTreeNode
    {
        public RibbonRoot(Database db) : base(db) { }

        public RibbonTabSourceCollection RibbonTabSourceCollection => Child<RibbonTabSourceCollection>();

        public RibbonPanelSourceCollection RibbonPanelSourceCollection => Child<RibbonPanelSourceCollection>();

        /// <summary>A tab by its UID; tag, when given, is the live tab built from it.</summary>
        public RibbonTabSource GetTabSourceById(string id, object tag)
        {
            IEnumerable<RibbonTabSource> tabs = RibbonTabSourceCollection.OfType<RibbonTabSource>();
            // Object == compares references, so a tag matches only a tab whose getTag returns that
            // very instance. When tag is null, or no tab carries it, the first tab whose UID
            // equals id is returned instead. The result is null if neither lookup finds a tab.
            return (tag != null ? tabs.FirstOrDefault(t => t.getTag() == tag) : null) ?? tabs.FirstOrDefault(t => t.UID == id);
        }

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            // A new list is built on each read, tabs first and panels second; adding to it does
            // not change the root.
            get { return new List<ICuiTreeNode> { RibbonTabSourceCollection, RibbonPanelSourceCollection }; }
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    public class RibbonTabSourceCollection : CuiObjectContainer, ICuiTreeNode
    {
        public RibbonTabSourceCollection(Database db) : base(db) { }

        protected override CuiObject Accept(CuiObject obj)
        {
            // Only tab sources are taken, as is; anything else gives null.
            return obj is RibbonTabSource ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            // The new tab starts with no database and with "Tab" as both its shown text and its
            // name.
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewTab", () => new RibbonTabSource(null) { Text = "Tab", NameEx = "Tab" }));
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    public class RibbonPanelSourceCollection : CuiObjectContainer, ICuiTreeNode
    {
        public RibbonPanelSourceCollection(Database db) : base(db) { }

        protected override CuiObject Accept(CuiObject obj)
        {
            // Only panel sources are taken; a panel reference or item gives null here.
            return obj is RibbonPanelSource ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewPanel", () => NewPanel()));
        }

        private static RibbonPanelSource NewPanel()
        {
            // The panel starts with one empty row, because a panel's Accept takes rows but not
            // items, and items can only go into a row.
            RibbonPanelSource panel = new RibbonPanelSource(null) { Text = "Panel", NameEx = "Panel" };
            panel.AddSubElement(new RibbonRow(null));
            return panel;
        }
    }

    /// <summary>What tabs and panels share: texts and flags.</summary>
    public class RibbonSourceCuiObject : CuiObject, ICuiTreeNode
    {
        public RibbonSourceCuiObject(Database db) : base(db) { }

        public string Text { get; set; }

        public string KeyTip { get; set; }

        public string DescriptionEx { get; set; }

        public string NameEx { get; set; }

        /// <summary>The Tag of the live tab, panel or item; never written.</summary>
        public object TagEx { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        public bool IsActive { get; set; }

        public bool IsContextualTab { get; set; }

        public bool IsMergedContextualTab { get; set; }

        public bool IsPanelEnabled { get; set; } = true;

        [XmlIgnore]
        public override string PropName
        {
            // PropName reads and writes NameEx, not Text, so renaming through it leaves the shown
            // text (AttDisplayText) unchanged.
            get { return NameEx; }
            set { NameEx = value; }
        }

        /// <summary>The text shown on the ribbon.</summary>
        [XmlIgnore]
        public string AttDisplayText
        {
            get { return Text; }
            set { Text = value; }
        }

        public override bool IsContainer => true;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;
    }

    public class RibbonTabSource : RibbonSourceCuiObject
    {
        public RibbonTabSource(Database db) : base(db) { }

        public CuiObjectContainer RibbonPanelSourceReferences => Container("RibbonPanelSourceReferences");

        /// <summary>Which of the references to panelId (counted from 0) the reference uid is.</summary>
        public int FindPanelIdIndexFromZero(string uid, string panelId)
        {
            int index = 0;
            foreach (RibbonPanelSourceReference reference in RibbonPanelSourceReferences.OfType<RibbonPanelSourceReference>())
            {
                if (reference.UID == uid)
                    return index;
                if (reference.PanelId == panelId)
                    index++;
            }
            return -1;
        }

        public override bool IsSupportWSCustom => true;

        /// <summary>
        /// Objects inserted into a tab go to its panel references container, not to the tab itself.
        /// </summary>
        protected override CuiObject InsertTarget
        {
            get { return RibbonPanelSourceReferences; }
        }

        /// <summary>A panel dropped on a tab becomes a reference to it.</summary>
        protected override CuiObject Accept(CuiObject obj)
        {
            // A reference that arrives is kept as it is; only a real panel is wrapped.
            if (obj is RibbonPanelSourceReference)
                return obj;
            RibbonPanelSource panel = obj as RibbonPanelSource;
            if (panel == null)
                return null;
            string group = panel.Database != null ? panel.Database.MenuGroupName : null;
            // The id is "group.uid" when the panel's database has a menu group name, and the bare
            // UID otherwise. Example: group "Main" and UID "P1" give "Main.P1"; with no database,
            // or an empty group, the id is "P1".
            return new RibbonPanelSourceReference(null) { PanelId = string.IsNullOrEmpty(group) ? panel.UID : group + "." + panel.UID };
        }
    }

    /// <summary>A panel of a tab, by its id ("group.uid").</summary>
    public class RibbonPanelSourceReference : CuiObject, ICuiTreeNode, ICuiPanelPreview
    {
        public RibbonPanelSourceReference(Database db) : base(db) { }

        public string PanelId { get; set; }

        public RibbonPanelSource getRefPanel()
        {
            // The panel is looked up on each call, with null as the tag. The result is null
            // without a database or when no panel matches PanelId.
            return Database != null ? Database.GetRibbonPanelSource(PanelId, null) : null;
        }

        internal override CuiObject getRefObject()
        {
            return getRefPanel();
        }

        public override object getData()
        {
            RibbonPanelSource panel = getRefPanel();
            // Shows the panel's name when the reference resolves; otherwise it shows the raw
            // PanelId, so an unresolved reference is still visible.
            return panel != null ? panel.PropName : PanelId;
        }
    }

    public class RibbonPanelSource : RibbonSourceCuiObject, ICuiPanelPreview
    {
        public RibbonPanelSource(Database db) : base(db) { }

        /// <summary>The live dialog launcher of the panel; never written.</summary>
        [XmlIgnore]
        public object DialogLauncherExternal { get; set; }

        /// <summary>
        /// The first launcher among the panel's sub-elements, or null when there is none.
        /// </summary>
        public DialogBoxLauncher DialogBoxLauncher => SubElements.OfType<DialogBoxLauncher>().FirstOrDefault();

        /// <summary>The rows of the panel (and its panel break and dialog launcher); what is added to it goes into the panel.</summary>
        public CuiObjectContainer RibbonPanelSourceSubElements => CuiObjectContainer.ViewOf(this);

        public List<CuiObject> Children => SubElements;

        protected override CuiObject Accept(CuiObject obj)
        {
            // A panel takes only rows, panel breaks and dialog launchers. Items must go into one
            // of its rows.
            if (obj is RibbonRow || obj is RibbonPanelBreak || obj is DialogBoxLauncher)
                return obj;
            return null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewRow", () => new RibbonRow(null)));
            commands.Add(new NewSubPanelMenuCmd(this));
            commands.Add(new NewFoldPanelMenuCmd(this));
            // The panel's own commands come before the commands the base adds.
            base.getMenuCommands(commands);
        }
    }

    /// <summary>A row of a panel, sub-panel or fold panel, holding the panel's items.</summary>
    public class RibbonRow : CuiObject, ICuiTreeNode, ICuiRibbonPanelSourceChildren, ICuiPanelPreview
    {
        public RibbonRow(Database db) : base(db) { }

        [XmlIgnore]
        public CuiObjectContainer RibbonRowSubElements => CuiObjectContainer.ViewOf(this);

        public RibbonPanelSource RibbonPanelSource => RibbonPanelOf(this);

        /// <summary>
        /// The search starts at the parent, so obj itself never counts as its own panel. Example:
        /// for an item whose parent is a row whose parent is a panel, the row is skipped and the
        /// panel is returned. The result is null when no panel is above, and the cast leaves that
        /// null as it is.
        /// </summary>
        internal static RibbonPanelSource RibbonPanelOf(CuiObject obj)
        {
            CuiObject p = obj.Parent;
            while (p != null && !(p is RibbonPanelSource))
                p = p.Parent;
            return (RibbonPanelSource)p;
        }

        public override object getData()
        {
            // A fixed label, since a row has no name of its own.
            return "Row";
        }

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            // Any item, including sub-panels and fold panels, is kept as is.
            if (obj is ItemCuiObject || obj is RibbonRowPanel)
                return obj;
            MenuMacro macro = obj as MenuMacro;
            // A macro becomes a new small, texted command button. Its text is the macro's command
            // name and it points at the macro by UID. It has no database yet.
            return macro != null ? new RibbonCommandButton(null) { Text = macro.PropCommandName, MenuMacroID = macro.UID, ButtonStyle = "SmallWithText" } : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            // New separators default to the Line style.
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewSeparator", () => new RibbonSeparator(null) { SeparatorStyle = "Line" }));
            commands.Add(new NewSubPanelMenuCmd(this));
            commands.Add(new NewFoldPanelMenuCmd(this));
            base.getMenuCommands(commands);
        }
    }

    /// <summary>A sub-panel: rows inside a row.</summary>
    public class RibbonRowPanel : ItemCuiObject, ICuiTreeNode, ICuiRibbonPanelSourceChildren
    {
        public RibbonRowPanel(Database db) : base(db) { }

        /// <summary>
        /// Only the row children; a sub-panel source among the sub-elements is skipped.
        /// </summary>
        public IEnumerable<RibbonRow> RibbonRows => SubElements.OfType<RibbonRow>();

        /// <summary>The sub-panel source it shows, when it shows one.</summary>
        [XmlIgnore]
        public RibbonSubPanelSource Source
        {
            get { return SubElements.OfType<RibbonSubPanelSource>().FirstOrDefault(); }
            set
            {
                // The old source is removed before the new one is added, so this setter keeps at
                // most one source; setting null only removes the current one.
                RibbonSubPanelSource old = Source;
                if (old != null)
                    RemoveSubElement(old);
                if (value != null)
                    AddSubElement(value);
            }
        }

        public string ResizeStyle { get; set; }

        public string ResizePriority { get; set; }

        public string TopJustify { get; set; }

        /// <summary>
        /// The walk starts at this sub-panel's parent row, so it finds the panel that holds that
        /// row.
        /// </summary>
        public RibbonPanelSource RibbonPanelSource => RibbonRow.RibbonPanelOf(this);

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            // A sub-panel takes only rows, so items must go into one of its rows.
            return obj is RibbonRow ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewRow", () => new RibbonRow(null)));
            base.getMenuCommands(commands);
        }
    }

    /// <summary>A fold panel: a sub-panel that folds into a drop-down as the ribbon shrinks.</summary>
    public class RibbonFoldPanel : RibbonRowPanel
    {
        public RibbonFoldPanel(Database db) : base(db) { }

        public string DefaultSize { get; set; }

        public string MinSize { get; set; }

        public string MaxSize { get; set; }

        [XmlIgnore]
        public CuiObjectContainer RibboFoldPanelSubElements => CuiObjectContainer.ViewOf(this);

        protected override CuiObject Accept(CuiObject obj)
        {
            // Unlike a plain sub-panel, a fold panel also takes items directly, and because
            // RibbonRowPanel is an item, that includes nested sub-panels and fold panels.
            return obj is RibbonRow || obj is ItemCuiObject ? obj : null;
        }
    }

    public class RibbonSubPanelSource : CuiObject, ICuiTreeNode
    {
        public RibbonSubPanelSource(Database db) : base(db) { }

        public string DescriptionEx { get; set; }

        public string NameEx { get; set; }

        /// <summary>The Tag of the live tab, panel or item; never written.</summary>
        public object TagEx { get; set; }

        /// <summary>
        /// The sub-elements are held in a named container, not directly on the object.
        /// </summary>
        public CuiObjectContainer RibbonSubPanelSourceSubElements => Container("RibbonSubPanelSourceSubElements");
    }

    /// <summary>The break between the always-shown part of a panel and its slide-out part.</summary>
    public class RibbonPanelBreak : CuiObject, ICuiTreeNode
    {
        public RibbonPanelBreak(Database db) : base(db) { }
    }

    /// <summary>The command the small arrow at the bottom of a panel runs.</summary>
    public class DialogBoxLauncher : CommandCallerCuiObject, ICuiMacroUser
    {
        public DialogBoxLauncher(Database db) : base(db) { }

        /// <summary>Runs macro, and is named after it as the items that call a command are.</summary>
        protected override void SetCommand(CuiObject macro)
        {
            // macro must not be null. Its UID becomes the launcher's CommandID, which MacroId then
            // reports.
            CommandID = macro.UID;
            PropName = macro.PropName;
        }

        public string CommandID { get; set; }

        public string CommandType { get; set; }

        string ICuiMacroUser.MacroId
        {
            // The launcher's macro link is its CommandID; it has no MenuMacroID.
            get { return CommandID; }
        }
    }

    /// <summary>What every item of a panel holds, as the live ribbon item shows it.</summary>
    public class ItemCuiObject : CuiObject, ICuiTreeNode, ICuiRibbonPanelSourceChildren, ICuiPanelPreview
    {
        public ItemCuiObject(Database db) : base(db) { }

        public string Text { get; set; }

        public string NameEx { get; set; }

        public string DescriptionEx { get; set; }

        public string GroupNameEx { get; set; }

        public string KeyTip { get; set; }

        /// <summary>The Tag of the live tab, panel or item; never written.</summary>
        public object TagEx { get; set; }

        public bool ShowText { get; set; } = true;

        public bool ShowImage { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        public bool IsVisible { get; set; } = true;

        public bool IsToolTipEnabled { get; set; } = true;

        /// <summary>0 small, 1 large.</summary>
        public int Size { get; set; }

        /// <summary>The images of the live item; never written (the file holds image names).</summary>
        [XmlIgnore]
        public ImageSource ImageEx
        {
            // The cast holds because the setter only stores ImageSource values, or null.
            get { return (ImageSource)mImage; }
            set { mImage = value; }
        }

        [XmlIgnore]
        public ImageSource LargeImageEx
        {
            get { return (ImageSource)mLargeImage; }
            set { mLargeImage = value; }
        }

        // kept as object, so that the class loads where WPF is absent
        private object mImage;
        private object mLargeImage;

        [XmlIgnore]
        public override string PropName
        {
            // Unlike a tab or panel, an item's PropName is its shown Text, so renaming an item
            // changes what the ribbon shows.
            get { return Text; }
            set { Text = value; }
        }

        public RibbonPanelSource RibbonPanelSource => RibbonRow.RibbonPanelOf(this);

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;
    }

    public class CommandItemCuiObject : ItemCuiObject
    {
        public CommandItemCuiObject(Database db) : base(db) { }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// Live values, not part of the item's stored fields.
        /// </summary>
        [XmlIgnore]
        public object CommandHandler { get; set; }

        [XmlIgnore]
        public object CommandParameter { get; set; }
    }

    public class RibbonButton : CommandItemCuiObject
    {
        public RibbonButton(Database db) : base(db) { }

        /// <summary>LargeWithText, LargeWithHorizontalText, SmallWithText, SmallWithoutText, LargeWithoutText.</summary>
        public string ButtonStyle { get; set; }

        /// <summary>0 horizontal, 1 vertical.</summary>
        public int Orientation { get; set; }
    }

    /// <summary>A button that runs a command.</summary>
    public class RibbonCommandButton : RibbonButton, ICuiCommand, ICuiMacroUser
    {
        public RibbonCommandButton(Database db) : base(db) { }

        public string MenuMacroID { get; set; }

        public string Macro { get; set; }

        public bool CheckState { get; set; }

        private MenuMacro MenuMacro
        {
            // Looked up again on each access with GetMenuMarco. It is null without a database or
            // when no macro has MenuMacroID.
            get { return Database != null ? Database.GetMenuMarco(MenuMacroID) : null; }
        }

        [XmlIgnore, CuiDisplayName("ZcUd_PropSmallImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string PropSmallImage
        {
            // Reads and writes the macro's small image name through CmdSmallImage, so the button
            // itself stores no image.
            get { return CmdSmallImage; }
            set { CmdSmallImage = value; }
        }

        [XmlIgnore, CuiDisplayName("ZcUd_PropLargeImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string PropLargeImage
        {
            // Same as PropSmallImage, for the large image.
            get { return CmdBigImage; }
            set { CmdBigImage = value; }
        }

        string ICuiMacroUser.MacroId
        {
            get { return MenuMacroID; }
        }

        [XmlIgnore]
        public string CommandLocalName
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// The same value as MenuMacroID.
        /// </summary>
        public string CommandMenuMacroID => MenuMacroID;

        /// <summary>
        /// The menu group of the button's database, or null without a database.
        /// </summary>
        public string CommandSource => Database != null ? Database.MenuGroupName : null;

        [XmlIgnore]
        public string CmdSmallImage
        {
            get { return MenuMacro != null ? MenuMacro.CmdSmallImage : null; }
            // The image belongs to the macro; when the macro does not resolve, the value is
            // dropped without error.
            set { if (MenuMacro != null) MenuMacro.CmdSmallImage = value; }
        }

        [XmlIgnore]
        public string CmdBigImage
        {
            get { return MenuMacro != null ? MenuMacro.CmdBigImage : null; }
            set { if (MenuMacro != null) MenuMacro.CmdBigImage = value; }
        }

        /// <summary>
        /// A command button is never a separator in the command list.
        /// </summary>
        public bool CmdIsSeparator => false;
    }

    public class RibbonToggleButton : RibbonButton, ICuiMacroUser
    {
        public RibbonToggleButton(Database db) : base(db) { }

        public bool CheckState { get; set; }

        public bool IsThreeState { get; set; }

        public string MenuMacroID { get; set; }

        /// <summary>
        /// Exposes MenuMacroID as the macro link, as RibbonCommandButton does.
        /// </summary>
        string ICuiMacroUser.MacroId
        {
            get { return MenuMacroID; }
        }
    }

    /// <summary>A button with a drop-down list of buttons.</summary>
    public class RibbonSplitButton : RibbonButton
    {
        public RibbonSplitButton(Database db) : base(db) { }

        /// <summary>SplitFollow, SplitNoFollow, SplitFollowStaticText, DropDownFollow...</summary>
        public string Behavior { get; set; }

        /// <summary>Icon or IconText.</summary>
        public string ListStyle { get; set; }

        public int ListStyleEx { get; set; }

        public int ListImageSize { get; set; }

        public int SynchronizeOption { get; set; }

        public bool IsSplit { get; set; } = true;

        public bool IsGrouping { get; set; }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public bool AllowOrientation { get; set; }

        /// <summary>The item shown on the button.</summary>
        [XmlIgnore]
        public CuiObject Current { get; set; }

        public CuiObjectContainer RibboSplitButtonSubElements => Container("RibboSplitButtonSubElements");

        /// <summary>
        /// Built anew on each read from the split-button container, keeping only children that are
        /// tree nodes.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => RibboSplitButtonSubElements.SubElements.OfType<ICuiTreeNode>().ToList();

        public override bool IsContainer => true;

        protected override CuiObject InsertTarget
        {
            // Inserted objects go to the drop-down container, not to the button itself.
            get { return RibboSplitButtonSubElements; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            // Any button is kept, and since a split button is a button, another split button is
            // taken too.
            if (obj is RibbonButton || obj is RibbonSeparator)
                return obj;
            MenuMacro macro = obj as MenuMacro;
            // A macro becomes a small, texted command button, as it does in a row.
            return macro != null ? new RibbonCommandButton(null) { Text = macro.PropCommandName, MenuMacroID = macro.UID, ButtonStyle = "SmallWithText" } : null;
        }
    }

    public class RibbonDataBoundDropDown : RibbonSplitButton
    {
        public RibbonDataBoundDropDown(Database db) : base(db) { }
    }

    public class RibbonSeparator : ItemCuiObject
    {
        public RibbonSeparator(Database db) : base(db) { }

        /// <summary>Line, Spacer or Invisible.</summary>
        public string SeparatorStyle { get; set; }

        public override object getData()
        {
            // A fixed label, since separators have no text.
            return "<Separator>";
        }
    }

    /// <summary>A control of the ribbon (layer list, colour list, slider...), by its id.</summary>
    public class RibbonControl : ItemCuiObject, ICuiControl
    {
        public RibbonControl(Database db) : base(db) { }

        public int MinWidth { get; set; }

        public int MaxWidth { get; set; }

        public string SmallImage { get; set; }

        public string LargeImage { get; set; }

        /// <summary>
        /// The control's name, its name in the command list, and its data (getData) are all its Id.
        /// </summary>
        public string ControlName => Id;

        /// <summary>The name the command list shows.</summary>
        public string CommandLocalName => Id;

        /// <summary>
        /// A fixed type name for every ribbon control, gallery controls included.
        /// </summary>
        public string ControlType => "RibbonControl";

        public override object getData()
        {
            return Id;
        }
    }

    public class RibbonGalleryControl : RibbonControl
    {
        public RibbonGalleryControl(Database db) : base(db) { }

        public string DisplayMode { get; set; }
    }

    public class RibbonList : ItemCuiObject
    {
        public RibbonList(Database db) : base(db) { }

        [XmlIgnore]
        public object Current { get; set; }

        public bool IsGrouping { get; set; }

        public double DropDownWidth { get; set; }

        public double MaxDropDownHeight { get; set; }

        /// <summary>
        /// The list entries are held in a named container, apart from the menu items a combo adds.
        /// </summary>
        public CuiObjectContainer Items => Container("Items");
    }

    public class RibbonCombo : RibbonList
    {
        public RibbonCombo(Database db) : base(db) { }

        public bool IsEditable { get; set; }

        public string EditableTex { get; set; }

        /// <summary>
        /// A second named container, separate from Items.
        /// </summary>
        public CuiObjectContainer MenuItems => Container("MenuItems");
    }

    /// <summary>The contextual tab states of the ribbon.</summary>
    public class RibbonTabSelectors : CuiObject, ICuiTreeNode
    {
        public RibbonTabSelectors(Database db) : base(db) { }
    }

    public class RibbonTabSelector : CuiObject, ICuiTreeNode
    {
        public RibbonTabSelector(Database db) : base(db) { }
    }
}
