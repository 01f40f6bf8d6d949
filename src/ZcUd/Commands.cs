using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ZcUd
{
    /// <summary>A command as the command list, the previews and the image picker see it.</summary>
    public interface ICuiCommand
    {
        string CommandLocalName { get; set; }

        string CommandMenuMacroID { get; }

        string CommandSource { get; }

        string CmdSmallImage { get; set; }

        string CmdBigImage { get; set; }

        bool CmdIsSeparator { get; }
    }

    /// <summary>A control (a ribbon or toolbar control such as the layer list) as the command list shows it.</summary>
    public interface ICuiControl
    {
        string ControlName { get; }

        string ControlType { get; }
    }

    /// <summary>An item that calls a command by its id.</summary>
    internal interface ICuiMacroUser
    {
        string MacroId { get; }
    }

    /// <summary>The menu group of a file: its name and its commands, in macro groups.</summary>
    public class MenuGroup : CuiObject
    {
        public MenuGroup(Database db) : base(db) { }

        public string MenuGroupName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return MenuGroupName; }
            set { MenuGroupName = value; }
        }

        public CuiObjectContainer MacroGroups => Container("MacroGroups");

        public MenuMacro GetmMenuMarcoByMacroId(string macroId)
        {
            if (string.IsNullOrEmpty(macroId))
                return null;
            foreach (MacroGroup group in MacroGroups.OfType<MacroGroup>())
            {
                MenuMacro macro = group.GetMenuMacroById(macroId);
                if (macro != null)
                    return macro;
            }
            return null;
        }

        /// <summary>A new custom command in the "User" macro group (made when the file has none), where the command list finds custom commands.</summary>
        public MenuMacro NewCustomMenuMacro()
        {
            MacroGroup group = MacroGroups.OfType<MacroGroup>().FirstOrDefault(g => g.MacroGroupName == "User");
            if (group == null)
                MacroGroups.add(group = new MacroGroup(null) { MacroGroupName = "User" });
            MenuMacro macro = new MenuMacro(null) { isCustomMenuMacro = true };
            macro.UID = "MMU_" + CuiRandom.GetRandom(8, true);
            macro.Macro.Command.NameText = "^C^C";
            group.MenuMacros.add(macro);
            ChangeModifiedRev(true);
            return macro;
        }
    }

    public class MacroGroup : CuiObject
    {
        public MacroGroup(Database db) : base(db) { }

        public string MacroGroupName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return MacroGroupName; }
            set { MacroGroupName = value; }
        }

        public CuiObjectContainer MenuMacros => Container("MenuMacros");

        public MenuMacro GetMenuMacroById(string macroId)
        {
            return MenuMacros.OfType<MenuMacro>().FirstOrDefault(m => m.UID == macroId);
        }

        public bool RemoveMenuMacro(MenuMacro macro)
        {
            bool b = MenuMacros.RemoveSubElement(macro);
            if (b)
                ChangeModifiedRev(true);
            return b;
        }

        protected override CuiObject InsertTarget
        {
            get { return MenuMacros; }
        }

        protected override CuiObject Accept(CuiObject obj)
        {
            return obj is MenuMacro ? obj : null;
        }
    }

    /// <summary>A command: its name, the macro it runs and its images.</summary>
    public class MenuMacro : CuiObject, ICuiCommand
    {
        public MenuMacro(Database db) : base(db) { }

        public Macro Macro => Child<Macro>();

        public MacroGroup MacroGroup => (Parent != null ? Parent.Parent : null) as MacroGroup;

        public bool isCustomMenuMacro { get; set; }

        public bool IsCustomImage { get; set; }

        [CuiDisplayName("ZcUd_PropCommandName_DisplayName"), CuiCategory("IDPC_COMMAND_NAME")]
        public string PropCommandName { get; set; }

        [XmlIgnore]
        public override string PropName
        {
            get { return PropCommandName; }
            set { PropCommandName = value; }
        }

        [XmlIgnore]
        public string CommandLocalName
        {
            get { return PropCommandName; }
            set { PropCommandName = value; }
        }

        public string CommandMenuMacroID => UID;

        public string CommandSource => Database != null ? Database.MenuGroupName : null;

        [XmlIgnore, CuiDisplayName("ZcUd_PropSmallImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string CmdSmallImage
        {
            get { return Macro.SmallImage.SmallImageName; }
            set { Macro.SmallImage.SmallImageName = value; }
        }

        [XmlIgnore, CuiDisplayName("ZcUd_PropLargeImage_DisplayName"), CuiCategory("IDPC_IMAGE_NAME")]
        public string CmdBigImage
        {
            get { return Macro.LargeImage.LargeImageName; }
            set { Macro.LargeImage.LargeImageName = value; }
        }

        public bool CmdIsSeparator => false;

        public override bool IsSupportCopyCmd => true;

        public override bool IsSupportRenameCmd => true;
    }

    /// <summary>What a command runs and shows: the macro text, its kind and its images.</summary>
    public class Macro : CuiObject
    {
        public Macro(Database db) : base(db) { }

        public string type { get; set; }

        public string HelpString { get; set; }

        public string Tag { get; set; }

        public Command Command => Child<Command>();

        public SmallImage SmallImage => Child<SmallImage>();

        public LargeImage LargeImage => Child<LargeImage>();
    }

    public class Command : CuiObject
    {
        public Command(Database db) : base(db) { }

        public string NameText { get; set; }
    }

    public class SmallImage : CuiObject
    {
        public SmallImage(Database db) : base(db) { }

        public string SmallImageName { get; set; }
    }

    public class LargeImage : CuiObject
    {
        public LargeImage(Database db) : base(db) { }

        public string LargeImageName { get; set; }
    }

    /// <summary>A reference to a command by its id, as menu items, keys and mouse buttons hold it.</summary>
    public class MacroRef : CuiObject
    {
        public MacroRef(Database db) : base(db) { }

        public string MenuMacroID { get; set; }

        public MenuMacro getMenuMacro()
        {
            return Database != null ? Database.GetMenuMarco(MenuMacroID) : null;
        }
    }

    /// <summary>The part of a menu item, key or button that calls a command.</summary>
    public class MenuItem : CuiObject, ICuiMacroUser
    {
        public MenuItem(Database db) : base(db) { }

        public MacroRef MacroRef => Child<MacroRef>();

        string ICuiMacroUser.MacroId
        {
            get { return MacroRef.MenuMacroID; }
        }
    }
}
