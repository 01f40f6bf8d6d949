using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZcUd;
using ZwSoft.ZwCAD.Runtime;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.Internal.PropertyInspector;
using HostApplication = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace SollaTro
{
    /// <summary>An object type of the quick properties or rollover tooltips: its data, its check state and the properties it can show.</summary>
    public class CUIObjectType : INotifyPropertyChanged
    {
        private CuiState mState = CuiState.CuiState_Off;

        public CUIObjectType(ZcUd.Database db, string className, string typeName)
        {
            QuickObjectType = new QuickObjectType(db) { QuickClassName = className };
            QuickObjectType.TypeName.AbcText = typeName;
            SubtypeList = new List<CUISubtype>();
            CategoryList = new List<KeyValuePair<string, string>>();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public QuickObjectType QuickObjectType { get; private set; }

        public List<CUISubtype> SubtypeList { get; private set; }

        /// <summary>The properties the type can show: (category, property name).</summary>
        public List<KeyValuePair<string, string>> CategoryList { get; set; }

        /// <summary>A type with subtypes is on or off when all its subtypes are, else indeterminate.</summary>
        public CuiState State
        {
            get
            {
                if (SubtypeList.Count == 0)
                    return mState;
                if (SubtypeList.All(s => s.State == CuiState.CuiState_On))
                    return CuiState.CuiState_On;
                if (SubtypeList.All(s => s.State == CuiState.CuiState_Off))
                    return CuiState.CuiState_Off;
                return CuiState.CuiState_Indeterminate;
            }
            set
            {
                mState = value;
                foreach (CUISubtype subtype in SubtypeList)
                    subtype.State = value;
                OnPropertyChanged("State");
            }
        }

        public bool IsPropertyShown(string property)
        {
            return ShownProperties().Contains(property);
        }

        public void SetPropertyShown(string property, bool bShown)
        {
            List<string> shown = ShownProperties();
            shown.Remove(property);
            if (bShown)
                shown.Add(property);
            QuickObjectType.Properties = string.Join(";", shown);
        }

        private List<string> ShownProperties()
        {
            return (QuickObjectType.Properties ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>A subtype of an object type (e.g. the solid, surface or region of a 3D solid).</summary>
    public class CUISubtype : CUIObjectType
    {
        public CUISubtype(ZcUd.Database db, string className, string typeName, string guid, CUIObjectType parent)
            : base(db, className, typeName)
        {
            QuickObjectType.SubtypeGUID = guid;
            ParentObjectType = parent;
        }

        public CUIObjectType ParentObjectType { get; set; }
    }

    public enum CuiState
    {
        CuiState_On = 0,
        CuiState_Off,
        CuiState_Indeterminate,
    }

    /// <summary>The quick properties rules: the host's classes and properties, the general settings, and the object types kept in the CUI data.</summary>
    public static class CUIQPHelp
    {
        /// <summary>The category whose settings all object types share.</summary>
        public const string GeneralCategory = "General";

        /// <summary>A host system variable as a switch; one never set is on.</summary>
        public static bool GetQPSysVar(string name)
        {
            object value = HostApplication.GetSystemVariable(name);
            return value == null || Convert.ToInt32(value) != 0;
        }

        public static void SetQPSysVar(string name, bool bOn)
        {
            HostApplication.SetSystemVariable(name, bOn ? 1 : 0);
        }

        public static CUIObjectType FindWithName(string className, List<CUIObjectType> list)
        {
            return list.FirstOrDefault(t => t != null && t.QuickObjectType.QuickClassName == className);
        }

        public static void SortByDisplayName(List<CUIObjectType> list)
        {
            list.Sort((a, b) => string.Compare(a.QuickObjectType.TypeName.AbcText, b.QuickObjectType.TypeName.AbcText, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>Gives a new type the general settings of the list: a general property is shown when every type of the list that has it shows it.</summary>
        public static void ResetToGeneralSettings(CUIObjectType objType, List<CUIObjectType> list)
        {
            foreach (KeyValuePair<string, string> property in objType.CategoryList.Where(p => p.Key == GeneralCategory))
            {
                List<CUIObjectType> owners = list.Where(t => t != objType && t.CategoryList.Contains(property)).ToList();
                if (owners.Count > 0)
                    objType.SetPropertyShown(property.Value, owners.All(t => t.IsPropertyShown(property.Value)));
            }
        }

        public static ObjectId CreateEntity(RXClass rxClass, ZwSoft.ZwCAD.DatabaseServices.Database db, ref Entity entity)
        {
            entity = new Entity(rxClass);
            return db.Add(entity);
        }

        public static List<KeyValuePair<string, string>> GetCategoryList(ZcUd.Database db, QuickPropertyObjectInfo info)
        {
            return new List<KeyValuePair<string, string>>(info.Properties ?? new List<KeyValuePair<string, string>>());
        }

        /// <summary>The properties of a subtype of the 3D solid: those the host gives the 3D solid.</summary>
        public static List<KeyValuePair<string, string>> GetSubCategoryList(ZcUd.Database db, int index)
        {
            return GetCategoryList(db, "AcDb3dSolid");
        }

        public static bool IsObjectType(RXClass objClass, RXClass filterClass)
        {
            return objClass.QueryX(filterClass) != null;
        }

        public static string GetDisplayName(RXClass rxClass, ObjectId objId, Entity entity)
        {
            return objId.IsNull ? null : ObjectPropertyManagerProperties.GetDisplayName(objId);
        }

        /// <summary>The properties the host gives an object of the class (a block reference for an external reference).</summary>
        private static List<KeyValuePair<string, string>> GetCategoryList(ZcUd.Database db, string className)
        {
            string hostClass = className == "AcDbExternalReference" ? "AcDbBlockReference" : className;
            RXClass rxClass = SystemObjects.ClassDictionary.At(hostClass) as RXClass;
            QuickPropertyObjectInfo info = new QuickPropertyObjectInfo();
            Entity entity = null;
            if (rxClass == null || !ObjectPropertyManagerProperties.GetProperties(CreateEntity(rxClass, new ZwSoft.ZwCAD.DatabaseServices.Database(), ref entity), info))
                return new List<KeyValuePair<string, string>>();
            return GetCategoryList(db, info);
        }

        /// <summary>The object types the CUI data holds, checked, with the properties the host gives them.</summary>
        public static void ReadObjectTypes(CuiObject root, List<CUIObjectType> list)
        {
            list.Clear();
            foreach (QuickObjectType data in root.SubElements.OfType<QuickObjectType>())
            {
                CUIObjectType objType = new CUIObjectType(root.Database, data.QuickClassName, data.TypeName.AbcText);
                objType.QuickObjectType.Properties = data.Properties;
                objType.CategoryList = GetCategoryList(root.Database, data.QuickClassName);
                int i = 0;
                foreach (QuickObjectType subData in data.SubElements.OfType<QuickObjectType>())
                {
                    CUISubtype subtype = new CUISubtype(root.Database, subData.QuickClassName, subData.TypeName.AbcText, subData.SubtypeGUID, objType);
                    subtype.QuickObjectType.Properties = subData.Properties;
                    subtype.CategoryList = GetSubCategoryList(root.Database, i++);
                    objType.SubtypeList.Add(subtype);
                }
                objType.State = CuiState.CuiState_On;
                list.Add(objType);
            }
        }

        /// <summary>Replaces the object types of the CUI data with copies of the checked types and subtypes of the list.</summary>
        public static void WriteObjectTypes(CuiObject root, List<CUIObjectType> list)
        {
            foreach (QuickObjectType old in root.SubElements.OfType<QuickObjectType>().ToList())
                root.RemoveSubElement(old);
            foreach (CUIObjectType objType in list.Where(t => t.State != CuiState.CuiState_Off))
            {
                CuiObject data = objType.QuickObjectType.clone(root.Database);
                foreach (CUISubtype subtype in objType.SubtypeList.Where(s => s.State == CuiState.CuiState_On))
                    data.AddSubElement(subtype.QuickObjectType.clone(root.Database));
                root.AddSubElement(data);
            }
            if (root.Database != null)
                root.Database.Modified = true;
        }

        /// <summary>Drops the unchecked types and subtypes from the list.</summary>
        public static void RemoveUnselected(List<CUIObjectType> list)
        {
            list.RemoveAll(t => t.State == CuiState.CuiState_Off);
            foreach (CUIObjectType objType in list)
                objType.SubtypeList.RemoveAll(s => s.State == CuiState.CuiState_Off);
        }
    }
}
