using System;
using System.IO;
using System.Windows.Threading;
using SollaTro;
using Forms = System.Windows.Forms;

namespace CuiEditorExample
{
    /// <summary>
    /// Does the host's part of the start: sets up Manager, loads a main .cuix (made with the program's own calls when
    /// missing) and opens the editor through CuiLauncher. Arguments: [file.cuix] [command type: 0 QP, 1 shortcuts, 2 toolbars].
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Manager manager = Manager.GetManager();
            manager.ProductVersion = new Version(2025, 0);
            manager.ProductLocaleIdString = "en-US";
            manager.UserDataCachePath = Path.GetTempPath();
            string cuix = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "example.cuix");
            if (!File.Exists(cuix))
                manager.createDatabase().write(cuix);
            manager.loadCuix(cuix);

            new CuiLauncher().excuteCuiCommand(IntPtr.Zero, args.Length > 1 ? int.Parse(args[1]) : 2);

            // the launcher opens the editor from the dispatcher; stop when its window closes
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                if (Forms.Application.OpenForms.Count == 0)
                    dispatcher.InvokeShutdown();
                else
                    Forms.Application.OpenForms[0].FormClosed += (s, e) => dispatcher.InvokeShutdown();
            }));
            Dispatcher.Run();
        }
    }
}
