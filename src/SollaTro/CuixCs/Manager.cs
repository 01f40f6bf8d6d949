/*
 * Holds the menu customization databases loaded for the session and moves their content to and
 * from the on-screen ribbon and quick access toolbar. Loaded files go into a live set whose first
 * entry is the main database. A lazily built back copy clones that main database plus the live
 * databases whose paths match its list of partial files; that copy is what the ribbon is built
 * from and what user edits are written into. resetBackDatabase runs after each load or unload: it
 * drops the copy and raises both refresh flags, so the next conversion rebuilds from current data.
 * The other members query accelerators, mouse buttons, double-click actions and workspaces, or
 * pass colors, titles and window messages to the ribbon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media;
using System.Drawing;

using ZwSoft.ZwCAD.Ribbon;
using ZwSoft.ZwCAD.ApplicationServices;

using ZcRi = ZwRibbonControls;
using ZcUd;
using RibbonPanelSource = ZcUd.RibbonPanelSource;
using RibbonControl = ZwSoft.Windows.RibbonControl;

using ZwRibbonBindings;

using ZwUICreator;
using ZwRibbonControls;

using ZwSoft.Windows;
using ZwSoft.Windows.ToolBars;
using ZwSoft.Internal.Windows;


using ZwRibbonBase;

namespace SollaTro
{
    public partial class Manager : ZcUd.ICuiManager
    {
        /// <summary>
        /// Live set of loaded databases, created on first use by InternalNamedDatabaseSet. The
        /// first database in it is treated as the main database everywhere in this class, and the
        /// loaders add each further file under its menu group name. updateUnmergedDatabase replaces
        /// the whole set with a clone rather than editing it in place.
        /// </summary>
        internal DatabaseSet mNamedDatabases = null;
        /// <summary>
        /// Back copy that ribbon conversion reads and that convertExternalData replaces after user
        /// edits. Null means stale: the InternalNamedDatabaseSetBack getter rebuilds it from the
        /// live set on the next read. resetBackDatabase sets it back to null after every load and
        /// unload.
        /// </summary>
        internal DatabaseSet mNamedDatabaseSetBack = null;

        protected bool mMainCuixDbReloaded = false;

        //why singleton?
        protected static Manager gManager = null;
        /// <summary>
        /// Returns the one shared instance, creating it on the first call. The constructor is
        /// protected, so this is the only way code outside the class gets an instance. Static
        /// members such as resetBackDatabase reach the instance through gManager, and they do
        /// nothing until this method has run once.
        /// </summary>
        public static Manager GetManager()
        {
            if (gManager == null)
                gManager = new Manager();
            return gManager;
        }

        /// <summary>
        /// Cached current workspace name. The CurrentWorkSpace getter overwrites it with the name
        /// of a flagged workspace config in the main database, so this value is only returned as-is
        /// while no config is flagged.
        /// </summary>
        protected string mWorkingSpace = string.Empty;
        /// <summary>
        /// True while the ribbon control no longer matches the back copy. resetBackDatabase sets
        /// it, and a successful convertInternalData clears it. refreshRibbonUI checks it to decide
        /// whether to convert again after rebuilding the visual tree.
        /// </summary>
        protected bool mbNeedUpdateRibbonControl = true;
        /// <summary>
        /// Directory of the main file, with a trailing separator. Only the instance loadCuix sets
        /// it, and only when the loaded file became the only database in the set.
        /// </summary>
        protected string mMainCuixFileDir = string.Empty;

        /// <summary>
        /// Tells the caller, through needRefreshRibbonUI, that the ribbon visuals should be
        /// rebuilt. resetBackDatabase sets it; only setNeedRefreshRibbonUI clears it.
        /// </summary>
        protected bool mbNeedRefreshRibbonUI = false;
        /// <summary>
        /// Workspace object that gives access to the ribbon menu. Each ribbon-menu wrapper below
        /// returns 0, false or an empty string, or does nothing, while this or its RibbonMenu is
        /// null.
        /// </summary>
        protected ZwRibbonBase.ICUIWorkSpace mCuiWS = null;
        protected object mHwndRoot = null; // an HwndSource; an object field, so that Manager loads where WPF is absent

        /// <summary>
        /// Protected so that instances come only from GetManager, or from a derived class.
        /// </summary>
        protected Manager()
        { }

        /// <summary>
        /// Back copy of the live set. It is built the first time it is read after a reset, and the
        /// setter lets convertExternalData install an edited clone in its place.
        /// </summary>
        public DatabaseSet InternalNamedDatabaseSetBack
        {
            get
            {
                if (mNamedDatabaseSetBack == null)
                {
                    // The clone is made from the live set, so what this returns reflects the
                    // databases loaded at the moment of first access, not at the moment of the
                    // reset.
                    mNamedDatabaseSetBack = cloneUnmergedDatabase(InternalNamedDatabaseSet);
                }
                return mNamedDatabaseSetBack;
            }
            internal set { mNamedDatabaseSetBack = value; }
        }

        /// <summary>
        /// Builds a new set holding a clone of the source's first database, followed by clones of
        /// those source databases whose file path appears in the first database's partial file
        /// list. Returns null when the source, its first database or that database's menu group is
        /// missing. Each clone is created with the new set as its context, so the copy does not
        /// share database objects with the source.
        /// </summary>
        internal DatabaseSet cloneUnmergedDatabase(DatabaseSet sourceDbSet)
        {
            if (sourceDbSet == null)
                return null;
            ZcUd.Database db = sourceDbSet.FirstDatabase;
            if (db == null)
                return null;
            // The menu group name is the key the main clone is stored under, so a main database
            // without a menu group cannot be copied.
            if (db.MenuGroup == null)
                return null;
            List<ZcUd.Database> needCopyDbs = null;
            // When the main database lists no partial files, needCopyDbs stays null and the result
            // holds the main clone only.
            if (db.PartialCuixs != null)
            {
                List<string> partialCuixPath = new List<string>();
                foreach (ZcUd.CuiObject file in db.PartialCuixs)
                {
                    ZcUd.PartialMenuFile partialMenuFile = file as ZcUd.PartialMenuFile;
                    if (partialMenuFile != null)
                    {
                        partialCuixPath.Add(partialMenuFile.Value);
                    }
                }
                needCopyDbs = new List<ZcUd.Database>();
                // Each database is matched first by its full path and then by file name alone,
                // both case-insensitive in the current culture. A database that matches neither
                // form is left out of the copy. The main database itself is copied again only if
                // its own path appears in the partial list.
                foreach (KeyValuePair<string, ZcUd.Database> pair in sourceDbSet.NamedDicts)
                {
                    if(pair.Value != null)
                    {
                        string dbPath = pair.Value.CuixFilePathName;
                        if (!string.IsNullOrEmpty(partialCuixPath.Find(s => string.Equals(s, dbPath, StringComparison.CurrentCultureIgnoreCase))))
                            needCopyDbs.Add(pair.Value);
                        else
                        {
                            // Fallback for partial entries stored as bare file names: for a
                            // database path of C:\cfg\extra.cuix, the name extra.cuix is tried
                            // against the list.
                            dbPath = System.IO.Path.GetFileName(dbPath);
                            if (!string.IsNullOrEmpty(dbPath))
                            {
                                if (!string.IsNullOrEmpty(partialCuixPath.Find(s => string.Equals(s, dbPath, StringComparison.CurrentCultureIgnoreCase))))
                                    needCopyDbs.Add(pair.Value);
                            }
                        }
                    }
                }
            }
            DatabaseSet cloneDbSet = new DatabaseSet();
            // The main clone is added before any partial clone, under its own menu group name.
            // Partials that have no menu group are skipped at this point, because they have no
            // name to be stored under.
            cloneDbSet.addDatabase(db.MenuGroup.MenuGroupName, db.clone(cloneDbSet));
            if (needCopyDbs != null)
                foreach (ZcUd.Database copyDb in needCopyDbs)
                {
                    if(copyDb != null)
                    {
                        if (copyDb.MenuGroup != null)
                            cloneDbSet.addDatabase(copyDb.MenuGroup.MenuGroupName, copyDb.clone(cloneDbSet));
                    }
                }
            return cloneDbSet;
        }
        /// <summary>
        /// Marks all derived state as stale after the database set changes. Clearing the back copy
        /// makes the next read rebuild it; the update flag makes refreshRibbonUI run
        /// convertInternalData; the refresh flag tells callers to rebuild the ribbon visuals. It
        /// does nothing before GetManager has created the instance.
        /// </summary>
        public static void resetBackDatabase()
        {
            if (gManager != null)
            {
                gManager.mNamedDatabaseSetBack = null;
                gManager.mbNeedUpdateRibbonControl = true;
                gManager.setNeedRefreshRibbonUI(true);
            }
        }
        /// <summary>
        /// Rebuilds the back copy from the live set and pushes it into the ribbon control straight
        /// away.
        /// </summary>
        public void updateBackDatabase()
        {
            updateBackDatabase(mNamedDatabases);
        }

        /// <summary>
        /// Copies the displayed quick access toolbar items from the back copy into the live set, so
        /// that edits made to the back copy are kept. It does nothing while the back copy is null.
        /// </summary>
        public void updateQuickAccessToolbarData()
        {
            updateQuickAccessToolbarData(mNamedDatabaseSetBack);
        }
        /// <summary>
        /// For the current workspace, finds the quick access toolbar that the source set's main
        /// database references and the toolbar with the same id in the live set's main database. It
        /// then replaces the live toolbar's display items with clones of the source's items. The
        /// method returns silently, changing nothing, if any link in either chain is missing: main
        /// database, workspace, workspace toolbar root, toolbar reference, toolbar root, toolbar or
        /// display container.
        /// </summary>
        internal void updateQuickAccessToolbarData(DatabaseSet sourceDbSet)
        {
            if (sourceDbSet == null)
                return;
            ZcUd.Database db = sourceDbSet.FirstDatabase;
            ZcUd.Database db2 = InternalNamedDatabaseSet.FirstDatabase;
            if (db == null || db2 == null)
                return;
            ZcUd.Workspace myWorkspace = db.GetWorkspace(CurrentWorkSpace);
            ZcUd.Workspace myWorkspace2 = db2.GetWorkspace(CurrentWorkSpace);
            if (myWorkspace == null || myWorkspace2 == null)
                return;
            ZcUd.WSQuickAccessToolbarRoot ws_qat_root = myWorkspace.WSQuickAccessToolbarRoot;
            ZcUd.WSQuickAccessToolbarRoot ws_qat_root2 = myWorkspace2.WSQuickAccessToolbarRoot;
            if (ws_qat_root == null || ws_qat_root2 == null)
                return;
            ZcUd.WSQuickAccessToolbarReference ws_qa_tbref = ws_qat_root.WSQuickAccessToolbarReference;
            if (ws_qa_tbref == null)
                return;
            ZcUd.QuickAccessToolbarRoot qat_root = db.QuickAccessToolbarRoot;
            ZcUd.QuickAccessToolbarRoot qat_root2 = db2.QuickAccessToolbarRoot;
            if (qat_root == null || qat_root2 == null)
                return;
            // Both lookups use the toolbar id taken from the source workspace. The live main
            // database therefore has to contain a toolbar with that same id for anything to be
            // copied.
            ZcUd.QuickAccessToolbar qa_toolbar_ptr = qat_root.GetQuickAccessToolbarById(ws_qa_tbref.ToolbarId);
            ZcUd.QuickAccessToolbar qa_toolbar_ptr2 = qat_root2.GetQuickAccessToolbarById(ws_qa_tbref.ToolbarId);
            if (qa_toolbar_ptr == null || qa_toolbar_ptr2 == null)
                return;
            ZcUd.CuiObjectContainer cuiContainerDisplyItems = qa_toolbar_ptr.QuickAccessToolbarStandardItemsForDisplay;
            ZcUd.CuiObjectContainer cuiContainerDisplyItems2 = qa_toolbar_ptr2.QuickAccessToolbarStandardItemsForDisplay;
            if (cuiContainerDisplyItems == null || cuiContainerDisplyItems2 == null)
                return;

            // The target is cleared before copying, so items that were removed in the source
            // disappear from the target. Each item is cloned with db2 as owner, so the live
            // database never holds objects that belong to the back copy.
            cuiContainerDisplyItems2.clear();
            foreach (ZcUd.CuiObject guiData in cuiContainerDisplyItems)
            {
                if(guiData != null)
                    cuiContainerDisplyItems2.add(guiData.clone(db2));
            }
        }
        /// <summary>
        /// Resets every quick access toolbar in each database of the set so that its display list
        /// is a fresh clone of its standard item list. Databases without a toolbar root, and
        /// toolbars without standard items, are left untouched.
        /// </summary>
        internal void synQuickAccessToolbarDisplayItems(DatabaseSet sourceDbSet)
        {
            if (sourceDbSet == null)
                return;
            foreach (KeyValuePair<string, ZcUd.Database> pair in sourceDbSet)
            {
                ZcUd.Database db = pair.Value;
                if (db == null)
                    continue;
                ZcUd.QuickAccessToolbarRoot qatRoot = db.QuickAccessToolbarRoot;
                if (qatRoot == null || qatRoot.QuickAccessToolbars == null)
                    continue;
                foreach (ZcUd.QuickAccessToolbar qatTB in qatRoot.QuickAccessToolbars)
                {
                    ZcUd.CuiObjectContainer cuiObjsContainer = qatTB.QuickAccessToolbarStandardItems;
                    ZcUd.CuiObjectContainer cuiObjsContainerDisplay = qatTB.QuickAccessToolbarStandardItemsForDisplay;
                    if (cuiObjsContainer == null)
                        continue;
                    // When the display container is missing, the loop below still runs but adds
                    // nothing, and nothing is created in its place.
                    if (cuiObjsContainerDisplay != null)
                        cuiObjsContainerDisplay.clear();
                    foreach (ZcUd.CuiObject obj in cuiObjsContainer)
                    {
                        if (obj == null) continue;
                        if (cuiObjsContainerDisplay != null)
                            cuiObjsContainerDisplay.add(obj.clone(db));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the back copy from the given set and converts it into the ribbon control. This
        /// skips the flag handling that resetBackDatabase does, because the conversion is done
        /// right here.
        /// </summary>
        internal void updateBackDatabase(DatabaseSet dbSet)
        {
            mNamedDatabaseSetBack = cloneUnmergedDatabase(dbSet);
            convertInternalData();
        }
        /// <summary>
        /// Replaces the live set with a clone of dbSet. Image path maps of the databases being
        /// replaced are cleared first, so they drop their image entries. A null dbSet leaves
        /// everything unchanged.
        /// </summary>
        internal void updateUnmergedDatabase(DatabaseSet dbSet)
        {
            if (dbSet == null)
                return;
            if (mNamedDatabases != null && mNamedDatabases.NamedDicts != null)
            {
                foreach (KeyValuePair<string, ZcUd.Database> pair in mNamedDatabases.NamedDicts)
                {
                    if (pair.Key != null && pair.Value != null)
                    {
                        ZcUd.Database db = pair.Value;
                        if (db != null)
                        {
                            if (db.DictImagePathMap != null)
                                db.DictImagePathMap.Clear();
                        }
                    }
                }
            }
            // Only the main database and its listed partials survive the clone, so any other
            // loaded database is dropped from the live set here.
            mNamedDatabases = cloneUnmergedDatabase(dbSet);
        }
        //check if other datasets doesn't contain this cuix
        //Note: QAT override the same one in Main.cuix (if customize in mapper.exe),
        //      Converting progress may create a new one to avoid bugs, but it's ok within Cui (the same one)
        //      *check it after load cui, make these qat links the same one
        //[dbSet] will be CuiAcadcuix/TotalDatabase instead of DatabaseForSaved (containning XXX.cuix which maybe not main.cuix or acad.cuix)
        internal static FilerStatus loadCuixFile(string cuixFile, bool bConvertFromAcad, DatabaseSet dbSet, System.Version version)
        {
            // Reads one file into a new database and adds it to dbSet under its menu group name.
            // An empty path or a null set yields readError without reading anything. If the set
            // refuses the name, for example because a database with that name already exists, the
            // result becomes eXmlException.
            if (dbSet == null || string.IsNullOrEmpty(cuixFile))
                return FilerStatus.readError;
            // The database is created with dbSet as its context, but it belongs to the set only
            // once addDatabase below accepts it.
            ZcUd.Database tempDatabase = new ZcUd.Database(dbSet, true);
            //why use readFile and writeFile instead of load inside?
            //becaz some temp files are needed to be existed outside, such as [.png,.bmp]
            //the user image resources are going to be loaded into the dictOfImgSources
            //check wheter user images are existed, or use default images instead
            ZcUd.FilerStatus es = tempDatabase.read(cuixFile, bConvertFromAcad);
            // The version is stamped on the database whatever the read status is.
            tempDatabase.MainVersion = version;
            if (es == ZcUd.FilerStatus.eOk)
            {   //change it with new naming rules
                if (tempDatabase.MenuGroup != null)
                {
                    string groupName = tempDatabase.MenuGroup.MenuGroupName;
                    // A failed add leaves the set unchanged, and the database that was just read
                    // is dropped.
                    if(!dbSet.addDatabase(groupName, tempDatabase))
                        return es = FilerStatus.eXmlException;
                }
            }
            return es;
        }
        /// <summary>
        /// Loads a file into dbSet. When that file is now the only database in the set, it is the
        /// main database, so the partial files it lists are loaded next, looked up relative to its
        /// directory. The back copy is reset in every case, even after a failure.
        /// </summary>
        internal static FilerStatus loadCuix(string cuixFile, DatabaseSet dbSet, System.Version version)
        {
            ZcUd.FilerStatus es = loadCuixFile(cuixFile, true, dbSet, version);
            if (es == ZcUd.FilerStatus.eOk)
            {
                if (dbSet.Count == 1)
                {
                    // Builds the directory with a trailing separator, because the partial loader
                    // appends relative names directly: C:\cfg\main.cuix gives C:\cfg\, and an
                    // entry extra.cuix then resolves to C:\cfg\extra.cuix.
                    string sPath = System.IO.Path.GetDirectoryName(cuixFile) + System.IO.Path.DirectorySeparatorChar;
                    // A partial loading status other than eOk becomes the result and returns
                    // before the reset below.
                    if ((es = loadRelatedPartialCuix(sPath, true, null, dbSet, version)) != ZcUd.FilerStatus.eOk)
                        return es;
                }
            }
            resetBackDatabase();
            return es;
        }
        /// <summary>
        /// Instance form of the static loadCuix, working on the live set and the product version.
        /// Here the status of the partial loading does not change the result, and the main file's
        /// directory is recorded for later use.
        /// </summary>
        public FilerStatus loadCuix(String cuixFile)
        {
            ZcUd.FilerStatus es = loadCuixFile(cuixFile, true);
            if (es == ZcUd.FilerStatus.eOk)
            {
                if (InternalNamedDatabaseSet.Count == 1)
                {
                    string sPath = System.IO.Path.GetDirectoryName(cuixFile) + System.IO.Path.DirectorySeparatorChar;
                    loadRelatedPartialCuix(sPath, true, null);
                    mMainCuixFileDir = sPath;
                }
            }
            resetBackDatabase();
            return es;
        }

        /// <summary>
        /// Unloading the main database's group clears the entire set, so this removes every loaded
        /// file at once.
        /// </summary>
        public void unloadAllCuix()
        {
            unloadCuix(InternalNamedDatabaseSet.FirstDatabaseName);
        }
        //add several fucntions for unload different kinds of cuix(such as main.cui/partial.cui)
        public bool unloadCuix(string groupName)
        {
            // An unknown group name counts as success, so unloading the same group twice is
            // harmless.
            if(InternalNamedDatabaseSet[groupName] == null)
                return true;
            if (unloadPartialCuixGroup(InternalNamedDatabaseSet, groupName))
            {
                // Once the main database is gone, the cached workspace name no longer refers to
                // anything, so it is cleared.
                if(MainDatabase == null)
                    CurrentWorkSpace = string.Empty;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Loads into the live set and does not reset the back copy or load any partial files;
        /// loadCuix does both.
        /// </summary>
        public FilerStatus loadCuixFile(string cuixFile, bool bConvertFromAcad)
        {
            return loadCuixFile(cuixFile, bConvertFromAcad, InternalNamedDatabaseSet, ProductVersion);
        }
        /// <summary>
        /// Delegates to the live set, which reports through bDbExist whether a database with that
        /// name already existed.
        /// </summary>
        public ZcUd.Database createDatabase(string dbName, out bool bDbExist)
        {
            return InternalNamedDatabaseSet.createDatabase(dbName, out bDbExist);
        }
        /// <summary>
        /// Creates a database with the live set as its context and fills it with default data, but
        /// does not add it to the set.
        /// </summary>
        public ZcUd.Database createDatabase(bool bInitConvertCtx = true)
        {
            ZcUd.Database db = new ZcUd.Database(InternalNamedDatabaseSet, bInitConvertCtx);
            db.buildDefaultData();
            return db;
        }
        /// <summary>
        /// Null until a file has been loaded, or again after the main group is unloaded; IsLoaded
        /// tests exactly this.
        /// </summary>
        public ZcUd.Database MainDatabase
        {
            get { return InternalNamedDatabaseSet.FirstDatabase; }
        }
        public bool IsLoaded
        {
            get { return (MainDatabase != null); }
        }
        public string ProductLocaleIdString { get; set; }
        public string UserDataCachePath { get; set; }
        public System.Version ProductVersion { get; set; }
        /// <summary>
        /// Writes the named database to a file and reports the outcome as a code. It checks in this
        /// order: missing database, empty path, an existing file when overwriting is not allowed,
        /// then the write itself.
        /// </summary>
        public ZcUd.eCuixSave saveToCuix(string cuixFile, string dbName, bool bOverwriteIfExist)
        {
            ZcUd.Database db = getDatabaseByName(dbName);
            if (db == null)
                return ZcUd.eCuixSave.kNoDatabase;
            if (string.IsNullOrEmpty(cuixFile))
                return ZcUd.eCuixSave.kInvalidPath;
            if (System.IO.File.Exists(cuixFile) && !bOverwriteIfExist)
                return ZcUd.eCuixSave.kFileAlreadyExist;
            try
            {
                // A write that returns a status other than eOk maps to kUnkownError, while a write
                // that throws maps to kAccessDenied.
                if (db.write(cuixFile) != ZcUd.FilerStatus.eOk)
                    return ZcUd.eCuixSave.kUnkownError;
            }
            catch (System.IO.IOException)
            {
                return ZcUd.eCuixSave.kAccessDenied;
            }
            catch (Exception)
            {
                return ZcUd.eCuixSave.kAccessDenied;
            }
            return ZcUd.eCuixSave.kComplete;
        }
        public ZcUd.Database getDatabaseByName(string name)
        {
            return InternalNamedDatabaseSet.getDatabaseByName(name);
        }
        //add in ZcUd.3.17, use this, or the function above(using TotalDatabases)
        public FilerStatus loadCuixNoMerge(string cuixFile, out ZcUd.Database cuixDb)
        {
            // Reads a file into a database that takes the live set as its context but is never
            // added to it. The live set and the back copy are therefore unaffected. On any
            // failure, cuixDb is null.
            cuixDb = null;
            if (string.IsNullOrEmpty(cuixFile))
                return ZcUd.FilerStatus.invalidPathname;
            if (!System.IO.File.Exists(cuixFile))
                return ZcUd.FilerStatus.invalidPathname;
            ZcUd.FilerStatus es = ZcUd.FilerStatus.eOk;
            // The true argument is the same conversion flag that loadCuix passes when reading.
            cuixDb = new ZcUd.Database(InternalNamedDatabaseSet, true);
            if ((es = cuixDb.read(cuixFile, true)) != ZcUd.FilerStatus.eOk)
                cuixDb = null;
            return es;
        }
        //add in ZcUd.3.17, just use the function above(return the database)
        //(D)this is extendable in the future, from cuix.6.x[.7.x] to cuix.CAD2019+ 
        public static FilerStatus convertAcadCuix(string acadCuixFile, string zcadCuixFile)
        {
            // Converts a file by reading it with loadCuixNoMerge and writing the result to
            // zcadCuixFile. An empty source path fails inside loadCuixNoMerge with
            // invalidPathname, so only the target path is checked here.
            if (string.IsNullOrEmpty(zcadCuixFile))
                return ZcUd.FilerStatus.invalidPathname;
            Manager manager = GetManager();
            if (manager == null)
                return FilerStatus.eUnknownError;
            ZcUd.FilerStatus es = ZcUd.FilerStatus.eOk;
            Database convertDb = null;
            // A failed read returns its status before anything is written, so the target file is
            // left unchanged.
            if ((es = manager.loadCuixNoMerge(acadCuixFile, out convertDb)) != ZcUd.FilerStatus.eOk)
                return es;
            return convertDb.write(zcadCuixFile);
        }
        /// <summary>
        /// Workspace names compare case-insensitively in the current culture. If either name is
        /// null or empty the answer is false, so two empty names do not count as the same.
        /// </summary>
        public static bool isSameWorkspaceName(string name1, string name2)
        {
            if (string.IsNullOrEmpty(name1) || string.IsNullOrEmpty(name2))
                return false;
            return name1.Equals(name2, StringComparison.CurrentCultureIgnoreCase);
        }
        /// <summary>
        /// Case-insensitive check of a group name against the main database's menu group name. It
        /// is false when nothing is loaded or when either name is empty.
        /// </summary>
        public bool isSameMenuGroupNameWithMainDb(string strGrpName)
        {
            if (MainDatabase == null)
                return false;
            if (string.IsNullOrEmpty(MainDatabase.MenuGroupName) || string.IsNullOrEmpty(strGrpName))
                return false;
            if (string.Compare(MainDatabase.MenuGroupName, strGrpName, true) == 0)
                return true;
            return false;
        }
        /// <summary>
        /// Current workspace name. It is read from the main database's workspace configs when one
        /// is flagged as the user's own, and otherwise taken from the cached value.
        /// </summary>
        public string CurrentWorkSpace
        {
            get
            {
                ZcUd.Database db = MainDatabase;
                if (db != null)
                {
                    if (db.WorkspaceConfigs != null)
                    {
                        // The loop does not stop at the first flagged config, so if several are
                        // flagged the last one with a non-empty name wins.
                        foreach (ZcUd.WorkspaceConfig wsc in db.WorkspaceConfigs)
                        {
                            if (wsc != null)
                            {
                                if (wsc.myWorkspace)
                                {
                                    ZcUd.Name nameCui = wsc.WorkspaceName;
                                    if (nameCui != null)
                                    {   //or getValue()?
                                        string name = nameCui.Value;
                                        if (!string.IsNullOrEmpty(name))
                                            mWorkingSpace = name;
                                    }
                                }
                            }
                        }
                    }
                }
                //return the default value mWokingSpace related to cuix
                return mWorkingSpace;
            }
            // Setting an empty value clears the cache only; the flags in the configs are not
            // touched. A name equal to the current one, or one that is not a visible workspace of
            // the main database, is ignored. Only a new, valid name is cached and flagged.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // The getter re-reads the flags, so while a config is still flagged, reading
                    // the property after this returns that config's name again.
                    mWorkingSpace = value;
                    return;
                }
                else
                {
                    if (isSameWorkspaceName(mWorkingSpace, value))
                        return;
                    if (!hasWorkspaceName(value, true))
                        return;
                    mWorkingSpace = value;
                    setMyWorkSpace(value);
                }
            }
        }
        /// <summary>
        /// Moves the own-workspace flag to the named workspace: every config is cleared first, then
        /// each config whose name matches is flagged. This keeps at most the matching configs
        /// flagged. It does nothing when nothing is loaded.
        /// </summary>
        internal void setMyWorkSpace(string wsname)
        {
            if (string.IsNullOrEmpty(wsname))
                return;
            if (!IsLoaded)
                return;
            ZcUd.Database db = MainDatabase;
            if (db == null || db.WorkspaceConfigs == null)
                return;
            else
            {
                foreach (ZcUd.WorkspaceConfig wsc in db.WorkspaceConfigs)
                {
                    if (wsc != null)
                    {
                        wsc.myWorkspace = false;
                        ZcUd.Name nameCui = wsc.WorkspaceName;
                        if (nameCui != null)
                        {   //or getValue()?
                            string name = nameCui.Value;
                            if (!string.IsNullOrEmpty(name) && isSameWorkspaceName(name, wsname))
                                wsc.myWorkspace = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Checks whether the main database has a workspace config with this name, compared without
        /// regard to case. With bOnlyVisible true, configs whose Display is false are skipped,
        /// which is how the CurrentWorkSpace setter rejects hidden workspaces.
        /// </summary>
        public bool hasWorkspaceName(string wsname, bool bOnlyVisible)
        {
            if (string.IsNullOrEmpty(wsname))
                return false;
            if (!IsLoaded)
                return false;
            ZcUd.Database db = MainDatabase;
            if (db == null || db.WorkspaceConfigs == null)
                return false;
            foreach (ZcUd.WorkspaceConfig wsc in db.WorkspaceConfigs)
            {
                if (wsc != null)
                {
                    if (!wsc.Display && bOnlyVisible)
                        continue;
                    ZcUd.Name nameCui = wsc.WorkspaceName;
                    if (nameCui != null)
                    {   //or getValue()?
                        string name = nameCui.Value;
                        if (!string.IsNullOrEmpty(name) && isSameWorkspaceName(name, wsname))
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Exposes the live set through the interface; it creates the set on first access, just
        /// like InternalNamedDatabaseSet.
        /// </summary>
        public ZcUd.IDatabaseSet NamedDatabaseSet
        {
            get { return InternalNamedDatabaseSet; }
        }
        /// <summary>
        /// Never returns null: an empty set is created on first access. Code that needs to know
        /// whether anything is loaded has to test MainDatabase or Count.
        /// </summary>
        public DatabaseSet InternalNamedDatabaseSet
        {
            get 
            {
                if (mNamedDatabases == null)
                    mNamedDatabases = new DatabaseSet();
                return mNamedDatabases;
            }
        }
        // all database key should have a unique name
        internal static FilerStatus loadRelatedPartialCuix(string fileDir, bool bConvertFromAcad,
            ZcUd.MergeContext mctx, DatabaseSet dbSet, System.Version version)
        {
            // Loads each partial file listed by the set's main database into the same set. It
            // returns readError only when the set has no main database. If there are no partial
            // files, or they are already merged, it returns eOk without reading.
            ZcUd.FilerStatus es = ZcUd.FilerStatus.eOk;
            if (dbSet.FirstDatabase == null)
                return FilerStatus.readError;
            if (!dbSet.FirstDatabase.hasPartialCuix || dbSet.FirstDatabase.PartialCuiMerged)
                return es;
            foreach (ZcUd.PartialMenuFile file in dbSet.FirstDatabase.PartialCuixs)
            {
                if (file != null)
                {
                    string szCuiFile = file.Value;
                    if (!string.IsNullOrEmpty(szCuiFile))
                    {
                        string cuiFilePathName;
                        //relative path
                        if (!System.IO.Path.IsPathRooted(szCuiFile))
                        {
                            // Relative entries are joined to fileDir after removing leading
                            // backslashes: with fileDir C:\cfg\ the entry \sub\extra.cuix becomes
                            // C:\cfg\sub\extra.cuix.
                            szCuiFile = szCuiFile.TrimStart(new char[] { '\\' });
                            cuiFilePathName = fileDir + szCuiFile;
                        }
                        else
                            cuiFilePathName = szCuiFile;
                        if (!System.IO.File.Exists(cuiFilePathName))
                        {   //find it in FSP?
                            // A file that is not at the computed path is searched for by its
                            // listed name through the ribbon wrapper's file search. An entry found
                            // nowhere is skipped without error.
                            cuiFilePathName = ZcRi.CuiRibbon.wrapperObj.findFile(szCuiFile);
                            if (!System.IO.File.Exists(cuiFilePathName))
                            {
                                continue;
                            }
                        }
                        // The stem is used only to skip entries whose file name is empty once the
                        // extension is removed.
                        szCuiFile = System.IO.Path.GetFileNameWithoutExtension(szCuiFile);
                        if (!string.IsNullOrEmpty(szCuiFile))
                        {
                            // Each partial file is added to the set under its own menu group name,
                            // through the same loader that reads the main file.
                            loadCuixFile(cuiFilePathName, true, dbSet, version);
                        }
                    }
                }
            }
            return es;
        }
        /// <summary>
        /// Instance form of the loader, working on the live set and the product version.
        /// </summary>
        protected ZcUd.FilerStatus loadRelatedPartialCuix(string fileDir, bool bConvertFromAcad, ZcUd.MergeContext mctx)
        {
            return loadRelatedPartialCuix(fileDir, bConvertFromAcad, mctx, InternalNamedDatabaseSet, ProductVersion);
        }
        /// <summary>
        /// Lists the menu group names of the live databases in set order. Databases without a menu
        /// group or name are left out, so the list can be shorter than the set.
        /// </summary>
        public List<string> getMenuGroupNames()
        {
            List<string> nameList = new List<string>();
            foreach (KeyValuePair<string, ZcUd.Database> pair in InternalNamedDatabaseSet.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null && db.MenuGroup != null && db.MenuGroup.MenuGroupName != null)
                       nameList.Add(db.MenuGroup.MenuGroupName);
                }
            }
            return nameList;
        }
        /// <summary>
        /// Searches the live databases in set order and returns the first macro with this id, or
        /// null. When several databases define the same id, the earlier one wins.
        /// </summary>
        public ZcUd.MenuMacro getMenuMacroByMenuId(string menuId)
        {
            ZcUd.MenuMacro pMenuMacro = null;
            if (mNamedDatabases == null || mNamedDatabases.NamedDicts == null)
                return pMenuMacro;
            foreach (KeyValuePair<string, ZcUd.Database> pair in mNamedDatabases.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null)
                    {
                        ZcUd.MenuGroup mg = db.MenuGroup;
                        if (mg != null)
                        {
                            pMenuMacro = mg.GetmMenuMarcoByMacroId(menuId);
                            if (pMenuMacro != null)
                                break;
                        }
                    }
                }
            }
            return pMenuMacro;
        }
        /// <summary>
        /// Adds one line per menu accelerator of db to listAccel, in the form
        /// keys,character,command. Accelerators whose menu item cannot be resolved to a macro are
        /// skipped. It returns false only when the inputs, the accelerator root or its key list are
        /// missing.
        /// </summary>
        private bool analyseAccelerator(ZcUd.Database db, List<string> listAccel)
        {
            if (db == null || listAccel == null)
                return false;
            ZcUd.AcceleratorRoot macc_root = db.AcceleratorRoot;
            if (macc_root == null)
                return false;
            if (macc_root.AccelerateKeys == null)
                return false;
            foreach (ZcUd.ICuiAccelerator ptr_acc in macc_root.AccelerateKeys)
            {
                ZcUd.MenuAccelerator menu_acc = ptr_acc as ZcUd.MenuAccelerator;
                if (menu_acc == null)
                {
                    continue;
                }
                if (menu_acc.Accelerator == null)
                    continue;
                if (menu_acc.Accelerator.MenuItem == null)
                    continue;
                ZcUd.MenuGroup mg = db.MenuGroup;
                if (mg == null)
                    continue;
                // The macro is first looked up in db's own menu group, which is enough for a
                // single database or for a merged clone of the main database.
                ZcUd.MenuMacro macro_lang = mg.GetmMenuMarcoByMacroId(menu_acc.Accelerator.MenuItem.MacroRef.MenuMacroID);
                if (macro_lang == null)
                {
                    // Falling back to other databases needs at least two in the live set, because
                    // the search below never visits index 0.
                    if (InternalNamedDatabaseSet == null || InternalNamedDatabaseSet.Count < 2)
                        continue;
                    //search backward in the second to ... databases to find the xmlCommand
                    for (int i = InternalNamedDatabaseSet.Count - 1; i > 0; i--)
                    {
                        // The search runs from the last database down to index 1, so a
                        // later-loaded database takes precedence when several define the same
                        // macro id.
                        KeyValuePair<string, ZcUd.Database> pair = InternalNamedDatabaseSet.NamedDicts.ElementAt(i);
                        if(pair.Value != null)
                        {
                            ZcUd.Database dbExt = pair.Value;
                            if (dbExt != null)
                            {
                                ZcUd.MenuGroup mgExt = dbExt.MenuGroup;
                                if (mgExt != null)
                                {
                                    if ((macro_lang = mgExt.GetmMenuMarcoByMacroId(menu_acc.Accelerator.MenuItem.MacroRef.MenuMacroID)) != null)
                                        break;
                                }
                            }
                        }
                    }
                    if (macro_lang == null)
                        continue;
                }
                ZcUd.KeyCombo keyCmbTarget = menu_acc.Accelerator.KeyCombo;
                string mIdAccel1 = keyCmbTarget.accKeys;
                string mIdAccel2 = null;
                // A virtual key combination reports its virtual character, and any other reports
                // its plain accelerator character.
                if (keyCmbTarget.bUseVirtual)
                    mIdAccel2 = keyCmbTarget.VirtualChar;
                else
                    mIdAccel2 = keyCmbTarget.AccelChar;
                ZcUd.Command commCmd = macro_lang.Macro.Command;
                string commTest = commCmd?.NameText;
                // Example: keys CTRL, character S and command QSAVE give CTRL,S,QSAVE. A macro
                // without a command gives an empty third field, as in CTRL,S, with a trailing
                // comma.
                string strFinal = mIdAccel1 + "," + mIdAccel2 + "," + commTest;
                listAccel.Add(strFinal);
            }
            return true;
        }
        /// <summary>
        /// Returns null when nothing is loaded. With a single database its accelerators are read
        /// directly. With several, a temporary clone of the main database receives the accelerator
        /// roots of all the others, and the clone is analysed, so accelerators from every file
        /// appear in one list.
        /// </summary>
        public List<string> getAcceleratorList()
        {
            if (InternalNamedDatabaseSet == null)
                return null;
            if (InternalNamedDatabaseSet.Count <= 0)
                return null;
            ZcUd.Database dbFirst = InternalNamedDatabaseSet.FirstDatabase ;
            if (dbFirst == null)
                return null;
            List<string> listAccel = new List<string>();
            if (InternalNamedDatabaseSet.Count == 1)
                analyseAccelerator(dbFirst, listAccel);
            else
            {
                // merge the accelerator here, then analyse the complete system
                ZcUd.Database completeDb = null;
                //merge first, Attention: it's a temp Database! not a part of it's container(database set)
                foreach (KeyValuePair<string, ZcUd.Database> pair in InternalNamedDatabaseSet.NamedDicts)
                {
                    if(pair.Key != null && pair.Value != null)
                    {
                        ZcUd.Database dbFix = pair.Value;
                        if (dbFix != null && dbFix.AcceleratorRoot != null)
                        {
                            // The clone is made when the loop reaches the main database, and the
                            // roots of the other databases are merged into it after that point. A
                            // database enumerated before the main one is not merged, because
                            // completeDb is still null then.
                            if (dbFix == dbFirst)
                                completeDb = dbFirst.clone(dbFirst.DatabaseSetContext);
                            else
                            {
                                ZcUd.AcceleratorRoot root = dbFix.AcceleratorRoot;
                                if (root != null && completeDb != null)
                                    completeDb.AcceleratorRoot.merge(root, null);
                            }
                        }
                    }
                }
                // The clone exists only for this analysis. It is not added to any set, so the
                // merge changes neither the live set nor the back copy.
                analyseAccelerator(completeDb, listAccel);
            }
            return listAccel;
        }

        #region 399 add functions
        // list of mouse buttons and the button matching commd
        bool AddGroupToList(ZcUd.Database db, string strGroupName, ZcUd.ButtonGroup buttongroup, List<string> mousebuttonlist)
        {
            // Adds a line group,command for each button item in the group whose macro resolves in
            // db's own menu group. Items without a menu item, macro reference, macro or command
            // are skipped.
            if (db == null)
                return false;
            ZcUd.MenuGroup mg = db.MenuGroup;
            if (mg == null)
                return false;
            if (buttongroup.ButtonItems == null)
                return false;
            foreach (ZcUd.ButtonItem itemBtn in buttongroup.ButtonItems)
            {
                if (itemBtn.MenuItem == null)
                    continue;
                if (itemBtn.MenuItem.MacroRef == null)
                    continue;
                ZcUd.MenuMacro macro_lang = mg.GetmMenuMarcoByMacroId(itemBtn.MenuItem.MacroRef.MenuMacroID);
                if (macro_lang == null)
                   continue;
                if (macro_lang.Macro == null)
                    continue;
                if (macro_lang.Macro.Command == null)
                    continue;
                string mCommand = macro_lang.Macro.Command.NameText;
                string strButtonName = strGroupName + "," + mCommand;
                mousebuttonlist.Add(strButtonName);
            }
            return true;
        }
        /// <summary>
        /// A group counts as empty when it has no items, or when none of its items has a menu item.
        /// </summary>
        bool IsButtonGroupEmpty(ZcUd.ButtonGroup buttongroup)
        {
            if (buttongroup.ButtonItems == null)
                return true;
            foreach (ZcUd.ButtonItem btn in buttongroup.ButtonItems)
            {
                if (btn.MenuItem != null)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Lists the button assignments for the alias slots AUX1 to AUX4, each as slot,command.
        /// Each slot is filled at most once, from the first non-empty group in set and root order
        /// whose alias list names it.
        /// </summary>
        public List<string> getMouseButtonGroups()
        {
            if (InternalNamedDatabaseSet == null)
                return null;
            if (InternalNamedDatabaseSet.Count <= 0)
                return null;
            List<string> mousebuttonlist = new List<string>();
            // One flag per slot, AUX1 to AUX4 in order; a flag turns false once its slot has been
            // filled, and later groups naming that slot are ignored.
            bool[] aux = { true, true, true, true };
            foreach (KeyValuePair<string, ZcUd.Database> pair in InternalNamedDatabaseSet.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null)
                    {
                        //mouse/button menu, pointer device
                        ZcUd.MouseButtonRoot mousebutton_root = db.MouseButtonRoot;
                        if (mousebutton_root == null)
                            continue;
                        if (mousebutton_root.ButtonGroups == null)
                            continue;
                        foreach (ZcUd.ButtonGroup buttongroup in mousebutton_root.ButtonGroups)
                        {
                            if (buttongroup == null)
                                continue;
                            if (buttongroup.ButtonItems == null)
                                continue;
                            string strGroupName = "";
                            string strAliasName = buttongroup.PropAliasName;
                            if (!string.IsNullOrEmpty(strAliasName))
                            {
                                // Aliases are split on a comma followed by a space, so the list
                                // AUX1, AUX2 yields both names, while AUX1,AUX2 without the space
                                // stays one token and matches neither slot.
                                string[] arrayGroups = System.Text.RegularExpressions.Regex.Split(strAliasName, ", ");
                                // Each check below is separate, so a single group listing several
                                // slots fills all of them that are still free. Its buttons are
                                // then added once for each slot. An empty group leaves its slot
                                // free for a later group.
                                if (System.Array.IndexOf(arrayGroups, "AUX1") != -1 && aux[0])
                                {
                                    strGroupName = "AUX1";
                                    if (IsButtonGroupEmpty(buttongroup) == false)
                                    {
                                        AddGroupToList(db, strGroupName, buttongroup, mousebuttonlist);
                                        aux[0] = false;
                                    }
                                }
                                if (System.Array.IndexOf(arrayGroups, "AUX2") != -1 && aux[1])
                                {
                                    strGroupName = "AUX2";
                                    if (IsButtonGroupEmpty(buttongroup) == false)
                                    {
                                        AddGroupToList(db, strGroupName, buttongroup, mousebuttonlist);
                                        aux[1] = false;
                                    }
                                }
                                if (System.Array.IndexOf(arrayGroups, "AUX3") != -1 && aux[2])
                                {
                                    strGroupName = "AUX3";
                                    if (IsButtonGroupEmpty(buttongroup) == false)
                                    {
                                        AddGroupToList(db, strGroupName, buttongroup, mousebuttonlist);
                                        aux[2] = false;
                                    }
                                }
                                if (System.Array.IndexOf(arrayGroups, "AUX4") != -1 && aux[3])
                                {
                                    strGroupName = "AUX4";
                                    if (IsButtonGroupEmpty(buttongroup) == false)
                                    {
                                        AddGroupToList(db, strGroupName, buttongroup, mousebuttonlist);
                                        aux[3] = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mousebuttonlist;
        }
        //list of double mouse buttons/double right mouse button and the actions
        public List<string> getDoubleClickActions()
        {
            // Lists double-click actions from all live databases as name,command. Actions whose
            // macro cannot be resolved within their own database's menu group are skipped. It
            // returns null when the set is empty or has no main database.
            if (InternalNamedDatabaseSet == null)
                return null;
            if (InternalNamedDatabaseSet.Count <= 0)
                return null;
            if (InternalNamedDatabaseSet.NamedDicts == null)
                return null;
            if (InternalNamedDatabaseSet.FirstDatabase == null)
                return null;
            List<string> doubleclickactionlist = new List<string>();
            foreach(KeyValuePair<string, ZcUd.Database> pair in InternalNamedDatabaseSet.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null && db.DoubleClickRoot != null && db.MenuGroup != null)
                    {
                        ZcUd.MenuGroup mg = db.MenuGroup;
                        ZcUd.DoubleClickRoot doubleclick_root = db.DoubleClickRoot;
                        //double click menu, pointer device
                        if (doubleclick_root.DoubleClickActions == null)
                            continue;
                        foreach (ZcUd.DoubleClickAction dbAction in doubleclick_root.DoubleClickActions)
                        {
                            if (dbAction == null)
                                continue;
                            if (dbAction.MenuItem == null)
                                continue;
                            if (dbAction.MenuItem.MacroRef == null)
                                continue;
                            ZcUd.MenuMacro macro_lang = mg.GetmMenuMarcoByMacroId(dbAction.MenuItem.MacroRef.MenuMacroID);
                            if (macro_lang == null)
                                continue;
                            if (macro_lang.Macro == null)
                                continue;
                            if (macro_lang.Macro.Command == null)
                                continue;
                            string mcommandname = macro_lang.Macro.Command.NameText;
                            string strButtonName = dbAction.DxfName;
                            // Example: an action named LINE whose macro runs PROPERTIES gives
                            // LINE,PROPERTIES.
                            string strFinal = strButtonName + "," + mcommandname;
                            doubleclickactionlist.Add(strFinal);
                        }
                    }
                }
            }
            return doubleclickactionlist;
        }
        /// <summary>
        /// Collects the non-empty LISP file paths from every live database in set order. Duplicates
        /// across files are kept.
        /// </summary>
        public List<string> getLispFilesList()
        {
            if (InternalNamedDatabaseSet == null)
                return null;
            if (InternalNamedDatabaseSet.Count <= 0)
                return null;
            List<string> lisplist = new List<string>();
            foreach (KeyValuePair<string, ZcUd.Database> pair in InternalNamedDatabaseSet.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null)
                    {
                        ZcUd.LSPFiles lsp_root = db.LSPFiles;
                        if (lsp_root == null)
                            continue;
                        if (lsp_root.LISPFiles == null)
                            continue;
                        foreach (ZcUd.LSPFile lisp in lsp_root.LISPFiles)
                        {
                            if (lisp != null)
                            {
                                string lispfile = lisp.LSPFilePath;
                                if (!string.IsNullOrEmpty(lispfile))
                                    lisplist.Add(lispfile);
                            }
                        }
                    }
                }
            }
            return lisplist;
        }
        #endregion

        /// <summary>
        /// Copies the database's file next to itself with .bak.cuix in place of the original
        /// extension, overwriting an earlier backup. It returns false only for a null database or
        /// path. Exceptions from the copy reach the caller.
        /// </summary>
        public bool bakeupCUIXFile(ZcUd.Database db)
        {
            if (db == null)
                return false;
            string mOriginalPathName = db.CuixFilePathName;
            if (mOriginalPathName == null)
                return false;
            string strFileName = System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetFileName(mOriginalPathName));
            // Example: D:\cfg\main.cuix is copied to D:\cfg\main.bak.cuix.
            string strPathName = System.IO.Path.GetDirectoryName(mOriginalPathName) + System.IO.Path.DirectorySeparatorChar + strFileName + ".bak.cuix";
            System.IO.File.Copy(mOriginalPathName, strPathName, true);
            return true;
        }
        /// <summary>
        /// when use IE as a control, it may not dispatch message to WPF control
        /// so if keyboard focus on WPF control when activate other process' window,such as open IE page
        /// when focus back to wpf control, control can't lost focus
        /// 
        /// create this function to judge focus whether is wpf, if so, give focus a logic status
        /// </summary>
        /// <returns></returns>
        public bool CheckCanLostFocus()
        {
            // With no keyboard focus at all, the answer is true.
            if (System.Windows.Input.Keyboard.FocusedElement != null)
            {
                Type type = System.Windows.Input.Keyboard.FocusedElement.GetType();

                // The exact runtime type is compared, so a subclass of one of these ribbon types
                // does not match and the method returns false for it.
                if (type == typeof(ZWSoft.Controls.ZwRibbon.Ribbon)
                 || type == typeof(ZWSoft.Controls.ZwRibbon.RibbonTab)
                 || type == typeof(ZWSoft.Controls.ZwRibbon.RibbonGroup)
                 || type == typeof(ZwRibbonControls.Ribbon2)
                 || type == typeof(ZwRibbonControls.CuiRibbon)
                 )
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        #region RibbonMenu's function
        /// <summary>
        /// Returns 0 when no ribbon menu is available; hasTabHandle can be used to check whether a
        /// handle is known.
        /// </summary>
        public int getTabHandle(string tabDisplayName)
        {
            if (mCuiWS == null)
                return 0;
            if (mCuiWS.RibbonMenu == null)
                return 0;
            return mCuiWS.RibbonMenu.getTabHandle(tabDisplayName);
        }
        public int getTabHandle(ZwRibbonBase.RibbonContextTab rct)
        {
            if(mCuiWS == null)
                return 0;
            if (mCuiWS.RibbonMenu == null)
                return 0;
            return mCuiWS.RibbonMenu.getTabHandle(rct);
        }
        public bool hasTabHandle(int tabHandle)
        {
            if(mCuiWS == null)
                return false;
            if (mCuiWS.RibbonMenu == null)
                return false;
            return mCuiWS.RibbonMenu.hasTabHandle(tabHandle);
        }
        public bool isContextTabVisible(int tabHandle)
        {
            if(mCuiWS == null)
                return false;
            if (mCuiWS.RibbonMenu == null)
                return false;
            return mCuiWS.RibbonMenu.isContextTabVisible(tabHandle);
        }
        /// <summary>
        /// Reads return 0 and writes are dropped while no ribbon menu is available.
        /// </summary>
        public int CurrentTab
        {
            get
            {
                if (mCuiWS == null)
                    return 0;
                if (mCuiWS.RibbonMenu == null)
                    return 0;
                return mCuiWS.RibbonMenu.CurrentTab;
            }
            set
            {
                if (mCuiWS == null)
                    return;
                if (mCuiWS.RibbonMenu == null)
                    return;
                mCuiWS.RibbonMenu.CurrentTab = value;
            }
        }
        /// <summary>
        /// Shows or hides the tab with this handle. The overloads below also pass on the number of
        /// entities in the pickfirst set, and of selected table cells, to the ribbon menu.
        /// </summary>
        public void modifyTabStatus(int tabHandle, bool bShow)
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.modifyTabStatus(tabHandle, bShow);
        }

        public void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst)
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.modifyTabStatus(tabHandle, bShow, numbOfEntsInPickfirst);
        }
        public void modifyTabStatus(int tabHandle, bool bShow, int numbOfEntsInPickfirst, int numbOfTableCellSelected)
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.modifyTabStatus(tabHandle, bShow, numbOfEntsInPickfirst, numbOfTableCellSelected);
        }
        /// <summary>
        /// Does nothing when no ribbon menu is available; the same holds for the hide, minimize and
        /// restore calls below.
        /// </summary>
        public void hideRibbonContextTab()
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.hideRibbonContextTab();
        }
        public void hideRibbonMenu(bool bCloseBtnEable)
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.hideRibbonMenu(bCloseBtnEable);
        }
        public void minimizeRibbonMenu()
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.minimizeRibbonMenu();
        }
        public void restoreRibbonMenu()
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.restoreRibbonMenu();
        }
        #endregion

        #region manage temporary folder
        /// <summary>
        /// For each database in the set, clears the image path map and deletes the database's
        /// temporary directory with all its contents. Deletion failures are swallowed, so a locked
        /// folder is left behind without any error reaching the caller.
        /// </summary>
        public static void deleteCuixUnCompressDirectory(DatabaseSet dbSet)
        {
            if (dbSet == null)
                return;
            if (dbSet.NamedDicts == null)
                return;
            foreach (KeyValuePair<string, ZcUd.Database> pair in dbSet.NamedDicts)
            {
                if (pair.Key != null && pair.Value != null)
                {
                    ZcUd.Database db = pair.Value;
                    if (db != null)
                    {
                        // The map is cleared before the folder is removed, so the database no
                        // longer lists image paths inside the deleted directory.
                        if (db.DictImagePathMap != null)
                            db.DictImagePathMap.Clear();
                        string strDir = db.CuixTempPath;
                        if (!string.IsNullOrEmpty(strDir))
                        {
                            try
                            {
                                System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strDir);
                                if (di.Exists)
                                {
                                    di.Delete(true);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }
        #endregion

        #region BE panel
        //use to update BE Panel
        public void updateBEditorVisibilityPanel(int tabHandle, bool bHasVisibilityParameter, int nCurrentStateIndex, List<string> listStates)
        {
            // Passes the visibility state data to the ribbon menu; it does nothing while no ribbon
            // menu is available.
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            mCuiWS.RibbonMenu.updateBEditorVisibilityPanel(tabHandle, bHasVisibilityParameter, nCurrentStateIndex, listStates);
        }
        #endregion

        #region function for color or other public functions
        /// <summary>
        /// Each color property below reads and writes a static field of the shared WPF helper.
        /// Values are therefore shared process-wide rather than held per Manager, and a change is
        /// seen by every control that reads these fields.
        /// </summary>
        public System.Drawing.Color RibbonTitleForgColor
        {
            get { return ZwWpfHelp.mRibbonTitleForgColor; }
            set { ZwWpfHelp.mRibbonTitleForgColor = value; }
        }
        public System.Drawing.Color RibbonTitleBkgColor
        {
            get { return ZwWpfHelp.mRibbonTitleBkgColor; }
            set { ZwWpfHelp.mRibbonTitleBkgColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemForgColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemForgColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemForgColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBkgColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBkgColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBkgColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBkgHoverColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBkgSelectColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBorderColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBorderColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBorderColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBorderHoverColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlItemBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlItemBorderSelectColor; }
            set { ZwWpfHelp.mRibbonListCtrlItemBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonAppIconForgColor
        {
            get { return ZwWpfHelp.mRibbonAppIconForgColor; }
            set { ZwWpfHelp.mRibbonAppIconForgColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBkgColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBkgColor; }
            set { ZwWpfHelp.mRibbonAppIconBkgColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBkgHoverColor; }
            set { ZwWpfHelp.mRibbonAppIconBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBkgSelectColor; }
            set { ZwWpfHelp.mRibbonAppIconBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBorderColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBorderColor; }
            set { ZwWpfHelp.mRibbonAppIconBorderColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBorderHoverColor; }
            set { ZwWpfHelp.mRibbonAppIconBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonAppIconBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonAppIconBorderSelectColor; }
            set { ZwWpfHelp.mRibbonAppIconBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlForgColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlForgColor; }
            set { ZwWpfHelp.mRibbonListCtrlForgColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBkgColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBkgColor; }
            set { ZwWpfHelp.mRibbonListCtrlBkgColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBkgHoverColor; }
            set { ZwWpfHelp.mRibbonListCtrlBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBkgSelectColor; }
            set { ZwWpfHelp.mRibbonListCtrlBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBorderColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBorderColor; }
            set { ZwWpfHelp.mRibbonListCtrlBorderColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBorderHoverColor; }
            set { ZwWpfHelp.mRibbonListCtrlBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonListCtrlBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonListCtrlBorderSelectColor; }
            set { ZwWpfHelp.mRibbonListCtrlBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrForgColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrForgColor; }
            set { ZwWpfHelp.mRibbonComboCtrForgColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBkgColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBkgColor; }
            set { ZwWpfHelp.mRibbonComboCtrBkgColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBkgHoverColor; }
            set { ZwWpfHelp.mRibbonComboCtrBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBkgSelectColor; }
            set { ZwWpfHelp.mRibbonComboCtrBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBorderColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBorderColor; }
            set { ZwWpfHelp.mRibbonComboCtrBorderColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBorderHoverColor; }
            set { ZwWpfHelp.mRibbonComboCtrBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboCtrBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboCtrBorderSelectColor; }
            set { ZwWpfHelp.mRibbonComboCtrBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonComboItemForgColor
        {
            get { return ZwWpfHelp.mRibbonComboItemForgColor; }
            set { ZwWpfHelp.mRibbonComboItemForgColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBkgColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBkgColor; }
            set { ZwWpfHelp.mRibbonComboItemBkgColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBkgHoverColor; }
            set { ZwWpfHelp.mRibbonComboItemBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBkgSelectColor; }
            set { ZwWpfHelp.mRibbonComboItemBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBorderColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBorderColor; }
            set { ZwWpfHelp.mRibbonComboItemBorderColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBorderHoverColor; }
            set { ZwWpfHelp.mRibbonComboItemBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboItemBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboItemBorderSelectColor; }
            set { ZwWpfHelp.mRibbonComboItemBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlForgColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlForgColor; }
            set { ZwWpfHelp.mRibbonEditCtrlForgColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBkgColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBkgColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBkgColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBkgHoverColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBkgSelectColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBorderColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBorderColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBorderColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBorderHoverColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonEditCtrlBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonEditCtrlBorderSelectColor; }
            set { ZwWpfHelp.mRibbonEditCtrlBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionForgColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionForgColor; }
            set { ZwWpfHelp.mRibbonTabCaptionForgColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionForgSelectedColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionForgSelectedColor; }
            set { ZwWpfHelp.mRibbonTabCaptionForgSelectedColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBkgColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBkgColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBkgColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBkgHoverColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBkgSelectColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBorderColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBorderColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBorderColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBorderHoverColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabCaptionBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabCaptionBorderSelectColor; }
            set { ZwWpfHelp.mRibbonTabCaptionBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneForgColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneForgColor; }
            set { ZwWpfHelp.mRibbonTabPaneForgColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBkgColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBkgColor; }
            set { ZwWpfHelp.mRibbonTabPaneBkgColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBkgHoverColor; }
            set { ZwWpfHelp.mRibbonTabPaneBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBkgSelectColor; }
            set { ZwWpfHelp.mRibbonTabPaneBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBorderColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBorderColor; }
            set { ZwWpfHelp.mRibbonTabPaneBorderColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBorderHoverColor; }
            set { ZwWpfHelp.mRibbonTabPaneBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabPaneBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabPaneBorderSelectColor; }
            set { ZwWpfHelp.mRibbonTabPaneBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomForgColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomForgColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomForgColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBkgColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBkgColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBkgColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBkgHoverColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBkgSelectColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBorderColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBorderColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBorderColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBorderHoverColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonTabColumnBottomBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonTabColumnBottomBorderSelectColor; }
            set { ZwWpfHelp.mRibbonTabColumnBottomBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnForgColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnForgColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnForgColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBkgColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBkgColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBkgColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBkgHoverColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBkgSelectColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBorderColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBorderColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBorderColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBorderHoverColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonPaneIconBtnBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonPaneIconBtnBorderSelectColor; }
            set { ZwWpfHelp.mRibbonPaneIconBtnBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnForgColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnForgColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnForgColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBkgColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBkgColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBkgColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBkgHoverColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBkgSelectColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBorderColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBorderColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBorderColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBorderHoverColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonTitleMinMaxBtnBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonTitleMinMaxBtnBorderSelectColor; }
            set { ZwWpfHelp.mRibbonTitleMinMaxBtnBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnForgColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnForgColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnForgColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBkgColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBkgColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBkgColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBkgHoverColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBkgSelectColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBorderColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBorderColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBorderColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBorderHoverColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonTitleCloseBtnBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonTitleCloseBtnBorderSelectColor; }
            set { ZwWpfHelp.mRibbonTitleCloseBtnBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonMenuBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuBkgColor; }
            set { ZwWpfHelp.mRibbonMenuBkgColor = value; }
        }
        public System.Drawing.Color RibbonMenuBkgGrayColor
        {
            get { return ZwWpfHelp.mRibbonMenuBkgGrayColor; }
            set { ZwWpfHelp.mRibbonMenuBkgGrayColor = value; }
        }
        public System.Drawing.Color RibbonMenuForgColor
        {
            get { return ZwWpfHelp.mRibbonMenuForgColor; }
            set { ZwWpfHelp.mRibbonMenuForgColor = value; }
        }
        public System.Drawing.Color RibbonMenuSelectedBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuSelectedBkgColor; }
            set { ZwWpfHelp.mRibbonMenuSelectedBkgColor = value; }
        }
        public System.Drawing.Color RibbonMenuSelectedForgColor
        {
            get { return ZwWpfHelp.mRibbonMenuSelectedForgColor; }
            set { ZwWpfHelp.mRibbonMenuSelectedForgColor = value; }
        }
        public System.Drawing.Color RibbonMenuHoverHLBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuHoverHLBkgColor; }
            set { ZwWpfHelp.mRibbonMenuHoverHLBkgColor = value; }
        }
        public System.Drawing.Color RibbonMenuHoverHLForgColor
        {
            get { return ZwWpfHelp.mRibbonMenuHoverHLForgColor; }
            set { ZwWpfHelp.mRibbonMenuHoverHLForgColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownForgColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownForgColor; }
            set { ZwWpfHelp.mRibbonComboDropDownForgColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBkgColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBkgColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBkgColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBkgHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBkgHoverColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBkgHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBkgSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBkgSelectColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBkgSelectColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBorderColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBorderColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBorderColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBorderHoverColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBorderHoverColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBorderHoverColor = value; }
        }
        public System.Drawing.Color RibbonComboDropDownBorderSelectColor
        {
            get { return ZwWpfHelp.mRibbonComboDropDownBorderSelectColor; }
            set { ZwWpfHelp.mRibbonComboDropDownBorderSelectColor = value; }
        }
        public System.Drawing.Color RibbonButtonBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonBkgColor; }
            set { ZwWpfHelp.mRibbonButtonBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonForgColor
        {
            get { return ZwWpfHelp.mRibbonButtonForgColor; }
            set { ZwWpfHelp.mRibbonButtonForgColor = value; }
        }
        public System.Drawing.Color RibbonButtonSelectedBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonSelectedBkgColor; }
            set { ZwWpfHelp.mRibbonButtonSelectedBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonSelectedForgColor
        {
            get { return ZwWpfHelp.mRibbonButtonSelectedForgColor; }
            set { ZwWpfHelp.mRibbonButtonSelectedForgColor = value; }
        }
        public System.Drawing.Color RibbonButtonHoverHLBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonHoverHLBkgColor; }
            set { ZwWpfHelp.mRibbonButtonHoverHLBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonHoverHLForgColor
        {
            get { return ZwWpfHelp.mRibbonButtonHoverHLForgColor; }
            set { ZwWpfHelp.mRibbonButtonHoverHLForgColor = value; }
        }
        public System.Drawing.Color RibbonMenuBorderBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuBorderBkgColor; }
            set { ZwWpfHelp.mRibbonMenuBorderBkgColor = value; }
        }
        public System.Drawing.Color RibbonMenuBorderSelectedBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuBorderSelectedBkgColor; }
            set { ZwWpfHelp.mRibbonMenuBorderSelectedBkgColor = value; }
        }
        public System.Drawing.Color RibbonMenuBorderHoverHLBkgColor
        {
            get { return ZwWpfHelp.mRibbonMenuBorderHoverHLBkgColor; }
            set { ZwWpfHelp.mRibbonMenuBorderHoverHLBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonBorderBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonBorderBkgColor; }
            set { ZwWpfHelp.mRibbonButtonBorderBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonBorderSelectedBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonBorderSelectedBkgColor; }
            set { ZwWpfHelp.mRibbonButtonBorderSelectedBkgColor = value; }
        }
        public System.Drawing.Color RibbonButtonBorderHoverHLBkgColor
        {
            get { return ZwWpfHelp.mRibbonButtonBorderHoverHLBkgColor; }
            set { ZwWpfHelp.mRibbonButtonBorderHoverHLBkgColor = value; }
        }
        public System.Drawing.Color RibbonApplicationButtonBkgColor
        {
            get { return ZwWpfHelp.mRibbonApplicationButtonBkgColor; }
            set { ZwWpfHelp.mRibbonApplicationButtonBkgColor = value; }
        }
        public System.Drawing.Color RibbonApplicationButtonBorderBkgColor
        {
            get { return ZwWpfHelp.mRibbonApplicationButtonBorderBkgColor; }
            set { ZwWpfHelp.mRibbonApplicationButtonBorderBkgColor = value; }
        }
        public System.Drawing.Color RibbonTextboxDisableBkgColor
        {
            get { return ZwWpfHelp.mRibbonTextboxDisableBkgColor; }
            set { ZwWpfHelp.mRibbonTextboxDisableBkgColor = value; }
        }
        #endregion

        #region 后台数据combine到RibbonControl的所有功能
        //-----data combining functions-----

        public void refreshRibbonUI(bool bNotifyRibbonUIRecreated)
        {
            // The title and the extra height are captured from the current ribbon before it is
            // destroyed, because the getters read them from the live ribbon control, which no
            // longer exists after destroyRibbonMenu.
            string sRibbonTitle = null;

            Manager wrapperMgr = GetManager();
            if (wrapperMgr != null)
                sRibbonTitle = wrapperMgr.getRibbonTitle();

            int nIncreasedHeight = getIncreasedHeight();

            // The old ribbon's child elements and message registrations are released before a new
            // menu is attached, so handlers of the old tree do not stay registered.
            destroyRibbonMenu();

            // Without a host window source the ribbon is only destroyed and not recreated.
            if (mHwndRoot != null)
            {
                ((HwndSource)mHwndRoot).RootVisual = (Visual)createRibbonMenu();
                // The height captured from the old ribbon is applied to the new one, so the tab
                // position stays where it was.
                notifyChangeRibbonTabPosition(nIncreasedHeight);

                // Listeners are told only when a visual was actually attached and the caller asked
                // for the notice.
                if ((((HwndSource)mHwndRoot).RootVisual != null) & bNotifyRibbonUIRecreated)
                    notifyRibbonUIRecreated();
            }

            // The title is restored on the new ribbon only if one was read from the old one.
            if (sRibbonTitle != null)
                wrapperMgr.setRibbonTitle(sRibbonTitle);

            // After a reset the rebuilt ribbon is still empty of current data, so the back copy is
            // converted into it here.
            if (gManager.mbNeedUpdateRibbonControl)
            {
                convertInternalData();
            }
        }
        /// <summary>
        /// Clears the ribbon menu's child elements, unregisters every object from the message
        /// center and detaches the root visual from the host window. Any of these steps is skipped
        /// when its object is missing.
        /// </summary>
        public void destroyRibbonMenu()
        {
            if (mCuiWS != null && mCuiWS.RibbonMenu != null)
                ((IWPFElement)mCuiWS.RibbonMenu).ClearAllChildElement();

            if (ZwWpfHelp.m_MsgCenter != null)
                ZwWpfHelp.m_MsgCenter.UnRegAllObj();

            if (mHwndRoot != null)
                ((HwndSource)mHwndRoot).RootVisual = null;
        }

        /// <summary>
        /// Asks the ribbon menu to remember its current tab; it does nothing without a ribbon menu.
        /// </summary>
        public void saveCurTab()
        {
            if (mCuiWS != null && mCuiWS.RibbonMenu != null)
                mCuiWS.RibbonMenu.saveCurTab();
        }
        /// <summary>
        /// Reapplies the style to the ribbon menu when it is the expected menu type, then refreshes
        /// the three resource helpers, so a style change reaches both the ribbon and the related
        /// resource sets.
        /// </summary>
        public void updateUIStyle()
        {
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            ZcRi.ZwRibbonMenu zrm = mCuiWS.RibbonMenu as ZcRi.ZwRibbonMenu;
            if (zrm != null)
                zrm.UpdateUIStyle();
            RibbonControlResUtil.UpdateUIStyle();
            CuiResourceUtil.UpdateUIStyle();
            UiCreatorResUtil.UpdateUIStyle();
        }
        /// <summary>
        /// Stored as object; refreshRibbonUI and destroyRibbonMenu cast it back when they use it.
        /// </summary>
        public void setHwndRoot(HwndSource hwnd)
        {
            mHwndRoot = hwnd;
        }
        public bool needRefreshRibbonUI()
        {
            return mbNeedRefreshRibbonUI;
        }
        public void setNeedRefreshRibbonUI(bool bNeedRefreshRibbonUI)
        {
            mbNeedRefreshRibbonUI = bNeedRefreshRibbonUI;
        }


        /// <summary>
        /// Reports whether the ribbon control manager has recorded modifications since the last
        /// resetUpdateFlag.
        /// </summary>
        public bool updateFlag()
        {
            return RibbonControlManager.Modified;
        }
        public void resetUpdateFlag()
        {
            RibbonControlManager.Modified = false;
        }

        /// <summary>
        /// Order matters here: the palette set and ribbon control must exist, and their bindings be
        /// built, before convertInternalData fills the ribbon and quick access toolbar through the
        /// component manager.
        /// </summary>
        public void createRibbonControl()
        {
            RibbonServices.CreateRibbonPaletteSet();
            RibbonControlManager.buildRibbonControl();
            ElementBindings.BuildBindingRelationships();
            convertInternalData();
        }
        //可在此处完成internal数据转为external数据
        public bool convertInternalData()
        {
            // Fills the ribbon control and quick access toolbar from the back copy for the current
            // workspace. It fails when there is no back copy, no current workspace name, or no
            // such workspace in the back copy's main database.
            if (InternalNamedDatabaseSetBack == null)
                return false;
            if (string.IsNullOrEmpty(CurrentWorkSpace))
                return false;
            Workspace wsDb = InternalNamedDatabaseSetBack.FirstDatabase.GetWorkspace(CurrentWorkSpace);
            if (wsDb == null)
                return false;
            CreateResult ret = CreateResult.eSuccess;
            try
            {
                // The flag is raised for the length of the conversion and lowered on each exit
                // path, including failures and exceptions. That keeps it from staying raised after
                // a failed conversion.
                RibbonControlManager.FromInternal = true;
                // Convert the QuickAccessToolbar
                List<PanelPairs> panelArray = new List<PanelPairs>();
                // The quick access toolbar is converted first. Tabs are created next, while
                // collecting the panels that still need content, and those panels are filled last.
                // Conversion stops at the first step that fails.
                if ((ret = convertQuickAccessToolBarSource(wsDb)) != CreateResult.eSuccess)
                {
                    RibbonControlManager.FromInternal = false;
                    return false;
                }
                if ((ret = ConvertTabs(wsDb, panelArray)) != CreateResult.eSuccess)
                {
                    RibbonControlManager.FromInternal = false;
                    return false;
                }
                // Each pair links an internal panel source to the external panel source whose
                // items ConvertPanels creates.
                if (panelArray.Count > 0)
                {
                    foreach (PanelPairs panelPairs in panelArray)
                    {
                        if ((ret = ConvertPanels(panelPairs.mPanelSrc, panelPairs.mPanelSrcExternal)) != CreateResult.eSuccess)
                        {
                            RibbonControlManager.FromInternal = false;
                            return false;
                        }
                    }
                }
                RibbonControlManager.FromInternal = false;
            }
            catch
            {
                RibbonControlManager.FromInternal = false;
                return false;
            }
            // Only a full success clears the update flag, so after a failure refreshRibbonUI tries
            // again on its next run.
            mbNeedUpdateRibbonControl = false;
            return true;
        }

        /// <summary>
        /// Rebuilds the standard items of the quick access toolbar source from the toolbar that the
        /// workspace references in the back copy. It succeeds without changes when the component
        /// manager has no toolbar source, or when that source's commands are not the expected
        /// collection type.
        /// </summary>
        internal CreateResult convertQuickAccessToolBarSource(Workspace wsDb)
        {
            CreateResult ret = CreateResult.eSuccess;
            if (wsDb == null)
                return CreateResult.eUnknownError;
            if (InternalNamedDatabaseSetBack == null)
                return CreateResult.eOutOfMemory;
            QuickAccessToolBarSource QAToolBarSource = ComponentManager.QuickAccessToolBar;
            if (QAToolBarSource == null)
                return ret;
            if (!( QAToolBarSource.StandardCommands is ValidatingRibbonItemCollection))
                return ret;
            // Existing items are removed first, so the toolbar shows only what the referenced
            // toolbar defines.
            RibbonControlManager.ClearAllStandardItems(QAToolBarSource);
            WSQuickAccessToolbarRoot ws_qat_root = wsDb.WSQuickAccessToolbarRoot;
            if (ws_qat_root != null)
            {
                WSQuickAccessToolbarReference ws_qa_tbref = ws_qat_root.WSQuickAccessToolbarReference;
                // A workspace without a toolbar reference leaves the toolbar empty, and that
                // counts as success.
                if (ws_qa_tbref == null)
                    return CreateResult.eSuccess;
                IDatabaseSet dbSet = InternalNamedDatabaseSetBack;
                if (dbSet == null)
                    return CreateResult.eUnknownError;
                // The toolbar is looked up in the database named by the reference's menu group,
                // which can be a partial database and not only the main one.
                Database db = dbSet.getDatabaseByName(ws_qa_tbref.MenuGroup);
                if (db == null)
                    return CreateResult.eUnknownError;
                QuickAccessToolbarRoot qat_root = db.QuickAccessToolbarRoot;
                if (ws_qa_tbref != null && !string.IsNullOrEmpty(ws_qa_tbref.ToolbarId) && qat_root.QuickAccessToolbars != null)
                {   //qa root's qa_tbr
                    QuickAccessToolbar qa_toolbar_ptr = null;
                    foreach (QuickAccessToolbar qa_toolbar in qat_root.QuickAccessToolbars)
                    {
                        if (qa_toolbar != null)
                        {
                            // The toolbar is matched by comparing its UID with the reference's
                            // ToolbarId; if none matches, the toolbar stays empty and the method
                            // still reports success.
                            if (qa_toolbar.UID == ws_qa_tbref.ToolbarId)
                            {
                                qa_toolbar_ptr = qa_toolbar;
                                break;
                            }
                        }
                    }
                    if (qa_toolbar_ptr != null && qa_toolbar_ptr.QuickAccessToolbarStandardItems != null)
                    {
                        // Tags the internal toolbar with the external source, linking the two for
                        // later lookups through the tag.
                        qa_toolbar_ptr.setTag(QAToolBarSource);
                        //start converting items
                        foreach (CuiObject qat_item in qa_toolbar_ptr.QuickAccessToolbarStandardItems)
                        {
                            if (qat_item != null)
                            {
                                if (qat_item is QuickAccessToolbarStandardItem)
                                {
                                    QuickAccessToolbarStandardItem itm = qat_item as QuickAccessToolbarStandardItem;
                                    // Each built-in command is recognised by either of two ids.
                                    // Undo and redo become split buttons; save, open and new
                                    // become plain buttons. All five are placed in their fixed
                                    // standard command slots rather than appended as items.
                                    if (("AcQATUndo" == itm.Id) || ("ID_QTUndo" == itm.Id))
                                    {
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonSplitButton(itm);
                                        if (item != null)
                                            RibbonControlManager.BuildStandardCommand(QuickAccessStandardCommands.Undo, item);
                                    }
                                    else if (("AcQATRedo" == itm.Id) || ("ID_QTRedo" == itm.Id))
                                    {
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonSplitButton(itm);
                                        if (item != null)
                                            RibbonControlManager.BuildStandardCommand(QuickAccessStandardCommands.Redo, item);
                                    }
                                    else if (("AcQATSave" == itm.Id) || ("ID_QTSave" == itm.Id))
                                    {
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonButton(itm);
                                        if (item != null)
                                            RibbonControlManager.BuildStandardCommand(QuickAccessStandardCommands.Save, item);
                                    }
                                    else if (("AcQATOpen" == itm.Id) || ("ID_QTOpen" == itm.Id))
                                    {
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonButton(itm);
                                        if (item != null)
                                            RibbonControlManager.BuildStandardCommand(QuickAccessStandardCommands.Open, item);
                                    }
                                    else if (("AcQATNew" == itm.Id) || ("ID_QTNew" == itm.Id))
                                    {
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonButton(itm);
                                        if (item != null)
                                            RibbonControlManager.BuildStandardCommand(QuickAccessStandardCommands.New, item);
                                    }
                                    else if (("AcQATWorkspace" == itm.Id) || ("ID_QTWorkspace" == itm.Id))
                                    {
                                        // The workspace item becomes a combo box, added as an
                                        // ordinary item in list order.
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonCombo(itm);
                                        if (item != null)
                                            QAToolBarSource.AddStandardItem(item);
                                    }
                                    else
                                    {
                                        // Any other standard item becomes a plain button, appended
                                        // in list order.
                                        RibbonItem item = InternalDataConvertor.createQuickAccessRibbonButton(itm);
                                        if (item != null)
                                            QAToolBarSource.AddStandardItem(item);
                                    }
                                }
                                else
                                {
                                    // Items of other kinds go through the general sub-element
                                    // converter, with no parent.
                                    RibbonItem item = InternalDataConvertor.createSubElement(qat_item, null);
                                    if (item != null)
                                        QAToolBarSource.AddStandardItem(item);
                                }

                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Recreates the ribbon tabs from the workspace's tab references and collects, in
        /// panelArray, each panel whose content still has to be created. Tab sources and panel
        /// sources are looked up in the back copy, and tags link every internal object to the
        /// external object made from it.
        /// </summary>
        internal CreateResult ConvertTabs(Workspace wsDb, List<PanelPairs> panelArray)
        {
            if (wsDb == null)
                return CreateResult.eUnknownError;
            if (InternalNamedDatabaseSetBack == null)
                return CreateResult.eOutOfMemory;
            CreateResult ret = CreateResult.eSuccess;
            RibbonControl ribbonCtrl = ComponentManager.Ribbon;
            if (ribbonCtrl == null)
                return ret;
            if (ribbonCtrl.Tabs == null)
                return ret;
            // Existing tabs are removed first, so the ribbon shows only tabs that the workspace
            // references.
            ribbonCtrl.Tabs.Clear();
            foreach (WSRibbonTabSourceReference wsTabRef in wsDb.RibbonRoot.WSRibbonTabSourceReferences)
            {
                if (wsTabRef != null)
                {
                    string mGroup = wsTabRef.MenuGroup;
                    if (!string.IsNullOrEmpty(mGroup))
                    {
                        IDatabaseSet dbSet = InternalNamedDatabaseSetBack;
                        if (dbSet != null)
                        {
                            Database db = dbSet.getDatabaseByName(mGroup);
                            if (db != null  && db.RibbonRoot != null)
                            {
                                // The tab reference's tag is passed along with its id, so a source
                                // that was tagged on an earlier pass can be found again.
                                RibbonTabSource ribbonTab = db.RibbonRoot.GetTabSourceById(wsTabRef.TabId, wsTabRef.getTag());
                                if (ribbonTab != null)
                                {
                                    RibbonTab rTab = InternalDataConvertor.createRibbonTab(mGroup, ribbonTab);
                                    if (rTab != null)
                                    {
                                        // Both the tab source and the workspace reference are
                                        // tagged with the new tab, linking the internal and
                                        // external objects.
                                        ribbonTab.setTag(rTab);
                                        wsTabRef.setTag(rTab);

                                        if (wsTabRef.WSRibbonPanelSourceReferences != null)
                                        {
                                            foreach (WSRibbonPanelSourceReference wsPanelRef in wsTabRef.WSRibbonPanelSourceReferences)
                                            {
                                                if (wsPanelRef != null && !string.IsNullOrEmpty(wsPanelRef.PanelId))
                                                {
                                                    bool bHasMenuGroupName = false;
                                                    string strMenuGroupName = null;
                                                    string strPanelSourceId = wsPanelRef.PanelId;
                                                    int posFind = -1;
                                                    // A panel id may name its menu group before the
                                                    // first dot. EXTRA.P1 is looked up as panel P1 in
                                                    // database EXTRA, while an id without a dot is
                                                    // looked up in the main database.
                                                    posFind = strPanelSourceId.IndexOf('.');

                                                    if (-1 != posFind)
                                                    {
                                                        bHasMenuGroupName = true;
                                                        strMenuGroupName = strPanelSourceId.Substring(0, posFind);
                                                        strPanelSourceId = strPanelSourceId.Substring(posFind + 1, strPanelSourceId.Length - (posFind + 1));
                                                    }
                                                    IDatabaseSet pCuiDbSet = InternalNamedDatabaseSetBack;
                                                    if (pCuiDbSet != null)
                                                    {
                                                        Database pCuiDb = null;
                                                        if (bHasMenuGroupName && !string.IsNullOrEmpty(strMenuGroupName))
                                                            pCuiDb = pCuiDbSet.getDatabaseByName(strMenuGroupName);
                                                        else
                                                            pCuiDb = pCuiDbSet.FirstDatabase;
                                                        if (pCuiDb != null)
                                                        {
                                                            RibbonPanelSource ribbonPanel = pCuiDb.GetRibbonPanelSource(strPanelSourceId, wsPanelRef.getTag());
                                                            if (ribbonPanel != null)
                                                            {
                                                                // An external panel source already tagged on the
                                                                // internal panel is reused, so panels shared by
                                                                // several tabs or passes point to one source object.
                                                                ZwSoft.Windows.RibbonPanelSource panelSrc = ribbonPanel.getTag() as ZwSoft.Windows.RibbonPanelSource;
                                                                if (panelSrc == null)
                                                                    panelSrc = InternalDataConvertor.createRibbonPanelSource(ribbonPanel);
                                                                if (panelSrc != null)
                                                                {
                                                                    ZwSoft.Windows.RibbonPanel rPanlel = InternalDataConvertor.createRibbonPanel(ribbonPanel);
                                                                    if (rPanlel != null)
                                                                    {
                                                                        rPanlel.Source = panelSrc;
                                                                        rTab.Panels.Add(rPanlel);
                                                                        ribbonPanel.setTag(panelSrc);
                                                                        wsPanelRef.setTag(panelSrc);

                                                                        // Only panels whose workspace reference is marked as
                                                                        // shown are queued for filling; other panels are
                                                                        // added to the tab without their content being
                                                                        // created here.
                                                                        if (panelArray != null && wsPanelRef.AttShow == eRibbonTabDisplay.wsOnlyShown)
                                                                            panelArray.Add(new PanelPairs(ribbonPanel, panelSrc));

                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Panels that the tab source lists but the workspace does
                                        // not reference are added after the workspace panels, so
                                        // they still appear on the tab.
                                        if (ribbonTab.RibbonPanelSourceReferences != null)
                                        {
                                            CuiObjectContainer cuiObjsRibbonPanelSrcRef = ribbonTab.RibbonPanelSourceReferences;
                                            if (cuiObjsRibbonPanelSrcRef != null)
                                            {
                                                foreach (RibbonPanelSourceReference ribbonPanelRef in cuiObjsRibbonPanelSrcRef)
                                                {
                                                    if (ribbonPanelRef != null)
                                                    {
                                                        RibbonPanelSource ribbonPanel = db.GetRibbonPanelSource(ribbonPanelRef.PanelId,ribbonPanelRef.getTag());
                                                        if (ribbonPanel != null)
                                                        {
                                                            // A tab panel that the workspace already references
                                                            // at the same position is skipped, so it is not
                                                            // added twice. Panels of partial databases are
                                                            // matched under the group.panel form, such as
                                                            // EXTRA.P1.
                                                            int index = ribbonTab.FindPanelIdIndexFromZero(ribbonPanelRef.UID, ribbonPanelRef.PanelId);
                                                            if (index >= 0)
                                                            {
                                                                string panelId = ribbonPanelRef.PanelId;
                                                                if (dbSet.FirstDatabase != db)
                                                                    panelId = mGroup + "." + panelId;
                                                                WSRibbonPanelSourceReference wsPanelSourceRef = wsTabRef.getWSRPanelSourRefByPanelIdAndIndex(panelId, index);

                                                                if (wsPanelSourceRef != null)
                                                                    continue;
                                                            }
                                                            // As above, a tagged external source is reused
                                                            // before a new one is created.
                                                            ZwSoft.Windows.RibbonPanelSource panelSource = ribbonPanel.getTag() as ZwSoft.Windows.RibbonPanelSource;
                                                            if (panelSource == null)
                                                                panelSource = InternalDataConvertor.createRibbonPanelSource(ribbonPanel);
                                                            if (panelSource != null)
                                                            {
                                                                ZwSoft.Windows.RibbonPanel newlyPanel = InternalDataConvertor.createRibbonPanel(ribbonPanel);
                                                                if (newlyPanel != null)
                                                                {
                                                                    newlyPanel.Source = panelSource;
                                                                    rTab.Panels.Add(newlyPanel);
                                                                    ribbonPanel.setTag(panelSource);
                                                                    ribbonPanelRef.setTag(panelSource);

                                                                    // Panels added in this second pass are always queued
                                                                    // for filling, without the shown check used for
                                                                    // workspace panels.
                                                                    if (panelArray != null)
                                                                        panelArray.Add( new PanelPairs(ribbonPanel, panelSource));
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                ribbonCtrl.Tabs.Add(rTab);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Creates the external items of one panel from the internal panel's children. It returns
        /// success without doing anything when either side is missing, or when the external panel
        /// already holds items.
        /// </summary>
        internal CreateResult ConvertPanels(RibbonPanelSource panelData, ZwSoft.Windows.RibbonPanelSource panelDataExternal)
        {
            // The non-empty check stops a panel source that was reused through its tag from
            // getting its items a second time.
            if (panelData == null || panelData.Children == null
                || panelDataExternal == null || panelDataExternal.Items.Count > 0)
                return CreateResult.eSuccess;

            foreach (CuiObject panelSrc in panelData.Children)
            {
                if (panelSrc != null)
                {
                    InternalDataConvertor.createRibbonElement(panelSrc, panelDataExternal);
                }
            }
            return CreateResult.eSuccess;
        }
        /// <summary>
        /// Passes the enable state to the ribbon's application header when the menu's element is
        /// the expected ribbon type.
        /// </summary>
        public void EnableAppHead(bool bEnable)
        {
            CuiRibbon ribbon = (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm) as CuiRibbon;
            if (ribbon != null)
                ribbon.EnableAppHead(bEnable);
        }

        /// <summary>
        /// Writes user edits from the ribbon and quick access toolbar back into a new back copy.
        /// Which parts are converted depends on the modification options: bit 1 selects the ribbon
        /// and bit 2 selects the toolbar, so a value of 3 converts both. Edits go into clones, and
        /// the back copy is replaced only after a conversion succeeds.
        /// </summary>
        public bool convertExternalData()
        {
            bool bRibbonConverted = false;
            bool bQatConverted = false;
            // The ribbon is converted into a clone, so a failed conversion leaves the current back
            // copy untouched.
            DatabaseSet dbSetModified = cloneUnmergedDatabase(InternalNamedDatabaseSetBack);
            RibbonControlManager.Options opts = RibbonControlManager.ModifiedOptions;
            if (((int)opts & 1) == 1)
            {
                RibbonControl ribbon = ComponentManager.Ribbon;
                bRibbonConverted = convertRibbonControl(ribbon, dbSetModified);
            }
            bool bQatModified = ((int)opts & 2) == 2;
            //reset options, for more further judge
            RibbonControlManager.ModifiedOptions = 0;

            // The options have already been reset to zero at this point, so each exit below
            // consumes the recorded modifications whether or not a conversion succeeded.
            if (bRibbonConverted == false && bQatModified == false)
            {
                return false;
            }
            else if (bRibbonConverted == true && bQatModified == false)
            {
                // Ribbon edits only: the edited clone is cloned again and becomes the back copy.
                InternalNamedDatabaseSetBack = cloneUnmergedDatabase(dbSetModified);
                return true;
            }
            else
            {
                DatabaseSet dbSetModified2 = null;
                if ((bRibbonConverted == false) && bQatModified)
                {
                    // Toolbar edits only: the toolbar is written into a fresh clone of the current
                    // back copy.
                    dbSetModified2 = cloneUnmergedDatabase(InternalNamedDatabaseSetBack);
                    QuickAccessToolBarSource quickToolBar = ComponentManager.QuickAccessToolBar;
                    bQatConverted = convertQuickAccessToolBarSource(quickToolBar, dbSetModified2);
                }
                else if (bRibbonConverted && bQatModified)
                {
                    // Both kinds of edits: the toolbar is written on top of a clone of the
                    // ribbon-edited set, so the new back copy contains both.
                    dbSetModified2 = cloneUnmergedDatabase(dbSetModified);
                    QuickAccessToolBarSource quickToolBar = ComponentManager.QuickAccessToolBar;
                    bQatConverted = convertQuickAccessToolBarSource(quickToolBar, dbSetModified2);
                }
                if (bQatConverted)
                {
                    // The combined set becomes the back copy only if the toolbar conversion
                    // succeeded. Otherwise the result is false and any ribbon edits in it are
                    // dropped too.
                    InternalNamedDatabaseSetBack = cloneUnmergedDatabase(dbSetModified2);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Rewrites the display list of the workspace's referenced toolbar in databaseSetModified
        /// from the external toolbar's standard commands, in their order. It fails when the
        /// workspace, the toolbar reference or the referenced database is missing. It reports
        /// success even when no toolbar with the referenced id exists.
        /// </summary>
        internal bool convertQuickAccessToolBarSource(QuickAccessToolBarSource source, DatabaseSet databaseSetModified)
        {
            if (source == null || databaseSetModified == null)
                return false;
            ValidatingRibbonItemCollection standardCommands = source.StandardCommands as ValidatingRibbonItemCollection;
            if (standardCommands.Count < 0)
                return false;
            // The workspace comes from the modified set's main database, under the current
            // workspace name.
            Workspace wsDb = databaseSetModified.FirstDatabase.GetWorkspace(CurrentWorkSpace);
            if (wsDb == null)
                return false;
            WSQuickAccessToolbarRoot ws_qat_root = wsDb.WSQuickAccessToolbarRoot;
            if (ws_qat_root == null)
                return false;
            WSQuickAccessToolbarReference ws_qa_tbref = ws_qat_root.WSQuickAccessToolbarReference;
            if (ws_qa_tbref == null)
                return false;
            Database db = databaseSetModified.getDatabaseByName(ws_qa_tbref.MenuGroup);
            if (db == null)
                return false;
            QuickAccessToolbarRoot qat_root = db.QuickAccessToolbarRoot;
            if (ws_qa_tbref != null && ws_qa_tbref.ToolbarId != null
                && qat_root.QuickAccessToolbars != null)
            {   //qa root's qa_tbr
                QuickAccessToolbar qa_toolbar_ptr = null;
                foreach (QuickAccessToolbar qa_toolbar in qat_root.QuickAccessToolbars)
                {
                    if (qa_toolbar != null)
                    {
                        if (qa_toolbar.UID == ws_qa_tbref.ToolbarId)
                        {
                            qa_toolbar_ptr = qa_toolbar;
                            break;
                        }
                    }
                }
                if (qa_toolbar_ptr != null && qa_toolbar_ptr.QuickAccessToolbarStandardItemsForDisplay != null)
                {
                    CuiObjectContainer cuiObjsContainerDisplay = qa_toolbar_ptr.QuickAccessToolbarStandardItemsForDisplay;
                    if (cuiObjsContainerDisplay != null)
                    {
                        // The display list is rebuilt from scratch, so commands removed on screen
                        // disappear from it.
                        cuiObjsContainerDisplay.clear();
                        foreach (RibbonItem ribbonItem in standardCommands)
                        {
                            if (ribbonItem != null)
                            {   //RibbonItem's UID
                                // An existing internal item with the same UID is reused. Only
                                // commands the toolbar does not yet know are converted into new
                                // internal items in db.
                                CuiObject cuiQuickAccessToolbarStandardItem = qa_toolbar_ptr.GetQuickAccessToolbarItemById(ribbonItem.UID);
                                if (cuiQuickAccessToolbarStandardItem == null)
                                    cuiQuickAccessToolbarStandardItem = ExternalDataConvertor.convertRibbonSubElement(db, ribbonItem);
                                if (cuiQuickAccessToolbarStandardItem != null)
                                    cuiObjsContainerDisplay.add(cuiQuickAccessToolbarStandardItem);
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Rewrites the workspace's tab and panel references, and the tab and panel sources, in
        /// databaseSetModified from the ribbon control's current tabs. It fails only when an input,
        /// the workspace, its ribbon root or its tab reference list is missing.
        /// </summary>
        internal bool convertRibbonControl(RibbonControl ribbonCtrl, DatabaseSet databaseSetModified)
        {
            if (ribbonCtrl == null || databaseSetModified == null)
                return false;
            if (ribbonCtrl.Tabs == null)
                return false;
            if (ribbonCtrl.Tabs.Count < 0)
                return false;
            Workspace wsDb = databaseSetModified.FirstDatabase.GetWorkspace(CurrentWorkSpace);
            if (wsDb == null)
                return false;
            WSRibbonRoot ws_ribb_root = wsDb.RibbonRoot;
            if (ws_ribb_root == null)
                return false;
            CuiObjectContainer cuiWsTabs = ws_ribb_root.WSRibbonTabSourceReferences;
            if (cuiWsTabs == null)
                return false;
            // The workspace's tab list is rebuilt from scratch, in the order of the on-screen
            // tabs.
            cuiWsTabs.clear();
            
            //Convert the BaseRibbon and each RibbonTab
            foreach (RibbonTab ribbonTab in ribbonCtrl.Tabs)
            {
                if (ribbonTab != null)
                {
                    //Get MenuGroup/TabSrc Name
                    string mGroup;
                    // A tab id may carry its menu group before the first dot, as in EXTRA.T1. An
                    // id without a dot, or an empty id, is assigned to the fixed default group,
                    // and the id is used unchanged.
                    string strTabId = ribbonTab.Id;
                    if (string.IsNullOrEmpty(strTabId))
                        mGroup = "ZWCAD";
                    else
                    {
                        int posFind = strTabId.IndexOf('.');
                        if (-1 == posFind)
                            mGroup = "ZWCAD";
                        else
                        {
                            mGroup = strTabId.Substring(0, posFind);
                            strTabId = strTabId.Substring(posFind + 1, strTabId.Length - (posFind + 1));
                        }
                    }
                    // When the named group is not in the set, the tab falls back to the default
                    // group and keeps its full id, dots included. A tab whose default group is
                    // also missing is skipped.
                    Database db = databaseSetModified.getDatabaseByName(mGroup);
                    if (db == null)
                    {
                        //rebuild the RibbonTab,just as the old organization id(only access the ZWCAD menugroup)
                        strTabId = ribbonTab.Id;
                        mGroup = "ZWCAD";
                        db = databaseSetModified.getDatabaseByName(mGroup);
                        if (db == null)
                            continue;
                    }
                    RibbonRoot ribbonRoot = db.RibbonRoot;
                    if (ribbonRoot != null)
                    {   //add new tab source
                        // The converter may change strTabId through the ref parameter, so the
                        // lookups below use the id it settled on.
                        RibbonTabSource ribbonTabSource = ExternalDataConvertor.copyFrom(ref strTabId, db, ribbonTab);
                        if (ribbonTabSource != null)
                        {
                            // Any existing tab source with the same id is removed before the new
                            // one is appended, so each id appears only once.
                            RibbonTabSource rts = ribbonRoot.GetTabSourceById(strTabId, ribbonTab);
                            if(rts != null)
                                ribbonRoot.RibbonTabSourceCollection.RemoveSubElement(rts);
                            //here if it has the same tab, delete it
                            ribbonRoot.RibbonTabSourceCollection.AddSubElement(ribbonTabSource, -1);

                            // The workspace tab reference is created from the same id; its panel
                            // list is cleared and refilled from the on-screen panels below.
                            WSRibbonTabSourceReference ws_tab_ref = ExternalDataConvertor.copyFrom(strTabId, db, ribbonTab);
                            if (ws_tab_ref != null && ws_tab_ref.WSRibbonPanelSourceReferences != null)
                            {
                                CuiObjectContainer cuiWsPanels = ws_tab_ref.WSRibbonPanelSourceReferences;
                                if (cuiWsPanels != null)
                                {
                                    cuiWsPanels.clear();
                                    cuiWsTabs.add(ws_tab_ref);
                                    if (ribbonTab.Panels != null)
                                    {
                                        foreach (ZwSoft.Windows.RibbonPanel ribbonPanel in ribbonTab.Panels)
                                        {
                                            if (ribbonPanel != null && ribbonPanel.Source != null)
                                            {
                                                ZwSoft.Windows.RibbonPanelSource ribbonPanelSrc = ribbonPanel.Source;
                                                if (ribbonPanelSrc != null)
                                                {
                                                    // As with tabs, panelId may be changed by the
                                                    // converter, and the duplicate removal below uses
                                                    // the settled id.
                                                    string panelId = ribbonPanelSrc.Id;
                                                    RibbonPanelSource ribbonPanelsSrc = ExternalDataConvertor.copyFrom(ref panelId, db, ribbonPanel, ribbonPanelSrc);
                                                    if (ribbonPanelsSrc != null)
                                                    {       //avoid duplicating with the same id/panelId
                                                        RibbonPanelSource rsSrc = db.GetRibbonPanelSource(panelId,ribbonPanelSrc);
                                                        if(rsSrc != null)
                                                            ribbonRoot.RibbonPanelSourceCollection.RemoveSubElement(rsSrc);

                                                        ribbonRoot.RibbonPanelSourceCollection.AddSubElement(ribbonPanelsSrc, -1);
                                                        if (ribbonPanelsSrc.RibbonPanelSourceSubElements != null)
                                                        {
                                                            CuiObjectContainer cuiContainer = ribbonPanelsSrc.RibbonPanelSourceSubElements;
                                                            if (cuiContainer != null)
                                                            {
                                                                cuiContainer.clear();

                                                                // The workspace panel reference is told whether the
                                                                // panel belongs to the main database, the case in
                                                                // which ConvertTabs looks panel ids up without a
                                                                // group prefix.
                                                                bool bMainCuixMerged = false;
                                                                if (db == databaseSetModified.FirstDatabase)
                                                                    bMainCuixMerged = true;
                                                                WSRibbonPanelSourceReference ribbonPanelWsSrc = ExternalDataConvertor.copyFrom(bMainCuixMerged, panelId, db, ribbonPanel, ribbonPanelSrc);
                                                                if (ribbonPanelWsSrc != null)
                                                                {
                                                                    cuiWsPanels.add(ribbonPanelWsSrc);
                                                                    // The dialog launcher is added before any row, so it
                                                                    // comes first in the panel's sub-elements.
                                                                    if (ribbonPanelSrc.DialogLauncher != null)
                                                                    {
                                                                        ZwSoft.ZwCAD.Ribbon.DialogLauncher dialogLauncher = ribbonPanelSrc.DialogLauncher as ZwSoft.ZwCAD.Ribbon.DialogLauncher;
                                                                        if (dialogLauncher != null)
                                                                        {
                                                                            CuiObject cuiDialogLauncher = ExternalDataConvertor.convertDialogLauncher(db, dialogLauncher);
                                                                            if (cuiDialogLauncher != null)
                                                                                cuiContainer.add(cuiDialogLauncher);
                                                                        }
                                                                    }
                                                                    if (ribbonPanel.Source.Items != null)
                                                                    {
                                                                        // Items are grouped into rows that are split at row
                                                                        // breaks. Items A, B, break, C become the rows [A,
                                                                        // B] and [C]. Rows left empty by consecutive breaks
                                                                        // are not added, so A, break, break, C also gives
                                                                        // [A] and [C].
                                                                        RibbonRow ribbonRow = new RibbonRow(db);
                                                                        ribbonRow.init();

                                                                        foreach (RibbonItem item in ribbonPanel.Source.Items)
                                                                        {
                                                                            if (item != null)
                                                                            {   
                                                                                if (item is ZwSoft.Windows.RibbonRowBreak)
                                                                                {
                                                                                    if(ribbonRow.SubNodeCount > 0)
                                                                                        cuiContainer.add(ribbonRow);
                                                                                    ribbonRow = new RibbonRow(db);
                                                                                    ribbonRow.init();
                                                                                }
                                                                                else
                                                                                {
                                                                                    CuiObject cuiRibbonCtrl = ExternalDataConvertor.convertRibbonSubElement(db, item);
                                                                                    if (cuiRibbonCtrl != null)
                                                                                        ribbonRow.AddSubElement(cuiRibbonCtrl, -1);
                                                                                }
                                                                            }
                                                                        }
                                                                        // The last row is added after the loop, because no
                                                                        // break follows it.
                                                                        if (ribbonRow.SubNodeCount > 0)
                                                                            cuiContainer.add(ribbonRow);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion
        #region 维护特别的ribbon和属性变化时发消息给ribbon需要的方法
        //---------------------------------------------------Begin 维护特别的ribbon---------------------------------------------------
        //维护主窗口
        //实例见Cuicmd.cpp
        public string getRibbonTitle()
        {
            // Returns an empty string when no ribbon control of the expected type exists, so an
            // empty title and a missing ribbon look the same to the caller.
            if (mCuiWS == null)
                return "";
            if (mCuiWS.RibbonMenu == null)
                return "";
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return "";
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return "";
            return CuiRibbon.GetRibbonTitle();
        }
        //设置ribbon title
        public void setRibbonTitle(string sRbnTitle)
        {
            // The title is dropped without error when no ribbon control of the expected type
            // exists.
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return;
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return;

            CuiRibbon.SetRibbonTitle(sRbnTitle);
        }
        //获取caption title
        //实例见CuiWpfMsgHandler.cpp
        public string getCaptionHead()
        {
            // Like getRibbonTitle, returns an empty string when there is no ribbon control.
            if (mCuiWS == null)
                return "";
            if (mCuiWS.RibbonMenu == null)
                return "";
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return "";
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return "";
            return CuiRibbon.GetCaptionHead();
        }
        //实例见CuiWpfMsgHandler.cpp和CuiRibbonMgr.cpp
        public void setCaptionHead(string sHead)
        {
            // Dropped without error when there is no ribbon control.
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return;
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return;
            CuiRibbon.SetCaptionHead(sHead);
        }
        //维护子窗口
        //子窗口标题的设置
        //实例见CuiWpfMsgHandler.cpp
        public void setChildTitle(string sTitle)
        {
            // Dropped without error when there is no ribbon control.
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return;
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return;

            CuiRibbon.SetChildTitle(sTitle);
        }
        //mframe的最大化最小化还原关闭操作
        //实例见Cuicmd.cpp
        public void ZwDataExchange(int nId, int iVal)
        {
            // Passes a message id and a value to the ribbon control; it does nothing while no
            // ribbon control of the expected type exists.
            if (mCuiWS == null)
                return;
            if (mCuiWS.RibbonMenu == null)
                return;
            if (((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return;
            CuiRibbon CuiRibbon = ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
            if (CuiRibbon == null)
                return;
            CuiRibbon.ZwDataExchange(nId, iVal);
        }
        //维护主窗口状态改变
        //实例见MaacCuiMgr.cpp和MaacCuiMgr.cpp与MaacWpfMsgHandler.cpp
        public void MainframeSizeStateChanged(int newState)
        {
            // Maps the frame's size state to a window message: 0 restore, 1 maximize, 2 minimize.
            // Any other value stays non and sends nothing.
            MsgType nMsgId = MsgType.non;
            switch (newState)
            {
                case 0://MaacMframeWindConst.SIZE_RESTORED
                    nMsgId = MsgType.restorewindow;
                    break;
                case 1://maxmizewindow
                    nMsgId = MsgType.maximizewindow;
                    break;
                case 2://minimizewindow
                    nMsgId = MsgType.minimizewindow;
                    break;
            }
            // The message is sent through ZwDataExchange with 0 as its value.
            if (nMsgId != MsgType.non)
                ZwDataExchange((int)nMsgId, 0);
        }
        #endregion

        #region 其他

        /// <summary>
        /// Sets the shared language short name and points resource loading at that locale. Empty
        /// input is ignored, so the previous language stays in effect.
        /// </summary>
        public void setLanguageShortName(string sLocaleIdStr)
        {
            if (!string.IsNullOrEmpty(sLocaleIdStr))
            {
                ZwWpfHelp.m_sCurLanguageShortName = sLocaleIdStr;
                ZwWpfHelp.m_ResCenter.SetResourceFilesDirectory(sLocaleIdStr);
            }
        }
        //系统路径
        public void setZcadProgramPath(string sProgramPath)
        {
            // Stores the program path in the shared helper; empty input leaves the previous path.
            if (!string.IsNullOrEmpty(sProgramPath))
            {
                ZwWpfHelp.m_sZcadProgramPath = sProgramPath;
            }
        }


        //获取ribbon
        private CuiRibbon getRibbonCtrl()
        {
            // Returns null unless the ribbon menu's framework element exists and is the expected
            // ribbon type. The notify methods below rely on this null to do nothing.
            if (mCuiWS == null || mCuiWS.RibbonMenu == null || ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm == null)
                return null;
            return ((IWPFElement)(mCuiWS.RibbonMenu)).FrameworkElm as CuiRibbon;
        }

        public void notifyWillShowRibbon(bool bRibbonMenuBarVisible, bool bWillShowRibbon)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                ribbon.notifyWillShowRibbon(bRibbonMenuBarVisible, bWillShowRibbon);
        }

        public void notifyShowMenubar(bool bShowMenubar)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                ribbon.notifyShowMenubar(bShowMenubar);
        }

        public void notifyShowRibbon(bool bShowRibbon)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                ribbon.notifyShowRibbon(bShowRibbon);
        }
        public void notifyShowRibbonElements(bool bRibbonMenuBarVisible, bool bShowRibbonElements)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                ribbon.notifyShowRibbonElements(bRibbonMenuBarVisible, bShowRibbonElements);
        }
        /// <summary>
        /// Returns 0 when there is no ribbon, which refreshRibbonUI then applies as the tab
        /// position of the rebuilt ribbon.
        /// </summary>
        public int getIncreasedHeight()
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                return ribbon.getIncreasedHeight();
            return 0;
        }
        public void notifyChangeRibbonTabPosition(int nIncreasedHeight)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                ribbon.notifyChangeRibbonTabPosition(nIncreasedHeight);
        }
        public void notifyRibbonUIRecreated()
        {
            short nFormerMode = 0;
            // The system variable is read as a boxed short. A missing value leaves the mode at 0,
            // which does not show the compare tab.
            object var = ZwSoft.ZwCAD.ApplicationServices.Application.GetSystemVariable("FCMPMODE");
            if (var != null)
                nFormerMode = (short)var;
            // Modes 1 and 2 show the compare context tab again on the newly created ribbon.
            if (1 == nFormerMode || 2 == nFormerMode)
            {
                Manager wrapperMgr = GetManager();
                if (wrapperMgr != null)
                    wrapperMgr.modifyTabStatus(wrapperMgr.getTabHandle(RibbonContextTab.ID_COMPARE), true);
            }
            // The ribbon control is notified after the tab status is set.
            CuiRibbon ribbon = getRibbonCtrl();
            if(ribbon != null)
                ribbon.notifyRibbonUIRecreated();
        }

        /// <summary>
        /// Returns 0 when there is no ribbon; the flag asks the ribbon to count only visible tabs.
        /// </summary>
        public int numbOfRibbonTabs(bool bCheckRibbonTabVisible)
        {
            CuiRibbon ribbon = getRibbonCtrl();
            if (ribbon != null)
                return ribbon.numbOfRibbonTabs(bCheckRibbonTabVisible);
            return 0;
        }
        #endregion

        #region PartialLoad/Unload Cuix
        #region Delegates ***
        /// <summary>
        /// Called with the file name when a file cannot be read as a valid file.
        /// </summary>
        public delegate void InvalidCuixFileFormat(string cuixFileName);
        /// <summary>
        /// Called with the file name when the file has no menu group section.
        /// </summary>
        public delegate void NoMenuGroupCUI(string cuixFileName);
        /// <summary>
        /// Called with the group name, which is empty in this case, and the file name.
        /// </summary>
        public delegate void InvalidMenuGroupName(string groupName, string cuixFileName);
        /// <summary>
        /// The flag is true when the name clashes with the main database rather than with another
        /// partial file.
        /// </summary>
        public delegate void DumplcateMenuGroupName(bool bWithMainDb ,string groupName);
        #endregion

        #region ErrorCode Definition ***
        /// <summary>
        /// Status codes of partial loading; each failure code matches one of the delegates above.
        /// </summary>
        public enum LoadPartialErrCodeEnum
        {
            eCuixOk = 0,
            eCuixNoMenuGroup = 1,
            eCuixInvalidMenuGroupName = 2,
            eCuixDuplicateMenuGroupName = 3,
            eCuixInvalidCuixFileFormat = 4,
        }
        #endregion
        /// <summary>
        /// Adds an already read partial database to the set. It checks, in order, for a main
        /// database, a menu group, a non-empty group name and a name not already in the set. It
        /// then records the file in the main database's partial list, adds the database to the set
        /// and merges its content into the workspace root. The back copy is reset only after a
        /// successful merge.
        /// </summary>
        public static bool loadPartialCuixDatabase(DatabaseSet dbSet, string cuixFile, Database dbPartial,
        out LoadPartialErrCodeEnum errCode,InvalidCuixFileFormat delgIcff,NoMenuGroupCUI delgNmgCui,InvalidMenuGroupName delgImgn,DumplcateMenuGroupName delgDmgn)
        {
            // The code starts at the invalid format value, and that value stays for failures that
            // have no code of their own, such as a missing main database or a failed write or add.
            errCode = LoadPartialErrCodeEnum.eCuixInvalidCuixFileFormat;
            Database mainDatabase = dbSet.FirstDatabase;
            if (mainDatabase == null)
                return false;

            MenuGroup mg = dbPartial.MenuGroup;
            if (mg == null)
            {   //IDS_LoadPartialCUI_NoMenuGroup 由于 \"%s\" 没有MenuGroup节，所以不能被载入。
                if (delgNmgCui != null)
                    delgNmgCui(cuixFile);
                errCode = LoadPartialErrCodeEnum.eCuixNoMenuGroup;
                return false;
            }

            string strGroupName = mg.MenuGroupName;
            if (string.IsNullOrEmpty(strGroupName))
            {   //IDS_LoadPartialCUI_InvalidMenuGroupName 由于 \"%s\" 的MenuGroup节没有menuGroupName值，所以不能被载入。
                if (delgImgn != null)
                    delgImgn(strGroupName, cuixFile);
                errCode = LoadPartialErrCodeEnum.eCuixInvalidMenuGroupName;
                return false;
            }

            // Group names must be unique in the set, which is how the lookup below detects a
            // clash.
            Database db = dbSet.getDatabaseByName(strGroupName);
            if (db != null)
            {   //IDS_LoadPartialCUI_DuplicateMenuGroupName 由于 \"%s\" 的MenuGroup节中menuGroupName值(\"%s\")已存在，所以不能被载入。
                if (delgDmgn != null)
                    delgDmgn(db == dbSet.FirstDatabase, strGroupName);
                errCode = LoadPartialErrCodeEnum.eCuixDuplicateMenuGroupName;
                return false;
            }
            // A database that came from no file is first written to cuixFile, so the partial list
            // can refer to a real file.
            if (string.IsNullOrEmpty(dbPartial.CuixFilePathName))
                if (dbPartial.write(cuixFile) != FilerStatus.eOk)
                    return false;

            // bFPF records whether the file name can be found through the file search path, and it
            // is passed on with the path to the main database.
            string mFileName = System.IO.Path.GetFileName(cuixFile);
            bool bFPF = false;
            if (!string.IsNullOrEmpty(mFileName))
                bFPF = CuiRibbon.wrapperObj.fileNameInFileSearchPath(mFileName);
            if (!mainDatabase.addPartialCuix(cuixFile, bFPF))
                return false;

            //finally added into database
            if (!dbSet.addDatabase(strGroupName, dbPartial))
                return false;

            // The code becomes ok once the database is in the set, even if the merge below then
            // fails.
            errCode = LoadPartialErrCodeEnum.eCuixOk;
            bool b = false;
            // The merge result becomes the return value; a failed merge leaves the database in the
            // set and the file in the partial list.
            b = mainDatabase.mergePartialCuixToWorkspaceRoot(dbPartial, null);
            if (b)
                resetBackDatabase();
            return b;
        }
        /// <summary>
        /// Reads a file and adds it as a partial database of dbSet through loadPartialCuixDatabase.
        /// On success, szGroupName holds the new group name. On failure it holds the name when the
        /// file had one, so the caller can name the group in a message.
        /// </summary>
        public static bool loadPartialCuixFile(DatabaseSet dbSet, string cuixFile, out string szGroupName,
         out LoadPartialErrCodeEnum errCode, InvalidCuixFileFormat delgIcff,NoMenuGroupCUI delgNmgCui,InvalidMenuGroupName delgImgn,DumplcateMenuGroupName delgDmgn)
        {
            errCode = LoadPartialErrCodeEnum.eCuixInvalidCuixFileFormat;
            szGroupName = string.Empty;
            if (dbSet == null)
                return false;

            Database mainDatabase = dbSet.FirstDatabase;
            if (mainDatabase == null)
                return false;
            // The database takes dbSet as its context but joins the set only when
            // loadPartialCuixDatabase adds it.
            Database partialDatabase = new Database(dbSet, true);
            FilerStatus es = partialDatabase.read(cuixFile, true);
            
            // A read failure calls the invalid format delegate and returns with errCode still at
            // its invalid format value.
            if (es != FilerStatus.eOk)
            {   //IDS_LoadPartialCUI_InvalidCuixFileFormat 由于 \"%s\" 没有MenuGroup节，所以它不是有效的局部载入Cui文件，不能被载入。                
                if (delgIcff != null)
                    delgIcff(cuixFile);
                return false;
            }
            if (loadPartialCuixDatabase(dbSet, cuixFile, partialDatabase, out errCode, delgIcff, delgNmgCui, delgImgn, delgDmgn))
            {
                szGroupName = partialDatabase.MenuGroup.MenuGroupName;
                errCode = LoadPartialErrCodeEnum.eCuixOk;
                return true;
            }
            MenuGroup mg = partialDatabase.MenuGroup;
            if (mg != null)
                szGroupName = mg.MenuGroupName;

            return false;
        }

        /// <summary>
        /// Removes a group from the set and cleans up after it. Removing the main database's group
        /// clears the whole set and deletes the temporary folders of every database. Removing a
        /// partial also takes it out of the main database's file list and workspace root and
        /// deletes its temporary folder. It returns false for an empty set, an empty name or an
        /// unknown group.
        /// </summary>
        public static bool unloadPartialCuixGroup(DatabaseSet dbSet, string groupName)
        {
            if (dbSet == null || dbSet.Count <= 0)
                return false;
            if (string.IsNullOrEmpty(groupName))
                return false;
            Database childDatabase = dbSet[groupName];
            if (childDatabase == null)
                return false;

            // The main database's name is compared case-insensitively, so any spelling of it
            // clears everything.
            if (dbSet.FirstDatabaseName.Equals(groupName, StringComparison.CurrentCultureIgnoreCase))
            {
                deleteCuixUnCompressDirectory(dbSet);
                dbSet.clear();
            }
            else
            {
                // The database is removed from the set first; the main database then drops the
                // partial entry, matched by the removed database's file path, and unloads the
                // group's content from its workspace root.
                dbSet.removeDatabase(groupName);
                
                dbSet.FirstDatabase.removePartialCuix(childDatabase.CuixFilePathName);
                dbSet.FirstDatabase.unloadPartialCuixFromWorkspaceRoot(groupName);

                if (childDatabase.DictImagePathMap != null)
                    childDatabase.DictImagePathMap.Clear();
                // Deletion failures are swallowed, as in deleteCuixUnCompressDirectory, so a
                // locked folder stays behind without an error.
                string cuixTempPath = childDatabase.CuixTempPath;
                if (!string.IsNullOrEmpty(cuixTempPath))
                {
                    try
                    {
                        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(cuixTempPath);
                        if (di.Exists)
                        {
                            di.Delete(true);
                        }
                    }
                    catch { }
                }
            }
            // Both paths end by marking the back copy and ribbon as stale, so the next conversion
            // drops the removed content.
            resetBackDatabase();
            return true;
        }
        #endregion
    }
}
