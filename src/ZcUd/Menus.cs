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

        [XmlIgnore]
        public IEnumerable<PopMenu> PopMenus
        {
            get { return SubElements.OfType<PopMenu>(); }
        }

        public PopMenu GetPopMenuByUID(string uid)
        {
            return PopMenus.FirstOrDefault(p => p.UID == uid);
        }

        /// <summary>Shortcut menus (those with an alias such as GRIPS or CMDEFAULT) and the menus of the menu bar.</summary>
        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is PopMenu ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewMenu", () => new PopMenu(null) { PropName = "Menu" }));
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        [XmlIgnore]
        public override bool IsSupportWSCustom
        {
            get { return true; }
        }
    }

    /// <summary>The menus that show when no drawing is open.</summary>
    public class PopMenuRoot_Documentless : PopMenuRoot
    {
        public PopMenuRoot_Documentless(Database db) : base(db) { }
    }

    public class PopMenu : CuiObject, ICuiTreeNode, ICuiInformation
    {
        public PopMenu(Database db) : base(db) { }

        [XmlIgnore]
        public Name PopMenuName
        {
            get { return Child<Name>(); }
        }

        [XmlIgnore]
        public override string PropName
        {
            get { return PopMenuName.AbcText; }
            set { PopMenuName.AbcText = value; }
        }

        [XmlIgnore]
        public string MGroupName
        {
            get { return Database != null ? Database.MenuGroupName : null; }
        }

        public bool IsAcceleratorMenu { get; set; }

        public bool IsDocLessPopMenu { get; set; }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportCopyCmd
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportWSCustom
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            if (obj is PopMenuItem || obj is PopMenuRef)
                return obj;
            if (obj is PopMenu && obj != this)
                return new PopMenuRef(null) { pUID = obj.UID };
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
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
        }

        private PopMenu NewSubMenu()
        {
            PopMenu sub = new PopMenu(null) { PropName = "Menu" };
            Database.PopMenuRoot.AddSubElement(sub);
            return sub;
        }
    }

    public class PopMenuItem : CuiObject, ICuiTreeNode, ICuiCommand
    {
        public PopMenuItem(Database db) : base(db) { }

        [XmlIgnore]
        public MenuItem MenuItem
        {
            get { return Child<MenuItem>(); }
        }

        public bool IsSeparator { get; set; }

        public bool IsDocLessPopMenuItem { get; set; }

        public override object getData()
        {
            return IsSeparator ? "--" : PropName;
        }

        [XmlIgnore]
        public override bool IsSupportCopyCmd
        {
            get { return !IsSeparator; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return !IsSeparator; }
        }

        #region ICuiCommand: the command the item calls
        private MenuMacro Macro
        {
            get { return MenuItem.MacroRef.getMenuMacro(); }
        }

        [XmlIgnore]
        public string CommandLocalName
        {
            get { return PropName; }
            set { PropName = value; }
        }

        [XmlIgnore]
        public string CommandMenuMacroID
        {
            get { return MenuItem.MacroRef.MenuMacroID; }
        }

        [XmlIgnore]
        public string CommandSource
        {
            get { return Database != null ? Database.MenuGroupName : null; }
        }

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

        [XmlIgnore]
        public bool CmdIsSeparator
        {
            get { return IsSeparator; }
        }
        #endregion
    }

    /// <summary>A sub menu: a reference to another menu of the same root, by UID.</summary>
    public class PopMenuRef : CuiObject, ICuiTreeNode
    {
        public PopMenuRef(Database db) : base(db) { }

        public string pUID { get; set; }

        public PopMenu getRefPopMenu()
        {
            return Database != null ? Database.PopMenuRoot.GetPopMenuByUID(pUID) : null;
        }

        [XmlIgnore]
        public override string PropName
        {
            get { PopMenu menu = getRefPopMenu(); return menu != null ? menu.PropName : null; }
            set { PopMenu menu = getRefPopMenu(); if (menu != null) menu.PropName = value; }
        }

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            get { PopMenu menu = getRefPopMenu(); return menu != null ? menu.SubNodeList : new List<ICuiTreeNode>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return true; }
        }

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

        [XmlIgnore]
        public IEnumerable<Toolbar> Toolbars
        {
            get { return SubElements.OfType<Toolbar>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is Toolbar ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewToolbar", () => new Toolbar(null) { PropName = "Toolbar" }));
        }

        /// <summary>Stays shown when a workspace is customized: its items can be ticked in or out.</summary>
        [XmlIgnore]
        public override bool IsSupportWSCustom
        {
            get { return true; }
        }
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

        [XmlIgnore]
        public string MGroupName
        {
            get { return Database != null ? Database.MenuGroupName : null; }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportCopyCmd
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportWSCustom
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            if (obj is ToolbarButton || obj is ToolbarControl)
                return obj;
            if (obj is ToolbarFlyout)
                return obj.Parent == this || ((ToolbarFlyout)obj).ToolbarId != UID ? obj : null;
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
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewSeparator", () => new ToolbarButton(null) { IsSeparator = "true" }));
        }
    }

    /// <summary>A toolbar button: the command it calls, or a separator ("true").</summary>
    public class ToolbarButton : CuiObject, ICuiTreeNode, ICuiCommand, ICuiToolBarPreview
    {
        public ToolbarButton(Database db) : base(db) { }

        [XmlIgnore]
        public MenuItem MenuItem
        {
            get { return Child<MenuItem>(); }
        }

        public string IsSeparator { get; set; }

        private bool Separator
        {
            get { return string.Equals(IsSeparator, "true", StringComparison.OrdinalIgnoreCase); }
        }

        private MenuMacro Macro
        {
            get { return MenuItem.MacroRef.getMenuMacro(); }
        }

        /// <summary>The small image of the command the button calls.</summary>
        [XmlIgnore, CuiDisplayName("ZcUd_PropSmallImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string PropSmallImage
        {
            get { return CmdSmallImage; }
            set { CmdSmallImage = value; }
        }

        public override object getData()
        {
            return Separator ? "--" : PropName;
        }

        [XmlIgnore]
        public override bool IsSupportCopyCmd
        {
            get { return !Separator; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return !Separator; }
        }

        [XmlIgnore]
        public string CommandLocalName
        {
            get { return PropName; }
            set { PropName = value; }
        }

        [XmlIgnore]
        public string CommandMenuMacroID
        {
            get { return MenuItem.MacroRef.MenuMacroID; }
        }

        [XmlIgnore]
        public string CommandSource
        {
            get { return Database != null ? Database.MenuGroupName : null; }
        }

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

        [XmlIgnore]
        public bool CmdIsSeparator
        {
            get { return Separator; }
        }
    }

    /// <summary>A flyout: a button that opens another toolbar.</summary>
    public class ToolbarFlyout : CuiObject, ICuiTreeNode, ICuiToolBarPreview
    {
        public ToolbarFlyout(Database db) : base(db) { }

        public string ToolbarId { get; set; }

        public string PropSmallImage { get; set; }

        public Toolbar getRefToolbar()
        {
            return Database != null ? Database.ToolbarRoot.Toolbars.FirstOrDefault(t => t.UID == ToolbarId) : null;
        }

        [XmlIgnore]
        public override bool IsSupportCopyCmd
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return true; }
        }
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

        [XmlIgnore]
        public string ControlName
        {
            get { return Control; }
        }

        [XmlIgnore]
        public string ControlType
        {
            get { return "ToolbarControl"; }
        }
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

        [XmlIgnore]
        public List<ICuiAccelerator> AccelerateKeys
        {
            get { return SubElements.OfType<ICuiAccelerator>().ToList(); }
        }

        [XmlIgnore]
        public eAcceleratorType TypeProp
        {
            get { return eAcceleratorType.None; }
        }

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            get { return new List<ICuiTreeNode>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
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

        [XmlIgnore]
        public List<ICuiAccelerator> AccelerateKeys
        {
            get { return Database != null ? Database.AcceleratorRoot.AccelerateKeys : new List<ICuiAccelerator>(); }
        }

        [XmlIgnore]
        public eAcceleratorType TypeProp
        {
            get { return eAcceleratorType.None; }
        }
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

        public eAcceleratorType Type { get; set; } = eAcceleratorType.ShortCut;

        [XmlIgnore]
        public Accelerator Accelerator
        {
            get { return Child<Accelerator>(); }
        }

        [XmlIgnore]
        public eAcceleratorType TypeProp
        {
            get { return Type; }
        }

        [XmlIgnore]
        public string MainKeyProp
        {
            get { return Accelerator.KeyCombo.ToString(); }
        }

        [XmlIgnore]
        public string NameProp
        {
            get { MenuMacro macro = Accelerator.MenuItem.MacroRef.getMenuMacro(); return macro != null ? macro.PropCommandName : PropName; }
        }

        [XmlIgnore]
        public string SourceProp
        {
            get { return Database != null ? Database.MenuGroupName : null; }
        }

        [XmlIgnore]
        public eAcceleratorStatus StatusProp { get; set; }

        [XmlIgnore]
        public ICuiAcceleratorCollection ParentObject
        {
            get { return Parent as ICuiAcceleratorCollection; }
        }

        public override object getData()
        {
            return NameProp;
        }
    }

    /// <summary>A key combination and the command it calls.</summary>
    public class Accelerator : CuiObject
    {
        public Accelerator(Database db) : base(db) { }

        [XmlIgnore]
        public KeyCombo KeyCombo
        {
            get { return Child<KeyCombo>(); }
        }

        [XmlIgnore]
        public MenuItem MenuItem
        {
            get { return Child<MenuItem>(); }
        }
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
            string key = bUseVirtual ? VirtualChar : AccelChar;
            return string.IsNullOrEmpty(accKeys) ? key ?? string.Empty : accKeys + "+" + key;
        }
    }

    public class MouseButtonRoot : CuiObject, ICuiTreeNode
    {
        public MouseButtonRoot(Database db) : base(db) { }

        [XmlIgnore]
        public IEnumerable<ButtonGroup> ButtonGroups
        {
            get { return SubElements.OfType<ButtonGroup>(); }
        }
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

        [XmlIgnore]
        public IEnumerable<ButtonItem> ButtonItems
        {
            get { return SubElements.OfType<ButtonItem>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            MenuMacro macro = obj as MenuMacro;
            if (macro != null)
            {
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

        [XmlIgnore]
        public MenuItem MenuItem
        {
            get { return Child<MenuItem>(); }
        }

        /// <summary>A button that calls no command.</summary>
        public bool BlankLine { get; set; }
    }

    public class DoubleClickRoot : CuiObject, ICuiTreeNode
    {
        public DoubleClickRoot(Database db) : base(db) { }

        [XmlIgnore]
        public IEnumerable<DoubleClickAction> DoubleClickActions
        {
            get { return SubElements.OfType<DoubleClickAction>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is DoubleClickAction ? obj : null;
        }

        public override void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            commands.Add(new NewCuiObjectMenuCmd(this, "ZcUd_Cmd_NewDoubleClickAction", () => new DoubleClickAction(null) { PropName = "Double Click Action" }));
        }
    }

    /// <summary>What double-clicking an object of one DXF kind runs.</summary>
    public class DoubleClickAction : CuiObject, ICuiTreeNode
    {
        public DoubleClickAction(Database db) : base(db) { }

        [CuiDisplayName("ZcUd_PropObjectName_DisplayName")]
        public string DxfName { get; set; }

        [XmlIgnore]
        public MenuItem MenuItem
        {
            get { return Child<MenuItem>(); }
        }

        [XmlIgnore]
        public override bool IsContainer
        {
            get { return true; }
        }

        [XmlIgnore]
        public override bool IsSupportRenameCmd
        {
            get { return true; }
        }

        protected override CuiObject InsertTarget
        {
            get { return MenuItem; }
        }

        /// <summary>A command dropped on the action becomes the command it runs.</summary>
        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is MenuMacro ? obj : null;
        }

        public override bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            if (!canInsertCuiObject(obj, false))
                return false;
            MenuItem.MacroRef.MenuMacroID = obj.UID;
            ChangeModifiedRev(true);
            return true;
        }
    }

    public class LSPFiles : CuiObject, ICuiTreeNode
    {
        public LSPFiles(Database db) : base(db) { }

        [XmlIgnore]
        public IEnumerable<LSPFile> LISPFiles
        {
            get { return SubElements.OfType<LSPFile>(); }
        }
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

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            get { return new List<ICuiTreeNode>(); }
        }
    }

    /// <summary>The object types and properties rollover tooltips show.</summary>
    public class RolloverTooltipRoot : CuiObject, ICuiTreeNode
    {
        public RolloverTooltipRoot(Database db) : base(db) { }

        [XmlIgnore]
        public override List<ICuiTreeNode> SubNodeList
        {
            get { return new List<ICuiTreeNode>(); }
        }
    }

    /// <summary>One object type of the quick properties or rollover tooltips, with the properties shown for it.</summary>
    public class QuickObjectType : CuiObject
    {
        public QuickObjectType(Database db) : base(db) { }

        public string QuickClassName { get; set; }

        public string SubtypeGUID { get; set; }

        [XmlIgnore]
        public Name TypeName
        {
            get { return Child<Name>(); }
        }

        /// <summary>The properties shown, separated by ';'.</summary>
        public string Properties { get; set; }
    }

    public class PartialCuixRoot : CuiObject
    {
        public PartialCuixRoot(Database db) : base(db) { }

        [XmlIgnore]
        public CuiObjectContainer PartialMenuFiles
        {
            get { return Container("PartialMenuFiles"); }
        }
    }

    /// <summary>A partial .cuix the main file loads: its path, or its bare name when it is on the search path.</summary>
    public class PartialMenuFile : CuiObject
    {
        public PartialMenuFile(Database db) : base(db) { }

        public string Value { get; set; }
    }
    #endregion
}
