/*
 * Keeps Database objects in a dictionary keyed by name, where names are compared without regard to
 * case. NamedDicts creates the dictionary on first access, so every member goes through it.
 * createDatabase returns an existing entry or builds and registers a default one. addDatabase and
 * the indexer setter register databases the caller supplies, and the two removeDatabase overloads
 * detach a database by name or by instance. saveToCuix writes either one named database to a given
 * path or every modified database to its own CuixFilePathName, and maps failures to eCuixSave
 * codes.
 */
using ZcUd;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Linq;


namespace SollaTro
{
	public class DatabaseSet : IDatabaseSet, IEnumerable
	{
		/// <summary>
		/// Stays null until NamedDicts is first read, so members use the property rather than this
		/// field.
		/// </summary>
		protected Dictionary<string,Database>	mNamedDatabases;

	    public DatabaseSet()
		{
        }
		#region Contents
		public IEnumerator GetEnumerator()
		{
		    return NamedDicts.GetEnumerator();
		}
		
		/// <summary>
		/// Because names ignore case, createDatabase("Main") followed by createDatabase("MAIN")
		/// returns the first instance with bDbExist true, and buildDefaultData is not run again.
		/// </summary>
		public Database createDatabase(string dbName, out bool bDbExist)
		{
            bDbExist = false;
            if (string.IsNullOrEmpty(dbName))
            {
                return null;
            }

            Database tmpdb = getDatabaseByName(dbName);
            if (tmpdb != null)
            {
                bDbExist = true;
                return tmpdb;
            }

            tmpdb = new Database(this, true);
            tmpdb.buildDefaultData();
            // The default data is built before the database becomes reachable through the set.
            NamedDicts.Add(dbName, tmpdb);

            return tmpdb;
        }

		public bool addDatabase(string dbName, Database db)
		{
		    if (string.IsNullOrEmpty(dbName) || db == null)
		    {
		        return false;
		    }
		    
		    // A duplicate name, ignoring case, is rejected with false rather than overwriting the
		    // existing entry.
		    if (NamedDicts.ContainsKey(dbName))
		    {
		        return false;
		    }

		    NamedDicts.Add(dbName, db);
		    return true;
		}
		
		public Database removeDatabase(string dbName)
		{
            if (string.IsNullOrEmpty(dbName))
            {
                return null;
            }

            Database db = null;
            if (NamedDicts.TryGetValue(dbName, out db))
            {
                NamedDicts.Remove(dbName);
                return db;
            }

            return null;
		}

		public Database removeDatabase(Database db)
		{
            if (db == null)
            {
                return null;
            }

            if (NamedDicts.ContainsValue(db))
            {
                // The method returns straight after Remove, so the enumerator never advances over
                // the changed dictionary. Only the first name mapped to this instance is removed.
                foreach (KeyValuePair<string, Database> dbPair in NamedDicts)
                {
                    if (dbPair.Value == db)
                    {
                        if (NamedDicts.Remove(dbPair.Key))
                            return db;
                        else
                            return null;
                    }
                }

            }
            return null;
        }

		public Database this[string dbName]
		{
            get
            {
                return getDatabaseByName(dbName);
            }
            internal set
            {
                // Add throws on an existing name, unlike addDatabase, which returns false.
                if (!string.IsNullOrEmpty(dbName) && value != null)
                    NamedDicts.Add(dbName, value);
            }
        }
        
		/// <summary>
		/// Checks run in order: database lookup, then path, then existing file. A write status
		/// other than filOK gives kUnkownError, and any exception gives kAccessDenied.
		/// </summary>
		public eCuixSave saveToCuix(string cuixFile, string dbName, bool bOverwriteIfExist)
        {
            Database db = getDatabaseByName(dbName);
            if (db == null)
            {
                return eCuixSave.kNoDatabase;
            }

            if (String.IsNullOrEmpty(cuixFile))
            {
                return eCuixSave.kInvalidPath;
            }

            if (File.Exists(cuixFile))
            {
                if (!bOverwriteIfExist)
                    return eCuixSave.kFileAlreadyExist;
            }

            try
            {
                if (db.write(cuixFile) != FilerStatus.filOK)
                {
                    return eCuixSave.kUnkownError;
                }
            }
            catch (IOException)
            {
                return eCuixSave.kAccessDenied;
            }
            catch (Exception)
            {
                return eCuixSave.kAccessDenied;
            }

            return eCuixSave.kComplete;
        }

		public eCuixSave saveToCuix()
		{
            try
            {
                foreach (KeyValuePair<string, Database> dbPair in NamedDicts)
                {
                    Database db = dbPair.Value;
                    // Unmodified databases are skipped. The loop stops at the first failed write,
                    // so earlier databases stay written and later ones are not attempted.
                    if (db.Modified && db.write(db.CuixFilePathName) != FilerStatus.filOK)
                    {
                        return eCuixSave.kUnkownError;
                    }
                }
            }
            catch (IOException)
            {
                return eCuixSave.kAccessDenied;
            }
            catch (Exception)
            {
                return eCuixSave.kAccessDenied;
            }

            return eCuixSave.kComplete;
        }
        
		public Database getDatabaseByName(string name)
		{
			if (!string.IsNullOrEmpty(name) && (NamedDicts.Count) > 0)
			{
                Database db = null;
                if (NamedDicts.TryGetValue(name, out db))
                {
                    return db;
                }
			}
		    return null;
        }

	    public Dictionary<string, Database> NamedDicts
	    {
	        get
	        {
	            if (mNamedDatabases == null)
	            {
	                // OrdinalIgnoreCase makes every lookup, add and remove in this class
	                // case-insensitive.
	                mNamedDatabases = new Dictionary<string, Database>(System.StringComparer.OrdinalIgnoreCase);
	            }
	            return mNamedDatabases;
	        }
	    }

	    public List<string> getMenuGroupNames()
	    {
	        List<string> names = new List<string>();
	        // Names follow dictionary order. Entries without a menu group or group name are
	        // skipped, and duplicate names are kept.
	        foreach (var dbIter in NamedDicts)
	        {
	            if (dbIter.Key != null && dbIter.Value != null)
	            {
	                Database db = dbIter.Value;
	                if (db != null && db.MenuGroup != null && db.MenuGroup.MenuGroupName != null)
	                {
	                    names.Add(db.MenuGroup.MenuGroupName);
	                }
	            }
	        }
	        return names;
	    }
	    
		public int Count
		{
			get { return NamedDicts.Count; }
		}

		public Database FirstDatabase
		{
		    get
		    {
                if (this.Count > 0)
                {
                    // First and Last follow the dictionary's enumeration order, which is not
                    // guaranteed to match insertion order once entries have been removed.
                    return NamedDicts.First().Value;
                }

		        return null;
            }
        }

		public IEnumerable<Database> Databases
		{
		    get { return NamedDicts.Values; }
		}

		public string FirstDatabaseName
		{
		    get
		    {
                if (this.Count > 0)
                {
                    return NamedDicts.First().Key;
                }

		        // An empty set yields an empty string, not null.
		        return String.Empty;
            }
        }

        public Database LastDatabase
		{
		    get
		    {
                if (this.Count > 0)
                {
                    return NamedDicts.Last().Value;
                }

		        return null;
            }
        }

	    public void clear()
	    {
	        // Only the name-to-database entries are dropped; nothing is written first.
	        NamedDicts.Clear();
	    }
		#endregion
	}
}
