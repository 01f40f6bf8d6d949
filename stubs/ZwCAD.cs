// Stand-in for the CAD host: the parts of its API (ZwSoft.ZwCAD.*) that the editor calls, over in-memory state.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace ZwSoft.ZwCAD.ApplicationServices
{
    /// <summary>
    /// The host application: shows the editor's form, opens help, and keeps the system variables.
    /// </summary>
    public static class Application
    {
        private static readonly Dictionary<string, object> mSystemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The file and topic of the last help request.</summary>
        public static string LastHelpFile { get; private set; }
        public static string LastHelpTopic { get; private set; }

        public static void ShowModelessDialog(System.Windows.Forms.Form formToShow)
        {
            if (formToShow != null)
                formToShow.Show();
        }

        /// <summary>
        /// This stub only records the file and topic and opens nothing, unlike the host, which
        /// opens the help file at that topic.
        /// </summary>
        public static void InvokeHelp(string helpFile, string helpTopic)
        {
            LastHelpFile = helpFile;
            LastHelpTopic = helpTopic;
        }

        /// <summary>The value set for the variable, or null when it was never set.</summary>
        public static object GetSystemVariable(string name)
        {
            // A name that was never set, or a null name, gives null in this stub, unlike the host,
            // which throws for a name that is not a system variable.
            object value;
            if (name != null && mSystemVariables.TryGetValue(name, out value))
                return value;
            return null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            // This stub stores any non-empty name with any value, unlike the host, which throws
            // for an unknown or read-only variable or a value of the wrong type.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A system variable needs a name.", "name");
            mSystemVariables[name] = value;
        }
    }

    public static class Utilities
    {
        /// <summary>The host's registry root, e.g. Software\ZWSOFT\ZWCAD\...; null until set.</summary>
        public static string RegistryRootKey { get; set; }

        public static string getRegistryRootKey()
        {
            return RegistryRootKey;
        }

        /// <summary>Base name of the main CUI file: taken from the MENUNAME system variable.</summary>
        public static string getRegCUIFileName()
        {
            string menuName = Application.GetSystemVariable("MENUNAME") as string;
            if (string.IsNullOrEmpty(menuName))
                return null;
            return Path.GetFileNameWithoutExtension(menuName);
        }
    }
}

namespace ZwSoft.ZwCAD.Runtime
{
    public class RXClass
    {
        public RXClass(string name, string dxfName, RXClass parent)
        {
            Name = name;
            DxfName = dxfName;
            MyParent = parent;
        }

        public string Name { get; private set; }
        public string DxfName { get; private set; }
        public RXClass MyParent { get; private set; }

        private readonly Dictionary<RXClass, object> mExtensions = new Dictionary<RXClass, object>();

        /// <summary>Attaches a protocol extension object to this class.</summary>
        public void AddX(RXClass protocolClass, object extension)
        {
            mExtensions[protocolClass] = extension;
        }

        /// <summary>The protocol extension attached to this class or to a parent, or null.</summary>
        public object QueryX(RXClass protocolClass)
        {
            for (RXClass cls = this; cls != null; cls = cls.MyParent)
            {
                object extension;
                if (protocolClass != null && cls.mExtensions.TryGetValue(protocolClass, out extension))
                    return extension;
            }
            return null;
        }

        public bool IsDerivedFrom(RXClass other)
        {
            for (RXClass cls = this; cls != null; cls = cls.MyParent)
            {
                if (cls == other)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A named dictionary; At(int) counts from 1 like the host's.
    /// </summary>
    public class Dictionary
    {
        private readonly List<KeyValuePair<string, object>> mEntries = new List<KeyValuePair<string, object>>();

        public int Count
        {
            get { return mEntries.Count; }
        }

        public void Add(string key, object value)
        {
            mEntries.RemoveAll(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
            mEntries.Add(new KeyValuePair<string, object>(key, value));
        }

        public object At(string key)
        {
            foreach (KeyValuePair<string, object> entry in mEntries)
            {
                if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase))
                    return entry.Value;
            }
            return null;
        }

        public object At(int index)
        {
            if (index < 1 || index > mEntries.Count)
                return null;
            return mEntries[index - 1].Value;
        }
    }

    public static class SystemObjects
    {
        private static readonly Dictionary mClassDictionary = new Dictionary();

        /// <summary>The registered classes, by name.</summary>
        public static Dictionary ClassDictionary
        {
            get { return mClassDictionary; }
        }
    }
}

namespace ZwSoft.ZwCAD.DatabaseServices
{
    using ZwSoft.ZwCAD.Runtime;

    /// <summary>A drawing database holding the entities added to it.</summary>
    public class Database : IDisposable
    {
        private readonly List<Entity> mEntities = new List<Entity>();
        private readonly TransactionManager mTransactionManager = new TransactionManager();

        public TransactionManager TransactionManager
        {
            get { return mTransactionManager; }
        }

        public ObjectId Add(Entity entity)
        {
            if (entity == null)
                return ObjectId.Null;
            if (!mEntities.Contains(entity))
                mEntities.Add(entity);
            entity.Database = this;
            return new ObjectId(entity);
        }

        /// <summary>Releases the drawing: its entities are dropped.</summary>
        public void Dispose()
        {
            mEntities.Clear();
        }
    }

    public class TransactionManager
    {
        public int NumberOfActiveTransactions { get; internal set; }

        public Transaction StartTransaction()
        {
            NumberOfActiveTransactions++;
            return new Transaction(this);
        }
    }

    public class Transaction : IDisposable
    {
        private TransactionManager mManager;

        internal Transaction(TransactionManager manager)
        {
            mManager = manager;
        }

        /// <summary>
        /// Disposing here only lowers the active count, unlike the host, where disposing a
        /// transaction that was not committed aborts it and undoes its changes.
        /// </summary>
        public void Dispose()
        {
            if (mManager != null)
                mManager.NumberOfActiveTransactions--;
            mManager = null;
        }
    }

    public class Entity
    {
        public Entity(RXClass objectClass)
        {
            ObjectClass = objectClass;
        }

        public RXClass ObjectClass { get; private set; }
        public Database Database { get; internal set; }
        /// <summary>Set when a block reference is marked as an external reference.</summary>
        public bool IsXref { get; internal set; }
    }

    public struct ObjectId
    {
        public static readonly ObjectId Null = new ObjectId();

        private readonly Entity mEntity;

        internal ObjectId(Entity entity)
        {
            mEntity = entity;
        }

        internal Entity Entity
        {
            get { return mEntity; }
        }

        public bool IsNull
        {
            get { return mEntity == null; }
        }
    }
}

namespace ZwSoft.ZwCAD.Internal.PropertyInspector
{
    using ZwSoft.ZwCAD.DatabaseServices;
    using ZwSoft.ZwCAD.Runtime;

    public class QuickPropertyObjectInfo
    {
        /// <summary>The class of the object whose properties were asked for.</summary>
        public RXClass ObjectClass { get; internal set; }

        /// <summary>The object's properties: (category, property name).</summary>
        public List<KeyValuePair<string, string>> Properties { get; internal set; }
    }

    public static class ObjectPropertyManagerPropertyUtility
    {
        /// <summary>The type of the entity the quick properties palette shows, or null.</summary>
        public static string QuickPropertyEntity { get; set; }

        public static string GetQuickPropertyEntity()
        {
            return QuickPropertyEntity;
        }

        public static void SetBlkRefToXref(ObjectId id)
        {
            if (!id.IsNull)
                id.Entity.IsXref = true;
        }
    }

    public static class ObjectPropertyManagerProperties
    {
        private static readonly HashSet<string> mVetoedClasses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Names of the classes the property palette leaves out.</summary>
        public static ICollection<string> VetoedClasses
        {
            get { return mVetoedClasses; }
        }

        private static readonly Dictionary<string, List<KeyValuePair<string, string>>> mClassProperties =
            new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The properties each class adds to those of its parent classes: (category, property name).</summary>
        public static IDictionary<string, List<KeyValuePair<string, string>>> ClassProperties
        {
            get { return mClassProperties; }
        }

        private static readonly Dictionary<string, List<KeyValuePair<string, string>>> mClassSubtypes =
            new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The subtypes of each class (as the 3D solid's): (subtype id, subtype name).</summary>
        public static IDictionary<string, List<KeyValuePair<string, string>>> ClassSubtypes
        {
            get { return mClassSubtypes; }
        }

        public static bool GetProperties(ObjectId id, QuickPropertyObjectInfo info)
        {
            if (id.IsNull || info == null)
                return false;
            info.ObjectClass = id.Entity.ObjectClass;
            info.Properties = new List<KeyValuePair<string, string>>();
            List<RXClass> classes = new List<RXClass>();
            for (RXClass cls = info.ObjectClass; cls != null; cls = cls.MyParent)
                classes.Insert(0, cls);
            foreach (RXClass cls in classes)
            {
                List<KeyValuePair<string, string>> properties;
                if (mClassProperties.TryGetValue(cls.Name, out properties))
                    info.Properties.AddRange(properties);
            }
            return true;
        }

        public static bool ClassIsVetoed(RXClass objectClass, bool bRolloverTooltip)
        {
            return objectClass == null || mVetoedClasses.Contains(objectClass.Name);
        }

        /// <summary>Adds the ids and names of the subtypes registered for the class; false when it has none.</summary>
        public static bool GetSubtypes(RXClass objectClass, StringCollection subtypeClasses, StringCollection subtypeNames)
        {
            List<KeyValuePair<string, string>> subtypes;
            if (objectClass == null || !mClassSubtypes.TryGetValue(objectClass.Name, out subtypes) || subtypes.Count == 0)
                return false;
            foreach (KeyValuePair<string, string> subtype in subtypes)
            {
                subtypeClasses.Add(subtype.Key);
                subtypeNames.Add(subtype.Value);
            }
            return true;
        }

        public static string GetDisplayName(ObjectId id)
        {
            if (id.IsNull || id.Entity.ObjectClass == null)
                return null;
            return id.Entity.ObjectClass.DxfName;
        }
    }
}

// Namespaces the editor imports but takes nothing from.
namespace ZwSoft.ZwCAD.Customization { internal static class NamespacePlaceholder { } }
namespace ZwSoft.ZwCAD.Customization.Conversion { internal static class NamespacePlaceholder { } }
namespace ZwSoft.ZwCAD.Geometry { internal static class NamespacePlaceholder { } }
namespace ZwSoft.ZwCAD.Colors { internal static class NamespacePlaceholder { } }
namespace ZwSoft.CustomizeUI { internal static class NamespacePlaceholder { } }
namespace ZwSoft.Windows.ToolBars { internal static class NamespacePlaceholder { } }
namespace ZcDb.Runtime { internal static class NamespacePlaceholder { } }
namespace ZcSm.Database { internal static class NamespacePlaceholder { } }
namespace ZcUi { internal static class NamespacePlaceholder { } }
namespace ZcUi.Database { internal static class NamespacePlaceholder { } }
