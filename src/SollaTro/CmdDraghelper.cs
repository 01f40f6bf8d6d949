/*
 * Keeps one shared CmdDraghelper, created on the first GetDraghelper call, whose only state is a
 * MenuMacro reference that callers set and read back.
 */
using ZcDb.Runtime;
using ZcSm.Database;
using ZcUi;
using ZcUd;

namespace SollaTro
{
    public class CmdDraghelper
    {
        static protected CmdDraghelper gCmdDraghelper;
        static public CmdDraghelper GetDraghelper()
        {
            // Later calls return the instance created here.
            if (gCmdDraghelper == null)
            {
                gCmdDraghelper = new CmdDraghelper();
            }
            return gCmdDraghelper;
        }

        protected MenuMacro mMenuMacro;
        public MenuMacro DragMenuMacro
        {
            get { return mMenuMacro; }
            set { mMenuMacro = value; }
        }

    }
}
