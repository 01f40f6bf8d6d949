using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace ZcUd
{
    /// <summary>FilerStatus success is eOk, 0; filOK and FilerNoError are the same value under the names other callers use.</summary>
    public enum FilerStatus
    {
        /// <summary>
        /// The aliases share eOk's value, so a switch may list only one of these three names; two
        /// of them would be duplicate case labels.
        /// </summary>
        eOk = 0,
        filOK = eOk,
        FilerNoError = eOk,
        /// <summary>
        /// This is 1: the members after the aliases count on from 0.
        /// </summary>
        readError,
        invalidPathname,
        eXmlException,
        eUnknownError,
    }

    public enum eCuixSave
    {
        kComplete = 0,
        kNoDatabase,
        kInvalidPath,
        kFileAlreadyExist,
        kAccessDenied,
        kUnkownError,
    }

    public enum eCuixType
    {
        kAll = 0,
        kMainCui,
        kPartialCui,
    }

    /// <summary>The loaded .cuix files, by menu group name.</summary>
    public interface IDatabaseSet
    {
        Database getDatabaseByName(string name);

        Database FirstDatabase { get; }

        IEnumerable<Database> Databases { get; }
    }

    /// <summary>The plug-in's side that the host calls (SollaTro.Manager).</summary>
    public interface ICuiManager
    {
    }

    /// <summary>Reads one part (one root) of an unpacked .cuix.</summary>
    public class CuiReadFiler
    {
        public CuiReadFiler(XmlElement element)
        {
            Element = element;
        }

        public XmlElement Element { get; private set; }
    }

    public class ConvertContext
    {
        public void Init()
        {
        }
    }

    public class MergeContext
    {
    }

    /// <summary>
    /// One .cuix file: its roots (menu group, menus, toolbars, workspaces, ribbon, keys...), its images and where it lives.
    /// A .cuix is a zip package with one XML part per root, "&lt;root class&gt;.cui", and its images beside them.
    /// </summary>
    public class Database
    {
        /// <summary>
        /// This holds at most one root of each exact type, because SetRoot removes any root of the
        /// same type first.
        /// </summary>
        private readonly List<CuiObject> mRoots = new List<CuiObject>();
        /// <summary>
        /// Keys ignore case, so "Icon.png" and "icon.png" name one image and the later one added
        /// wins.
        /// </summary>
        private Dictionary<string, string> mDictImagePathMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Database(IDatabaseSet dbSet, bool bInitConvertCtx)
        {
            DatabaseSetContext = dbSet;
        }

        #region File state
        public IDatabaseSet DatabaseSetContext { get; private set; }

        public string CuixFilePathName { get; set; }

        /// <summary>The folder the file was unpacked into.</summary>
        public string CuixTempPath { get; private set; }

        /// <summary>Image name -> the file that holds it.</summary>
        public Dictionary<string, string> DictImagePathMap
        {
            get { return mDictImagePathMap; }
        }

        /// <summary>Adds image files to the file's images under their file names; write packs them with it.</summary>
        public void addImageFiles(IEnumerable<string> files)
        {
            // Only the file name is the key, so two files of one name in different folders keep
            // the last one.
            foreach (string file in files)
                mDictImagePathMap[Path.GetFileName(file)] = file;
        }

        public bool Modified { get; set; }

        public Version MainVersion { get; set; }
        #endregion

        #region Roots
        /// <summary>
        /// The getter creates an empty root the first time one is missing, so the root getters
        /// never return null. A created root is added to the file and is packed by write.
        /// </summary>
        private T Root<T>() where T : CuiObject
        {
            // The match is on the exact type, so a subclass such as PopMenuRoot_Documentless is a
            // root of its own, separate from PopMenuRoot.
            T root = (T)mRoots.FirstOrDefault(r => r.GetType() == typeof(T)); // RolloverTooltipRoot is a QuickPropertiesRoot too
            if (root == null)
            {
                // Each root type needs a constructor taking one Database argument, which receives
                // null here; SetRoot then sets Database.
                root = (T)Activator.CreateInstance(typeof(T), new object[] { null });
                SetRoot(root);
            }
            return root;
        }

        private void SetRoot(CuiObject root)
        {
            // Replacing rather than adding keeps one root per type. Database is set before the
            // root joins the list.
            mRoots.RemoveAll(r => r.GetType() == root.GetType());
            root.Database = this;
            mRoots.Add(root);
        }

        public MenuGroup MenuGroup { get { return Root<MenuGroup>(); } }

        public string MenuGroupName => MenuGroup.MenuGroupName;

        public PopMenuRoot PopMenuRoot { get { return Root<PopMenuRoot>(); } }

        public ToolbarRoot ToolbarRoot { get { return Root<ToolbarRoot>(); } }

        public WorkspaceRoot WorkspaceRoot { get { return Root<WorkspaceRoot>(); } }

        public QuickAccessToolbarRoot QuickAccessToolbarRoot { get { return Root<QuickAccessToolbarRoot>(); } }

        public RibbonRoot RibbonRoot { get { return Root<RibbonRoot>(); } }

        public AcceleratorRoot AcceleratorRoot { get { return Root<AcceleratorRoot>(); } }

        public MouseButtonRoot MouseButtonRoot { get { return Root<MouseButtonRoot>(); } }

        public DoubleClickRoot DoubleClickRoot { get { return Root<DoubleClickRoot>(); } }

        public LSPFiles LSPFiles { get { return Root<LSPFiles>(); } }

        public QuickPropertiesRoot QuickPropertiesRoot { get { return Root<QuickPropertiesRoot>(); } }

        public RolloverTooltipRoot RolloverTooltipRoot { get { return Root<RolloverTooltipRoot>(); } }

        public PartialCuixRoot PartialCuixRoot { get { return Root<PartialCuixRoot>(); } }

        /// <summary>The empty roots of a new main file, with its menu group and one workspace.</summary>
        public void buildDefaultData()
        {
            // A new main file's menu group is "CUSTOM", and its one macro group takes the same
            // name.
            MenuGroup.MenuGroupName = "CUSTOM";
            MenuGroup.MacroGroups.add(new MacroGroup(null) { MacroGroupName = MenuGroup.MenuGroupName });
            // Any existing roots of these types are replaced by empty ones. MenuGroup is left as
            // set above.
            foreach (Type type in new[] { typeof(PopMenuRoot), typeof(ToolbarRoot), typeof(WorkspaceRoot), typeof(QuickAccessToolbarRoot),
                typeof(RibbonRoot), typeof(AcceleratorRoot), typeof(MouseButtonRoot), typeof(DoubleClickRoot), typeof(LSPFiles),
                typeof(QuickPropertiesRoot), typeof(RolloverTooltipRoot), typeof(PartialCuixRoot) })
            {
                SetRoot((CuiObject)Activator.CreateInstance(type, new object[] { null }));
            }
        }

        /// <summary>
        /// The clone's roots are cloned against the new database. The image map is a new
        /// dictionary, so images added to one file don't show in the other. Both files still point
        /// at the same unpacked folder and image files.
        /// </summary>
        public Database clone(IDatabaseSet dbSet)
        {
            Database db = new Database(dbSet, true);
            foreach (CuiObject root in mRoots)
                db.SetRoot(root.clone(db));
            db.CuixFilePathName = CuixFilePathName;
            db.CuixTempPath = CuixTempPath;
            db.mDictImagePathMap = new Dictionary<string, string>(mDictImagePathMap, StringComparer.OrdinalIgnoreCase);
            db.Modified = Modified;
            db.MainVersion = MainVersion;
            return db;
        }
        #endregion

        #region Look-ups
        /// <summary>The entries of this file (sub-menus, workspace entries, panel references) that point at obj.</summary>
        internal IEnumerable<CuiObject> EntriesOf(CuiObject obj)
        {
            // ToList takes a snapshot because getRefObject may reach a root getter, which can add
            // a root to mRoots while this is enumerating. Matching is by reference.
            return mRoots.ToList().SelectMany(r => r.SelfAndBelow()).Where(o => o.getRefObject() == obj);
        }

        public MacroGroup GetMacroGroup(string name)
        {
            // The match ignores case and returns the first group; null when none matches.
            return MenuGroup.MacroGroups.OfType<MacroGroup>().FirstOrDefault(g => string.Equals(g.MacroGroupName, name, StringComparison.OrdinalIgnoreCase));
        }

        public MenuMacro GetMenuMarco(string macroId)
        {
            return MenuGroup.GetmMenuMarcoByMacroId(macroId);
        }

        /// <summary>A panel source by its id, "group.uid" or a bare uid; tag, when given, is the live panel that was built from it.</summary>
        public RibbonPanelSource GetRibbonPanelSource(string panelId, object tag)
        {
            // The live panel is tried first because it names one object exactly; the id is the
            // fallback.
            if (tag != null)
            {
                RibbonPanelSource tagged = RibbonRoot.RibbonPanelSourceCollection.OfType<RibbonPanelSource>().FirstOrDefault(p => p.getTag() == tag);
                if (tagged != null)
                    return tagged;
            }
            string uid = CuixNameRefParse.StripGroup(panelId);
            // The UID is compared both with the group part stripped and as given.
            return RibbonRoot.RibbonPanelSourceCollection.OfType<RibbonPanelSource>().FirstOrDefault(p => p.UID == uid || p.UID == panelId);
        }
        #endregion

        #region Workspaces
        public IEnumerable<WorkspaceConfig> WorkspaceConfigs => WorkspaceRoot.SubElements.OfType<WorkspaceConfig>();

        public Workspace GetWorkspace(string name)
        {
            // This is null when no workspace has the name; names compare without case in the
            // current culture.
            WorkspaceConfig config = WorkspaceConfigs.FirstOrDefault(w => string.Equals(w.PropName, name, StringComparison.CurrentCultureIgnoreCase));
            return config != null ? config.Workspace : null;
        }

        public bool hasWorkSpace(string name, bool bOnlyVisible)
        {
            return WorkspaceConfigs.Any(w => string.Equals(w.PropName, name, StringComparison.CurrentCultureIgnoreCase) && (!bOnlyVisible || w.Display));
        }

        public string DefaultWorkspaceName
        {
            get
            {
                // The default is the workspace marked "true" in any case, else the first one; it
                // is null when the file has none.
                WorkspaceConfig config = WorkspaceConfigs.FirstOrDefault(w => string.Equals(w.DefaultWorkspace, "true", StringComparison.OrdinalIgnoreCase))
                    ?? WorkspaceConfigs.FirstOrDefault();
                return config != null ? config.PropName : null;
            }
        }

        /// <summary>Adds to each workspace of the given list the reference to tab, with its panels, unless it has one (which bShow shows again).</summary>
        public void doMergeRibbonTabSource(CuiObjectContainer workspaces, RibbonTabSource tab, bool bShow)
        {
            // A null list or tab does nothing, and entries that aren't a Workspace are skipped.
            if (workspaces == null || tab == null)
                return;
            foreach (Workspace ws in workspaces.OfType<Workspace>())
                ws.RibbonRoot.AddTabReference(tab, bShow);
        }
        #endregion

        #region Partial CUIX files
        public CuiObjectContainer PartialCuixs => PartialCuixRoot.PartialMenuFiles;

        public bool hasPartialCuix => PartialCuixs.ChildCount > 0;

        public bool PartialCuiMerged { get; set; }

        /// <summary>Lists a partial file: by its bare name when it is found through the search path, else by its path.</summary>
        public bool addPartialCuix(string path, bool bInSearchPath)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string value = bInSearchPath ? Path.GetFileName(path) : path;
            // The check uses the given path, and FindPartialCuix also matches on the file name
            // alone, so a file is listed once whether it was added by path or by name. A repeat
            // returns true and leaves Modified unchanged.
            if (FindPartialCuix(path) != null)
                return true;
            PartialCuixs.add(new PartialMenuFile(null) { Value = value });
            Modified = true;
            return true;
        }

        public bool removePartialCuix(string path)
        {
            PartialMenuFile file = FindPartialCuix(path);
            if (file == null)
                return false;
            PartialCuixs.RemoveSubElement(file);
            Modified = true;
            return true;
        }

        private PartialMenuFile FindPartialCuix(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            // Names compare without case in the current culture, so "C:\a\X.cuix" and "x.cuix"
            // count as one entry.
            return PartialCuixs.OfType<PartialMenuFile>().FirstOrDefault(f => string.Equals(f.Value, path, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(Path.GetFileName(f.Value ?? ""), Path.GetFileName(path), StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>Shows the toolbars, menus, tabs and quick access toolbar of a loaded partial file in the workspaces of this main file
        /// that the partial's workspace of the same name (or its only one) shows.</summary>
        public bool mergePartialCuixToWorkspaceRoot(Database partialDb, MergeContext ctx)
        {
            if (partialDb == null)
                return false;
            foreach (WorkspaceConfig config in WorkspaceConfigs)
            {
                Workspace source = partialDb.GetWorkspace(config.PropName);
                // When no workspace name matches, a partial with a single workspace applies that
                // one to every workspace here.
                if (source == null && partialDb.WorkspaceConfigs.Count() == 1)
                    source = partialDb.WorkspaceConfigs.First().Workspace;
                if (source != null)
                    config.Workspace.MergeFrom(source, partialDb.MenuGroupName);
            }
            // This is set even when no workspace received anything.
            PartialCuiMerged = true;
            return true;
        }

        public void unloadPartialCuixFromWorkspaceRoot(string groupName)
        {
            foreach (WorkspaceConfig config in WorkspaceConfigs)
                config.Workspace.RemoveGroup(groupName);
        }

        /// <summary>Copies into this file the commands that obj (copied from srcDb) calls and this file lacks.</summary>
        internal void CopyReferencedMacros(CuiObject obj, Database srcDb)
        {
            // Copying from the file itself would only duplicate its commands.
            if (srcDb == null || srcDb == this)
                return;
            foreach (string id in MacroReferences(obj))
            {
                MenuMacro macro = srcDb.GetMenuMarco(id);
                // Commands this file already has under the id are kept as they are, never
                // overwritten.
                if (macro == null || GetMenuMarco(id) != null)
                    continue;
                // Copies go into the first macro group; one named after the menu group is made
                // when there is none.
                MacroGroup group = MenuGroup.MacroGroups.OfType<MacroGroup>().FirstOrDefault();
                if (group == null)
                    MenuGroup.MacroGroups.add(group = new MacroGroup(null) { MacroGroupName = MenuGroupName });
                group.MenuMacros.add(macro.clone(null));
            }
        }

        private static IEnumerable<string> MacroReferences(CuiObject obj)
        {
            ICuiMacroUser user = obj as ICuiMacroUser;
            if (user != null && !string.IsNullOrEmpty(user.MacroId))
                yield return user.MacroId;
            foreach (CuiObject sub in obj.SubElements)
            {
                foreach (string id in MacroReferences(sub))
                    yield return id;
            }
        }
        #endregion

        #region Read and write
        /// <summary>Reads a .cuix package; bConvertFromAcad reads the same package.</summary>
        public FilerStatus read(string path, bool bConvertFromAcad)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return FilerStatus.invalidPathname;
            // Each read unpacks into its own folder, so reading one file twice doesn't collide:
            // "Main.cuix" unpacks to "<temp>\Main_" plus the first 8 hex digits of a new Guid.
            string dir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(path) + "_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            if (!UnCompress(path, dir))
                return FilerStatus.readError;
            try
            {
                List<CuiObject> roots = new List<CuiObject>();
                // Only top-level .cui parts are read, and parts CuiObject.Create doesn't know are
                // skipped.
                foreach (string part in Directory.GetFiles(dir, "*.cui"))
                {
                    XmlElement elm = CreateDocReadFiler(part).Element;
                    CuiObject root = CuiObject.Create(elm);
                    if (root == null)
                        continue;
                    root.Database = this;
                    root.readElement(elm);
                    roots.Add(root);
                }
                // A package with no MenuGroup part is rejected. The current roots stay untouched,
                // because mRoots is replaced only after every part has read.
                if (!roots.OfType<MenuGroup>().Any())
                {
                    Directory.Delete(dir, true);
                    return FilerStatus.eXmlException;
                }
                mRoots.Clear();
                foreach (CuiObject root in roots)
                    SetRoot(root);
            }
            catch (Exception e) when (e is XmlException || e is FormatException || e is ArgumentException || e is InvalidCastException)
            {
                // A part that fails to parse removes the unpacked folder and leaves the current
                // roots as they were.
                Directory.Delete(dir, true);
                return FilerStatus.eXmlException;
            }
            // Every other top-level file in the package counts as an image.
            mDictImagePathMap.Clear();
            addImageFiles(Directory.GetFiles(dir).Where(f => !f.EndsWith(".cui", StringComparison.OrdinalIgnoreCase)));
            // The folder is kept after a good read, since the image map points into it.
            CuixTempPath = dir;
            CuixFilePathName = path;
            Modified = false;
            return FilerStatus.eOk;
        }

        /// <summary>Writes the package: one part per root and the images the file holds.</summary>
        public FilerStatus write(string path)
        {
            if (string.IsNullOrEmpty(path))
                return FilerStatus.invalidPathname;
            // The package is built beside the target and moved over it only once complete, so a
            // failure while zipping leaves the existing file.
            string tmp = path + ".tmp";
            File.Delete(tmp); // left by a write that failed midway
            using (ZipArchive zip = ZipFile.Open(tmp, ZipArchiveMode.Create))
            {
                foreach (CuiObject root in mRoots)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.AppendChild(root.write(doc));
                    // There is one entry per root, named after its class, e.g. "ToolbarRoot.cui".
                    // Since there is one root per type, names never collide.
                    using (Stream stream = zip.CreateEntry(root.GetType().Name + ".cui").Open())
                        doc.Save(stream);
                }
                foreach (KeyValuePair<string, string> image in mDictImagePathMap)
                {
                    // Images whose file is gone are left out without error.
                    if (File.Exists(image.Value))
                        zip.CreateEntryFromFile(image.Value, image.Key);
                }
            }
            // File.Move won't overwrite an existing file, so the target is deleted first.
            if (File.Exists(path))
                File.Delete(path);
            File.Move(tmp, path);
            CuixFilePathName = path;
            Modified = false;
            return FilerStatus.eOk;
        }

        /// <summary>Unpacks a .cuix into dir; false when it is missing or not a package.</summary>
        public static bool UnCompress(string cuixFile, string dir)
        {
            try
            {
                // ExtractToDirectory throws when a file it writes already exists, so a leftover
                // folder is removed first.
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
                ZipFile.ExtractToDirectory(cuixFile, dir);
                return true;
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
            {
                // Only I/O, package and access errors give false; any other exception reaches the
                // caller.
                return false;
            }
        }

        public static CuiReadFiler CreateDocReadFiler(string path)
        {
            XmlDocument doc = new XmlDocument();
            // A malformed part throws XmlException here, which read catches.
            doc.Load(path);
            return new CuiReadFiler(doc.DocumentElement);
        }
        #endregion
    }
}
