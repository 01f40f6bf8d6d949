using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace ZcUd
{
    /// <summary>
    /// The base of every node of the CUI data: its children, its owner, its identity, and how it is edited,
    /// copied and stored. Each public read/write property of a simple type is an attribute of the node in the
    /// .cuix file, unless it is marked [XmlIgnore] (runtime state, or a view of a child).
    /// </summary>
    public class CuiObject
    {
        private readonly List<CuiObject> mSubElements = new List<CuiObject>();
        private Database mDatabase;
        private object mTag;

        public CuiObject(Database db)
        {
            mDatabase = db;
            UID = NewUID();
        }

        public virtual void init()
        {
        }

        #region Identity and links
        [XmlIgnore]
        public CuiObject Parent { get; internal set; }

        /// <summary>The database that owns this object: set on a root, found through the parents below it.</summary>
        [XmlIgnore]
        public Database Database
        {
            get { return mDatabase ?? (Parent != null ? Parent.Database : null); }
            set { mDatabase = value; }
        }

        public IDatabaseSet DatabaseSetContext => Database != null ? Database.DatabaseSetContext : null;

        public string UID { get; set; }

        /// <summary>The id a ribbon element or quick access toolbar item is known by (beside its UID).</summary>
        public string Id { get; set; }

        /// <summary>The kind of the object, its class name; the tree and the previews pick icons and views by it.</summary>
        public virtual string Name => GetType().Name;

        /// <summary>The name a user sees and edits.</summary>
        [CuiDisplayName("ZcUd_PropName_DisplayName")]
        public virtual string PropName { get; set; }

        /// <summary>Owned by a database, or built into the live ribbon.</summary>
        [XmlIgnore]
        public bool IsInitialized
        {
            get { return mInitialized || Database != null; }
            set { mInitialized = value; }
        }

        private bool mInitialized;

        /// <summary>The live object (ribbon tab, panel, toolbar) built from this one; never written.</summary>
        public object getTag()
        {
            return mTag;
        }

        public void setTag(object tag)
        {
            mTag = tag;
        }

        /// <summary>The tree item that shows this object.</summary>
        [XmlIgnore]
        public object CuiObjectEntityNode { get; set; }

        /// <summary>The name the tree shows: PropName, or for a node without one (a root) the label of its kind.</summary>
        public virtual object getData()
        {
            return PropName ?? DbResourceUtil.GetString(string.Format("ZcUd_{0}", Name));
        }

        /// <summary>The object this entry (a sub-menu, a workspace entry, a panel reference) points at and takes its name from; null for any other object.</summary>
        internal virtual CuiObject getRefObject()
        {
            return null;
        }

        public virtual void setData(object data)
        {
            PropName = data as string;
            ChangeModifiedRev(true);
        }

        public static string NewUID()
        {
            return "ID_" + Guid.NewGuid().ToString("N").Substring(0, 12).ToUpperInvariant();
        }
        #endregion

        #region Children
        public List<CuiObject> SubElements => mSubElements;

        public int ChildCount => mSubElements.Count;

        public void AddSubElement(CuiObject obj, int idx = -1)
        {
            if (obj == null)
                return;
            if (obj.Parent != null && obj.Parent != this)
                obj.Parent.mSubElements.Remove(obj);
            mSubElements.Remove(obj);
            obj.Parent = this;
            if (idx < 0 || idx > mSubElements.Count)
                mSubElements.Add(obj);
            else
                mSubElements.Insert(idx, obj);
        }

        public bool RemoveSubElement(CuiObject obj)
        {
            if (obj == null || !mSubElements.Remove(obj))
                return false;
            if (obj.Parent == this)
                obj.Parent = null;
            return true;
        }

        protected T Child<T>() where T : CuiObject
        {
            T obj = mSubElements.OfType<T>().FirstOrDefault();
            if (obj == null)
            {
                obj = (T)Activator.CreateInstance(typeof(T), new object[] { null });
                AddSubElement(obj);
            }
            return obj;
        }

        /// <summary>The child list of this object that holds the items of one kind, created when first asked for.</summary>
        protected CuiObjectContainer Container(string key)
        {
            CuiObjectContainer obj = mSubElements.OfType<CuiObjectContainer>().FirstOrDefault(c => c.Key == key);
            if (obj == null)
            {
                obj = new CuiObjectContainer(null) { Key = key };
                AddSubElement(obj);
            }
            return obj;
        }

        protected IEnumerable<T> Items<T>(string key)
        {
            return Container(key).OfType<T>();
        }

        /// <summary>The aliases of a pop menu, shortcut menu or command.</summary>
        public CuiObjectContainer Aliass => Container("Aliass");

        /// <summary>The nodes the tree shows under this one: by default every child that is a tree node.</summary>
        [XmlIgnore]
        public virtual List<ICuiTreeNode> SubNodeList
        {
            get
            {
                List<ICuiTreeNode> list = new List<ICuiTreeNode>();
                foreach (CuiObject obj in mSubElements)
                {
                    if (obj is CuiObjectContainer && !(obj is ICuiTreeNode))
                        list.AddRange(obj.SubNodeList);
                    else if (obj is ICuiTreeNode)
                        list.Add((ICuiTreeNode)obj);
                }
                return list;
            }
        }

        public int SubNodeCount => SubNodeList.Count;

        public bool HasSubNode => SubNodeCount > 0;

        public virtual bool PropertyGridVisible => true;
        #endregion

        #region Editing rules
        public virtual bool IsContainer => false;

        public virtual bool IsSupportCopyCmd => false;

        public virtual bool IsSupportRenameCmd => false;

        public virtual bool IsSupportWSCustom => false;

        /// <summary>The list that takes the children a user inserts; null when this object takes none.</summary>
        protected virtual CuiObject InsertTarget
        {
            get { return IsContainer ? this : null; }
        }

        /// <summary>What this object makes of an object dropped or pasted into it; null when it takes none of that kind.</summary>
        protected virtual CuiObject Accept(CuiObject obj)
        {
            return null;
        }

        /// <summary>Whether obj may go under this object. A check-only call changes nothing.</summary>
        public virtual bool canInsertCuiObject(CuiObject obj, bool bCheckOnly)
        {
            if (obj == null || InsertTarget == null || obj == this || IsDescendantOf(obj))
                return false;
            return Accept(obj) != null;
        }

        private bool IsDescendantOf(CuiObject obj)
        {
            for (CuiObject p = Parent; p != null; p = p.Parent)
            {
                if (p == obj)
                    return true;
            }
            return false;
        }

        public bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore)
        {
            return insertCuiObject(target, obj, bClone, bInsertBefore, CuiMenuCmdOp.CopyFromOther);
        }

        /// <summary>
        /// Inserts obj before or after target (or at the end when target is not a child here).
        /// bClone inserts a copy with new UIDs; otherwise obj is moved and keeps its UID.
        /// A command dropped on a menu, toolbar or ribbon row becomes the item that calls it.
        /// </summary>
        public virtual bool insertCuiObject(object target, CuiObject obj, bool bClone, bool bInsertBefore, CuiMenuCmdOp op)
        {
            if (!canInsertCuiObject(obj, false))
                return false;
            CuiObject list = InsertTarget;
            CuiObject item = Accept(obj);
            bool bOtherGroup = obj.Database != null && Database != null && obj.Database != Database;
            if (item == obj && (bClone || bOtherGroup))
            {
                item = obj.clone(Database);
                item.RenewUIDs();
                if (bOtherGroup)
                    Database.CopyReferencedMacros(item, obj.Database);
            }
            else if (item != obj)
            {
                item.Parent = null;
            }

            int idx = list.mSubElements.IndexOf(target as CuiObject);
            if (idx >= 0 && !bInsertBefore)
                idx++;
            if (item.Parent == list && idx >= 0 && list.mSubElements.IndexOf(item) < idx)
                idx--;
            list.AddSubElement(item, idx);
            item.Database = null;
            ChangeModifiedRev(true);
            return true;
        }

        public virtual bool removeCuiObject(CuiObject obj)
        {
            if (obj == null)
                return false;
            CuiObject owner = obj.Parent;
            if (owner == null || (owner != this && owner != InsertTarget && owner.Parent != this))
                return false;
            owner.RemoveSubElement(obj);
            ChangeModifiedRev(true);
            return true;
        }

        /// <summary>Whether obj has the same parent as this object.</summary>
        public bool isBrother(CuiObject obj)
        {
            return obj != null && obj != this && obj.Parent != null && obj.Parent == Parent;
        }

        /// <summary>This object and every object below it.</summary>
        internal List<CuiObject> SelfAndBelow()
        {
            List<CuiObject> list = new List<CuiObject> { this };
            foreach (CuiObject obj in mSubElements)
                list.AddRange(obj.SelfAndBelow());
            return list;
        }

        internal void RenewUIDs()
        {
            UID = NewUID();
            foreach (CuiObject obj in mSubElements)
                obj.RenewUIDs();
        }

        /// <summary>The commands the data offers on the node's context menu: here a Delete, for an object in a list a user edits
        /// (not a root, nor a fixed part of the file).</summary>
        public virtual void getMenuCommands(List<CuiObjectMenuCommand> commands)
        {
            if (Parent != null && Parent.IsContainer)
                commands.Add(new DeleteCuiObjectMenuCmd(this));
        }

        /// <summary>Marks the data of this object changed, so that the file is written at the next save.</summary>
        public virtual void ChangeModifiedRev(bool bModified)
        {
            if (Database != null && bModified)
                Database.Modified = true;
        }
        #endregion

        #region Copy, merge, read and write
        /// <summary>A deep copy, with the same UIDs, owned by db.</summary>
        public CuiObject clone(Database db)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement elm = write(doc);
            CuiObject copy = Create(elm);
            copy.readElement(elm);
            copy.Database = db;
            return copy;
        }

        /// <summary>Takes over the attributes and, when bSubElements is set, copies of the children of obj.</summary>
        public virtual void copyFrom(CuiObject obj, bool bSubElements)
        {
            if (obj == null)
                return;
            XmlElement elm = obj.write(new XmlDocument());
            readAttributes(elm);
            if (bSubElements)
            {
                foreach (CuiObject sub in mSubElements.ToList())
                    RemoveSubElement(sub);
                readChildren(elm);
            }
        }

        /// <summary>Adds copies of the children of obj that this object lacks (by UID).</summary>
        public virtual void merge(CuiObject obj, MergeContext ctx)
        {
            if (obj == null)
                return;
            foreach (CuiObject sub in obj.mSubElements)
            {
                CuiObject mine = mSubElements.FirstOrDefault(o => o.UID == sub.UID && o.GetType() == sub.GetType());
                if (mine == null)
                    AddSubElement(sub.clone(null));
                else if (sub is CuiObjectContainer)
                    mine.merge(sub, ctx);
            }
        }

        /// <summary>Reads this object from the part the filer holds, in place of what it held.</summary>
        public void read(CuiReadFiler filer, ConvertContext ctx)
        {
            if (filer == null || filer.Element == null)
                return;
            foreach (CuiObject sub in mSubElements.ToList())
                RemoveSubElement(sub);
            readElement(filer.Element);
        }

        internal XmlElement write(XmlDocument doc)
        {
            XmlElement elm = doc.CreateElement(GetType().Name);
            foreach (PropertyInfo prop in StoredProperties(GetType()))
            {
                object value = prop.GetValue(this, null);
                if (value != null)
                    elm.SetAttribute(prop.Name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            foreach (CuiObject sub in mSubElements)
                elm.AppendChild(sub.write(doc));
            return elm;
        }

        internal void readElement(XmlElement elm)
        {
            readChildren(elm);
            readAttributes(elm);
        }

        private void readChildren(XmlElement elm)
        {
            foreach (XmlElement child in elm.ChildNodes.OfType<XmlElement>())
            {
                CuiObject sub = Create(child);
                if (sub == null)
                    continue;
                AddSubElement(sub);
                sub.readElement(child);
            }
        }

        private void readAttributes(XmlElement elm)
        {
            foreach (PropertyInfo prop in StoredProperties(GetType()))
            {
                if (!elm.HasAttribute(prop.Name))
                    continue;
                string text = elm.GetAttribute(prop.Name);
                Type type = Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType;
                object value = type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
                prop.SetValue(this, value, null);
            }
        }

        internal static CuiObject Create(XmlElement elm)
        {
            Type type = typeof(CuiObject).Assembly.GetType("ZcUd." + elm.Name);
            if (type == null || !typeof(CuiObject).IsAssignableFrom(type))
                return null;
            return (CuiObject)Activator.CreateInstance(type, new object[] { null });
        }

        private static readonly Dictionary<Type, PropertyInfo[]> sStoredProperties = new Dictionary<Type, PropertyInfo[]>();

        private static PropertyInfo[] StoredProperties(Type type)
        {
            PropertyInfo[] props;
            if (!sStoredProperties.TryGetValue(type, out props))
            {
                props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => !p.IsDefined(typeof(XmlIgnoreAttribute), true) && p.CanRead && p.CanWrite && p.GetSetMethod() != null
                        && p.GetIndexParameters().Length == 0 && IsSimple(p.PropertyType))
                    .ToArray();
                sStoredProperties[type] = props;
            }
            return props;
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type == typeof(string) || type.IsEnum || type.IsPrimitive;
        }
        #endregion
    }

    /// <summary>
    /// A list of child objects. Owned by a data object it is stored with it under its Key; a new one
    /// (parameterless) is a plain list that leaves its items with their owners.
    /// </summary>
    public class CuiObjectContainer : CuiObject, IEnumerable
    {
        public CuiObjectContainer()
            : base(null)
        {
        }

        public CuiObjectContainer(Database db)
            : base(db)
        {
        }

        public string Key { get; set; }

        public CuiObject this[int index]
        {
            get { return SubElements[index]; }
        }

        public void add(CuiObject obj)
        {
            if (obj == null)
                return;
            if (mViewOf != null)
                mViewOf.AddSubElement(obj);
            if (obj.Parent == null)
                AddSubElement(obj);
            else
                SubElements.Add(obj);
            ChangeModifiedRev(true);
        }

        public void clear()
        {
            foreach (CuiObject obj in SubElements.ToList())
            {
                RemoveSubElement(obj);
                if (mViewOf != null)
                    mViewOf.RemoveSubElement(obj);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return SubElements.GetEnumerator();
        }

        public override bool IsContainer => true;

        private CuiObject mViewOf;

        /// <summary>A list of the children of obj (a panel's rows): what is added to or cleared from it is added to or removed from obj.</summary>
        public static CuiObjectContainer ViewOf(CuiObject obj)
        {
            CuiObjectContainer list = new CuiObjectContainer();
            foreach (CuiObject sub in obj.SubElements)
                list.add(sub);
            list.mViewOf = obj;
            return list;
        }
    }
}
