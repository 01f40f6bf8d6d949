using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using SollaTro;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.Internal.PropertyInspector;
using ZwSoft.ZwCAD.Runtime;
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
            Application.SetSystemVariable("MENUNAME", cuix);

            // the host's entity classes (the quick properties' filter comes through AcDbEntity), the properties each adds,
            // the 3D solid's subtypes, and the entity whose quick properties command type 0 opens on
            RXClass filter = new RXClass("ZcDbPropertyFilterCustomizationPE", null, null);
            RXClass entity = new RXClass("AcDbEntity", "ENTITY", null);
            entity.AddX(filter, filter);
            SystemObjects.ClassDictionary.Add(filter.Name, filter);
            ObjectPropertyManagerProperties.ClassProperties[entity.Name] = Pairs("General", "Color", "Layer");
            Register(new RXClass("AcDbLine", "LINE", entity), "Length", "Angle");
            Register(new RXClass("AcDbCircle", "CIRCLE", entity), "Radius", "Area");
            Register(new RXClass("AcDbBlockReference", "INSERT", entity), "Rotation", "Scale");
            Register(new RXClass("AcDb3dSolid", "3DSOLID", entity), "Volume");
            ObjectPropertyManagerProperties.ClassSubtypes["AcDb3dSolid"] = new[] { "Box", "Sphere", "Cylinder" }
                .Select(name => new KeyValuePair<string, string>("AcDb3dSolid." + name, name)).ToList();
            ObjectPropertyManagerPropertyUtility.QuickPropertyEntity = "AcDbLine";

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

        /// <summary>Registers an entity class and the geometry properties it adds.</summary>
        private static void Register(RXClass cls, params string[] geometry)
        {
            SystemObjects.ClassDictionary.Add(cls.Name, cls);
            ObjectPropertyManagerProperties.ClassProperties[cls.Name] = Pairs("Geometry", geometry);
        }

        private static List<KeyValuePair<string, string>> Pairs(string category, params string[] properties)
        {
            return properties.Select(p => new KeyValuePair<string, string>(category, p)).ToList();
        }
    }
}
