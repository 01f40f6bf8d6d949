using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZcUd
{
    /// <summary>A name as a file holds it: AbcText is the text shown, Value the same text.</summary>
    public class Name : CuiObject
    {
        public Name(Database db) : base(db) { }

        public string AbcText { get; set; }

        [XmlIgnore]
        public string Value
        {
            // Value and AbcText share one store, and Value is ignored by XML so the text is
            // written once.
            get { return AbcText; }
            set { AbcText = value; }
        }
    }

    /// <summary>An alias of a menu (POP1, ...).</summary>
    public class Alias : CuiObject
    {
        public Alias(Database db) : base(db) { }

        public string Value { get; set; }
    }

    #region Menus
    public class PopMenuRoot : CuiObject, ICuiTreeNode
    {
        public PopMenuRoot(Database db) : base(db) { }

        public IEnumerable<PopMenu> PopMenus => SubElements.OfType<PopMenu>();

        public PopMenu GetPopMenuByUID(string uid)
        {
            // This returns the first menu with the UID, or null.
            return PopMenus.FirstOrDefault(p => p.UID == uid);
        }

        /// <summary>Shortcut menus (those with an alias such as GRIPS or CMDEFAULT) and the menus of the menu bar.</summary>
        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is PopMenu ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewMenu", () => NewMenu()));
        }

        /// <summary>A new top-level menu, with the next free alias POPn.</summary>
        private PopMenu NewMenu()
        {
            PopMenu menu = new PopMenu(null) { PropName = "Menu" };
            int n = 1;
            // n is read fresh on each test, so the first unused number is taken: with POP1 and
            // POP3 in use the new menu gets POP2. Aliases compare with case.
            while (PopMenus.Any(m => m.Aliass.OfType<Alias>().Any(a => a.Value == "POP" + n)))
                n++;
            menu.Aliass.add(new Alias(null) { Value = "POP" + n });
            return menu;
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    /// <summary>The menus that show when no drawing is open.</summary>
    public class PopMenuRoot_Documentless : PopMenuRoot
    {
        public PopMenuRoot_Documentless(Database db) : base(db) { }
    }

    public class PopMenu : CuiObject, ICuiTreeNode
    {
        public PopMenu(Database db) : base(db) { }

        public Name PopMenuName => Child<Name>();

        [XmlIgnore]
        public override string PropName
        {
            get { return PopMenuName.AbcText; }
            set { PopMenuName.AbcText = value; }
        }

        public string MGroupName => Database != null ? Database.MenuGroupName : null;

        public bool IsAcceleratorMenu { get; set; }

        public bool IsDocLessPopMenu { get; set; }

        public override bool IsContainer => true;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;

        public override bool IsSupportWSCustom => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            // A menu dropped on another becomes a reference to it, never a copy. A menu dropped on
            // itself is refused.
            if (obj is PopMenuItem || obj is PopMenuRef)
                return obj;
            if (obj is PopMenu && obj != this)
                return new PopMenuRef(null) { pUID = obj.UID };
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
                // A dropped command becomes an item named after the command and pointing at its
                // UID.
                PopMenuItem item = new PopMenuItem(null) { PropName = macro.PropCommandName };
                item.MenuItem.MacroRef.MenuMacroID = macro.UID;
                return item;
            }
            return null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewSubMenu", () => new PopMenuRef(null) { pUID = NewSubMenu().UID }));
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewSeparator", () => new PopMenuItem(null) { IsSeparator = true }));
            base.getMenuCommands(commands);
        }

        private PopMenu NewSubMenu()
        {
            // A sub menu is itself a top-level menu of the root, and the parent holds only a
            // reference to it.
            PopMenu sub = new PopMenu(null) { PropName = "Menu" };
            (Parent as PopMenuRoot ?? Database.PopMenuRoot).AddSubElement(sub);
            return sub;
        }
    }

    /// <summary>An item that calls a command through its MenuItem (a menu item, a toolbar button), or a separator.</summary>
    public class MacroItemCuiObject : CuiObject, ICuiTreeNode, ICuiCommand
    {
        public MacroItemCuiObject(Database db) : base(db) { }

        public MenuItem MenuItem => Child<MenuItem>();

        /// <summary>
        /// This is null when the reference doesn't resolve; the image getters then give null and
        /// the setters do nothing.
        /// </summary>
        private MenuMacro Macro => MenuItem.MacroRef.getMenuMacro();

        public override object getData()
        {
            // A separator shows as "--".
            return CmdIsSeparator ? "--" : PropName;
        }

        public override bool IsSupportCopyCmd => !CmdIsSeparator;

        public override bool IsSupportRenameCmd => !CmdIsSeparator;

        [XmlIgnore]
        public string CommandLocalName
        {
            get { return PropName; }
            set { PropName = value; }
        }

        public string CommandMenuMacroID => MenuItem.MacroRef.MenuMacroID;

        public string CommandSource => Database != null ? Database.MenuGroupName : null;

        [XmlIgnore]
        public string CmdSmallImage
        {
            get { return Macro != null ? Macro.CmdSmallImage : null; }
            set { if (Macro != null) Macro.CmdSmallImage = value; }
        }

        [XmlIgnore]
        public string CmdBigImage
        {
            get { return Macro != null ? Macro.CmdBigImage : null; }
            set { if (Macro != null) Macro.CmdBigImage = value; }
        }

        public virtual bool CmdIsSeparator => false;
    }

    public class PopMenuItem : MacroItemCuiObject
    {
        public PopMenuItem(Database db) : base(db) { }

        public bool IsSeparator { get; set; }

        public bool IsDocLessPopMenuItem { get; set; }

        public override bool CmdIsSeparator => IsSeparator;
    }

    /// <summary>A sub menu: a reference to another menu of the same root, by UID.</summary>
    public class PopMenuRef : CuiObject, ICuiTreeNode
    {
        public PopMenuRef(Database db) : base(db) { }

        public string pUID { get; set; }

        public PopMenu getRefPopMenu()
        {
            // A reference sits in a menu that sits in a root, so it resolves within its own root,
            // e.g. the documentless one. Otherwise the database's PopMenuRoot is used.
            PopMenuRoot root = Parent != null ? Parent.Parent as PopMenuRoot : null;
            return Database != null ? (root ?? Database.PopMenuRoot).GetPopMenuByUID(pUID) : null;
        }

        internal override CuiObject getRefObject()
        {
            return getRefPopMenu();
        }

        [XmlIgnore]
        public override string PropName
        {
            // Renaming a reference renames the menu itself, and with it every other reference to
            // that menu.
            get { PopMenu menu = getRefPopMenu(); return menu != null ? menu.PropName : null; }
            set { PopMenu menu = getRefPopMenu(); if (menu != null) menu.PropName = value; }
        }

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            // The tree shows the referenced menu's items; it shows nothing when the menu is gone.
            get { PopMenu menu = getRefPopMenu(); return menu != null ? menu.SubNodeList : new List<ICuiTreeNode>(); }
        }

        public override bool IsContainer => true;

        public override bool IsSupportRenameCmd => true;

        /// <summary>
        /// Items put on a reference land in the menu it points to.
        /// </summary>
        protected override CuiObject InsertTarget
        {
            get { return getRefPopMenu(); }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            PopMenu menu = getRefPopMenu();
            return menu != null && menu.canInsertCuiObject(obj, true) ? obj : null;
        }

        public override bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            PopMenu menu = getRefPopMenu();
            return menu != null && menu.insertCuiObject(target, obj, bClone, bInsertBefore, op);
        }
    }
    #endregion

    #region Toolbars
    public class ToolbarRoot : CuiObject, ICuiTreeNode
    {
        public ToolbarRoot(Database db) : base(db) { }

        public IEnumerable<Toolbar> Toolbars => SubElements.OfType<Toolbar>();

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is Toolbar ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewToolbar", () => new Toolbar(null) { PropName = "Toolbar" }));
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        public override bool IsSupportWSCustom => true;
    }

    public class Toolbar : CuiObject, ICuiTreeNode, ICuiToolBarPreview
    {
        public Toolbar(Database db) : base(db) { }

        public string ToolbarName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return ToolbarName; }
            set { ToolbarName = value; }
        }

        public string ToolbarOrient { get; set; }

        public string ToolbarVisible { get; set; }

        public string MGroupName => Database != null ? Database.MenuGroupName : null;

        public override bool IsContainer => true;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;

        public override bool IsSupportWSCustom => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            if (obj is ToolbarButton || obj is ToolbarControl)
                return obj;
            if (obj is ToolbarFlyout)
                return obj.Parent == this || ((ToolbarFlyout)obj).ToolbarId != UID ? obj : null;
            // A dropped toolbar becomes a flyout that opens it and takes its name.
            if (obj is Toolbar && obj != this)
                return new ToolbarFlyout(null) { ToolbarId = obj.UID, PropName = obj.PropName };
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
                ToolbarButton btn = new ToolbarButton(null) { PropName = macro.PropCommandName };
                btn.MenuItem.MacroRef.MenuMacroID = macro.UID;
                return btn;
            }
            return null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewFlyout", () => new ToolbarFlyout(null) { PropName = "Flyout" }));
            // The separator flag is the string "true", not a bool.
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewSeparator", () => new ToolbarButton(null) { IsSeparator = "true" }));
            base.getMenuCommands(commands);
        }
    }

    /// <summary>A toolbar button: the command it calls, or a separator ("true").</summary>
    public class ToolbarButton : MacroItemCuiObject, ICuiToolBarPreview
    {
        public ToolbarButton(Database db) : base(db) { }

        public string IsSeparator { get; set; }

        /// <summary>The small image of the command the button calls.</summary>
        [XmlIgnore, CuiDisplayName("ZcUd_PropSmallImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string PropSmallImage
        {
            get { return CmdSmallImage; }
            set { CmdSmallImage = value; }
        }

        /// <summary>
        /// Any case of "true" marks a separator; null or any other text does not.
        /// </summary>
        public override bool CmdIsSeparator => string.Equals(IsSeparator, "true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A flyout: a button that opens another toolbar.</summary>
    public class ToolbarFlyout : CuiObject, ICuiTreeNode, ICuiToolBarPreview
    {
        public ToolbarFlyout(Database db) : base(db) { }

        public string ToolbarId { get; set; }

        public string PropSmallImage { get; set; }

        public Toolbar getRefToolbar()
        {
            // The target is looked up by UID in the database's toolbars; null with no database or
            // no match.
            return Database != null ? Database.ToolbarRoot.Toolbars.FirstOrDefault(t => t.UID == ToolbarId) : null;
        }

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;
    }

    /// <summary>A control on a toolbar (layer list, colour list...), by its name.</summary>
    public class ToolbarControl : CuiObject, ICuiTreeNode, ICuiControl, ICuiToolBarPreview
    {
        public ToolbarControl(Database db) : base(db) { }

        [CuiDisplayName("ZcUd_PropControl_DisplayName")]
        public string Control { get; set; }

        public override object getData()
        {
            return Control;
        }

        public string ControlName => Control;

        /// <summary>The name the command list shows.</summary>
        public string CommandLocalName => Control;

        public string ControlType => "ToolbarControl";
    }

    /// <summary>A toolbar control as the command list offers it.</summary>
    public class CuiToolBarControl : ToolbarControl
    {
        public CuiToolBarControl(Database db) : base(db) { }
    }
    #endregion

    #region Keys, mouse buttons, double click actions, LISP files
    public enum eAcceleratorType
    {
        None = 0,
        ShortCut,
        Macro,
    }

    public enum eAcceleratorStatus
    {
        None = 0,
        Ok,
        Unique,
        Repeat,
        eActive,
        eNotActive,
        eNotSigned,
    }

    public interface ICuiAcceleratorCollection
    {
        List<ICuiAccelerator> AccelerateKeys { get; }

        eAcceleratorType TypeProp { get; }
    }

    /// <summary>A shortcut key or temporary override, as the keys list shows it.</summary>
    public interface ICuiAccelerator
    {
        eAcceleratorType TypeProp { get; }

        string MainKeyProp { get; }

        string NameProp { get; }

        string SourceProp { get; }

        eAcceleratorStatus StatusProp { get; set; }

        ICuiAcceleratorCollection ParentObject { get; }
    }

    /// <summary>The keys of a file: shortcut keys and temporary overrides.</summary>
    public class AcceleratorRoot : CuiObject, ICuiTreeNode, ICuiAcceleratorCollection
    {
        public AcceleratorRoot(Database db) : base(db) { }

        /// <summary>
        /// Each call builds a new list, so adding to it doesn't reach the root.
        /// </summary>
        public List<ICuiAccelerator> AccelerateKeys => SubElements.OfType<ICuiAccelerator>().ToList();

        public eAcceleratorType TypeProp => eAcceleratorType.None;

        /// <summary>
        /// The tree shows no children here; the keys show in the keys list.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => new List<ICuiTreeNode>();

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
                // A dropped command becomes a shortcut with an empty key combination, pointing at
                // the command's UID.
                MenuAccelerator acc = new MenuAccelerator(null);
                acc.Accelerator.MenuItem.MacroRef.MenuMacroID = macro.UID;
                return acc;
            }
            return obj is MenuAccelerator ? obj : null;
        }
    }

    /// <summary>The "Keyboard Shortcuts" node of the tree: the shortcut keys and the temporary overrides.</summary>
    public class AcceleratorMenuRoot : CuiObject, ICuiTreeNode, ICuiAcceleratorCollection
    {
        public AcceleratorMenuRoot(Database db) : base(db) { }

        /// <summary>
        /// These are the same keys as the file's AcceleratorRoot, in a new list.
        /// </summary>
        public List<ICuiAccelerator> AccelerateKeys => Database != null ? Database.AcceleratorRoot.AccelerateKeys : new List<ICuiAccelerator>();

        public eAcceleratorType TypeProp => eAcceleratorType.None;
    }

    /// <summary>The access keys part of the keyboard shortcuts node.</summary>
    public class AccessKeyRoot : AcceleratorMenuRoot
    {
        public AccessKeyRoot(Database db) : base(db) { }

        /// <summary>The tree shows the shortcut keys under it.</summary>
        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            get { return Database != null ? new List<ICuiTreeNode> { Database.AcceleratorRoot } : new List<ICuiTreeNode>(); }
        }
    }

    public class MenuAccelerator : CuiObject, ICuiTreeNode, ICuiAccelerator
    {
        public MenuAccelerator(Database db) : base(db) { }

        /// <summary>
        /// New keys are shortcut keys unless set otherwise.
        /// </summary>
        public eAcceleratorType Type { get; set; } = eAcceleratorType.ShortCut;

        public Accelerator Accelerator => Child<Accelerator>();

        public eAcceleratorType TypeProp => Type;

        public string MainKeyProp => Accelerator.KeyCombo.ToString();

        [XmlIgnore]
        public string NameProp
        {
            // When the command can't be found, the key's own name is shown.
            get { MenuMacro macro = Accelerator.MenuItem.MacroRef.getMenuMacro(); return macro != null ? macro.PropCommandName : PropName; }
        }

        public string SourceProp => Database != null ? Database.MenuGroupName : null;

        [XmlIgnore]
        public eAcceleratorStatus StatusProp { get; set; }

        /// <summary>
        /// This is null when the key's parent isn't a key collection.
        /// </summary>
        public ICuiAcceleratorCollection ParentObject => Parent as ICuiAcceleratorCollection;

        public override object getData()
        {
            return NameProp;
        }
    }

    /// <summary>A key combination and the command it calls.</summary>
    public class Accelerator : CuiObject
    {
        public Accelerator(Database db) : base(db) { }

        public KeyCombo KeyCombo => Child<KeyCombo>();

        public MenuItem MenuItem => Child<MenuItem>();
    }

    /// <summary>Modifier keys (accKeys, e.g. "CONTROL+SHIFT") and the key: a virtual key name or a character.</summary>
    public class KeyCombo : CuiObject
    {
        public KeyCombo(Database db) : base(db) { }

        public string accKeys { get; set; }

        public bool bUseVirtual { get; set; }

        public string VirtualChar { get; set; }

        public string AccelChar { get; set; }

        public override string ToString()
        {
            // The key is the virtual key name or the character, as bUseVirtual says.
            // "CONTROL+SHIFT" with "S" gives "CONTROL+SHIFT+S"; no modifiers gives "S"; no key at
            // all gives "".
            string key = bUseVirtual ? VirtualChar : AccelChar;
            return string.IsNullOrEmpty(accKeys) ? key ?? string.Empty : accKeys + "+" + key;
        }
    }

    public class MouseButtonRoot : CuiObject, ICuiTreeNode
    {
        public MouseButtonRoot(Database db) : base(db) { }

        public IEnumerable<ButtonGroup> ButtonGroups => SubElements.OfType<ButtonGroup>();
    }

    /// <summary>The buttons of one mouse-button alias (AUX1, ...).</summary>
    public class ButtonGroup : CuiObject, ICuiTreeNode
    {
        public ButtonGroup(Database db) : base(db) { }

        public string PropAliasName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return PropAliasName; }
            set { PropAliasName = value; }
        }

        public IEnumerable<ButtonItem> ButtonItems => SubElements.OfType<ButtonItem>();

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
                // A dropped command becomes a button named after it and pointing at its UID.
                ButtonItem item = new ButtonItem(null) { PropName = macro.PropCommandName };
                item.MenuItem.MacroRef.MenuMacroID = macro.UID;
                return item;
            }
            return obj is ButtonItem ? obj : null;
        }
    }

    public class ButtonItem : CuiObject, ICuiTreeNode
    {
        public ButtonItem(Database db) : base(db) { }

        public MenuItem MenuItem => Child<MenuItem>();

        /// <summary>A button that calls no command.</summary>
        public bool BlankLine { get; set; }
    }

    public class DoubleClickRoot : CuiObject, ICuiTreeNode
    {
        public DoubleClickRoot(Database db) : base(db) { }

        public IEnumerable<DoubleClickAction> DoubleClickActions => SubElements.OfType<DoubleClickAction>();

        public override bool IsContainer => true;

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is DoubleClickAction ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewDoubleClickAction", () => new DoubleClickAction(null) { PropName = "Double Click Action" }));
        }
    }

    /// <summary>An item that runs one command (a double click action, a panel's dialog box launcher).</summary>
    public abstract class CommandCallerCuiObject : CuiObject, ICuiTreeNode
    {
        protected CommandCallerCuiObject(Database db) : base(db) { }

        /// <summary>Makes macro the command the item runs.</summary>
        protected abstract void SetCommand(CuiObject macro);

        public override bool IsContainer => true;

        /// <summary>A command dropped on the item becomes the command it runs.</summary>
        protected override CuiObject Accept(CuiObject obj)
        {
            // Only a command can be dropped here.
            return obj is MenuMacro ? obj : null;
        }

        /// <summary>
        /// The dropped command replaces the item's command instead of being added as a child. With
        /// only one command, the target and position arguments don't matter.
        /// </summary>
        public override bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            if (!canInsertCuiObject(obj, false))
                return false;
            SetCommand(obj);
            ChangeModifiedRev(true);
            return true;
        }
    }

    /// <summary>What double-clicking an object of one DXF kind runs.</summary>
    public class DoubleClickAction : CommandCallerCuiObject
    {
        public DoubleClickAction(Database db) : base(db) { }

        [CuiDisplayName("ZcUd_PropObjectName_DisplayName")]
        public string DxfName { get; set; }

        public MenuItem MenuItem => Child<MenuItem>();

        public override bool IsSupportRenameCmd => true;

        protected override CuiObject InsertTarget
        {
            get { return MenuItem; }
        }

        /// <summary>
        /// Only the UID is stored, so the command is found again by id.
        /// </summary>
        protected override void SetCommand(CuiObject macro)
        {
            MenuItem.MacroRef.MenuMacroID = macro.UID;
        }
    }

    public class LSPFiles : CuiObject, ICuiTreeNode
    {
        public LSPFiles(Database db) : base(db) { }

        public IEnumerable<LSPFile> LISPFiles => SubElements.OfType<LSPFile>();
    }

    public class LSPFile : CuiObject, ICuiTreeNode
    {
        public LSPFile(Database db) : base(db) { }

        public string LSPFilePath { get; set; }

        public override object getData()
        {
            return LSPFilePath;
        }
    }
    #endregion

    #region Quick properties, rollover tooltips, partial files
    /// <summary>The object types and properties the quick properties palette shows; its data is kept as the file holds it.</summary>
    public class QuickPropertiesRoot : CuiObject, ICuiTreeNode
    {
        public QuickPropertiesRoot(Database db) : base(db) { }

        /// <summary>
        /// The tree shows no children; the data is edited in the root's own pane.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => new List<ICuiTreeNode>();

        /// <summary>Shows its own pane, not the property grid.</summary>
        public override bool PropertyGridVisible => false;
    }

    /// <summary>The object types and properties rollover tooltips show.</summary>
    public class RolloverTooltipRoot : CuiObject, ICuiTreeNode
    {
        public RolloverTooltipRoot(Database db) : base(db) { }

        /// <summary>
        /// The tree shows no children; the data is edited in the root's own pane.
        /// </summary>
        public override List<ICuiTreeNode> SubNodeList => new List<ICuiTreeNode>();

        /// <summary>Shows its own pane, not the property grid.</summary>
        public override bool PropertyGridVisible => false;
    }

    /// <summary>One object type of the quick properties or rollover tooltips, with the properties shown for it.</summary>
    public class QuickObjectType : CuiObject
    {
        public QuickObjectType(Database db) : base(db) { }

        public string QuickClassName { get; set; }

        public string SubtypeGUID { get; set; }

        public Name TypeName => Child<Name>();

        /// <summary>The properties shown, separated by ';'.</summary>
        public string Properties { get; set; }
    }

    public class PartialCuixRoot : CuiObject
    {
        public PartialCuixRoot(Database db) : base(db) { }

        public CuiObjectContainer PartialMenuFiles => Container("PartialMenuFiles");
    }

    /// <summary>A partial .cuix the main file loads: its path, or its bare name when it is on the search path.</summary>
    public class PartialMenuFile : CuiObject
    {
        public PartialMenuFile(Database db) : base(db) { }

        public string Value { get; set; }
    }
    #endregion
}
