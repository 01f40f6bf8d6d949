namespace ZcUd
{
    /// <summary>Gives the ribbon panel preview the command and the image of a ribbon element.</summary>
    public class RibbonMenuControlFactory
    {
        /// <summary>The command of an element known by its id: the command of that id in the file, else the element itself, with no image.</summary>
        public ZwRibbonBase.ICommand GetElementCommand(string id, Database db)
        {
            return (db != null ? GetElementCommand(db, id) : null) ?? new ElementCommand(id, null, null);
        }

        /// <summary>The command of a toggle button that names no command of the file: the one of its id.</summary>
        public ZwRibbonBase.ICommand GetElementCommand(RibbonToggleButton btn)
        {
            return GetElementCommand(btn.Id, btn.Database);
        }

        /// <summary>The command (macro) of that id in the file, with its name and images; null when the file has none.</summary>
        public ZwRibbonBase.ICommand GetElementCommand(Database db, string macroId)
        {
            MenuMacro macro = db.GetMenuMarco(macroId);
            return macro != null ? new ElementCommand(macro.PropCommandName, macro.CmdSmallImage, macro.CmdBigImage) : null;
        }

        /// <summary>The image of that name, 32 pixels when large, else 16 (see UiCreatorResUtil.GetImageFromFile).</summary>
        public System.Windows.Media.ImageSource GetImageSource(Database db, string cuiName, string image, bool large)
        {
            int size = large ? 32 : 16;
            return UiCreatorResUtil.GetImageFromFile(db, cuiName, image, new System.Drawing.Size(size, size));
        }

        private class ElementCommand : ZwRibbonBase.ICommand
        {
            public ElementCommand(string name, string smallImage, string largeImage)
            {
                CommandName = name;
                SmallCommandImage = smallImage;
                LargeCommandImage = largeImage;
            }

            public string CommandName { get; private set; }
            public string SmallCommandImage { get; private set; }
            public string LargeCommandImage { get; private set; }
        }
    }
}
